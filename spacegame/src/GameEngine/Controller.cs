/*
 * Turns keyboard and mouse input into player actions once per frame. The ship always turns toward
 * the cursor. Once the countdown is over, Escape opens a pause scene, W/A/S/D push the ship, and
 * the mouse buttons fire its weapons. The engine supplies the player sprite, the tick counter and
 * the bass pause call. The previous keyboard and mouse states are kept in fields so that a new
 * press can be told apart from a held key.
 */
namespace spacegame.GameEngine {
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    
    public class Controller : GameComponent {
    
        /// <summary>
        /// Static, so the cursor position written in each Update is shared and can be read without
        /// a Controller instance.
        /// </summary>
        public static Vector2 MouseCoords;

        private Engine engine;
        private Game game;
        /// <summary>
        /// Keyboard state from the previous Update; comparing against it is how a change in key
        /// state is detected.
        /// </summary>
        private KeyboardState ks;
        private MouseState ms;
        /// <summary>
        /// True only in frames where the left button is held, the player is alive and the countdown
        /// is over, because every Update first resets it.
        /// </summary>
        public bool isMouseDown = false;

        /// <summary>
        /// Предавать при создании экземпляра: игру и движок
        /// </summary>
        public Controller(Game game, Engine engine)
            : base(game)
        {
            this.engine = engine;
            this.game = game;
        }
        

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Обновляет весь контроллер со всем внутренностям
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            isMouseDown = false;
            MouseState mouse = Mouse.GetState();
            MouseCoords.X = mouse.X;
            MouseCoords.Y = mouse.Y;

            // Aiming runs before the countdown check, so the ship follows the cursor even while
            // Tick is negative.
            engine.s_player.SetRotation(Global.getAngle(engine.s_player.Position(), Controller.MouseCoords));
            //далее по игре
            if (engine.Tick < 0) return; //на время обратного отсчета

            // Here ks still holds last frame's keys, so this fires when Escape was down last frame
            // and the current keyboard state differs from it; the refresh on the following line
            // must stay after this test.
            if (ks.IsKeyDown(Keys.Escape) && ks != Keyboard.GetState())
            {
                engine.PauseBass();
                game.Components.Add(new Scenes.Scene_PauseScreen(game));
            }
            ks = Keyboard.GetState();

            if (engine.s_player.isAlive()) {


                #region Передвижение
                // Each held key adds 20 on one axis, so opposite keys cancel and diagonals
                // combine; W with D adds (20, -20).
                if (ks.IsKeyDown(Keys.W))
                {
                    engine.s_player.addForce(new Vector2(0, -20f));
                }
                if (ks.IsKeyDown(Keys.A))
                {
                    engine.s_player.addForce(new Vector2(-20f, 0));
                }
                if (ks.IsKeyDown(Keys.S))
                {
                    engine.s_player.addForce(new Vector2(0, 20f));
                }
                if (ks.IsKeyDown(Keys.D))
                {
                    engine.s_player.addForce(new Vector2(20f, 0));
                }

                #endregion

                #region Стрельба
                // The right button acts on the press edge only: it is pressed now and was not
                // pressed in ms, last frame's state. The break means only the first secondary
                // weapon found is shot.
                if (Mouse.GetState().RightButton == ButtonState.Pressed &&
                    ms.RightButton != ButtonState.Pressed)
                {
                    if (!Global.UserSettings.RHYTMSHOOTING)
                    {
                        foreach (Weapon w in engine.s_player.Weapons)
                        {
                            // The cast requires every weapon on the player to be a PlayerWeapon;
                            // any other type throws InvalidCastException.
                            PlayerWeapon pw = (PlayerWeapon)w;
                            if (pw.SecondaryWeapon)
                            {
                                // Rotation() adds π/2 to the stored angle, so subtracting π/2
                                // hands the weapon the raw rotation.
                                pw.SetFireRotation(engine.s_player.Rotation() - (float)Math.PI / 2);
                                pw.Shot();
                                break;
                            }
                        }                       
                    }
                }
                // ms is refreshed only after the right-button test, so that test always compares
                // against the previous frame.
                ms = Mouse.GetState();
                // The left button fires for as long as it is held, and every non-secondary weapon
                // fires rather than just the first.
                if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                {
                    if (!Global.UserSettings.RHYTMSHOOTING)
                    {
                        foreach (Weapon w in engine.s_player.Weapons)
                        {
                            PlayerWeapon pw = (PlayerWeapon)w;
                            if (!pw.SecondaryWeapon)
                            {
                                pw.SetFireRotation(engine.s_player.Rotation() - (float)Math.PI / 2);
                                pw.Fire();
                            }
                        }
                    }
                    isMouseDown = true;
                }
                #endregion

            }
            base.Update(gameTime);
        }
    }
}
