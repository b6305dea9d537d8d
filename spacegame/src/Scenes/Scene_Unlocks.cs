/*
 * Shows unlock progress: a Back button plus up to eight progress bars, one per unlock, read from
 * data.xml, which is created with defaults if it is absent.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using spacegame.GameEngine;

namespace spacegame.Scenes
{
    public class Scene_Unlocks : Scene
    {

        int curShip;
        _Image ship_pic;

        public Scene_Unlocks(Game game)
            : base(game)
        {
            _Button back;

            back = new _Button(new Rectangle(100, 620, 200, 60), "Back");
            back.Click += delegate(object o, EventArgs e)
            {
                this.setScene(new Scene_Menu(game));
            };
            Elements.Add(back);


            int i = 0;
            // Load clears and rereads the store, so progress credited in memory but never saved is
            // not shown. Bars sit 80 pixels apart from y 90, in dictionary order, and each gets
            // its maximum before AddValue fills it.
            UnlockManager.Load();
            foreach (Unlock u in UnlockManager.Unlocks.Values)
            {
                _AchievementProgress a = new _AchievementProgress(
                    new Rectangle(500,90+80*i,600,100),u.Name,u.Description);
                a.pb.Maximum = u.NeedValue;
                this.Elements.Add(a);
                a.AddValue(u.CurrentValue);
                i++;
                if (i == 8)
                {
                    break;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            

            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }

}
