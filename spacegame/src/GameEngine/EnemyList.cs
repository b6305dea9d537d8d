/*
 * Concrete enemy types. Each constructor sets HP, max_speed and min_radius, and sometimes
 * ExplosionSize, which Enemy.Update and Enemy.Kill read; most also mount weapons in Weapons. Most
 * Update overrides turn toward the player with GameRotate at a per-type rate from 0.3 down to
 * 0.004, and some recompute max_speed from camera_speed before base.Update. Several Kill overrides
 * queue one Enemy_nuke in AddChildEnemies, whose own Kill gives the player a PlayerWeaponExplode.
 * The AI spike types defer to an AI script until it stops working. Enemy_slave replays its
 * master's pose five updates late.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace spacegame.GameEngine
{
    /// <summary>
    /// A spike driven by an AI script: while the script's isWorking holds, the script controls
    /// movement; after that, the ship turns quickly toward the player, uses Enemy's steering and
    /// deals contact damage.
    /// </summary>
    public class Enemy_AI_spike : Enemy
    {
        public AI ai;
        public Enemy_AI_spike(Game game, Vector2 pos, AI ai)
            : base(game, pos, Global.en_x)
        {
            HP = 30;
            max_speed = 300;
            min_radius = 400;
            ExplosionSize = 1.5f;
            IntersectDamage = true;
            // The AI receives its ship here, so each ship needs its own AI object; sharing one
            // would redirect its e to the last ship built.
            ai.e = this;
            this.ai = ai;
        }
        public override void Update(GameTime gameTime)
        {
            // Top speed follows camera_speed: a camera_speed of 100 gives 100 + 300 * 1 / 5 = 160.
            max_speed = 100 + 300 * (Global.engine.camera_speed / 100) / 5;
            if (ai.isWorking)
                ai.update();
            else
            {
                GameRotate(Global.getAngle(Position(), Global.engine.s_player.Position()),0.3f);
            }
            base.Update(gameTime);
        }
    }
    /// <summary>
    /// Same behaviour as Enemy_AI_spike, with 40 HP and a different texture.
    /// </summary>
    public class Enemy_AI_spike1 : Enemy
    {
        public AI ai;
        public Enemy_AI_spike1(Game game, Vector2 pos, AI ai)
            : base(game, pos, Global.en_pike)
        {
            HP = 40;
            max_speed = 300;
            min_radius = 400;
            ExplosionSize = 1.5f;
            IntersectDamage = true;
            ai.e = this;
            this.ai = ai;
        }
        public override void Update(GameTime gameTime)
        {
            max_speed = 100 + 300 * (Global.engine.camera_speed / 100) / 5;
            if (ai.isWorking)
                ai.update();
            else
            {
                GameRotate(Global.getAngle(Position(), Global.engine.s_player.Position()), 0.3f);
            }
            base.Update(gameTime);
        }
    }
    /// <summary>
    /// A heavy ship that the laser ship, big ship and snake head drop on death; min_radius 10 lets
    /// it close almost onto the player while turning slowly at 0.05.
    /// </summary>
    public class Enemy_nuke : Enemy
    {
        public Enemy_nuke(Game game, Vector2 pos)
            : base(game, pos, Global.en_nuclear)
        {
            HP = 100;
            max_speed = 300;
            min_radius = 10;
            ExplosionSize = 2;
        }

        public override void Update(GameTime gameTime)
        {
            GameRotate(Global.getAngle(pos, Global.engine.s_player.Position()), 0.05f);
            base.Update(gameTime);
        }
        public override void Kill()
        {
            // Бьющий
            Global.engine.s_player.Weapons.Add(
                new PlayerWeaponExplode(game, this, Global.engine)
                );
            base.Kill();
        }
    }
    public class Enemy_smallship : Enemy
    {
        public Enemy_smallship(Game game, Vector2 pos)
            : base(game, pos, Global.en_small)
        {
            HP = 20;
            max_speed = 500;
            min_radius = 50;
            // A single forward gun; a top speed of 500 and a radius of 50 let it close in fast.
            Weapons.Add(new En_W_PointForward(game, this, Global.engine, 0, 0, true, 3, 120, 1, 1));
        }
        public override void Update(GameTime gameTime)
        {
            GameRotate(Global.getAngle(pos, Global.engine.s_player.Position()), 0.05f);
            base.Update(gameTime);
        }
    }
    /// <summary>
    /// A beam ship whose movement follows its beam weapon's tick: it slows as tick rises and nearly
    /// stops once tick reaches 300.
    /// </summary>
    public class Enemy_laasership : Enemy
    {
        En_w_Beam w;
        bool canDropNuke = true;
        public Enemy_laasership(Game game, Vector2 pos)
            : base(game, pos, Global.en_s3)
        {
            HP = 1000;
            max_speed = 150;
            min_radius = 300;
            w = new En_w_Beam(game, this, Global.engine, 0, 0);
            Weapons.Add(w);
        }
        public override void Update(GameTime gameTime)
        {
            // Before tick 300, speed is 150 - tick / 3, for example 100 at tick 150; the turn
            // target is offset 0.1 from the player's angle.
            if (w.tick < 300)
            {
                max_speed = (150 - w.tick / 3);
                GameRotate(0.1f + Global.getAngle(Position(), Global.engine.s_player.Position()), 0.04f);
            }
            // From tick 300 on, speed is 10 and turning is much slower, 0.007 against 0.04.
            if (!(w.tick < 300))
            {
                max_speed = 10;
                GameRotate(0.1f + Global.getAngle(Position(), Global.engine.s_player.Position()), 0.007f);
            }
            base.Update(gameTime);
        }
        public override void Kill()
        {
            // The flag stops a repeated Kill call from queueing a second nuke; the nuke goes to
            // AddChildEnemies and not to Enemies, which Enemy.Update enumerates.
            if (canDropNuke)
            {
                Global.engine.AddChildEnemies.Add(new Enemy_nuke(game, Position()));
                canDropNuke = false;
            }
            base.Kill();
        }
    }
    public class Enemy_Debug : Enemy
    {
        En_W_PointForward w;
        public Enemy_Debug(Game game, Vector2 pos)
            : base(game, pos, Global.en_pike)
        {
            HP = 10;
            max_speed = 500;
            min_radius = 0;
            w = new En_W_PointForward(game, this, Global.engine, 0, 0, true, 4, 120, 1, 1);
            Weapons.Add(w);
        }
        /// <summary>
        /// The override is empty and skips base.Update, so no steering, speed clamp or other Enemy
        /// update runs for this ship.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
        }
    }
    /// <summary>
    /// A weaponless spike that turns hard toward the player and checks contact itself, since
    /// IntersectDamage stays false.
    /// </summary>
    public class Enemy_spike : Enemy
    {
        En_W_PointForward w;
        public Enemy_spike(Game game, Vector2 pos)
            : base(game, pos, Global.en_s6)
        {
            HP = 10;
            max_speed = 300;
            min_radius = 400;
            ExplosionSize = 0.5f;
        }
        public override void Update(GameTime gameTime)
        {
            max_speed = 100 + 300 * (Global.engine.camera_speed / 100) / 5;
            GameRotate(Global.getAngle(Position(), Global.engine.s_player.Position()), 0.3f);

            Enemy e = this;
            Sprite s = Global.engine.s_player;
            int ew = (e.Width() > e.Height() ? e.Width() : e.Height());
            Rectangle eR = new Rectangle((int)e.Position().X - ew / 2, (int)e.Position().Y - ew / 2, ew, ew);
            int sw = (s.Width() > s.Height() ? s.Width() : s.Height());
            Rectangle sR = new Rectangle((int)s.Position().X - sw / 2, (int)s.Position().Y - sw / 2, sw, sw);

            // Uses the same two-stage test as Enemy.InterDmg; on contact the spike dies and the
            // player takes Hit(5), and base.Update still runs afterward in this frame.
            if (sR.Intersects(eR) && Bounds().Intersects(Global.engine.s_player.Bounds()))
            {
                HP = -1;
                Kill();
                s.Hit(5);
            }

            base.Update(gameTime);
        }
    }
    /// <summary>
    /// Behaves like Enemy_spike, with 30 HP, a larger explosion and another texture; the contact
    /// check is duplicated in both classes.
    /// </summary>
    public class Enemy_hard_spike : Enemy
    {
        En_W_PointForward w;
        public Enemy_hard_spike(Game game, Vector2 pos)
            : base(game, pos, Global.en_spike2)
        {
            HP = 30;
            max_speed = 300;
            min_radius = 400;
            ExplosionSize = 0.7f;
        }
        public override void Update(GameTime gameTime)
        {
            max_speed = 100 + 300 * (Global.engine.camera_speed / 100) / 5;
            GameRotate(Global.getAngle(Position(), Global.engine.s_player.Position()), 0.3f);

            Enemy e = this;
            Sprite s = Global.engine.s_player;
            int ew = (e.Width() > e.Height() ? e.Width() : e.Height());
            Rectangle eR = new Rectangle((int)e.Position().X - ew / 2, (int)e.Position().Y - ew / 2, ew, ew);
            int sw = (s.Width() > s.Height() ? s.Width() : s.Height());
            Rectangle sR = new Rectangle((int)s.Position().X - sw / 2, (int)s.Position().Y - sw / 2, sw, sw);

            if (sR.Intersects(eR) && Bounds().Intersects(Global.engine.s_player.Bounds()))
            {
                HP = -1;
                Kill();
                s.Hit(5);
            }

            base.Update(gameTime);
        }
    }
    public class Enemy_pike : Enemy
    {
        En_W_PointForward w;
        public Enemy_pike(Game game, Vector2 pos)
            : base(game, pos, Global.en_pike)
        {
            HP = 30;
            max_speed = 500;
            min_radius = 0;
            w = new En_W_PointForward(game, this, Global.engine, 0, 0, true, 4, 120, 1, 1);
            Weapons.Add(w);
        }
        public override void Update(GameTime gameTime)
        {
            // A camera_speed of 200 gives 100 + 400 * 1 = 500, the constructor's value; the 0.1
            // added to the angle aims slightly off the player.
            max_speed = 100 + 400 * (Global.engine.camera_speed / 200);
            GameRotate((0.1F + Global.getAngle(Position(), Global.engine.s_player.Position())), 0.05f);
            base.Update(gameTime);
        }
    }
    public class Enemy_missile : Enemy
    {
        En_W_PointForward w;
        public Enemy_missile(Game game, Vector2 pos)
            : base(game, pos, Global.en_s4)
        {
            HP = 150;
            max_speed = 500;
            min_radius = 0;
            Weapons.Add(new En_Missile(game, this, Global.engine, 0, 0, true, 180, 1, 1, -1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, 0, 0, true, 180, 1, 1, -1, true));
        }
        public override void Update(GameTime gameTime)
        {
            // 60% of 100 + 200 * camera_speed / 200, so a camera_speed of 200 gives 0.6 * 300 =
            // 180.
            max_speed = .6f* (100 + 200 * (Global.engine.camera_speed / 200));
            GameRotate((0.1F + Global.getAngle(Position(), Global.engine.s_player.Position())), 0.05f);
            base.Update(gameTime);
        }
    }
    public class Enemy_carrier : Enemy
    {
        public Enemy_carrier(Game game, Vector2 pos)
            : base(game, pos, Global.en_carrier)
        {
            HP = 2800;
            max_speed = 60;
            min_radius = 300;

            // Five beams and three launchers, each with its own pair of leading offsets and
            // fireRotOffset; its HP of 2800 is the highest in this file.
            En_w_Beam w = new En_w_Beam(game, this, Global.engine, 0, 10);
            w.fireRotOffset = -0.3f;
            Weapons.Add(w);

            w = new En_w_Beam(game, this, Global.engine, 0, 40);
            w.fireRotOffset = -0.05f;
            Weapons.Add(w);

            w = new En_w_Beam(game, this, Global.engine, 0, -50);
            w.fireRotOffset = 0.05f;
            Weapons.Add(w);

            w = new En_w_Beam(game, this, Global.engine, 0, -85);
            w.fireRotOffset = 0.3f;
            Weapons.Add(w);

            w = new En_w_Beam(game, this, Global.engine, 0, 30);
            w.fireRotOffset = 0.5f;
            Weapons.Add(w);

            Weapons.Add(new En_Missile(game, this, Global.engine, 0.3f, 30, true, 120, 1, 1, 1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, 0, 0, true, 120, 1, 1, -1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, -0.3f, -30, true, 120, 1, 1, -1, true));
        }
        public override void Update(GameTime gameTime)
        {
            // A turn rate of 0.004 is the lowest in this file.
            GameRotate((0.1F + Global.getAngle(Position(), Global.engine.s_player.Position())), 0.004f);
            base.Update(gameTime);
        }
    }
    public class Enemy_supereagle : Enemy
    {
        public Enemy_supereagle(Game game, Vector2 pos)
            : base(game, pos, Global.en_supereagle)
        {
            HP = 800;
            max_speed = 100;
            min_radius = 300;

            // Six launchers in three pairs, with first offsets 0, 0.3 and -0.3; each pair has one
            // launcher with 1 and one with -1 in the tenth argument, plus one beam below.
            Weapons.Add(new En_Missile(game, this, Global.engine, 0f, 0, true, 120, 1, 1, 1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, 0.3f, -100, true, 120, 1, 1, -1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, 0.3f, -50, true, 120, 1, 1, 1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, 0f, 0, true, 120, 1, 1, -1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, -0.3f, 50, true, 120, 1, 1, -1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, -0.3f, 100, true, 120, 1, 1, 1, true));

            Weapons.Add(new En_w_Beam(game, this, Global.engine, 0, 0));
        }
        public override void Update(GameTime gameTime)
        {
            GameRotate((0.1F + Global.getAngle(Position(), Global.engine.s_player.Position())), 0.008f);
            base.Update(gameTime);
        }
    }


    public class Enemy_bigship : Enemy
    {
        bool canDropNuke = true;
        public Enemy_bigship(Game game, Vector2 pos)
            : base(game, pos, Global.en_big)
        {
            HP = 1000;
            max_speed = 100;
            min_radius = 250;
            bound_def_h = 20;
            bound_def_w = 15;

            // Ten forward guns in two mirrored banks of five, 0.7 with 3 and -0.7 with -3, each
            // bank fanned by fireRotOffset 0.4, 0.2, 0, -0.2 and -0.4; four launchers follow.
            En_W_PointForward w = new En_W_PointForward(game, this, Global.engine, 0.7f, 50, true, 3, 120, 1, 1);
            w.fireRotOffset = 0.4f;
            Weapons.Add(w);
            w = new En_W_PointForward(game, this, Global.engine, 0.7f, 25, true, 3, 120, 1, 1);
            w.fireRotOffset = 0.2f;
            Weapons.Add(w);
            w = new En_W_PointForward(game, this, Global.engine, 0.7f, 0, true, 3, 120, 1, 1);
            Weapons.Add(w);
            w = new En_W_PointForward(game, this, Global.engine, 0.7f, -25, true, 3, 120, 1, 1);
            w.fireRotOffset = -0.2f;
            Weapons.Add(w);
            w = new En_W_PointForward(game, this, Global.engine, 0.7f, -50, true, 3, 120, 1, 1);
            w.fireRotOffset = -0.4f;
            Weapons.Add(w);
            w = new En_W_PointForward(game, this, Global.engine, -0.7f, 50, true, -3, 120, 1, 1);
            w.fireRotOffset = 0.4f;
            Weapons.Add(w);
            w = new En_W_PointForward(game, this, Global.engine, -0.7f, 25, true, -3, 120, 1, 1);
            w.fireRotOffset = 0.2f;
            Weapons.Add(w);
            w = new En_W_PointForward(game, this, Global.engine, -0.7f, 0, true, -3, 120, 1, 1);
            Weapons.Add(w);
            w = new En_W_PointForward(game, this, Global.engine, -0.7f, -25, true, -3, 120, 1, 1);
            w.fireRotOffset = -0.2f;
            Weapons.Add(w);
            w = new En_W_PointForward(game, this, Global.engine, -0.7f, -50, true, -3, 120, 1, 1);
            w.fireRotOffset = -0.4f;
            Weapons.Add(w);
            Weapons.Add(new En_Missile(game, this, Global.engine, 0, 40, true, 120, 1, 1, 1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, 0.3f, 40, true, 120, 1, 1, -1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, 0.3f, 0, true, 120, 1, 1, 1, true));
            Weapons.Add(new En_Missile(game, this, Global.engine, 0, 0, true, 120, 1, 1, -1, true));
        }
        public override void Update(GameTime gameTime)
        {
            GameRotate(Global.getAngle(pos, Global.engine.s_player.Position()), 0.01f);
            base.Update(gameTime);
        }
        public override void Kill()
        {
            // The same single-nuke guard as in Enemy_laasership.
            if (canDropNuke)
            {
                Global.engine.AddChildEnemies.Add(new Enemy_nuke(game, Position()));
                canDropNuke = false;
            }
            base.Kill();
        }
    }
    public class Enemy_mship : Enemy
    {
        public Enemy_mship(Game game, Vector2 pos)
            : base(game, pos, Global.en_m)
        {
            HP = 50;
            max_speed = 200;
            min_radius = 300;
            Weapons.Add(new En_Missile(game, this, Global.engine, 0, 0, true, 120, 1, 1, 1, true));
        }

        public override void Update(GameTime gameTime)
        {
            GameRotate(Global.getAngle(pos, Global.engine.s_player.Position()), 0.03f);
            base.Update(gameTime);
        }
    }
    public class Enemy_ship2 : Enemy
    {
        En_W_PointForward w;
        public Enemy_ship2(Game game, Vector2 pos)
            : base(game, pos, Global.en_s5)
        {
            HP = 100;
            max_speed = 200;
            min_radius = 0;
            w = new En_W_PointForward(game, this, Global.engine, 0, 0, true, 4, 120, 1, 1);
            Weapons.Add(w);
            // Enemy's steering is off and the heading is set only here, so movement comes from
            // GoForward(2) each update.
            AI = false;
            SetRotation((float)Math.PI / 2);
        }
        public override void Update(GameTime gameTime)
        {
            GoForward(2);
            // Once the ship is 200 past VRES while alive, HP is forced to -1 and Hit(1) is
            // applied; the HP > 0 test keeps this from repeating on later updates.
            if (Position().Y > Global.VRES + 200 && HP > 0)
            {
                HP = -1;
                Hit(1);
            }
            base.Update(gameTime);
        }
    }
    public class Enemy_slave : Enemy
    {
        En_W_PointForward w;
        public Enemy master;
        /// <summary>
        /// The master's rotation and position, keyed by the tick at which they should be applied.
        /// </summary>
        Dictionary<long, float> rotStack;
        Dictionary<long, Vector2> posStack;
        long tick = 0;

        public Enemy_slave(Game game, Vector2 pos, Enemy master)
            : base(game, pos, Global.en_s5)
        {
            HP = 400;
            max_speed = 200;
            min_radius = 0;

            // master must be non-null, since the constructor reads its rotation and Update reads
            // it on every call.
            this.master = master;
            AI = false;
            rotStack = new Dictionary<long, float>();
            posStack = new Dictionary<long, Vector2>();

            ExplosionSize = 2;
            SetRotation(master.Rotation());
        }
        public override void Update(GameTime gameTime)
        {
            tick++;
            // Records the master's pose for tick + 5 and applies the pose recorded for this tick,
            // so the slave trails five updates behind. Keys stay unique because tick rises by one
            // per call. During the first five updates nothing matches, and the slave keeps its own
            // pose.
            rotStack.Add(tick + 5, master.Rotation());
            posStack.Add(tick + 5, master.Position());

            if (rotStack.ContainsKey(tick))
            {
                SetRotation(rotStack[tick]);
                rotStack.Remove(tick);
            }
            if (posStack.ContainsKey(tick))
            {
                pos = posStack[tick];
                posStack.Remove(tick);
            }

            // Dies as soon as its master is no longer alive.
            if (!master.isAlive())
            {
                HP = -1;
                Kill();
            }

            base.Update(gameTime);
        }
    }
    public class Enemy_SnakeHead : Enemy
    {
        En_w_Beam w;
        public Enemy_SnakeHead(Game game, Vector2 pos)
            : base(game, pos, Global.en_s3)
        {
            HP = 600;
            max_speed = 500;
            min_radius = 50;

            ExplosionSize = 3;

            w = new En_w_Beam(game, this, Global.engine, 0, 0);
            Weapons.Add(w);
        }
        bool canDropNuke = true;
        public override void Update(GameTime gameTime)
        {
            // Same speed formula as Enemy_pike: 500 at a camera_speed of 200.
            max_speed = 100 + 400 * (Global.engine.camera_speed / 200);
            GameRotate((0.1F + Global.getAngle(Position(), Global.engine.s_player.Position())), 0.03f);
            base.Update(gameTime);
        }
        public override void Kill()
        {
            // Counts one worm kill along with the nuke; both sit behind the flag, so a repeated
            // call adds neither.
            if (canDropNuke)
            {
                Global.engine.AchievemntInfo_WormKills++;
                Global.engine.AddChildEnemies.Add(new Enemy_nuke(game, Position()));
                canDropNuke = false;
            }
            base.Kill();
        }
    }
}
