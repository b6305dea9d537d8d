/*
 * Shows the end-of-song results and counts the score into the player's total. The constructor
 * queues achievement progress and grades the run by remaining health. It also records a play
 * entry, adds the run's score to PLAYER_SCORE, and removes and disposes every other game
 * component. Each Draw call then moves part of the score display into the running total and saves
 * settings once the score reaches zero. Draw also pops in the grade badge during the last 30 ticks
 * and fades a full-screen shader overlay as tick falls from 100 to 0. Update shifts the
 * achievement queue by the button's offset on its first call only.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using spacegame.GameEngine;

namespace spacegame.Scenes
{
    public class Scene_DoneScreen:Scene
    {
        private List<GameComponent> comp;
        private _Button mainmenu;
        public int score = 555555,total_score=1000000;
        /// <summary>
        /// Amount moved from score into total_score on each Draw call; the constructor sets it so
        /// the count-up takes about 180 frames.
        /// </summary>
        private int score_adder = 2;
        private float hp;

        /// <summary>
        /// Falls by one per Draw from 100 to 0. It drives the badge pop-in below 30 and the
        /// overlay's shader strength.
        /// </summary>
        private long tick = 100;

        /// <summary>
        /// Grade badge; it stays i_d for grades below 6.
        /// </summary>
        private Texture2D mark= Global.i_d;

        /// <summary>
        /// Set after the first Update, so the queue offset is applied once.
        /// </summary>
        private bool off = false;

        Play_Info pi = new Play_Info();
        

        private AchievementQueue Queue = new AchievementQueue();

        public Scene_DoneScreen(Game game, int score,float hp,float maxhp,int ainfo_total,int ainfo_worm,int ainfo_diff,int maxcombo):base(game)
            
        {
            UnlockManager.Load();

            this.score = score;

            total_score = Global.UserSettings.PLAYER_SCORE;

            this.hp = hp;

            Queue.pos = new Rectangle(200, 400, 650, 100);

            // Weapon unlocks get the run's ainfo_total as progress only while they are still
            // locked; "???" below is queued on every run.
            if (!UnlockManager.isAchieved("MISSILE"))
            {
                Queue.Dict.Add("MISSILE", ainfo_total);

            }

            if (!UnlockManager.isAchieved("BOMB"))
            {
                Queue.Dict.Add("BOMB", ainfo_total);
               
            }

            if (!UnlockManager.isAchieved("BEAM"))
            {
                Queue.Dict.Add("BEAM", ainfo_total);

            }

            Queue.Dict.Add("???", ainfo_total);

            // Difficulty achievements and SLOTS count only for a run that ends with health left.
            // OMFG also needs health at its maximum on difficulty 4.
            if (hp > 0)
            {
                if (ainfo_diff == 2)
                {
                    Queue.Dict.Add("HARD", 1);

                }
                if (ainfo_diff == 3)
                {
                    Queue.Dict.Add("LUNATIC", 1);

                }
                if (ainfo_diff == 4)
                {
                    Queue.Dict.Add("DAMAGE", 1);
                }

                Queue.Dict.Add("SLOTS", 1);
            }

            if (hp == maxhp)
            {
                if (ainfo_diff == 4)
                {
                    Queue.Dict.Add("OMFG", 1);
                }


              

            }

            Queue.init();

            

            UnlockManager.Save();

            // Example: a score of 900 gives 900 / 180 = 5 per frame, so the count-up takes 180
            // frames. A score of 0 gives 0, and Draw saves at once.
            score_adder = (int)Math.Ceiling(score / 180f);
     
            comp = new List<GameComponent>();

            // Components are collected first and removed in a second loop, because game.Components
            // can't be changed while it is being enumerated. The scene keeps itself.
            foreach (GameComponent gc in game.Components)
            {
                if (gc != this) comp.Add(gc);
            }

            foreach (var gc in comp)
            {
                game.Components.Remove(gc);
            }

            // Unlike the pause screen, the gameplay components are disposed here, so play can't be
            // resumed from this scene.
            foreach (var gc in comp)
            {
                gc.Dispose();
            }
 
            comp = null;

            mainmenu = new _Button(new Rectangle(670, 650, 300, 60), "Main Menu");

            mainmenu.Click += new EventHandler(mainmenu_Click);

            Elements.Add(mainmenu);

            // Grade is the remaining health in tenths, rounded up: hp 72 of 100 gives 7.2, which
            // becomes 8. Only exact full health earns 10: hp 95 of 100 rounds to 10 and is lowered
            // to 9.
            int grade = (int)Math.Ceiling(hp / maxhp * 10);

            if (grade == 10 && maxhp != hp) grade = 9;

            // Grades below 6 keep the default i_d badge.
            switch (grade)
            {
                case 10:
                    mark = Global.i_ss;
                    break;
                case 9:
                    mark = Global.i_s;
                    break;
                case 8:
                    mark = Global.i_a;
                    break;
                case 7:
                    mark = Global.i_b;
                    break;
                case 6:
                    mark = Global.i_c;
                    break;
            }

            // This multiplies the constructor argument, which is the value stored and added to the
            // total below. The combo factor is truncated: maxcombo 1500 gives (int)2.5 = 2, so a
            // score of 1000 at grade 9 becomes 18000. Combos under 1000 give a factor of 1, and
            // grade 0 gives a score of 0.
            score = score * grade * (int)(1 + maxcombo/1000f);


            // A stored score of "0" is listed as Failed! in the menu's history.
            pi.Score = score.ToString();
            pi.Mark = grade;
           
            pi.Ship = Global.CurrentShip;
            pi.Diff = Global.UserSettings.DIFFICULTY.ToString();
            pi.Name = Global.engine.song_title;
            pi.MaxCombo = maxcombo;

            Global.UserSettings.PlayInfo.Add(pi);




            // Read again just before the addition below, so total_score holds the old total and
            // Draw's count-up climbs from there.
            total_score = Global.UserSettings.PLAYER_SCORE;

            Global.UserSettings.PLAYER_SCORE += score;
        }

        void mainmenu_Click(object sender, EventArgs e)
        {
            game.Components.Clear();

            game.Components.Add(new Scene_Menu(game));
        }

        public override void Update(GameTime gameTime)
        {       

            Queue.Update();

            base.Update(gameTime);

            if (!off)
            {
                Queue.Offset(mainmenu.x_off, mainmenu.y_off);
                off = true;
            }
        }
        public override void Draw(GameTime gameTime)
        {

            if (tick > 0) tick--;
            // Moves score_adder from score into total_score each frame, and flushes the rest once
            // less than one step remains. Example: score 5 with step 2 goes 5, 3, 1; then the
            // remaining 1 is moved and score becomes 0.
            if (score > 0)
            {
                total_score += score_adder;
                score -= score_adder;

                if (score_adder > score)
                {
                    total_score += score;
                    score = 0;
                }
            }

            // Settings are saved exactly once. Setting score to -1 afterwards stops both this
            // branch and the count-up above.
            if (score == 0)
            {
                saveSettings();
                score = -1;
            }

            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            spriteBatch.Draw(Global.i_done, Vector2.Zero + new Vector2(mainmenu.x_off,mainmenu.y_off), Color.White);


            // The -1 end state displays 0.
            spriteBatch.DrawString(Global.i_font24, Math.Max(score, 0).ToString(), new Vector2(850 - Global.i_font24.MeasureString(Math.Max(score, 0).ToString()).X, 168) + new Vector2(mainmenu.x_off, mainmenu.y_off), Color.White);


            spriteBatch.DrawString(Global.i_font24, total_score.ToString(), new Vector2(850 - Global.i_font24.MeasureString(total_score.ToString()).X, 255) + new Vector2(mainmenu.x_off, mainmenu.y_off), Color.White);

            // Badge scale eases from 1 + 29³ / 90000 ≈ 1.27 at tick 29 down to 1 at tick 0. It
            // scales about the point (100, 100) of the texture.
            if (tick < 30)
            {
                float q = (float)Math.Pow(tick, 3) / 90000f;
                spriteBatch.Draw(mark, new Vector2(105, 160) + new Vector2(mainmenu.x_off, mainmenu.y_off),null, Color.White, 0f, new Vector2(100, 100),1f + 1f*q, SpriteEffects.None,0);



            }

            spriteBatch.End();

            base.Draw(gameTime);

            // Overlay strength falls from 1.0 to 0 as tick counts down. The full-screen s_dot quad
            // carries the shader over everything drawn so far.
            shade.Parameters["pow"].SetValue(tick / 100f);

            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);


            shade.CurrentTechnique.Passes[0].Apply();

            spriteBatch.Draw(Global.s_dot, new Rectangle(0,0,Global.HRES,Global.VRES), Color.White);

            spriteBatch.End();


            // Drawn last, so the achievement queue sits above the overlay.
            Queue.Draw(spriteBatch);

        }
    }
}
