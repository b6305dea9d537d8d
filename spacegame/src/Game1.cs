/*
 * Sets up the graphics device, loads the shared textures, fonts and sounds into Global statics,
 * builds the two player ships and the weapon tables, then restores saved settings and ship
 * loadouts before handing control to the start scene. From then on the screens run as components
 * in Components, so Update and Draw here only handle global hotkeys and clear the screen before
 * the base calls run them. Scenes call back into this class through SelectShip, setVsync and
 * setResolution. Global.Ships must be filled before SelectShip runs or saved loadouts are applied,
 * because both index it by position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using spacegame.GameEngine;
using System.Runtime;
using spacegame.Scenes;

namespace spacegame
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Keyboard state from the previous Update, compared with the current one so hotkeys act
        /// when the state changes rather than on every frame a key is held.
        /// </summary>
        KeyboardState oldks;
        Boolean loading = true;
        int f = 0, s = 0, fps = 0;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // The back buffer starts at whatever Global.HRES and Global.VRES hold; LoadContent
            // later applies the saved resolution and vsync choice.
            graphics.PreferredBackBufferWidth = Global.HRES;
            graphics.PreferredBackBufferHeight = Global.VRES;
            graphics.SynchronizeWithVerticalRetrace = false;
            graphics.PreferMultiSampling = true;
            graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);

        }
        void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
        }
        protected override void Initialize()
        {
            // Puts a 4x anisotropic sampler into slot 0 before base.Initialize, which goes on to
            // call LoadContent.
            SamplerState sampler = new SamplerState();
            sampler.Filter = TextureFilter.Anisotropic;
            sampler.MaxAnisotropy = 4;
            GraphicsDevice.SamplerStates[0] = sampler;
            base.Initialize();
        }
        /// <summary>
        /// ApplyChanges makes the new vsync setting take effect immediately.
        /// </summary>
        public void setVsync(Boolean sync)
        {
            graphics.SynchronizeWithVerticalRetrace = sync;
            graphics.ApplyChanges();
        }
        public bool isFullScreen()
        {
            return graphics.IsFullScreen;
        }
        /// <summary>
        /// Maps a menu index to a resolution, e.g. 0 gives 1280x1024 and 4 gives 1366x768. Any
        /// index outside 0 to 5 leaves Global.HRES and Global.VRES as they were and only reapplies
        /// them. The Global values are set first because scenes read them for layout and for the
        /// full-screen fade quad.
        /// </summary>
        public void setResolution(int res)
        {
            switch (res)
            {
                case 0:
                    Global.HRES = 1280;
                    Global.VRES = 1024;
                    break;
                case 1:
                    Global.HRES = 1280;
                    Global.VRES = 720;
                    break;
                case 2:
                    Global.HRES = 1280;
                    Global.VRES = 800;
                    break;
                case 3:
                    Global.HRES = 1650;
                    Global.VRES = 1080;
                    break;
                case 4:
                    Global.HRES = 1366;
                    Global.VRES = 768;
                    break;
                case 5:
                    Global.HRES = 1680;
                    Global.VRES = 1050;
                    break;
            }
            graphics.PreferredBackBufferWidth = Global.HRES;
            graphics.PreferredBackBufferHeight = Global.VRES;
            graphics.ApplyChanges();
        }
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Global.DrawFrames = false;
            Global.s_dot = Content.Load<Texture2D>("Graphics/dot");
            Global.s_dot2 = Content.Load<Texture2D>("Graphics/dot2");
            Global.en_nuclear = Content.Load<Texture2D>("Graphics/nuc");
            Global.s_nucbw = Content.Load<Texture2D>("Graphics/nucbw");
            Global.s_playerSprite = Content.Load<Texture2D>("Graphics/playerships/p_ship2");
            Global.s_cursor = Content.Load<Texture2D>("Graphics/cur_p");
            Global.s_bullet = Content.Load<Texture2D>("Graphics/smallb");
            Global.s_bigbullet = Content.Load<Texture2D>("Graphics/big_bullet");
            Global.s_long_bullet = Content.Load<Texture2D>("Graphics/long");
            Global.en_pike = Content.Load<Texture2D>("Graphics/en");
            Global.s_beam = Content.Load<Texture2D>("Graphics/beam");

            Global.en_s1 = Content.Load<Texture2D>("Graphics/ships/big1");
            Global.en_s2 = Content.Load<Texture2D>("Graphics/ships/big2");
            Global.en_s3 = Content.Load<Texture2D>("Graphics/ships/laser");
            Global.en_s4 = Content.Load<Texture2D>("Graphics/ships/ship1");
            Global.en_s5 = Content.Load<Texture2D>("Graphics/ships/ship2");
            Global.en_s6 = Content.Load<Texture2D>("Graphics/ships/spike");
            Global.en_x = Content.Load<Texture2D>("Graphics/ships/x");
            Global.en_spike2 = Content.Load<Texture2D>("Graphics/ships/spike2");

            Global.i_done = Content.Load<Texture2D>("Interface/done");
            Global.i_pause = Content.Load<Texture2D>("Interface/pause");
            Global.i_splash = Content.Load<Texture2D>("Interface/title");
            Global.i_font24 = Content.Load<SpriteFont>("font24");
            Global.i_font16 = Content.Load<SpriteFont>("font16");
            Global.i_levels = Content.Load<Texture2D>("Interface/i_levels");

            Global.i_a = Content.Load<Texture2D>("Interface/a");
            Global.i_b = Content.Load<Texture2D>("Interface/b");
            Global.i_c = Content.Load<Texture2D>("Interface/c");
            Global.i_d = Content.Load<Texture2D>("Interface/d");
            Global.i_s = Content.Load<Texture2D>("Interface/s");
            Global.i_ss = Content.Load<Texture2D>("Interface/ss");
            Global.i_l1 = Content.Load<Texture2D>("Interface/l1");
            Global.i_l2 = Content.Load<Texture2D>("Interface/l2");
            Global.i_l3 = Content.Load<Texture2D>("Interface/l3");
            Global.i_l4 = Content.Load<Texture2D>("Interface/l4");

            Global.i_m_icon = Content.Load<Texture2D>("Interface/missile_icon");
            Global.i_b_icon = Content.Load<Texture2D>("Interface/beam_icon");
            Global.i_g_icon = Content.Load<Texture2D>("Interface/gun_icon");
            Global.i_bo_icon = Content.Load<Texture2D>("Interface/bomb_icon");
            Global.i_e_icon = Content.Load<Texture2D>("Interface/empty_icon");


            Global.i_frame = Content.Load<Texture2D>("Interface/frame");

            Global.i_bigship = Content.Load<Texture2D>("Graphics/playerships/big_ship2");
            Global.sfx_explosion = Content.Load<SoundEffect>("sound/explosion");
            Global.sfx_shot = Content.Load<SoundEffect>("sound/shot");

            Global.rnd = new Random();

            // Ship order matters: index 0 is the small ship and index 1 the big one. SelectShip,
            // the loadouts in ShipWeapons.xml and the ship menu's list keys all refer to ships by
            // this position.
            Global.Ships.Add(new PlayerShip_SmallShip(this, Content.Load<Texture2D>("Graphics/playerships/p_ship2"),
                                                           Content.Load<Texture2D>("Graphics/playerships/big_ship2")));

            Global.Ships.Add(new PlayerShip_BigShip(this, Content.Load<Texture2D>("Graphics/playerships/p_ship1"),
                                                           Content.Load<Texture2D>("Graphics/playerships/big_ship1")));

            // Keys are weapon ids, with 0 for an empty slot; insertion order does not affect
            // lookups.
            Global.Weapons = new Dictionary<int, string>();
            Global.Weapons.Add(0, "Empty");
            Global.Weapons.Add(2, "Gun");
            Global.Weapons.Add(1, "Beam");
            Global.Weapons.Add(3, "Missile");
            Global.Weapons.Add(4, "Bomb");
            // Upgrade entries exist only for ids 1 to 3, so ids 0 and 4 have none.
            Global.WeapGrades = new Dictionary<int, WeaponUpgrades>();
            Global.WeapGrades.Add(1, new WeaponUpgrades(1, 1));
            Global.WeapGrades.Add(2, new WeaponUpgrades(1, 1));
            Global.WeapGrades.Add(3, new WeaponUpgrades(1, 1));

            Global.sfx_go = Content.Load<SoundEffect>("SFX/GO");
            Global.sfx_ready = Content.Load<SoundEffect>("SFX/READY");

            // Defaults for a first run. A readable Settings.xml replaces the whole object, so any
            // field missing from the file holds whatever a freshly constructed Settings holds, not
            // these values.
            Global.UserSettings = new Settings();
            Global.UserSettings.PlayInfo = new List<Play_Info>();
            Global.UserSettings.PARTICLES_INTENSY = 1f;
            Global.UserSettings.USE_PARTICLES = true;
            Global.UserSettings.DIFFICULTY = 2;
            Global.UserSettings.USE_BLOOM = true;
            Global.UserSettings.RHYTMSHOOTING = false;
            Global.UserSettings.RESOLUTION = 0;
            Global.UserSettings.VSYNC = true;
            Global.UserSettings.LASTSHIP = 1;

            // Both files are read inside one try with an empty catch: if Settings.xml fails,
            // ShipWeapons.xml is not attempted, and any error leaves the defaults or whatever was
            // assigned before it.
            try
            {
                // trying to load user's profile
                System.Xml.Serialization.XmlSerializer reader;
                System.IO.TextReader file;

                if (System.IO.File.Exists("Settings.xml"))
                {
                    reader =
                        new System.Xml.Serialization.XmlSerializer(typeof(Settings));
                    using (file = new System.IO.StreamReader("Settings.xml"))
                        Global.UserSettings = (Settings)reader.Deserialize(file);
                }


                if (System.IO.File.Exists("ShipWeapons.xml"))
                {
                    reader =
                        new System.Xml.Serialization.XmlSerializer(typeof(List<List<Slot>>));
                    using (file = new System.IO.StreamReader("ShipWeapons.xml"))
                        Global.SavedSlots = (List<List<Slot>>)reader.Deserialize(file);

                    // Saved list i becomes the slots of Global.Ships[i]. A file with more lists
                    // than ships throws on the first extra index after the earlier ships are set;
                    // with fewer lists the remaining ships keep their own slots.
                    for (int i = 0; i < Global.SavedSlots.Count(); i++)
                    {
                        Global.Ships[i].slots = Global.SavedSlots.ElementAt(i);
                    }
                }


            }
            catch { };


            this.Window.Title = "RhythmShooter";
            // Runs after loading so Global.Slots refers to the restored loadout of the last used
            // ship, and the saved vsync and resolution reach the device.
            SelectShip(Global.UserSettings.LASTSHIP);
            setVsync(Global.UserSettings.VSYNC);
            setResolution(Global.UserSettings.RESOLUTION);
            // The start screen is the first scene; after this, scenes replace one another through
            // Scene.setScene.
            this.Components.Add(new spacegame.Scenes.Scene_StartScreen(this));
            
        }

        /// <summary>
        /// Global.Slots becomes the same list object as the ship's slots, so changes made through
        /// either are visible in both and are what saveSettings writes out. An id outside
        /// Global.Ships throws ArgumentOutOfRangeException.
        /// </summary>
        public void SelectShip(int id)
        {
            Global.CurrentShip = id;
            Global.Slots = Global.Ships[Global.CurrentShip].slots;
        }
        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            KeyboardState ks = Keyboard.GetState();
            // Alt+Enter toggles full screen. Because the whole keyboard state is compared with the
            // previous frame's, it fires on any frame where some key changes while Enter and an
            // Alt key are both down.
            if (oldks != ks && ks.IsKeyDown(Keys.Enter) && (ks.IsKeyDown(Keys.RightAlt) || ks.IsKeyDown(Keys.LeftAlt)))
            {
                graphics.ToggleFullScreen();
            }

            //Debug
            if (oldks != ks && ks.IsKeyDown(Keys.F6))
            {
            }
            // F7 spawns two spike enemies, one near the bottom-left sent right and one near the
            // top-right sent left. This needs Global.engine to exist, as it does during a game, or
            // the access throws.
            if (oldks != ks && ks.IsKeyDown(Keys.F7))
            {
                Global.engine.Enemies.Add(new Enemy_AI_spike(this, new Vector2(10, Global.VRES - 100), new AI_GoRight()));
                Global.engine.Enemies.Add(new Enemy_AI_spike(this, new Vector2(Global.HRES - 10, 100), new AI_GoLeft()));
            }
            // Stored only after every hotkey test, so all of them compare against the same
            // previous frame.
            oldks = ks;

             

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Clears to black first; the scenes drawn by base.Draw paint over it.
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
