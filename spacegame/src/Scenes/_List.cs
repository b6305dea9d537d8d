/*
 * Selector that cycles through a dictionary's entries with "<" and ">" buttons and shows the
 * current value between them. It keeps the index curItem together with curVal and curKey. After
 * each step it raises Change. Entries are reached by position with ElementAt, so the order is the
 * dictionary's enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using spacegame.GameEngine;
using spacegame.View;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using spacegame.Scenes;

namespace spacegame.Scenes {
    public class _List : _Element{
        _Button goLeft;
        _Button goRight;
        _Button text;
        public event EventHandler Change;
        Dictionary<object, string> values;
        public void setFrame(bool DrawFrame) {
            goLeft.Frame = DrawFrame;
            goRight.Frame = DrawFrame;
            text.Frame = DrawFrame;
        }
        public int curItem = 0;
        public string curVal = "";
        public object curKey = 0;
        /// <summary>
        /// The starting entry is found with Equals against startItem; if none matches, the first
        /// entry is used. An empty dictionary makes ElementAt throw. The 20x20 base rectangle only
        /// serves the list's own hover test.
        /// </summary>
        public _List(Vector2 pos, Dictionary<object, string> vals, object startItem) : base(new Rectangle((int)pos.X, (int)pos.Y,20,20)) {
            Frame = false;
            values = vals;
            float stx = 0;
            int cnt =0;

            foreach (KeyValuePair<object, string> kvp in vals) {
                if (kvp.Key.Equals(startItem)) {
                    curItem = cnt;
                }
                float r = Global.i_font24.MeasureString(kvp.Value).X;
                if (r > stx) stx = r;
                cnt++;
            }
            // The text area is the widest value plus 60. Example: widest 120 gives 180. "<" then
            // sits at x..x+40, the text at x+40 with width 180, and ">" at x+220.
            stx += 60;
            goLeft = new _Button(new Rectangle((int)pos.X, (int)pos.Y, 40, 40), "<");
            goRight = new _Button(new Rectangle((int)pos.X+(int)stx+40, (int)pos.Y, 40, 40), ">");
            text = new _Button(new Rectangle((int)pos.X + 40, (int)pos.Y, (int)stx, 40), vals.ElementAt(curItem).Value);

            curVal = values.ElementAt(curItem).Value;
            curKey = values.ElementAt(curItem).Key;

            goRight.Click += new EventHandler(goRight_Click);
            goLeft.Click += new EventHandler(goLeft_Click);
        }

        void goLeft_Click(object sender, EventArgs e) {
            curItem--;
            // Wraps from the first entry to the last; goRight_Click wraps the other way.
            if (curItem < 0) curItem = values.Count - 1;
            curVal = values.ElementAt(curItem).Value;
            curKey = values.ElementAt(curItem).Key;
            if (Change != null)
                Change(this, EventArgs.Empty);
        }

        void goRight_Click(object sender, EventArgs e) {
            curItem++;
            if (curItem >= values.Count) curItem = 0;
            curVal = values.ElementAt(curItem).Value;
            curKey = values.ElementAt(curItem).Key;
            if (Change != null)
                Change(this, EventArgs.Empty);
        }
        public override void Update() {
            // Shown text is refreshed from curItem every Update, so curItem set from outside also
            // shows.
            text.text = values.ElementAt(curItem).Value;
            // The children are placed by their own rectangles plus the list's offsets.
            goLeft.x_off = x_off;
            goLeft.y_off = y_off;
            goRight.x_off = x_off;
            goRight.y_off = y_off;
            text.x_off = x_off;
            text.y_off = y_off;
            goLeft.Update();
            goRight.Update();
            text.Update();
            base.Update();
        }
        public override void Draw(SpriteBatch spriteBatch) {
            goLeft.Draw(spriteBatch);
            goRight.Draw(spriteBatch);
            text.Draw(spriteBatch);
            base.Draw(spriteBatch);
        }
    }
}
