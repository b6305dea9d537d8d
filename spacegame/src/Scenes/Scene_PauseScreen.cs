/*
 * Pauses play by taking every other game component out of game.Components and holding it in comp,
 * without disposing it, then shows Resume and Main Menu buttons. Resume passes this scene to
 * setScene, and ChangeScreen adds back and re-initializes each held component. Main Menu clears
 * all components and starts a fresh menu, so the held components are never restored.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using spacegame.GameEngine;

namespace spacegame.Scenes
{
    public class Scene_PauseScreen:Scene
    {
        private List<GameComponent> comp;
        private _Button resume,mainmenu;

        public Scene_PauseScreen(Game game)
            : base(game)
        {
            comp = new List<GameComponent>();

            // Collected first and removed in a second loop, because the collection can't be
            // changed while it is being enumerated.
            foreach (GameComponent gc in game.Components)
            {
                if (gc != this) comp.Add(gc);
            }
            
            foreach (var gc in comp)
            {
                game.Components.Remove(gc);
            }

            Elements.Add(new _Image(Vector2.Zero,Global.i_pause));

            resume = new _Button(new Rectangle(262, 250, 500, 100), "Resume Playing");
            mainmenu = new _Button(new Rectangle(362, 550, 300, 60), "Main Menu");
            resume.Click += new EventHandler(resume_Click);
            mainmenu.Click += new EventHandler(mainmenu_Click);

            Elements.Add(resume);
            Elements.Add(mainmenu);
        }

        void mainmenu_Click(object sender, EventArgs e)
        {
            game.Components.Clear();

            game.Components.Add(new Scene_Menu(game));
        }

        void resume_Click(object sender, EventArgs e)
        {
            setScene(this);
        }

        KeyboardState ks;

        public override void Update(GameTime gameTime)
        {
            ks = Keyboard.GetState();

            base.Update(gameTime);
        }

        public override void ChangeScreen()
        {
           
                // Components go back in their original order, appended after whatever is present
                // now.
                foreach (var gc in comp)
                {
                    game.Components.Add(gc);
                    gc.Initialize();
                }
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
