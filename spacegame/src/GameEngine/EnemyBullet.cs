/*
 * Enemy projectile that plays a shot sound on its first update, panned by its horizontal position.
 * It marks itself dead once it is more than 200 pixels outside the screen and leaves movement to
 * the Sprite base update.
 */
namespace spacegame.GameEngine {
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Storage;
    
    public class EnemyBullet : Sprite {
        //Мощность пули
        public float power;
        //Звук
        public bool sound = true;
    
        /// <summary>
        /// Класс пули! Вся необходимая инициализация внутри объекта!
        /// </summary>
        public EnemyBullet(Game game, Vector2 pos, Texture2D texture, float power, int HP = 1)
            : base(game, pos, texture)
        {
            this.HP = HP;
            this.power = power;
        }
    
        public override void Update(GameTime gameTime)
        {
            if (sound) {
                // Maps X across the screen to a pan of -1 to 1: X = 0 gives -1, the centre gives 0
                // and HRES gives 1; off-screen values are clamped.
                float pan = MathHelper.Clamp((pos.X / Global.HRES - 0.5f) * 2, -1.0f, 1.0f);
                // Volume rises with camera speed: a base of 0.3 plus camera_speed / 400.
                Global.sfx_shot.Play(0.3f + Global.engine.camera_speed / 400, 0, pan);
                sound = false;
            }
            //Удаляет пулю при выходе за границы нафиг
            if (pos.Y < -200 || pos.Y > Global.VRES + 200 ||
                pos.X < -200 || pos.X > Global.HRES + 200)
                death = true;

            //Перерасчет черехз бейс класс
            base.Update(gameTime);
        }
    }
}
