/*
 * Describes the selectable player ships. Each PlayerShip holds two images, a list of weapon
 * mounting slots and a maximum HP. Create turns a ship into a PlayerSprite built from the small
 * image. The two subclasses differ only in their slot layouts and HP, which their constructors
 * fill in after the base constructor has stored the game and images. Slots are added in a fixed
 * order, so each slot's list position is the same for every instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace spacegame.GameEngine
{
    //Класс типа-кораблик с необходимыми параметрами для создания
    public class PlayerShip
    {
        //Картинка корабля без оружия, какой бы она была на миникарте
        public Texture2D smallImage;
        //Картинка корабля всего, какой бы он была на миникарте
        public Texture2D bigImage;
        /// <summary>
        /// Kept only so that Create can pass it to the new sprite.
        /// </summary>
        private Game game;
        //Слотики для мест монтирования
        public List<Slot> slots = new List<Slot>();

        //Максимальное ХП
        protected int maxHP;

        /// <summary>
        /// Априазия корабля
        /// </summary>
        public PlayerShip(Game game, Texture2D smallImage, Texture2D bigImage)
        {
            this.game = game;
            this.smallImage = smallImage;
            this.bigImage = bigImage;
        }

        /// <summary>
        /// Создает экземпляр спрайта корабля
        /// </summary>
        public PlayerSprite Create()
        {
            // Each call builds a new sprite from smallImage alone, and MaxHP is copied from maxHP.
            return new PlayerSprite(game, smallImage)
            {
                MaxHP = maxHP
            };
        }

    }
    
    public class PlayerShip_BigShip : PlayerShip
    {
        public PlayerShip_BigShip(Game game, Texture2D sm, Texture2D b) : base(game, sm, b)
        {
            //Координаты слотиков, их создание и заполнение параметров определчонных 
            Slot b1 = new Slot();
            // The first five slots all use WeapType 2 and form mirrored pairs about rot -1.55:
            // dist 28.7 at -2.4 and -0.7, dist 20 at -1.8 and -1.3, with the middle slot at rot 0
            // and dist 0.
            b1.rot = -2.4f;
            b1.dist = 28.7f;
            b1.WeapType = 2;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = -1.8f;
            b1.dist = 20;
            b1.WeapType = 2;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = 0;
            b1.dist = 0;
            b1.WeapType = 2;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = -1.3f;
            b1.dist = 20;
            b1.WeapType = 2;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = -0.7f;
            b1.dist = 28.7f;
            b1.WeapType = 2;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = -1f;
            b1.dist = -15;
            // The last four slots switch to WeapType 0.
            b1.WeapType = 0;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = -3.75f;
            b1.dist = 28;
            b1.WeapType = 0;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = -5.7f;
            b1.dist = 28;
            b1.WeapType = 0;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = 1;
            b1.dist = 15;
            b1.WeapType = 0;
            slots.Add(b1);

            // Half of the small ship's 100.
            maxHP = 50;

        }
    }

    public class PlayerShip_SmallShip : PlayerShip
    {
        public PlayerShip_SmallShip(Game game, Texture2D sm, Texture2D b)
            : base(game, sm, b)
        {
            // Eight slots: five of WeapType 1, two of WeapType 2 and one of WeapType 3.
            Slot b1 = new Slot();
            // 2.4707963 is π/2 + 0.9 and 0.6707964 is π/2 - 0.9, so these two dist 25 slots mirror
            // each other about π/2.
            b1.rot = 2.4707963f;
            b1.dist = 25;
            b1.WeapType = 1;
            slots.Add(b1);

            b1 = new Slot();
            // This slot and the fifth share dist 5 and WeapType 2, at rot π and rot 0.
            b1.rot = (float)Math.PI;
            b1.dist = 5;
            b1.WeapType = 2;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = (float)Math.PI / 2;
            // Two slots sit at rot π/2, with dist -16 and dist 12.
            b1.dist = -16;
            b1.WeapType = 1;
            slots.Add(b1);
            

            b1 = new Slot();
            b1.rot = (float)Math.PI / 2;
            b1.dist = 12;
            b1.WeapType = 3;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = 0;
            b1.dist = 5;
            b1.WeapType = 2;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = 0.6707964f;
            b1.dist = 25;
            b1.WeapType = 1;
            slots.Add(b1);

            b1 = new Slot();
            // -0.5 and -2.6415927 (which is -π + 0.5) mirror each other about -π/2, both at dist
            // 18.
            b1.rot = -0.5f;
            b1.dist = 18;
            b1.WeapType = 1;
            slots.Add(b1);

            b1 = new Slot();
            b1.rot = -2.6415927f;
            b1.dist = 18;
            b1.WeapType = 1;
            slots.Add(b1);

            // Twice the big ship's HP, with one slot fewer.
            maxHP = 100;
        }
    }
}
