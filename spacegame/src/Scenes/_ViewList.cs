/*
 * Shows at most four of its items, the most recently added in the top slot. Each shown item gets
 * its slot index in num and uses it to place itself 150 pixels lower per slot. Older items stay in
 * the list but are neither updated nor drawn.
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
    public class _ViewList : _Element {

        public void Clear() {
            items.Clear();
        }
        public void addItem(Texture2D pic, string name, string diff, string scores, int ship, int combo) {
            // Items are built at position zero and are placed from the list's rectangle and their
            // slot.
            items.Add( new _ViewListItem(Vector2.Zero, this, pic, name, diff, scores, ship, combo));
        }
        List<_ViewListItem> items = new List<_ViewListItem>();
        public _ViewList(Rectangle bounds) : base(bounds) {
            Frame = false;
        }
        public override void Update() {

            // Example with 6 items: slots 0 to 3 go to items[5], items[4], items[3] and items[2],
            // and items[0] and items[1] are skipped.
            for (int a = 0; a < (items.Count>4 ? 4: items.Count); a++) {items[items.Count - a - 1].x_off=x_off; items[items.Count - a - 1].y_off = y_off;items[items.Count-a-1].num = a;  items[items.Count-a-1].Update();}
                base.Update();
        }
        public override void Draw(SpriteBatch spriteBatch) {
            for (int a = 0; a < (items.Count > 4 ? 4 : items.Count); a++) items[items.Count -a-1].Draw(spriteBatch);
            base.Draw(spriteBatch);
        }
    }
}
