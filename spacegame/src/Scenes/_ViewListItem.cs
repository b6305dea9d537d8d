/*
 * One row of a result list with a picture, a ship image, a name, the difficulty with a combo
 * multiplier, and a score. Child rectangles are relative to the row. Update turns the parent
 * list's rectangle and offsets, plus 150 pixels per slot num, into the child offsets.
 */
using System;
using spacegame.GameEngine;
using spacegame.View;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace spacegame.Scenes {
    public class _ViewListItem : _Element {
        _ViewList parentL;
        _Image img;
        _Image ship_img;

        _Button name;
        _Button diff;
        _Button scores;
        public int num = 0;
        public _ViewListItem(Vector2 pos, _ViewList parentList, Texture2D pic, string name, string diff, string scores, int ship, int combo) : base(new Rectangle((int)pos.X, (int)pos.Y,10,10)) {
            // Replaces the 10x10 rectangle given to the base with a 700x150 row at the list's
            // position plus pos.
            init_bounds = new Rectangle(parentList.init_bounds.Left+(int)pos.X, parentList.init_bounds.Top + (int)pos.Y, 700, 150);
            parentL = parentList;
            // Positions here are relative to the row's top-left corner; Update adds the row origin
            // as offsets.
            img = new _Image(new Vector2(-30, -30), pic);
            ship_img = new _Image(new Vector2(635, 15), Global.Ships[ship].smallImage);
            // Maps digit codes to difficulty names; any code without a case is shown as given.
            switch (diff) {
                  case "0": diff = "None"; break;
                  case "1": diff = "Easy"; break;
                  case "2": diff = "Normal"; break;
                  case "3": diff = "Hard"; break;
                  case "4": diff = "Lunatic"; break;
                  case "6": diff = "OMG"; break;
            }
            this.scores = new _Button(new Rectangle(450, 85, 200, 50), scores);
            this.diff = new _Button(new Rectangle(140, 90, 300, 50), diff + "    x" + combo.ToString());
            
            // Turns " - " into a line break, so a name like "artist - title" shows on two lines.
            name = name.Replace(" - ", "\r\n");
            this.name = new _Button(new Rectangle(140, 25, 500, 30), name);
            this.name.WriteInCenter = false;
            Color c = Color.Yellow;
            Color c2 = Color.LightBlue;
            // A "Failed!" score draws the difficulty and score in red and the name in orange.
            if (scores == "Failed!") { c = Color.Red; c2 = new Color(255, 120, 0); }
            this.name.TextColor = c2;
            this.diff.TextColor = c;
            this.scores.TextColor = c;
            this.name.Frame = false;
            this.diff.Frame = false;
            this.scores.Frame = false;
            this.name.sFont = Global.i_font16;
            Frame = false;
        }
        public override void Update() {
            // Example: list rectangle at (100, 50), list offsets zero, num 2. Every child then
            // gets offsets (100, 350), which puts the name at (240, 375).
            name.x_off = parentL.x_off + parentL.init_bounds.X;
            name.y_off = parentL.y_off + parentL.init_bounds.Y + num*150;
            diff.x_off = parentL.x_off + parentL.init_bounds.X;
            diff.y_off = parentL.y_off + parentL.init_bounds.Y + num * 150;
            scores.x_off = parentL.x_off + parentL.init_bounds.X;
            scores.y_off = parentL.y_off + parentL.init_bounds.Y + num * 150;
            img.x_off = parentL.x_off + parentL.init_bounds.X;
            img.y_off = parentL.y_off + parentL.init_bounds.Y + num * 150;
            ship_img.x_off = parentL.x_off + parentL.init_bounds.X;
            ship_img.y_off = parentL.y_off + parentL.init_bounds.Y + num * 150;
            base.Update();
        }
        public override void Draw(SpriteBatch spriteBatch) {
            name.Draw(spriteBatch);
            diff.Draw(spriteBatch);
            scores.Draw(spriteBatch);
            img.Draw(spriteBatch);
            ship_img.Draw(spriteBatch);
            base.Draw(spriteBatch);
        }
    }
}
