/*
 * Composite widget made of a progress bar, a label showing "text [value / max]" and a second line
 * of unlock text. AddValue sets a pending amount, capped at the room left in the bar. Update moves
 * that amount into the bar a step per frame so the bar fills visibly. Once the bar is full, the
 * label turns yellow and the unlock line light blue. Update copies the widget's own offsets to all
 * three children every frame, so child positions always follow it.
 */
using spacegame.View;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using spacegame.GameEngine;

namespace spacegame.Scenes {
    public class _AchievementProgress : _Element {
        public _ProgressBar pb;
        _Button label;
        _Button label2;

        /// <summary>
        /// Shifts the widget and its children by a relative amount. SetOffset below sets them
        /// absolutely instead.
        /// </summary>
        public void Offset(int x, int y) {
            x_off += x;
            y_off += y;
            pb.x_off += x;
            pb.y_off += y;
            label.x_off += x;
            label.y_off += y;
            label2.x_off += x;
            label2.y_off += y;
        }
        public void SetOffset(int x, int y) {
            x_off = x;
            y_off = y;
            pb.x_off = x;
            pb.y_off = y;
            label.x_off = x;
            label.y_off = y;
            label2.x_off = x;
            label2.y_off = y;
        }

        string AchieveText = "";
        string unlockText = "";
        public _AchievementProgress(Rectangle bounds, string AchievementText, string UnlockText) : base(bounds) {
            Frame = false;
            unlockText = UnlockText;
            pb = new _ProgressBar(new Rectangle(bounds.X+10, bounds.Y+10, bounds.Width - 20, 20));
            AchieveText = AchievementText;
            // This initial text uses integer division, so it shows [0] for a fresh bar. The first
            // Update replaces it with the "value / max" form.
            label = new _Button(new Rectangle(bounds.X + 10, bounds.Y + 30, bounds.Width - 20, 40), AchievementText + " [" + ((pb.Value/pb.Maximum)).ToString() + "]");
            label.sFont = Global.i_font16;
                label.Frame = false;
            label2 = new _Button(new Rectangle(bounds.X + 10, bounds.Y + 55, bounds.Width - 20, 40), UnlockText);
            label2.sFont = Global.i_font16;
            label2.Frame = false;
        }
        /// <summary>
        /// Per-frame increment, computed from the first nonzero pending amount and then kept.
        /// Example: a pending 90 gives 90/30 = 3 per frame, about 30 frames. A pending 10 gives
        /// 10/30 = 0, raised to 1, so 10 frames.
        /// </summary>
        int step = 0;
        int fVal = 0;
        public override void Update() {
            pb.Update();
            label.text = AchieveText + " [" + pb.Value.ToString() +" / "+pb.Maximum.ToString()+ "]";
            if (addVal > 0) {
                if (step == 0) {
                    step = addVal / 30;
                    if (step == 0) step = 1;
                }
                // The last step is cut to what is left, so the bar never goes past the requested
                // amount.
                if (addVal < step) step = addVal;
                addVal -= step;
                pb.Value += step;
            }
            // Full when Value has reached Maximum.
            if (!(pb.Value < pb.Maximum)) {
                label.TextColor = Color.Yellow;
                label2.TextColor = Color.LightBlue;
            }
            pb.x_off = x_off;
            pb.y_off = y_off;
            label.x_off = x_off;
            label.y_off = y_off;
            label2.x_off = x_off;
            label2.y_off = y_off;
            label.Update();
            label2.Update();
            base.Update();
        }
        public override void Draw(SpriteBatch spriteBatch) {
            label.Draw(spriteBatch);
            label2.Draw(spriteBatch);
            pb.Draw(spriteBatch);
            base.Draw(spriteBatch);
        }
        int addVal = 0;
        /// <summary>
        /// Replaces any pending amount rather than adding to it. Example: Maximum 100, Value 80,
        /// AddValue(50) leaves 20 pending.
        /// </summary>
        public void AddValue(int Value) {
            addVal = Value;
            if (addVal > pb.Maximum - pb.Value) { 
                addVal = pb.Maximum-pb.Value;
            }
        }
    }
}
