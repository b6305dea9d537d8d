/*
 * Builds the main menu. It has navigation buttons that each swap in another scene, a difficulty
 * picker and a history list of past plays. The Battleships entry and the higher difficulties
 * appear only once UnlockManager reports their achievements. Picking a difficulty writes straight
 * to Global.UserSettings.DIFFICULTY, and settings are saved each time the menu is built.
 */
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


            // Battleships is offered only after the "???" achievement, which the done screen
            // queues on every run.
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

            // Keys are boxed ints, matching the (int) cast in difficultyList_Change. There is no
            // key 5, and key 6 appears only after OMFG.
            Dictionary<object, string> difficulties = new Dictionary<object,string>();

            difficulties.Add(1, "Easy");
            difficulties.Add(2, "Normal");

            if (UnlockManager.isAchieved("HARD")) difficulties.Add(3, "Hard");
            if (UnlockManager.isAchieved("LUNATIC")) difficulties.Add(4, "Lunatic");
            if (UnlockManager.isAchieved("OMFG")) difficulties.Add(6, "OMG");

            // The list starts on the stored difficulty.
            _List difficultyList = new _List(new Vector2(75, 490), difficulties, Global.UserSettings.DIFFICULTY);
            difficultyList.setFrame(false);
            Elements.Add(difficultyList);

            difficultyList.Change += new EventHandler(difficultyList_Change);




            _ViewList history = new _ViewList(new Rectangle(400, 100, 700, 600));

            history.Clear();

            Texture2D badge;

            // Badge choice uses the same grade mapping as the done screen; grades below 6 show
            // i_d.
            foreach (var play in Global.UserSettings.PlayInfo)
            {
                badge = Global.i_d;
                switch (play.Mark)
                {
                    case 10:
                        badge = Global.i_ss;
                        break;
                    case 9:
                        badge = Global.i_s;
                        break;
                    case 8:
                        badge = Global.i_a;
                        break;
                    case 7:
                        badge = Global.i_b;
                        break;
                    case 6:
                        badge = Global.i_c;
                        break;

                }

                // A stored score of "0", produced by a grade of 0, is listed as Failed!.
                history.addItem(badge, play.Name, play.Diff, play.Score == "0" ? "Failed!" : play.Score,play.Ship,play.MaxCombo);
            }

            Elements.Add(history);
            // Settings are written each time the menu is built, including play entries the done
            // screen added.
            saveSettings();

             }

        void difficultyList_Change(object sender, EventArgs e)
        {
          // curKey is the key of the chosen entry in the dictionary built above.
          Global.UserSettings.DIFFICULTY = (int)((_List)sender).curKey;
        }
    }
}
