/*
 * Counts Draw calls against the wall clock and, while Global.DrawFrames is on, prints the count of
 * the last completed second at (10, 10) with Global.i_font16.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using spacegame.GameEngine;

namespace spacegame.View
{
    /// <summary>
    /// Counts the frames drawn in each second and shows the last second's count while
    /// Global.DrawFrames is set.
    /// </summary>
    public class FpsCounter : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        DateTime second = DateTime.Now;
        int frames = 0, fps = 0;

        public FpsCounter(Game game)
            : base(game)
        {
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
        }

        public override void Draw(GameTime gameTime)
        {
            frames++;
            // Uses DateTime.Now rather than gameTime, and the count includes this frame: if the
            // 60th Draw is the first past one second, fps becomes 60; before that, fps shows 0.
            if ((DateTime.Now - second).TotalSeconds >= 1)
            {
                fps = frames;
                frames = 0;
                second = DateTime.Now;
            }
            if (Global.DrawFrames)
            {
                spriteBatch.Begin();
                spriteBatch.DrawString(Global.i_font16, "FPS: " + fps, new Vector2(10, 10), Color.White);
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
