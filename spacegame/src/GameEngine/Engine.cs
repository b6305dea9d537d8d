/*
 * Runs one level: it owns the player, the player's bullets, the enemies and the enemy bullets,
 * plays the song through the audio engine, and ends the level when the song stops or the player
 * dies. Update counts Tick up from -180. Negative ticks form an intro that plays cues and fills
 * the player's HP. From tick 1 it starts playback, feeds SpawnManager, resolves collisions,
 * removes dead objects and samples the song's FFT. Other code reaches the level through
 * Global.engine and queues new enemies in AddChildEnemies, which Update merges before it walks
 * Enemies. After a 180-update fade, a done screen component is added with the score and kill
 * counts.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using JalteBex;
using spacegame.Scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace spacegame.GameEngine
{
    public class Engine : GameComponent
    {

        public bool errorLoading = false;

        /// <summary>
        /// Starts at -180, so the first 180 updates are the intro. Weapons compare it against their
        /// last shot tick, and enemies compare it against upTick.
        /// </summary>
        public long Tick = 0 - 180;
        public float Player_Score = 0;        

        /// <summary>
        /// Path of the song file. If it is empty, Initialize returns before setting the title and
        /// the window caption.
        /// </summary>
        private string file_name = "";
        private float Initial_Volume = 0.7f;

        private bool dispose = false;

        public PlayerSprite s_player;

        public Controller controller;

        public List<Bullet> Bullets;
        public List<Enemy> Enemies;
        public List<EnemyBullet> EnemyBullets;
        /// <summary>
        /// Enemies created in the middle of an update are queued here and moved into Enemies once
        /// per update, because adding to a List while it is being enumerated throws.
        /// </summary>
        public List<Enemy> AddChildEnemies;

        public Game game;

        public Scene scene;

        public int AchievemntInfo_TotalKills = 0;
        public int AchievemntInfo_WormKills = 0;
        public int AchievemntInfo_Difficulty = 0;

        public string song_title = "";

        public float camera_speed;

        public long song_pos = 0;
        public long song_dur = 0;

        public List<ParticleEmitter> emList;

        private SpawnManager spawn_man;

        /// <summary>
        /// Stays -1 until the level ends, then counts the updates of the 180-step fade-out.
        /// </summary>
        private int EndTimer = -1;
        /// <summary>
        /// Tick of the last spawned Enemy_nuke, used to space nukes apart.
        /// </summary>
        private long LastBombTick = 0;

        public JalteBex.JalteBexEngine Audio;
        private JalteBex.LevelCreator LevelCreator;

        /// <summary>
        /// Per-level values that CalcSongSpeed samples by song position to set song_speed.
        /// </summary>
        public List<float> LevelCreatorData;
        public List<float> LevelCreatorSmoothData;

        public float song_speed;

        /// <summary>
        /// Number of consecutive updates in which the playback position did not advance past 1000.
        /// </summary>
        private int stuck = 0;

        /// <summary>
        /// Latest spectrum from the audio engine. CalcSongSpeed reads only bins 0 to 127.
        /// </summary>
        public float[] fft = new float[2048];
        /// <summary>
        /// One weighted band sum is pushed onto each stack per playing update. The 100 is only the
        /// initial capacity.
        /// </summary>
        public Stack<float> low = new Stack<float>(100);
        public Stack<float> lowmid = new Stack<float>(100);
        public Stack<float> mid = new Stack<float>(100);
        public Stack<float> high = new Stack<float>(100);

        public Engine(Game game, Scene scene, JalteBexEngine AudioEng, List<float> Data, List<float> SmoothData, string fname)
            : base(game)
        {
            UnlockManager.Load();

            AchievemntInfo_Difficulty = Global.UserSettings.DIFFICULTY;
            // Published before the player and the weapons are built, so code that reads
            // Global.engine during construction sees this level.
            Global.engine = this;
            this.scene = scene;
            this.game = game;
            AddChildEnemies = new List<Enemy>();

            file_name = fname;

            LevelCreatorData = Data;
            LevelCreatorSmoothData = SmoothData;

            Audio = AudioEng;
            Audio.setVolume(Initial_Volume);

            spawn_man = new SpawnManager(this);

            s_player = Global.Ships[Global.CurrentShip].Create();

            // The player starts at 0 HP. The intro in Update refills HP one point per tick before
            // play begins.
            s_player.HP = 0;

            emList = new List<ParticleEmitter>();

            // hmod flips before each missile slot, so successive missiles get sides 1, -1, 1 and
            // so on.
            var hmod = -1;
            var brys = 0;
            float MissileRate = 1;
            // The DAMAGE unlock doubles the power of forward guns (2 to 4) and missiles (15 to
            // 30).
            if (UnlockManager.isAchieved("DAMAGE")) MissileRate = 2;

            // Slot loadout: each slot's WeapType picks a weapon mounted at the slot's rot and
            // dist. Type 0 and any unknown type add nothing.
            if (!Global.UserSettings.RHYTMSHOOTING)
            {
                foreach (Slot slot in Global.Slots)
                {
                    switch (slot.WeapType)
                    {
                        case 0: //Nothing
                            break;
                        case 1:
                            s_player.Weapons.Add(new PlayerWeaponBeam(game, s_player, this, slot.rot, slot.dist));
                            break;
                        case 2:
                            // brys is 0 here, so rotOffset is 0. The arguments are Auto false,
                            // Speed 15, Freq 5 ticks, bullet HP 1.
                            s_player.Weapons.Add(new PlayerWeaponPointForward(game, s_player, this, slot.rot, slot.dist, false, 15, 5f, 2 * MissileRate, 1, brys/25f));
                            break;
                        case 3:
                            hmod *= -1;
                            // Freq 80 ticks between missiles. switch_side is false, so each
                            // missile mount keeps the side it got from hmod.
                            s_player.Weapons.Add(new PlayerWeaponMissile(game, s_player, this, slot.rot, slot.dist, false, 80, 15 * MissileRate, 1, hmod, false));
                            break;
                        case 4:
                            s_player.Weapons.Add(new PlayerWeaponBomb(game, s_player, this));
                            break;
                    }
                }
            }
            else
            {
                //Beats and shit
                
                s_player.Weapons.Add(new PlayerWeaponPointForward_RHYTM(game, s_player, this, 0, 0, false, 8, 3f, 1, 1, -0.12f));
                // Rhythm mode ignores the slots and fans seven guns at rotOffsets from -0.12 to
                // 0.12 radians in steps of 0.04. The inner and centre guns fire heavier bullets.
                s_player.Weapons.Add(new PlayerWeaponPointForward_RHYTM(game, s_player, this, 0, 0, false, 8, 3f, 1, 1, -0.08f));
                s_player.Weapons.Add(new PlayerWeaponPointForward_RHYTM2(game, s_player, this, 0, 0, false, 9, 3f, 2, 1, -0.04f));
                s_player.Weapons.Add(new PlayerWeaponPointForward_RHYTM3(game, s_player, this, 0, 0, false, 10, 3f, 2, 1, 0f));
                s_player.Weapons.Add(new PlayerWeaponPointForward_RHYTM2(game, s_player, this, 0, 0, false, 9, 3f, 2, 1, 0.04f));
                s_player.Weapons.Add(new PlayerWeaponPointForward_RHYTM(game, s_player, this, 0, 0, false, 8, 3f, 1, 1, 0.08f));
                s_player.Weapons.Add(new PlayerWeaponPointForward_RHYTM(game, s_player, this, 0, 0, false, 8, 3f, 1, 1, 0.12f));

            }


            // These lists are created after the weapons, which only add to them when they fire.
            Bullets = new List<Bullet>();
            Enemies = new List<Enemy>();
            EnemyBullets = new List<EnemyBullet>();            
        }

        public override void Initialize()
        {
            if (file_name == "") return;

            String[] displayTags = null;

            string title = "", artist = "";
            String[] nm = null;

            if (displayTags != null)
            {
                {
                    foreach (var tag in displayTags)
                    {
                        if (tag.Substring(0, 4) == "TIT2")
                        {
                            title = Encoding.GetEncoding(1251).GetString(Encoding.Convert(Encoding.UTF8, Encoding.Unicode, Encoding.UTF8.GetBytes(tag.Substring(5))));
                        }
                        if (tag.Substring(0, 4) == "TPE1")
                        {
                            artist = Encoding.GetEncoding(1251).GetString(Encoding.Convert(Encoding.UTF8, Encoding.Unicode, Encoding.UTF8.GetBytes(tag.Substring(5))));
                        }
                    }
                }
            }

            // With no tag title and no two-part name, the title becomes the file name minus its
            // last four characters, so "track.mp3" becomes "track".
            if (title == "")
                if (nm != null && nm[0] != null && nm[1] != null && nm[0] != "" && nm[1] != "")
                {
                    title = nm[0];
                    artist = nm[1];
                }
                else
                {
                    artist = "";
                    var name = new FileInfo(file_name).Name;
                    title = name.Substring(0, name.Length - 4);
                }

            song_title = (artist == "" ? "" : (artist + " - ")) + title;
            // First strips NUL characters, then turns every character other than printable ASCII
            // and Cyrillic letters into '?'.
            var regex = new Regex(@"[\x00]");
            song_title = regex.Replace(song_title, @"");
            regex = new Regex(@"[^ -~а-яА-ЯёЁ]");
            song_title = regex.Replace(song_title, @"?");

            game.Window.Title = "RhythmShooter: " + song_title;

            // Tick starts at -180, so playback normally waits here and is started by Update when
            // Tick reaches 1.
            if (Tick > 0) Audio.Play();
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            
            // After Dispose, updates stop entirely.
            if (dispose) return;
            Tick++;

#region Intro
            if (Tick < 0) //INTRO
            {
                if (Tick == -80)
                {
                    Global.sfx_ready.Play(0.5f, 0, 0);
                }
                if (Tick == -10)
                {                    
                    Global.sfx_go.Play(0.5f, 0, 0);
                }

                // Intro HP fill. With MaxHP 100, Tick -100 gives HP 1 and Tick -1 gives HP 100.
                if (Tick >= -s_player.MaxHP)
                {
                    s_player.HP = s_player.MaxHP + 1 + Tick;
                }
            }
            else
#endregion
            {
                if (Tick == 1)
                {
                    Audio.Play();
                }
                // A position that stays the same past 1000 counts as stalled; any movement resets
                // the counter.
                if (song_pos == Audio.Position() && song_pos > 1000)
                {
                    stuck++;
                }
                else
                    stuck = 0;

                song_pos = Audio.Position();
                song_dur = Audio.Length();

                // After more than 300 stalled updates, the duration is clamped to the position so
                // the level ends as if the song had finished.
                if (stuck > 300)
                {
                    song_dur = song_pos;
                }
                if (song_pos < song_dur)
                {
                    // Spawning runs only while the song is playing and the sampled speed is not
                    // negative.
                    if (song_speed >= 0)
                        spawn_man.Update();
                }
                // End sequence, triggered either by the song ending or by the player's death.
                if (song_pos >= song_dur || !s_player.isAlive())
                {
                    // Linear fade. At EndTimer 90 the volume is 0.7 × 90/180 = 0.35.
                    if (EndTimer > 0) Audio.setVolume(Initial_Volume * (180 - EndTimer) / 180.0f);
                    // Runs on the first end update only, while EndTimer is still -1: it kills
                    // every enemy and adds a PlayerWeaponExplode burst.
                    if (EndTimer < 0)
                    {
                        foreach (var enemy in Enemies)
                        {
                            enemy.HP = -1;
                            enemy.Kill();
                        }
                        Global.engine.s_player.Weapons.Add(new PlayerWeaponExplode(game, Global.engine.s_player, Global.engine));
                    }
                    EndTimer++;

                    // EndTimer keeps counting past 180, so the audio stops and the done screen is
                    // added exactly once.
                    if (EndTimer == 180)
                    {
                        Audio.Stop();                        
                        Console.WriteLine(game.Components.Count() + " -------------- ");

                        game.Components.Add(new Scene_DoneScreen(game, (int)Player_Score, s_player.HP, s_player.MaxHP, AchievemntInfo_TotalKills, AchievemntInfo_WormKills,
                            AchievemntInfo_Difficulty, s_player.MaxCombo));
                    }
                }

                // Nuke spawn. At DIFFICULTY 2 it needs more than 1200 ticks since the last nuke
                // and more than 60 enemies, and it spawns at top centre through the child queue.
                if (Tick - LastBombTick > 600 * Global.UserSettings.DIFFICULTY && Enemies.Count > 30 * Global.UserSettings.DIFFICULTY)
                {
                    Global.engine.AddChildEnemies.Add(new Enemy_nuke(game, new Vector2(Global.HRES / 2, -50)));

                    LastBombTick = Tick;
                }

                s_player.Update(gameTime);

                var bulletsToRemove = new List<Bullet>();
                var enemiesToRemove = new List<Enemy>();

                var enemyBulletsToRemove = new List<EnemyBullet>();
                // Enemy bullets are only tested against the player. A hit costs the bullet 1 HP
                // and the player the bullet's power.
                foreach (var bullet in EnemyBullets)
                {
                    if (bullet.Bounds().Intersects(s_player.Bounds()))
                    {
                        bullet.Hit(1);
                        s_player.Hit(bullet.power);
                    }
                    bullet.Update(gameTime);
                    if (!bullet.isAlive()) enemyBulletsToRemove.Add(bullet);
                }
                // Merged before Enemies is walked, so enemies queued last update join collision
                // checks this update.
                foreach (var enemy in AddChildEnemies)
                {
                    Enemies.Add(enemy);
                }
                AddChildEnemies.Clear();
                // Each player bullet is tested against each enemy. The enemy updates also happen
                // inside this loop.
                foreach (var bullet in Bullets)
                {
                    foreach (var enemy in Enemies)
                    {
                        // The inner loop runs once per bullet, so upTick makes sure each enemy
                        // updates only once per tick.
                        if (enemy.upTick != Tick)
                        {
                            enemy.Update(gameTime);
                            enemy.upTick = Tick;
                        }
                        // Cheap broad check with squares centred on each position, sized by the
                        // larger of width and height. Only overlapping squares get the exact
                        // Bounds test.
                        int bulletSize = (bullet.Width() > bullet.Height()) ? (bullet.Width()) : (bullet.Height());

                        var bulletRect = new Rectangle((int)bullet.Position().X - bulletSize / 2,
                                                      (int)bullet.Position().Y - bulletSize / 2,
                                                      bulletSize, bulletSize);

                        int enemySize = (enemy.Width() > enemy.Height()) ? (enemy.Width()) : (enemy.Height());

                        var enemyRect = new Rectangle((int)enemy.Position().X - enemySize / 2,
                                                      (int)enemy.Position().Y - enemySize / 2,
                                                      enemySize, enemySize);
                        
                        if (bulletRect.Intersects(enemyRect))
                        {
                            if (bullet.Bounds().Intersects(enemy.Bounds()))
                            {
                                enemy.Hit(bullet.power);

                                bullet.Hit(1);
                                // Score grows by the damage dealt, for example 2 per hit from a
                                // forward gun without combo.
                                Player_Score += bullet.power;                                
                            }
                        }
                        // A dead enemy is added once for each bullet that checks it, so the list
                        // can hold duplicates.
                        if (!enemy.isAlive())
                        {
                            enemiesToRemove.Add(enemy);
                        }
                    }
                    bullet.Update(gameTime);
                    if (!bullet.isAlive())
                    {
                        bulletsToRemove.Add(bullet);
                    }
                }
                // With no player bullets the nested loop never runs, so enemies are updated and
                // culled here instead.
                if (Bullets.Count == 0)
                {
                    foreach (var enemy in Enemies)
                    {
                        enemy.Update(gameTime);

                        enemy.upTick = Tick;
                        if (!enemy.isAlive())
                        {
                            enemiesToRemove.Add(enemy);
                        }
                    }
                }
                // Removal is deferred until the loops finish, because the lists cannot change
                // while they are enumerated.
                foreach (var bullet in bulletsToRemove)
                    Bullets.Remove(bullet);

                foreach (var bullet in enemyBulletsToRemove)
                    EnemyBullets.Remove(bullet);

                foreach (var enemy in enemiesToRemove)
                {
                    Enemies.Remove(enemy);
                    // The -1000 marker makes a duplicate entry, or an enemy already removed, add
                    // to the combo only once.
                    if (enemy.HP != -1000)
                        s_player.Combo++;
                    enemy.HP = -1000;
                }

                //FFT

                fft = Audio.getFFT();

                // Must follow the update of song_pos and song_dur, since the data index is derived
                // from them.
                CalcSongSpeed(fft);

                base.Update(gameTime);

                if (dispose) ClearShit();
            }
        }

        private void ClearShit()
        {
            Enemies = null;
            emList = null;
            EnemyBullets = null;

            low = null;
            lowmid = null;
            mid = null;
            high = null;
            emList = null;
            fft = null;
            LevelCreatorData = null;
            LevelCreatorSmoothData = null;

            Audio.Dispose();
        }

        public void CalcSongSpeed(float[] fft)
        {
            // Maps playback progress onto the data list. Position 30000 of 120000 with 400 entries
            // gives index 100.
            var ind = (int)((float)song_pos / song_dur * LevelCreatorData.Count);

            // Skips the update when the index reaches Count, which happens when the position
            // equals the duration, so song_speed keeps its last value.
            if (LevelCreatorData.Count > ind)
                song_speed = LevelCreatorData[ind];


            var s = "";
            float cur = 0;
            // Four bands of 32 bins each (0–31, 32–63, 64–95, 96–127). Each bin is weighted by
            // log10(bin+1) and a per-band factor (20, 35, 45, 200) that lifts the higher bands.
            for (int i = 0; i < 32; i++)
            {
                cur += fft[i] * (float)Math.Log10(i + 1) * 20;
            }
            low.Push(cur);
            s += " low: " + (int)cur;

            cur = 0;
            for (int i = 32; i < 64; i++)
            {
                cur += fft[i] * (float)Math.Log10(i + 1) * 35;
            }
            lowmid.Push(cur);
            s += "\t lm: " + (int)cur;

            cur = 0;
            for (int i = 64; i < 96; i++)
            {
                cur += fft[i] * (float)Math.Log10(i + 1) * 45;
            }
            mid.Push(cur);
            s += "\t m: " + (int)cur;

            cur = 0;
            for (int i = 96; i < 128; i++)
            {
                cur += fft[i] * (float)Math.Log10(i + 1) * 200;
            }
            high.Push(cur);
            s += "\t h: " + (int)cur;

            s += ":: GS: " + song_speed;
        }

        public void PauseBass()
        {
            Audio.Pause();
        }

        /// <summary>
        /// Only sets the flag; the next Update sees it and returns at once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            dispose = true;
            base.Dispose(disposing);
        }
    }
}
