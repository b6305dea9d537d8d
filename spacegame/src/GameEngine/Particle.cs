/*
 * A single particle that moves in a straight line at a fixed speed and shrinks in proportion to
 * its remaining life. It counts as dead once life reaches zero.
 */
namespace spacegame.GameEngine {
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    
    public class Particle {
    
    
        public Vector2 pos;
        public float rot;
        public float speed;
        public int life;
        public float size;
        public Vector4 color;

        int tick = 0;
        private int initLife = 0;
        private float initSize = 0;
        public bool isAlive
        {
            // Alive strictly while life is positive, so a particle created with life 0 starts
            // dead.
            get { return life > 0; }
        }

        /// <summary>
        /// Просто частичка вот так
        /// </summary>
        public Particle(Vector2 pos, float speed, float rot, int life, Vector4 color, float size)
        {
            this.pos = pos;
            this.rot = rot;
            this.speed = speed;
            this.life = life;
            this.color = color;
            this.size = size;

            this.initLife = life;
            this.initSize = size;
        }

        /// <summary>
        /// Обновить состояние частички
        /// </summary>
        public void Update()
        {
            // Life is decremented before the size is recomputed, so the last update gives size 0.
            // For example, initLife 10 and initSize 4 give size 3.6 after the first Update.
            life--;
            Fwd();
            size = initSize * ((float)life / initLife);

        }

        /// <summary>
        /// Частичка двинулась вперед
        /// </summary>
        private void Fwd()
        {
            // rot is in radians; the step is a unit vector scaled by speed, so speed is distance
            // per update.
            float x = (float)Math.Cos(rot);
            float y = (float)Math.Sin(rot);

            pos += new Vector2(x, y) * speed;
        }
    }
}
