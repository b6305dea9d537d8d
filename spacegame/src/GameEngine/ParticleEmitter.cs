/*
 * Spawns a burst of particles spread over several updates. Each Update with a positive emitterLife
 * calls shot, which adds count / emitterLife particles with random speed, angle, life and size
 * around rot. Update does not advance or remove those particles.
 */
namespace spacegame.GameEngine {
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    
    public class ParticleEmitter {
    
        public List<Particle> particles;
        public float rot;
        public float offRot, offPos, size;
        public Vector4 color;

        private float ang;
        private int partLife;
        private Vector2 pos;
        private long tick = 0;
        private float speed;
        private int part_per_shot = 0;
        private int emitterLife = 0;
        public bool isAlive
        {
            // Becomes false only when something else empties the particle list.
            get { return particles.Count > 0; }
        }

        /// <summary>
        /// Здесь все нужные параметры для создания объектита эмиттер
        /// </summary>
        public ParticleEmitter(Vector2 pos, float rot, float ang, int count, int particleLife, int emitterLife, float speed, 
            Vector4 color, float size, float offRot, float offPos)
        {

            particles = new List<Particle>();
            // Integer division: count 50 over emitterLife 20 gives 2 per shot, so 40 particles in
            // total; emitterLife 0 throws DivideByZeroException.
            part_per_shot = count / emitterLife;
            this.pos = pos;
            this.rot = rot;
            this.ang = ang;
            // Particle life is halved here, while speed and size are doubled.
            this.partLife = particleLife / 2;
            this.emitterLife = emitterLife;
            this.speed = speed * 2;
            this.color = color;
            this.size = size * 2;
            this.offRot = offRot;
            this.offPos = offPos;
        }

        /// <summary>
        /// Удар эмиттера ток-ток
        /// </summary>
        public void shot()
        {
            for (int a = 0; a < part_per_shot; a++)
            {
                // The spread widens at random by 0 to 0.09 radians.
                float rrot = ang + (float)Global.rnd.Next(0, 10) / 100; 
                // Angles fall in [rot - rrot/2, rot + rrot/2). Speed is 0.2 plus speed times 0 to
                // 0.9, life gains 0 to 9 frames, and size is scaled by 0.5 to 1.49.
                particles.Add(new Particle(pos, (0.2f + speed * ((float)Global.rnd.Next(0, 10) / 10)), rot - rrot / 2 + rrot/part_per_shot * (float)Global.rnd.Next(0, part_per_shot * 10) / 10, partLife + Global.rnd.Next(0, 10), color, size * ((float)Global.rnd.Next(50, 150) / 100)));
            }
        }

        /// <summary>
        /// Обновление эмиттера
        /// </summary>
        public void Update()
        {
            if (emitterLife > 0) shot();
            emitterLife--;
            tick++;
        }
    }
}
