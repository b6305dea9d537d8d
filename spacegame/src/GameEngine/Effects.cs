/*
 * Plays one-shot sprite animations for effects. EffectManager loads each effect's frames into a
 * static dictionary keyed by name. AddEffect queues an EffectEntry that holds only a name, a frame
 * index and a frame count. Each Update advances every entry by one frame and drops the ones that
 * have finished. CurrentSprite looks its texture up in the shared dictionary, so a manager must be
 * constructed before any entry is read.
 */
namespace spacegame.GameEngine {
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    
    public class EffectEntry {
    
        /// <summary>
        /// Stays between 0 and max - 1 and indexes the frame list for effect_name.
        /// </summary>
        public int frameid = 0;
        public float scale;
        public Vector2 pos = new Vector2();
        public string effect_name;
        public int max;
        public bool end = false;
    
        /// <summary>
        /// Ярлык спрайта на определенном кадре
        /// </summary>
        public EffectEntry(Vector2 pos, string name, int max, float scale)
        {
            this.pos = pos;
            this.effect_name = name;
            this.max = max;
            this.frameid = 0;
            this.scale = scale;

        }
        /// <summary>
        /// Обновить состояние спрайтика
        /// </summary>
        public void Update()
        {
            // The animation stops on its last frame instead of wrapping: with max 16, frameid
            // climbs from 0 to 15, and the next call sets end while leaving frameid at 15.
            if (frameid == max - 1)
            {
                end = true;
            }
            else frameid++;
        }

        /// <summary>
        /// Получить указатель на нужный кадр анимации
        /// </summary>
        public Texture2D CurrentSprite()
        {
            // Throws KeyNotFoundException if no list was loaded under effect_name.
            return EffectManager.EffectList[effect_name][frameid];
        }
    }
    public class EffectManager : GameComponent {
    
        /// <summary>
        /// Static and replaced by every constructor call, so all entries read the textures of the
        /// most recently built manager.
        /// </summary>
        public static Dictionary<string, List<Texture2D>> EffectList;
        public List<EffectEntry> Effects;
        private int tick = 0;

        /// <summary>
        /// Конструктор класса: вызывать при создании экземпляра игры
        /// </summary>
        public EffectManager(Game game) : base(game)
        {
            EffectList = new Dictionary<string, List<Texture2D>>();
            Effects = new List<EffectEntry>();

            EffectList.Add("explode", new List<Texture2D>());
            // Frames come from consecutive asset names numbered 0 to 15; a missing asset makes
            // Content.Load throw and the constructor fails.
            for (int a = 0; a < 16; a++)
            {
                EffectList["explode"].Add(game.Content.Load<Texture2D>("Effects/0/screen" + a + ""));
            }

            EffectList.Add("missile", new List<Texture2D>());
            for (int a = 0; a < 16; a++)
            {
                EffectList["missile"].Add(game.Content.Load<Texture2D>("Effects/1/screen" + a + ""));
            }

            EffectList.Add("miniexp", new List<Texture2D>());
            for (int a = 0; a < 10; a++)
            {
                EffectList["miniexp"].Add(game.Content.Load<Texture2D>("Effects/2/screen" + a + ""));
            }
        }

        /// <summary>
        /// Добавить эффект в игру
        /// </summary>
        public void AddEffect(Vector2 pos, string name, float scale)
        {
            // The frame count is taken from the loaded list, so an unknown name throws here
            // instead of later.
            Effects.Add(new EffectEntry(pos, name, EffectList[name].Count, scale));
        }

        /// <summary>
        /// Обновить все спрайтики и при необходимости высвободить
        /// :hate: (не человек, так как не живой :feelsgood:)
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Finished entries are collected first and removed after the loop, because removing
            // from a List inside foreach throws.
            List<EffectEntry> toDestroy = new List<EffectEntry>();
            foreach (EffectEntry ee in Effects)
            {
                // An entry that sets end in this frame is removed on the next Update, so its last
                // frame is held for one extra frame.
                if (!ee.end)
                {
                    ee.Update();
                }
                else toDestroy.Add(ee);
            }

            foreach (EffectEntry ee in toDestroy) Effects.Remove(ee);

            base.Update(gameTime);
        }

    }
}
