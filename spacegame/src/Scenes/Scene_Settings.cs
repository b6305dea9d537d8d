/*
 * Builds the settings screen as rows that pair a frameless label button with a _List picker. Each
 * picker starts from the current value in Global.UserSettings and writes the chosen key back on
 * Change. Resolution and V-Sync are also applied at once through Game1, while particles, intensity
 * and bloom are only stored.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using spacegame.GameEngine;

namespace spacegame.Scenes
{
    public class Scene_Settings:Scene
    {
        public Scene_Settings(Game game)
            : base(game)
        {
           
            _Button next = new _Button(new Rectangle(100, 620, 200, 60), "Back");
            next.Click += (o,e) => { setScene(new Scene_Menu(game)); };

            Elements.Add(next);


            // Labels are buttons with no frame and an empty click handler.
            next = new _Button(new Rectangle(100, 280, 200, 60), "Effects");
            next.Click += (o,e) => { };
            next.Frame = false;

            Elements.Add(next);


            next = new _Button(new Rectangle(100, 360, 200, 60), "Particle intensity");
            next.Click += (o, e) => { };
            next.Frame = false;
            Elements.Add(next);

            next = new _Button(new Rectangle(100, 440, 200, 60), "Bloom");
            next.Click += (o, e) => { };
            next.Frame = false;

            Elements.Add(next);

            // Keys are boxed bools. Each Change handler's cast has to match the key type of its
            // own list.
            Dictionary<object, string> options = new Dictionary<object,string>();

            options.Add(true, "Particles");
            options.Add(false, "Prerender");

            _List list = new _List(new Vector2(380, 290), options, Global.UserSettings.USE_PARTICLES);
            list.Change += (o, e) => { Global.UserSettings.USE_PARTICLES = (bool)((_List)o).curKey;};

            Elements.Add(list);


            options = new Dictionary<object, string>();

            // Keys are floats, from 0.5 for Low to 8 for Fantastic, and the chosen one is stored
            // as PARTICLES_INTENSY.
            options.Add(0.5f, "Low");
            options.Add(1.0f, "Medium");
            options.Add(1.5f, "High");
            options.Add(2f, "Higher");
            options.Add(4f, "Very High");
            options.Add(8f, "Fantastic");

            list = new _List(new Vector2(380, 370), options, Global.UserSettings.PARTICLES_INTENSY);
            list.Change += (o, e) => { Global.UserSettings.PARTICLES_INTENSY = (float)((_List)o).curKey; };

            Elements.Add(list);


            options = new Dictionary<object, string>();

            options.Add(true, "On");
            options.Add(false, "Off");

            list = new _List(new Vector2(380, 450), options, Global.UserSettings.USE_BLOOM);
            list.Change += (o, e) => { Global.UserSettings.USE_BLOOM = (bool)((_List)o).curKey; };

            Elements.Add(list);



            next = new _Button(new Rectangle(100, 120, 200, 60), "Resolution");
            next.Click += (o, e) => { };
            next.Frame = false;
            Elements.Add(next);

            options = new Dictionary<object, string>();

            // Keys are ints with no 3. The chosen key is stored and passed to setResolution.
            options.Add(0, "1280x1024 5:4");
            options.Add(1, "1280x720 16:9");
            options.Add(2, "1280x800 16:10");
            options.Add(4, "1366x768 16:9");

            list = new _List(new Vector2(380, 130), options, Global.UserSettings.RESOLUTION);
            list.Change +=
                (o, e) => {
                    Global.UserSettings.RESOLUTION = (int)((_List)o).curKey;
                    ((Game1)game).setResolution(Global.UserSettings.RESOLUTION);
                };
        
            Elements.Add(list);




            next = new _Button(new Rectangle(100, 200, 200, 60), "V-Sync");
            next.Click += (o, e) => { };
            next.Frame = false;
            Elements.Add(next);

            options = new Dictionary<object, string>();

            options.Add(true, "On");
            options.Add(false, "Off");

            list = new _List(new Vector2(380, 210), options, Global.UserSettings.VSYNC);
            list.Change += 
                (o, e) => {
                    Global.UserSettings.VSYNC = (bool)((_List)o).curKey;
                    ((Game1)game).setVsync(Global.UserSettings.VSYNC);
                };

            Elements.Add(list);
        }
    }
}
