/*
 * Element that draws a texture stretched to its bounds, tinted by Alpha. move_x and move_y shift
 * only the drawn picture, not the hit area. The frame is off by default.
 */
using spacegame.GameEngine;
using spacegame.View;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using spacegame.Scenes;

namespace spacegame.Scenes {
    public class _Image : _Element{
        public Texture2D Image;
        public float Alpha = 1f;
        public int move_x = 0, move_y = 0; // сдвиг рисунка
        /// <summary>
        /// Resizes init_bounds to the new texture and keeps its position.
        /// </summary>
        public void setImage(Texture2D img) {
            Image = img;
            init_bounds.Width = img.Width;
            init_bounds.Height = img.Height;
        }
        public _Image(Vector2 pos, Texture2D image) : base(new Rectangle((int)pos.X,(int)pos.Y, image.Width, image.Height)) {
            Image = image;
            Frame = false;
        }
        public _Image(Rectangle bounds, Texture2D image) : base(bounds) {
            Image = image;
            Frame = false;
        }
        public override void Draw(SpriteBatch spriteBatch) {
            Rectangle b = bounds;
            // Applied only to a copy used for drawing; hover and click still use the unshifted
            // bounds.
            b.Offset(move_x, move_y);
            // White multiplied by Alpha scales all channels, so Alpha 0.5 draws the picture half
            // transparent.
            spriteBatch.Draw(Image, b, null, Color.White * Alpha, 0f, Vector2.Zero, SpriteEffects.None, 1f);
            base.Draw(spriteBatch);
        }
    }
}
