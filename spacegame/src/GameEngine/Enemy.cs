/*
 * Base steering and death handling for enemy ships. While AI is on, Update applies first-argument
 * force when farther than min_radius plus rnd from the player, and otherwise second-argument force
 * signed by k. It also pushes away from the first neighbour closer than 70 and clamps force per
 * axis to max_speed. Subclasses retune these fields or switch AI off. Kill counts the kill, plays
 * a panned explosion and spawns particles or an effect before Sprite.Kill.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace spacegame.GameEngine
{
    public class Enemy : Sprite
    {
        /// <summary>
        /// Set to +1 or -1, picked about 50/50 in the constructor; it sets the sideways direction,
        /// and neighbours push the opposite way.
        /// </summary>
        public int k;
        public bool IntersectDamage = false;
        public float ExplosionSize = 1.0f;
        public bool AI = true;
        protected int rnd;
        protected float max_speed = 150;
        protected float min_radius = 200;
        public Enemy(Game game, Vector2 pos, Texture2D tex) : base(game, pos, tex)
        {
            rnd = Global.rnd.Next(100);
            k = 1;
            if (rnd < 50)
                k = -1;

            // Next(31) / 10 is integer division, so the value added is a whole number from 0 to 3.
            SetRotation(Rotation() + Global.rnd.Next(31) / 10);
        }

        public override void Update(GameTime gameTime)
        {
            if (AI)
            {

                // К центру или влево-вправо
                if (Math.Abs(Global.GetDistance(pos, Global.engine.s_player.Position())) > min_radius + rnd)
                {
                    // With rnd 60, outside the radius the push is 7 + 3 = 10 on the first
                    // argument; inside it the push is (2 + 2) * k = ±4 on the second.
                    addFwdForce(7 + rnd / 20, 0);
                }
                else
                {
                    addFwdForce(0, (2 + rnd / 30) * k);
                }
                // The list includes this enemy itself, which is skipped. The break stops after
                // the first match.
                foreach (Enemy e in Global.engine.Enemies)
                {
                    if (e != this && Math.Abs(Global.GetDistance(pos, e.Position())) < 70)
                    {
                        addFwdForce(0, (5 + rnd / 30) * e.k * (-1));
                        rnd += e.k;
                        // rnd drifts by each neighbour's k and snaps back to 70 once it leaves
                        // ±100; negative values shrink the approach radius.
                        if (rnd > 100 || rnd < -100)
                            rnd = 70;
                        break;
                    }
                }

                //Отражение от границ
                if (pos.Y < 0 || pos.Y > Global.VRES || pos.X < 0 || pos.X > Global.HRES)
                    addFwdForce(15, 0);

                // Each axis is clamped separately and keeps its sign, so -200 with max_speed 150
                // becomes -150.
                if (Math.Abs(force.X) > max_speed)
                    force.X = max_speed * (force.X < 0 ? -1 : 1);
                if (Math.Abs(force.Y) > max_speed)
                    force.Y = max_speed * (force.Y < 0 ? -1 : 1);
            }
            if (IntersectDamage)
                InterDmg();
            base.Update(gameTime);
        }
        public virtual void InterDmg()
        {
            Enemy e = this;
            Sprite s = Global.engine.s_player;
            int ew = (e.Width() > e.Height() ? e.Width() : e.Height());
            // Coarse squares are sized by the larger side and centred on each position; both these
            // squares and the Bounds rectangles must overlap before damage applies.
            Rectangle eR = new Rectangle((int)e.Position().X - ew / 2, (int)e.Position().Y - ew / 2, ew, ew);
            int sw = (s.Width() > s.Height() ? s.Width() : s.Height());
            Rectangle sR = new Rectangle((int)s.Position().X - sw / 2, (int)s.Position().Y - sw / 2, sw, sw);

            if (sR.Intersects(eR) && Bounds().Intersects(Global.engine.s_player.Bounds()))
            {
                HP = -1;
                Kill();
                s.Hit(5);
            }
        }
        public override void Kill()
        {
            Global.engine.AchievemntInfo_TotalKills++;
            // X of 0 pans to -1, HRES/2 pans to 0 and HRES pans to 1, clamped when off screen.
            float panN = MathHelper.Clamp((pos.X / Global.HRES - .5F) * 2, -1, 1);
            Global.sfx_explosion.Play(.1f+ Global.engine.camera_speed/400, 0, panN);
            if (Global.UserSettings.USE_PARTICLES)
            {
                Global.engine.emList.Add(new ParticleEmitter(Position(),
                    0, 6.28f, (int)(20 * Global.UserSettings.PARTICLES_INTENSY),
                   30, 3, ExplosionSize * 4,
                   new Vector4(1, 0.5F, 0.1F, 0.4F), 20, 0, 0));

                Global.engine.emList.Add(new ParticleEmitter(Position(),
                    0, 6.28f, (int)(40 * Global.UserSettings.PARTICLES_INTENSY),
                 30, 3, ExplosionSize * 6,
                   new Vector4(.9F, .9F, .1F, .4F), 15, 0, 0));
            }
            else
                Global.effectman.AddEffect(Position(), "explode", 1);
            base.Kill();
        }
    }
}
