/*
 * Player and enemy projectiles that move themselves on each Update before handing over to the base
 * Bullet update. Straight shots advance a fixed distance per tick. Rockets count their ticks and
 * run a launch kick first, then steer and thrust: player rockets turn toward the nearest enemy,
 * and enemy rockets turn toward the player. When killed, player projectiles leave a particle
 * burst, or a named effect if particles are turned off, and the particle count scales with the
 * particle intensity setting.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace spacegame.GameEngine
{
    /// <summary>
    /// Пример стрелялки
    /// </summary>
    public class SimpleBullet : Bullet
    {
        /// <summary>
        /// Distance passed to GoForward on every Update, so the shot moves at a constant speed
        /// along its rotation.
        /// </summary>
        public float Speed;

        public SimpleBullet(Game game, Vector2 pos, Texture2D texture, float Speed, float power, int HP = 1) :
            base(game, pos, texture, power, HP)
        {
            this.Speed = Speed;
        }
        /// <summary>
        /// Adds the death visual before base.Kill. The user setting chooses between a particle
        /// emitter at the bullet's position and the "miniexp" effect.
        /// </summary>
        public override void Kill()
        {
            if (Global.UserSettings.USE_PARTICLES)
                Global.engine.emList.Add(new ParticleEmitter(Position(), Rotation() + (float)Math.PI/2, 1, (int)(5*Global.UserSettings.PARTICLES_INTENSY), 10, 1, 6f,
                                                  new Vector4(1, 1, 1, 1), 5f, 0f, 0f));
            else

                Global.effectman.AddEffect(Position(), "miniexp", 0.4f);
            base.Kill();
        }
        public override void Update(GameTime gameTime)
        {
            GoForward(Speed);
            base.Update(gameTime);
        }
    }
    /// <summary>
    /// Player missile whose behaviour is split into phases by its own tick count: launch kick,
    /// sideways drift, homing with thrust, then thrust only.
    /// </summary>
    public class RocketBullet : Bullet
    {
        /// <summary>
        /// Multiplies every sideways force, so rockets built with 1 and -1 peel off to opposite
        /// sides.
        /// </summary>
        int side;

        /// <summary>
        /// Number of Updates since launch; each flight phase below is keyed on this value.
        /// </summary>
        int tick = 0;
        public RocketBullet(Game game, Vector2 pos, float pow, int hp, int side = 1)
            : base(game, pos, Global.s_long_bullet, pow, hp)
        {
            this.side = side;
        }
        public override void Kill()
        {
            if (Global.UserSettings.USE_PARTICLES)
                Global.engine.emList.Add(new ParticleEmitter(Position(), Rotation() + (float)Math.PI / 2, 0.3f, (int)(30 * Global.UserSettings.PARTICLES_INTENSY), 10, 3, 4f,
                                                  new Vector4(1, 1, 1, 1), 10f, 0f, 0f));
            else
                Global.effectman.AddEffect(Position(), "missile", 0.7f);
            base.Kill();
        }
        public override void Update(GameTime gameTime)
        {
            tick++;
            // On the first update only, a strong push backward (-500 forward) and sideways (-200
            // times side).
            if (tick == 1)
            {
                addFwdForce(-500, side * -200);
            }
            // Ticks 16 to 19 add a smaller sideways push in the same direction as the launch kick.
            if (tick > 15 && tick < 20)
            {
                addFwdForce(0f, side * -50);
            }
            // From tick 21 the rocket thrusts forward and leaves a blue trail on every update. It
            // steers only while tick is below 180, and after that it keeps its last heading.
            if (tick > 20)
            {
                if (tick < 180)
                {

                    // Linear scan for the nearest enemy. With no enemies, closest stays null and
                    // the rocket does not turn.
                    Enemy closest = null;
                    float mindist = 0;
                    foreach (var enemy in Global.engine.Enemies)
                    {
                        var dist = Global.GetDistance(enemy.Position(), pos);
                        if (closest == null || dist < mindist)
                        {
                            mindist = dist;
                            closest = enemy;
                        }
                    }
                    if (closest != null)
                        GameRotate(Global.getAngle(Position(), closest.Position()), 0.05f);
                    // Takes the first RocketBullet in Bullets that lies within 50 units, pushes it
                    // 30 sideways and this rocket 30 the other way, then stops searching.
                    foreach (var rocket in Global.engine.Bullets.OfType<RocketBullet>())
                    {
                        if (Math.Abs(Global.GetDistance(rocket.Position(), this.Position())) < 50)
                        {
                            rocket.addFwdForce(0, 30);
                            this.addFwdForce(0, -30);
                            break;
                        }
                    }
                }
                addFwdForce(60, 0);
                if (Global.UserSettings.USE_PARTICLES)
                    Global.engine.emList.Add(new ParticleEmitter(Position(), Rotation() + (float)Math.PI / 2, 0.7f, (int)(1 * Global.UserSettings.PARTICLES_INTENSY), 3, 1, 8f,
                                                  new Vector4(0, 0, 1, 1), 10f, 0f, 15f));
            }
            base.Update(gameTime);
        }
    }

    /// <summary>
    /// Enemy straight shot: moves Speed units forward on each update, with no death effect of its
    /// own.
    /// </summary>
    public class En_SimpleBullet : EnemyBullet
    {
        public float Speed;

        public En_SimpleBullet(Game game, Vector2 pos, Texture2D texture, float Speed, float power, int HP = 1) :
            base(game, pos, texture, power, HP)
        {
            this.Speed = Speed;
        }
        
        public override void Update(GameTime gameTime)
        {
            GoForward(Speed);
            base.Update(gameTime);
        }
    }
    /// <summary>
    /// Enemy missile that starts thrusting on its first update and turns toward the player's
    /// current position.
    /// </summary>
    public class En_RocketBullet : EnemyBullet
    {
        int side;
        int tick = 0;
        public En_RocketBullet(Game game, Vector2 pos, float pow, int hp, int side = 1)
            : base(game, pos, Global.s_long_bullet, pow, hp)
        {
            this.side = side;
        }
        public override void Update(GameTime gameTime)
        {
            tick++;
            // Homes on the player for the first 199 updates at turn rate 0.08, then keeps its last
            // heading.
            if (tick < 200)
            {
                GameRotate(Global.getAngle(Position(), Global.engine.s_player.Position()), 0.08f);                
            }
                // Constant forward thrust of 20 on every update, with a red particle trail when
                // particles are enabled.
                addFwdForce(20, 0);
                if (Global.UserSettings.USE_PARTICLES)
                    Global.engine.emList.Add(new ParticleEmitter(Position(), Rotation() + (float)Math.PI / 2, 0.7f, (int)(1 * Global.UserSettings.PARTICLES_INTENSY), 3, 1, 4f,
                                                  new Vector4(1, 0, 0, 1), 10f, 0f, 15f));
            
            base.Update(gameTime);
        }
    }
}
