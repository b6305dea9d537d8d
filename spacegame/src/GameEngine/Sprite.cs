using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace spacegame.GameEngine
{
    /// <summary>
    /// Base for every moving object: holds HP, a pending force that is spent as drift, and a list
    /// of weapons updated with the object.
    /// </summary>
    public class Sprite : ISprite
    {

        public float HP;
        public int shieldTimer = 0;

        protected Vector2 pos;
        protected Texture2D sprite;
        protected float rotation;
        protected int width;
        protected int height;
        protected Game game;
        protected Vector2 origin;
        protected float scale;
        protected Vector2 force;
        protected bool death = false;
        protected float hitTimer = 0;
        
        /// <summary>
        /// Hitbox margin trimmed from each side of the texture rectangle in Bounds.
        /// </summary>
        protected int bound_def_w = 0;
        protected int bound_def_h = 0;

        public List<Weapon> Weapons;
        public List<Weapon> WeaponsToAdd = new List<Weapon>();
        public long upTick = -1;

        public float HitTimerValue()
        {
            return hitTimer;
        }

        /// <summary>
        /// Нанести урон для объекта
        /// </summary>
        public virtual void Hit(float Damage)
        {
            // HP only goes down while positive, but the hit flash timer is reset on every call.
            // The death check makes Kill run at most once.
            if (HP > 0) HP -= Damage;
            hitTimer = 2;
            if (HP <= 0 && !death) Kill();
        }

        /// <summary>
        /// Проверка на жизни объекта
        /// </summary>
        public bool isAlive()
        {
            return !death;
        }

        /// <summary>
        /// Убить объект
        /// </summary>
        public virtual void Kill()
        {
            death = true;
        }

        /// <summary>
        /// Получить границы объекта, если что менять их в перегрузака этой в дочернем классе
        /// </summary>
        public RotatedRectangle Bounds()
        {
            //Смещенный прямоугольник
            Rectangle b = new Rectangle((int)(pos.X - origin.X), (int)(pos.Y - origin.Y), sprite.Width, sprite.Height);
            // A negative inflate trims each side, so the width shrinks by twice bound_def_w. For
            // example, 64 wide with bound_def_w 8 gives 48. Since the top-left is pos minus
            // origin, pos is the sprite centre.
            b.Inflate(-bound_def_w, -bound_def_h);
            
            //Выдает смещенные вокруг координат прямоугольники
            return (new RotatedRectangle(b, Rotation()));
        }

        /// <summary>
        /// Применить силу вперед и в бок для самолетика,
        /// чтобы он болтался как в реальной жизни, когда вы 
        /// рисуете его даже в фотошопе
        /// </summary>
        public void addFwdForce(float FWD_force, float SIDE_force)
        {
            // The internal rotation 0 points along +X. Forward is (cos, sin) and side is the same
            // turned by PI/2.
            float x = (float)Math.Cos(rotation);
            float y = (float)Math.Sin(rotation);

            // The forward part is added without a clamp, but the addForce call below clamps the
            // summed force, so both parts end up limited.
            force += new Vector2(x, y) * FWD_force;

            x = (float)Math.Cos(rotation + (float)Math.PI / 2);
            y = (float)Math.Sin(rotation + (float)Math.PI / 2);

            addForce(new Vector2(x, y) * SIDE_force);
        }

        /// <summary>
        /// Добавить вектор силы для объекта
        /// </summary>
        public virtual void addForce(Vector2 Force)
        {
            // Each axis is clamped on its own to ±500, so a diagonal force can reach about 707 in
            // length.
            force += Force;
            if (force.X > 500) force.X = 500;
            if (force.Y > 500) force.Y = 500;
            if (force.X < -500) force.X = -500;
            if (force.Y < -500) force.Y = -500;
        }

        #region Аксессоры

        /// <summary>
        /// Аксессор ширины объекта
        /// </summary>
        public int Width()
        {
            return width;
        }

        /// <summary>
        /// Аксессор высоты объекта
        /// </summary>
        public int Height()
        {
            return height;
        }

        /// <summary>
        /// Аксессор центра изображения объекта,
        /// относительно которой задвигается позиция
        /// </summary>
        public Vector2 Origin()
        {
            return origin;
        }

        /// <summary>
        /// Позиция самолетика на экране/на объекте с координатами
        /// </summary>
        public Vector2 Position()
        {
            return pos;
        }

        /// <summary>
        /// Ротация для изображения (0 - летит вверх)
        /// </summary>
        public float Rotation()
        {
            // Adds PI/2 to the internal angle for drawing. Code that sets the internal angle must
            // subtract it again, as GameRotate does.
            return rotation + (float)Math.PI / 2;
        }

        /// <summary>
        /// Аксессор для возвращения объекта с изображением
        /// </summary>
        public Texture2D GetTexture()
        {
            return sprite;
        }

        /// <summary>
        /// Аксессор для задания размера объекта на экране
        /// </summary>
        public float Scale()
        {
            return scale;
        }

        /// <summary>
        /// Задание ротации
        /// </summary>
        public void SetRotation(float rot)
        {
            rotation = rot;
        }

        /// <summary>
        /// Умный поворот в сторону недохода объекта :feelsgood:
        /// </summary>
        /// <param name="rot"> Угол ротации в радианах</param>
        /// <param name="speed"> Скорость в град/сек, но можно скейлить игрой</param>
        public void GameRotate(float rot, float speed = 0.2f)
        {
            // Turns by a fixed step of speed radians per call toward rot. It stops inside a ±0.1
            // rad dead zone. With the default 0.2 step, a diff of 0.15 becomes -0.05 and the
            // turning stops.
            float currot = Rotation() - (float)Math.PI / 2;
            float diff = Global.AngDiff(currot, rot);
            if (Math.Abs(diff) > 0.1f)
            {
                if (diff > 0)
                {
                    SetRotation(currot + speed);
                }
                else SetRotation(currot - speed);
            }
        }
        #endregion

        #region Update loop

        /// <summary>
        /// Конструктор с параметрами :feelsgood:
        /// </summary>
        /// <param name="game"> Игра</param>
        /// <param name="position"> Позиция</param>
        /// <param name="sprite"> Спрайт</param>
        public Sprite(Game game, Vector2 position, Texture2D sprite)
        {
            this.game = game;
            this.pos = position;
            this.sprite = sprite;
            this.width = sprite.Width;
            this.height = sprite.Height;
            this.rotation = 0;
            this.scale = 1;

            // Integer division, so odd sizes round down. A width of 33 gives an origin X of 16.
            origin = new Vector2(width / 2, height / 2);

            force = Vector2.Zero;
            hitTimer = 0;
            Weapons = new List<Weapon>();
        }

        public void Initialize()
        {
            
        }

        /// <summary>
        /// Лететь вперед 
        /// </summary>
        /// <param name="speed">скорлесть то бишь</param>
        public void GoForward(float speed)
        {
            float x = (float)Math.Cos(rotation);
            float y = (float)Math.Sin(rotation);

            pos += new Vector2(x, y) * speed;
        }

        /// <summary>
        /// Изменить состояние объекта и перерасчитать все нафиг, если надо
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {

            // The shield lasts a number of Update calls, counting down by one each call.
            if (shieldTimer > 0) shieldTimer--;

            Weapon DeadWeap = null;

            // The list cannot change inside the foreach, so removal waits until after the loop.
            // Only the last weapon flagged in a frame is removed. Others flagged at the same time
            // go in later frames.
            foreach (Weapon weap in Weapons)
            {
                weap.Update(gameTime);
                if (weap.Remove) DeadWeap = weap;
            }

            if (DeadWeap != null)
            {
                Weapons.Remove(DeadWeap);
            }

            // Queued weapons join one per Update, in the order they were queued.
            if (WeaponsToAdd.Count > 0)
            {
                Weapons.Add(WeaponsToAdd.First());
                WeaponsToAdd.RemoveAt(0);
            }

            // Each update moves the object by 1/100 of the remaining force and takes the same
            // amount from it. For example, 500 moves it 5 px and leaves 495. The total drift adds
            // up to the original force.
            Vector2 sideforce = force / 100; 

            force -= sideforce;
            pos += sideforce;

            // Starting from 2 after a hit, the timer stays positive for about seven updates.
            if (hitTimer > 0) hitTimer -= 0.3f;
        }
        
        #endregion
        
    }
}
