using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using spacegame.GameEngine;
using spacegame.View;

namespace spacegame.Scenes
{
    public class Scene_Menu:Scene
    {

        public Scene_Menu(Game game)
            : base(game)
        {
            _Button next = new _Button(new Rectangle(100, 120, 200, 60), "Unlocks");
            next.Click += (o, e) => { setScene(new Scene_Unlocks(game)); };


            Elements.Add(next);


            // The ship choice is shown only once the "???" achievement is held.
            if (UnlockManager.isAchieved("???"))
            {
                next = new _Button(new Rectangle(100, 200, 200, 60), "Battleships");

                next.Click += (o, e) => { setScene(new Scene_Menu_Ships(game)); };

                Elements.Add(next);
            }



            next = new _Button(new Rectangle(100, 280, 200, 60), "Weapons");

            next.Click += (o, e) => { setScene(new Scene_Menu_Weapons(game)); };

            Elements.Add(next);

            next = new _Button(new Rectangle(100, 360, 200, 60), "Settings");

            next.Click += (o, e) => { setScene(new Scene_Settings(game)); };

            Elements.Add(next);

           



            next = new _Button(new Rectangle(100, 540, 200, 60), "Play!");
            next.TextColor = Color.SpringGreen;

            next.Click += (o, e) => { setScene(new Scene_LoadMP3(game)); };

            Elements.Add(next);

            next = new _Button(new Rectangle(100, 620, 200, 60), "Quit");

            next.Click += (o, e) => { game.Exit(); };

            Elements.Add(next);

            // Keys are difficulty levels stored in DIFFICULTY. Higher levels appear only when
            // unlocked, and 5 is never offered.
            Dictionary<object, string> dd = new Dictionary<object,string>();

            dd.Add(1, "Easy");
            dd.Add(2, "Normal");

            if (UnlockManager.isAchieved("HARD")) dd.Add(3, "Hard");
            if (UnlockManager.isAchieved("LUNATIC")) dd.Add(4, "Lunatic");
            if (UnlockManager.isAchieved("OMFG")) dd.Add(6, "OMG");

            // If the stored DIFFICULTY is not among these keys, the list is handed a value it does
            // not contain.
            _List ll = new _List(new Vector2(75, 490), dd, Global.UserSettings.DIFFICULTY);
            ll.setFrame(false);
            Elements.Add(ll);

            ll.Change += new EventHandler(l_Change);




            _ViewList vl = new _ViewList(new Rectangle(400, 100, 700, 600));

            vl.Clear();

            Texture2D q;

            foreach (var a in Global.UserSettings.PlayInfo)
            {
                // Grade D is the default for any Mark outside the range 6..10.
                q = Global.i_d;
                switch (a.Mark)
                {
                    case 10:
                        q = Global.i_ss;
                        break;
                    case 9:
                        q = Global.i_s;
                        break;
                    case 8:
                        q = Global.i_a;
                        break;
                    case 7:
                        q = Global.i_b;
                        break;
                    case 6:
                        q = Global.i_c;
                        break;

                }

                // A score of "0" marks a failed run.
                vl.addItem(q, a.Name, a.Diff, a.Score == "0" ? "Failed!" : a.Score,a.Ship,a.MaxCombo);
            }

            Elements.Add(vl);
            // Settings are saved each time the menu is built.
            saveSettings();

             }

        void l_Change(object sender, EventArgs e)
        {
          Global.UserSettings.DIFFICULTY = (int)((_List)sender).curKey;
        }
    }
}
