using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace spacegame.GameEngine {
    public class PlayerSprite : Sprite {

        //Часто встречаемый кусок кода: получение текущего комбо (хз зачем)
        public int clamped_combo { get {
            // Combo clamped to 0..200.
            return (int)MathHelper.Clamp(Combo, 0.0f, 200.0f);
        } }

        //Комбо для проигрыша мелодии
        public int Combo = 0;
        //Предыдущее комбо
        public int old_combo = 0;
        //Максимальное комбо
        public int MaxCombo = 0;

        //Регенерация
        private float Regeneration = 0.001f;
        //Максимальное ХП
        public int MaxHP = 50;

        /// <summary>
        /// Конструктор по умолчанию, вся необходимая инциализация внутри класса
        /// Предать игру (класс Game) и текстуру, которая будет при создания экземпляра!
        /// </summary>
        public PlayerSprite(Game game, Texture2D picture)
            : base(game, Global.PlayerStartPos, picture)
        {
            //Конечно же ХП задается максимальное
            HP = MaxHP;
        }

        /// <summary>
        /// Обновление самолетика со всем необходимым внутри
        /// </summary>
        public override void Update(GameTime gameTime) {

            // MaxCombo keeps the highest combo reached.
            if (Combo > MaxCombo) MaxCombo = Combo;
            // Integer steps from 80 at combo 0 down to 30 at combo 200 and above. Combo 7 gives
            // 79.
            foreach (PlayerWeaponMissile w in Weapons.OfType<PlayerWeaponMissile>()) w.Freq = 80 - clamped_combo / 4;

            // A 50 px margin keeps the ship inside the screen.
            if (pos.Y < 50)
                pos.Y = 50;
            if (pos.Y > Global.VRES - 50)
                pos.Y = Global.VRES - 50;
            if (pos.X < 50)
                pos.X = 50;
            if (pos.X > Global.HRES - 50)
                pos.X = Global.HRES - 50;

            //Таймер для щита (то есть он здесь гаснет, а его нужно использовать перед вызовом этого обновления)
            if (shieldTimer > 0) shieldTimer--;

            // base.Update is not called. Weapon handling, the shield countdown and drift are
            // repeated here, and WeaponsToAdd is not drained.
            Weapon DeadWeap = null;

            //Перерасчет оружия
            foreach (Weapon weap in Weapons)
            {
                weap.Update(gameTime);
                if (weap.Remove) DeadWeap = weap;
            }

            if (DeadWeap != null)
            {
                Weapons.Remove(DeadWeap);
            }
            
            //Геймовое передвижение объекта через силу
            Vector2 sideforce = force / 40;

            force -= sideforce;
            pos += sideforce;

            //Всякие добавления в таймеры
            if (hitTimer > 0) hitTimer -= 0.3f;
        }

        /// <summary>
        /// Нанести удар по корабликом
        /// </summary>
        /// <param name="Damage">Урон</param>
        public override void Hit(float Damage)
        {
            //Обнуление и сохранение комбо
            old_combo = Combo;
            // Each hit saves the combo in old_combo and resets it. The shield timer is then set to
            // 60 updates.
            if (Combo != 0) Combo = 0;

            //Замута на время щита
            shieldTimer = 60;
            
            //Нанесение урона в базовом классе
            base.Hit(Damage);
        }

        /// <summary>
        /// Добавить вектор силы для кораблика
        /// </summary>
        public override void addForce(Vector2 Force)
        {
            // Each axis is clamped to ±200 here, a tighter limit than the base ±500.
            force += Force;
            if (force.X > 200) force.X = 200;
            if (force.Y > 200) force.Y = 200;
            if (force.X < -200) force.X = -200;
            if (force.Y < -200) force.Y = -200;
        }
    }
}
