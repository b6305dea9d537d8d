/*
 * Holds the unlock progress store, the animated queue of achievement bars, and the base class the
 * menu scenes here derive from. UnlockManager keeps unlock records in one static dictionary backed
 * by data.xml, and AchievementQueue reads and credits that dictionary when it builds its bars.
 * Scene runs a fade between screens with a shared timer: setScene records the next scene, Update
 * counts up to 100 and then swaps the component, and Draw passes the timer to a shader drawn over
 * the whole screen. Each scene also updates its GUI elements every frame and draws them centred
 * for a 1024x768 layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using spacegame.GameEngine;

namespace spacegame.Scenes
{
    /// <summary>
    /// One static store shared by all scenes. isAchieved loads it lazily, Load reloads it
    /// explicitly, and changes stay in memory until Save is called.
    /// </summary>
    public static class UnlockManager
    {
        public static XMLSerializableDictionary.SerializableDictionary<String, Unlock> Unlocks = new XMLSerializableDictionary.SerializableDictionary<String, Unlock>();
        public static void Load()
        {
            // Cleared first so a reload replaces the entries rather than merging them.
            Unlocks.Clear();
            if (System.IO.File.Exists("data.xml"))
            {
                using (System.IO.Stream stream = System.IO.File.Open("data.xml", System.IO.FileMode.Open))
                {
                    System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(XMLSerializableDictionary.SerializableDictionary<string,Unlock>));
                    System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(stream);
                    // With no resolver, the reader does not fetch external DTDs or entities that
                    // the file might reference.
                    xmlReader.XmlResolver = null;
                    Unlocks = (XMLSerializableDictionary.SerializableDictionary<string, Unlock>)xmlSerializer.Deserialize(xmlReader);
                }
            }
            else
            {
                // Without data.xml these defaults are built and then saved, so the file exists
                // from the first run on. Name holds the requirement and Description the reward;
                // the key is the ID passed to isAchieved and Add.
                Unlocks.Add("SLOTS", new Unlock()
                {
                    CurrentValue = 0,
                    NeedValue = 30,
                    Description = "Unlocks new weapon SLOTS",
                    Name = "Successfully complete 30 games"
                });
                Unlocks.Add("HARD", new Unlock()
                {
                    CurrentValue=0,
                    NeedValue=5,
                    Description="Unlocks HARD difficulty",
                    Name = "Successfully complete NORMAL 5 times"
                });
                Unlocks.Add("LUNATIC", new Unlock()
                {
                    CurrentValue = 0,
                    NeedValue = 5,
                    Description = "Unlocks LUNATIC difficulty",
                    Name = "Successfully complete HARD 5 times"
                });
                Unlocks.Add("DAMAGE", new Unlock()
                {
                    CurrentValue = 0,
                    NeedValue = 10,
                    Description = "Unlocks DAMAGE bonus",
                    Name = "Successfully complete LUNATIC 10 times"
                });
                Unlocks.Add("BEAM", new Unlock()
                {
                    CurrentValue = 0,
                    NeedValue = 10000,
                    Description = "Unlocks BEAM",
                    Name = "Kill 10000 Enemies"
                });
                Unlocks.Add("BOMB", new Unlock()
                {
                    CurrentValue = 0,
                    NeedValue = 5000,
                    Description = "Unlocks BOMB",
                    Name = "Kill 5000 Enemies"
                });
                Unlocks.Add("MISSILE", new Unlock()
                {
                    CurrentValue = 0,
                    NeedValue = 2000,
                    Description = "Unlocks MISSILE",
                    Name = "Kill 2000 Enemies"
                });
                Unlocks.Add("???", new Unlock()
                {
                    CurrentValue = 0,
                    NeedValue = 100000,
                    Description = "Unlocks ???",
                    Name = "Rhythm MASTER"
                });
                Unlocks.Add("OMFG", new Unlock()
                {
                    CurrentValue = 0,
                    NeedValue = 1,
                    Description = "(Hidden) Unlocks OMG difficulty",
                    Name = "Complete LUNATIC difficulty WITHOUT getting HIT"
                });
                Save();
            }
            
        }
        /// <summary>
        /// Loads lazily when the dictionary is empty; an unknown ID throws KeyNotFoundException.
        /// For example, SLOTS at 30 of 30 counts as achieved, while 29 of 30 does not.
        /// </summary>
        public static Boolean isAchieved(String ID)
        {
            if (Unlocks.Count == 0) Load();
            return Unlocks[ID].CurrentValue>=Unlocks[ID].NeedValue;
        }
        /// <summary>
        /// Changes only the in-memory counter. Unlike isAchieved it does not load first, so Unlocks
        /// must already hold the ID.
        /// </summary>
        public static void Add(String ID, int Val)
        {
            Unlocks[ID].CurrentValue += Val;

        }
        /// <summary>
        /// Overwrites data.xml with the whole dictionary.
        /// </summary>
        public static void Save()
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(XMLSerializableDictionary.SerializableDictionary<string, Unlock>));
            System.IO.TextWriter writer = new System.IO.StreamWriter("data.xml");
            serializer.Serialize(writer, Unlocks);
            writer.Close();
        }
    }
    /// <summary>
    /// A single progress counter; the unlock is reached once CurrentValue is at least NeedValue.
    /// Public fields let XmlSerializer read and write them.
    /// </summary>
    public class Unlock
    {
        public String Name;
        public String Description;
        public int CurrentValue;
        public int NeedValue;

    }
    /// <summary>
    /// Dict maps unlock IDs to the amount gained. init turns those entries into bars and credits
    /// UnlockManager, then Update animates the bars one at a time; init must run after Dict is
    /// filled.
    /// </summary>
    public class AchievementQueue
    {
        int x_off=0,y_off=0;
        public Dictionary<String, int> Dict = new Dictionary<string, int>();
        /// <summary>
        /// Rectangle of the first bar; each later row sits 100 pixels lower.
        /// </summary>
        public Rectangle pos=new Rectangle(100,200,400,100);
        public void Offset(int x,int y)
        {
            foreach (_AchievementProgress a in bars)
            {
                a.Offset(x, y);
            }
        }
        public void init()
        {

            int row = 0;
             _AchievementProgress a;
            // Only IDs not yet achieved before crediting get a bar and a credit, so a gain that
            // completes an unlock still shows, while an already completed one is skipped.
            foreach(KeyValuePair<String, int> kvp in Dict)
            {
                if (!UnlockManager.isAchieved(kvp.Key))
                {
                    a = new _AchievementProgress(pos, 
                                                    UnlockManager.Unlocks[kvp.Key].Name,
                                                    UnlockManager.Unlocks[kvp.Key].Description);
                                     a.Offset(0, row * 100);
                     // The bar starts at the stored progress and AddValue adds this gain on top,
                     // e.g. 1990 of 2000 kills plus 25. UnlockManager is credited the same amount
                     // here, but nothing is saved.
                     a.pb.Value = UnlockManager.Unlocks[kvp.Key].CurrentValue;
                     a.pb.Maximum = UnlockManager.Unlocks[kvp.Key].NeedValue;
                     a.Update();
                     a.AddValue(kvp.Value);
                     UnlockManager.Add(kvp.Key, kvp.Value);
                    
                     bars.Add(a);
                     row++;
                    
                }
                
            }
        }
        /// <summary>
        /// Opens its own Begin/End pair, so it must not be called while the batch is already begun.
        /// Only the first three bars are drawn.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            sb.Begin();
            for(int i=0;i<3;i++)
            {
                if (i >= bars.Count) break;
                bars.ElementAt(i).Draw(sb);
            }
            sb.End();
        }
        private List<_AchievementProgress> bars = new List<_AchievementProgress>();
        int tick = 0;
        /// <summary>
        /// On ticks 1 to 29 every bar slides up 3 pixels, 87 in all; on ticks 31 to 149 only the
        /// front bar animates. From tick 150 the front bar is dropped and the cycle restarts, but
        /// the last bar is never removed.
        /// </summary>
        public void Update()
        {
            tick++;
            if (bars.Count>0)
            {
                if (tick > 30&&tick<150)
                    bars[0].Update();
                if (tick < 30)
                {
                    foreach (_AchievementProgress a in bars)
                    {
                        a.Offset(0, -3);
                    }
                }
                if (tick >= 150)
                {
                    if (bars.Count > 1)
                    {
                        bars.RemoveAt(0);
                        tick = 0;
                    }
                    
                }
            }
            
        }

    }
    /// <summary>
    /// A screen that lives in Game.Components. The timer counts down by 10 per update while the
    /// scene is showing, counts up by 10 once a next scene is set, and at exactly 100 the next
    /// scene is added and this one removed.
    /// </summary>
    public class Scene : DrawableGameComponent
    {
        RenderTarget2D targ;
        public SpriteBatch spriteBatch;
        public Game game;
        public Effect shade;
        int timer = 0; //timer to change between scenes
        Scene next_scene = null; // scene that should be loaded

        public List<_Element> Elements; // GUI elements(Buttons,switches, lists)
        /// <summary>
        /// Records the current ship as LASTSHIP, then writes Settings.xml and ShipWeapons.xml.
        /// Loadouts are written in Global.Ships order because LoadContent assigns them back by
        /// index. Errors are swallowed, and a failure on Settings.xml also skips the loadouts.
        /// </summary>
        public void saveSettings()
        {
            try
            {
                Global.UserSettings.LASTSHIP = Global.CurrentShip;
                System.IO.TextWriter file =
                      new System.IO.StreamWriter("Settings.xml");
                System.Xml.Serialization.XmlSerializer writer =
                    new System.Xml.Serialization.XmlSerializer(Global.UserSettings.GetType());
                writer.Serialize(file, Global.UserSettings);
                file.Close();

                // Saves owned upgrades
                Global.SavedSlots = new List<List<Slot>>();
                foreach (PlayerShip ps in Global.Ships)
                {
                    Global.SavedSlots.Add(ps.slots);
                }

                file =
                    new System.IO.StreamWriter("ShipWeapons.xml");
                writer =
                    new System.Xml.Serialization.XmlSerializer(Global.SavedSlots.GetType());
                writer.Serialize(file, Global.SavedSlots);
                file.Close();

            }
            catch {}
        }
        /// <summary>
        /// Only stores the target; the switch happens in Update once the timer reaches 100. A
        /// second call before then replaces the target.
        /// </summary>
        public void setScene(Scene next_scene)
        {
            this.next_scene = next_scene;
        }
        float curRot = 0;
        public Scene(Game game)
            : base(game)
        {
            this.game = game;
            targ = new RenderTarget2D(game.GraphicsDevice, Global.HRES, Global.VRES);
            spriteBatch = new SpriteBatch(game.GraphicsDevice);

            shade = game.Content.Load<Effect>("Shader/Shade");
            // Starting at 100 lets the new scene begin at the value where the outgoing scene's
            // fade ended.
            timer = 100;
            Elements = new List<_Element>();
        }
 
        public override void Initialize()
        {
            base.Initialize();
        }
 
        public override void Update(GameTime gameTime)
        {
            // While the window is inactive, the fade and all elements stay frozen.
            if (!game.IsActive) return;
            if (timer > 1 && next_scene == null) timer-=10;
            if (next_scene != null) timer+= 10;



            // The exact test is reliable because the timer moves only in steps of 10 from 100,
            // e.g. 0, 10, and so on up to 100 after ten updates.
            if (timer == 100 && next_scene != null)
            {
                ChangeScreen();
                this.game.Components.Remove(this);
            }

            foreach (_Element E in Elements)
            {
                E.Update();
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Adds the pending scene and clears it so the timer test cannot fire again.
        /// </summary>
        public virtual void ChangeScreen()
        {
            this.game.Components.Add(next_scene);
            next_scene = null;
        }

        public override void Draw(GameTime gameTime)
        {
            
            spriteBatch.Begin();
            
            curRot += 0.01f;

            // Centres a 1024x768 layout: at 1280x720 the offsets are 128 and -24.
            int x_offset = (Global.HRES - 1024) / 2;
            int y_offset = (Global.VRES - 768) / 2;

            foreach (_Element E in Elements)
            {
                E.x_off = x_offset;
                E.y_off = y_offset;
                E.Draw(spriteBatch);
            }


            // The cursor spins 0.01 radians per frame on its own, but follows the player ship's
            // rotation while an engine with a player exists.
            if (Global.engine != null && Global.engine.s_player != null)
            {
                curRot = Global.engine.s_player.Rotation();
            }

            spriteBatch.Draw(Global.s_cursor, new Vector2(
                Mouse.GetState().X,
                Mouse.GetState().Y), null, Color.White, curRot, new Vector2(Global.s_cursor.Width / 2, Global.s_cursor.Height / 2), 1f, SpriteEffects.None, 0);
            
            spriteBatch.End();
            


            base.Draw(gameTime);



            // Targets the back buffer, then stretches s_dot over the screen through Shade with pow
            // set to timer/100, which is 1.0 at 100 and 0 at 0; Immediate mode applies the effect
            // to this draw.
            game.GraphicsDevice.SetRenderTarget(null);
            shade.Parameters["pow"].SetValue((float)timer/100);
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, this.shade);
            spriteBatch.Draw(Global.s_dot, 
                new Rectangle(0,0, 
                Global.HRES, 
                Global.VRES), 
                Color.White);
            spriteBatch.End();

        }
    }
}
