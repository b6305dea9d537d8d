/*
 * Framed bar that fills its bounds from the left with SeaGreen in proportion to Value / Maximum.
 */
using spacegame.View;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using spacegame.GameEngine;

namespace spacegame.Scenes {
    public class _ProgressBar : _Element{
        public int Value = 0;
        public int Maximum = 100;
        public _ProgressBar(Rectangle bounds) : base(bounds) {
            Frame = true;
        }
        public override void Update() {
            // Values above Maximum are cut back to Maximum before drawing.
            if (Value > Maximum) Value = Maximum;
            base.Update();
        }
        public override void Draw(SpriteBatch spriteBatch) {
            if (Value > Maximum) Value = Maximum;
            Rectangle b = bounds;
            // Example: Value 3, Maximum 9 and width 1000 give a fill 333 wide.
            b.Width = (int)((float)Value / Maximum * bounds.Width);
            spriteBatch.Draw(Global.s_dot, b, Color.SeaGreen);
            base.Draw(spriteBatch);
        }
    }
}
