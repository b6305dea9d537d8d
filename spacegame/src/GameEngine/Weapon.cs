/*
 * Weapons that spawn bullets into the engine's lists, for both the player and enemies. Each Weapon
 * is mounted on a sprite at an angle and distance, and Fire calls the subclass's Shot at most once
 * every Freq engine ticks; with Autofire set, Update calls Fire on every update. Shot
 * implementations compute a heading, create SimpleBullet, RocketBullet or their enemy
 * counterparts, and add them to engine.Bullets or engine.EnemyBullets, where Engine moves and
 * collides them. Player guns aim along the player's rotation and grow stronger with clamped_combo;
 * some weapons set Remove once they are spent.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using spacegame.Scenes;

namespace spacegame.GameEngine
{
    public class Weapon : IWeapon
    {
        protected Game game;
        protected Sprite sprite;
        protected Engine engine;
        public float pos_rot;
        protected float pos_pos;
        protected float fireRot;
        protected bool Autofire;
        protected float Speed;
        public float Freq;
        protected float bullet_power;
        protected int bullet_hp;
        protected Texture2D bullet_sprite;
        
        public bool SecondaryWeapon = false;

        //Only for Enemies.
        public float fireRotOffset = 0;

        /// <summary>
        /// Starts at 0 while engine ticks start at -180, so no weapon fires until Tick reaches
        /// Freq.
        /// </summary>
        protected long LastShotTick = 0;

        public bool Remove = false;
        /// <summary>
        /// Mount point: pos_pos units from the sprite's centre at angle pos_rot plus the sprite's
        /// rotation. With both angles 0 and pos_pos 10, it is 10 units along +X.
        /// </summary>
        public Vector2 GetPosition()
        {
            var cos = (float)Math.Cos(pos_rot + sprite.Rotation());
            var sin = (float)Math.Sin(pos_rot + sprite.Rotation());
            return sprite.Position() + new Vector2(cos, sin) * pos_pos;
        }

        public Weapon(Game game, Sprite sprite, Engine engine, Texture2D bullet_sprite, float pos_rotation, float pos_pos,
                                        bool Auto, float Freq, float Bullet_power, int bullet_HP)
        {
            this.bullet_sprite = bullet_sprite;
            this.game = game;
            this.pos_pos = pos_pos;
            this.pos_rot = pos_rotation;
            this.sprite = sprite;
            this.engine = engine;
            Autofire = Auto;
            this.Freq = Freq;
            bullet_power = Bullet_power;
            bullet_hp = bullet_HP;
        }
        public void SetFireRotation(float r)
        {
            fireRot = r;
        }
        public virtual void Shot() { }
        /// <summary>
        /// Rate limiter. With Freq 5, shots can happen at ticks 5, 10, 15 and so on, no matter how
        /// often Fire is called.
        /// </summary>
        public virtual void Fire()
        {
            if (engine.Tick - LastShotTick >= Freq)
            {
                Shot();
                LastShotTick = engine.Tick;
            }
        }
        public virtual void Update(GameTime gameTime)
        {
            if (Autofire)
                Fire();
        }
    }

    public class PlayerWeapon : Weapon
    {
        public bool canShot = false;
        /// <summary>
        /// Added to the firing angle, so several guns on one mount can spread into a fan.
        /// </summary>
        public float rotOffset = 0;
        public PlayerWeapon(Game game, Sprite sprite, Engine engine, Texture2D bullet_sprite, float pos_rotation, float pos_pos,
                                        bool Auto, float Freq, float Bullet_power, int bullet_HP, float rotOffset)
            : base(game, sprite, engine, bullet_sprite, pos_rotation, pos_pos, Auto, Freq, Bullet_power, bullet_HP)
        {
            this.rotOffset = rotOffset;
        }
    }
    /// <summary>
    /// Secondary weapon that owns a PlayerWeaponExplode, which is queued onto the sprite through
    /// WeaponsToAdd.
    /// </summary>
    public class PlayerWeaponBomb : PlayerWeapon
    {
        PlayerWeaponExplode ex;
        public PlayerWeaponBomb(Game game, Sprite sprite, Engine engine)
            : base(game, sprite, engine, Global.s_bullet, 0, 0, false, 0, 0, 0, 0)
        {
            SecondaryWeapon = true;
            ex = new PlayerWeaponExplode(game, sprite, engine);
            sprite.WeaponsToAdd.Add(ex);
        }
        /// <summary>
        /// The first Shot switches Autofire on. With Freq 0 the bomb then fires on every update,
        /// drives the explode weapon, and marks itself for removal once the explode weapon is
        /// spent.
        /// </summary>
        public override void Shot()
        {
            Autofire = true;
            ex.Shot();
            if (ex.Remove)
                Remove = true;
            base.Shot();
        }
    }
    
    public class PlayerWeaponExplode : PlayerWeapon
    {
        /// <summary>
        /// Number of Shot calls. It picks which calls emit a ring and when the weapon is spent.
        /// </summary>
        int tick = 0;
        public PlayerWeaponExplode(Game game, Sprite sprite, Engine engine)
            : base(game, sprite, engine, Global.s_bullet, 0, 0, true, 1, 100, 1, 0)
        {
            Speed = 20;
        }
        /// <summary>
        /// The 10th call sets Remove and emits nothing. Calls 2, 4, 6 and 8 each emit a ring, so
        /// four rings in total.
        /// </summary>
        public override void Shot()
        {
            // Ring start angle in hundredths of a radian, from 1 to 19.
            int ang = Global.rnd.Next(1, 20);
            tick++;
            if (tick >= 10)
            {
                Remove = true;
                return;
            }
            // Walks angles up to 628 hundredths, roughly a full turn, in random steps of 10 to 39,
            // firing one bullet (speed 20, power 100) at each angle.
            if (tick % 2 == 0)
                for (var i = ang; i < 628; i += ang)
                {
                    ang = Global.rnd.Next(10, 40);
                    fireRot = i / 100f;
                    var simplebullet = new SimpleBullet(game, GetPosition(), bullet_sprite, Speed, bullet_power, bullet_hp);

                    simplebullet.SetRotation(fireRot);                    
                    engine.Bullets.Add(simplebullet);
                }
            
            base.Shot();
        }

    }

    public class PlayerWeaponPointForward : PlayerWeapon
    {
        public PlayerWeaponPointForward(Game game, Sprite sprite, Engine engine, float pos_rotation, float pos_pos,
                                        bool Auto, float Speed, float Freq, float Bullet_power, int bullet_HP, float rotOffset)
            : base(game, sprite, engine, Global.s_bullet, pos_rotation, pos_pos, Auto, Freq, Bullet_power, bullet_HP, rotOffset)
        {
            this.Speed = Speed;
        }
        public override void Shot()
        {
            // The player's rotation minus a quarter turn, plus the gun's rotOffset.
            fireRot = engine.s_player.Rotation() - (float)Math.PI / 2 + rotOffset;
            // Combo bonus. With clamped_combo 30, speed rises by 5 and power by 0.6.
            var simplebullet = new SimpleBullet(game, GetPosition(), bullet_sprite, Speed + engine.s_player.clamped_combo/6f, bullet_power + engine.s_player.clamped_combo / 50f, bullet_hp);

            simplebullet.SetRotation(fireRot);
            engine.Bullets.Add(simplebullet);            
            base.Shot();
        }
    }
    public class PlayerWeaponPointForward_RHYTM : PlayerWeapon
    {
        public PlayerWeaponPointForward_RHYTM(Game game, Sprite sprite, Engine engine, float pos_rotation, float pos_pos,
                                        bool Auto, float Speed, float Freq, float Bullet_power, int bullet_HP, float rotOffset)
            : base(game, sprite, engine, Global.s_dot2, pos_rotation, pos_pos, Auto, Freq, Bullet_power, bullet_HP, rotOffset)
        {
            this.Speed = Speed;
        }
        public override void Shot()
        {
            fireRot = engine.s_player.Rotation() - (float)Math.PI / 2 + rotOffset;
            // Same aim as the forward gun, but the combo raises only power, not speed.
            var simplebullet = new SimpleBullet(game, GetPosition(), bullet_sprite, Speed, bullet_power + engine.s_player.clamped_combo / 50f, bullet_hp);

            simplebullet.SetRotation(fireRot);
            engine.Bullets.Add(simplebullet);            
            base.Shot();
        }
    }
    public class PlayerWeaponPointForward_RHYTM2 : PlayerWeapon
    {
        public PlayerWeaponPointForward_RHYTM2(Game game, Sprite sprite, Engine engine, float pos_rotation, float pos_pos,
                                        bool Auto, float Speed, float Freq, float Bullet_power, int bullet_HP, float rotOffset)
            : base(game, sprite, engine, Global.s_bullet, pos_rotation, pos_pos, Auto, Freq, Bullet_power, bullet_HP, rotOffset)
        {
            this.Speed = Speed;
        }
        public override void Shot()
        {
            fireRot = engine.s_player.Rotation() - (float)Math.PI / 2 + rotOffset;
            var simplebullet = new SimpleBullet(game, GetPosition(), bullet_sprite, Speed, bullet_power + engine.s_player.clamped_combo / 50f, bullet_hp);

            simplebullet.SetRotation(fireRot);
            engine.Bullets.Add(simplebullet);            
            base.Shot();
        }
    }
    public class PlayerWeaponPointForward_RHYTM3 : PlayerWeapon
    {
        public PlayerWeaponPointForward_RHYTM3(Game game, Sprite sprite, Engine engine, float pos_rotation, float pos_pos,
                                        bool Auto, float Speed, float Freq, float Bullet_power, int bullet_HP, float rotOffset)
            : base(game, sprite, engine, Global.s_long_bullet, pos_rotation, pos_pos, Auto, Freq, Bullet_power, bullet_HP, rotOffset)
        {
            this.Speed = Speed;
        }
        public override void Shot()
        {
            fireRot = engine.s_player.Rotation() - (float)Math.PI / 2 + rotOffset;
            var simplebullet = new SimpleBullet(game, GetPosition(), bullet_sprite, Speed, bullet_power + engine.s_player.clamped_combo / 50f, bullet_hp);

            simplebullet.SetRotation(fireRot);
            engine.Bullets.Add(simplebullet);            
            base.Shot();
        }
    }

    /// <summary>
    /// Beam made of eight stacked shots sent out on every Fire.
    /// </summary>
    public class PlayerWeaponBeam : PlayerWeapon
    {
        public PlayerWeaponBeam(Game game, Sprite sprite, Engine engine, float pos_rotation, float pos_pos)
            : base(game, sprite, engine, Global.s_beam, pos_rotation, pos_pos, false, 1, 
                    (0.2f + (engine.s_player.clamped_combo / 200.0f))*(UnlockManager.isAchieved("DAMAGE") ? 1.5f : 1f), 10000, 0)
        {
            Speed = 1500;
        }
        public override void Shot()
        {
            if (engine.Bullets == null) return;
            fireRot = engine.s_player.Rotation() - (float)Math.PI / 2;
            // Places the segments 100, 300, … 1500 units ahead of the mount, so they cover the
            // line at once.
            for (var i = 0; i < 8; i++)
            {
                var simplebullet = new SimpleBullet(game, GetPosition(), bullet_sprite, Speed, bullet_power, bullet_hp);
                simplebullet.SetRotation(fireRot);
                simplebullet.GoForward(100 + i * 200);
                engine.Bullets.Add(simplebullet);
            }
            base.Shot();
        }
    }
    public class PlayerWeaponMissile : PlayerWeapon
    {
        bool switch_side = false;
        int side = 1;        
        public PlayerWeaponMissile(Game game, Sprite sprite, Engine engine, float pos_rotation, float pos_pos,
                                        bool Auto, float Freq, float Bullet_power, int bullet_HP, int init_side = 1, bool switch_side = true)
            : base(game, sprite, engine, Global.s_long_bullet, pos_rotation, pos_pos, Auto, Freq, Bullet_power, bullet_HP, 0)
        {            
            side = init_side;
            this.switch_side = switch_side;
        }
        public override void Shot()
        {
            // Rockets start along the player's heading. RocketBullet then handles the kick, the
            // drift and the homing.
            fireRot = engine.s_player.Rotation() - (float)Math.PI / 2;
            var tb = new RocketBullet(game, GetPosition(), bullet_power, bullet_hp, side);
            tb.SetRotation(fireRot);
            if (engine.Bullets == null) return;
                engine.Bullets.Add(tb);
            // With switch_side set, consecutive missiles alternate sides.
            if (switch_side)
                side *= -1;
            base.Shot();
        }
    }
    public class En_w_Beam : Weapon
    {
        public int tick = 0;
        public En_w_Beam(Game game, Sprite sprite, Engine engine, float pos_rotation, float pos_pos)
            : base(game, sprite, engine, Global.s_beam, pos_rotation, pos_pos, true, 1, 0.1f, 1)
        {
            Speed = 1500;
        }
        /// <summary>
        /// Charges by 2 for each Shot call while the sprite's bounds touch the rectangle
        /// 50,50,970,720. Once tick passes 300 it fires an eight-segment enemy beam on every call
        /// until tick passes 420, then resets to 0. From 0, that means 151 charging calls before
        /// the first burst.
        /// </summary>
        public override void Shot()
        {
            if (sprite.Bounds().Intersects(new Rectangle(50, 50, 970, 720))) tick+=2;            
            fireRot = sprite.Rotation() - (float)Math.PI / 2;
            if (tick > 300)
            {
                Global.sfx_shot.Play(0.6f, 1, 0);
                for (var i = 0; i < 8; i++)
                {
                    var simplebullet = new En_SimpleBullet(game, GetPosition(), bullet_sprite, Speed, bullet_power, bullet_hp);
                    simplebullet.sound = false;
                    simplebullet.SetRotation(fireRot + fireRotOffset);
                    simplebullet.GoForward(100 + i * 200);
                    engine.EnemyBullets.Add(simplebullet);
                }
                if (tick > 420)
                {
                    tick = 0;
                }
                base.Shot();
            }
        }
    }
    public class En_W_PointForward : Weapon
    {
        public En_W_PointForward(Game game, Sprite sprite, Engine engine, float pos_rotation, float pos_pos,
                                        bool Auto, float Speed, float Freq, int Bullet_power, int bullet_HP)
            : base(game, sprite, engine, Global.s_bigbullet, pos_rotation, pos_pos, Auto, Freq, Bullet_power, bullet_HP)
        {
            this.Speed = Speed;
        }
        public override void Shot()
        {
            // Fires along the enemy sprite's own rotation, shifted by fireRotOffset.
            fireRot = sprite.Rotation() - (float)Math.PI / 2;
            var simplebullet = new En_SimpleBullet(game, GetPosition(), bullet_sprite, Speed, bullet_power, bullet_hp);                
            simplebullet.SetRotation(fireRot + fireRotOffset);
            
            engine.EnemyBullets.Add(simplebullet);
            base.Shot();
        }
    }
    public class En_Missile : Weapon
    {
        bool switch_side = false;
        int side = 1;
        public En_Missile(Game game, Sprite sprite, Engine engine, float pos_rotation, float pos_pos,
                                        bool Auto, float Freq, int Bullet_power, int bullet_HP, int init_side = 1, bool switch_side = true)
            : base(game, sprite, engine, Global.s_long_bullet, pos_rotation, pos_pos, Auto, Freq, Bullet_power, bullet_HP)
        {
            side = init_side;
            this.switch_side = switch_side;
        }
        public override void Shot()
        {
            // The initial heading comes from the player's rotation plus fireRotOffset.
            // En_RocketBullet then turns toward the player on its own.
            fireRot = engine.s_player.Rotation() - (float)Math.PI / 2;
            var tb = new En_RocketBullet(game, GetPosition(), bullet_power, bullet_hp);
            tb.SetRotation(fireRot + fireRotOffset);
            engine.EnemyBullets.Add(tb);
            if (switch_side)
                side *= -1;
            base.Shot();
        }
    }
}
