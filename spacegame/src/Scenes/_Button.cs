/*
 * Text-only element that draws its string in sFont, either centered in its bounds or at their
 * top-left corner. It turns white for each frame in which the mouse was over it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using spacegame.GameEngine;
using spacegame.View;

namespace spacegame.Scenes {
    public class _Button : _Element{
        public string text;
        /// <summary>
        /// Color used by the next Draw. MouseOver sets it to white and Draw resets it to TextColor
        /// afterwards, so the highlight lasts only for frames in which Update saw the mouse inside.
        /// A TextColor change shows from the next Draw on.
        /// </summary>
        Color c;
        public SpriteFont sFont;
        public Color TextColor = Color.SeaGreen;
        public bool WriteInCenter = true;
        public _Button(Rectangle bounds, string text) : base(bounds) {
            this.text = text;
            c = TextColor;
            Frame = false;
            sFont = Global.i_font24;
        }
        public override void MouseOver() {
            c = Color.White;
            base.MouseOver();
        }
        public override void Draw(SpriteBatch spriteBatch) {
            Vector2 Size = sFont.MeasureString(text);
            // Centering example: bounds 200x50 and text 80x20 give an offset of (100-40, 25-10) =
            // (60, 15) from the top-left corner.
            spriteBatch.DrawString(sFont, text, new Vector2(bounds.Left, bounds.Top) + (WriteInCenter ? new Vector2(bounds.Width / 2, bounds.Height / 2) - Size / 2 : Vector2.Zero), c);
            c = TextColor;
            base.Draw(spriteBatch);
        }
    }
}
