using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace spacegame.GameEngine
{
    /// <summary>
    /// Player bullet. power is kept for code that resolves hits.
    /// </summary>
    public class Bullet : Sprite
    {
        //Мощность пули
        public float power;

        /// <summary>
        /// Класс пули! Вся необходимая инициализация внутри объекта!
        /// </summary>
        /// <param name="game">Игра</param>
        /// <param name="pos">Позиция спавна</param>
        /// <param name="texture">Изображение</param>
        /// <param name="power">Сила пули :feelsgood:</param>
        public Bullet(Game game, Vector2 pos, Texture2D texture, float power, int HP = 1)
            : base(game, pos, texture)
        {
            this.HP = HP;
            this.power = power;
        }

        public override void Update(GameTime gameTime)
        {
            // Marked dead only once more than 200 px past any screen edge. base.Update still runs
            // on that frame.
            if (pos.Y < -200 || pos.Y > Global.VRES + 200 ||
                pos.X < -200 || pos.X > Global.HRES + 200)
                death = true;

            base.Update(gameTime);
        }
    }
}
