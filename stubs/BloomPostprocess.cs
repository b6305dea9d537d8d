// Stand-in for the outside bloom post-process (BloomPostprocess), a renderer part whose shaders
// cannot run here: BeginDraw sends the scene to a render target, and Draw puts it on the screen
// unchanged.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BloomPostprocess
{
    /// <summary>
    /// The bloom's strengths; they steer shaders that do not run here.
    /// </summary>
    public class BloomSettings
    {
        public BloomSettings(string name, float bloomThreshold, float blurAmount, float bloomIntensity,
            float baseIntensity, float bloomSaturation, float baseSaturation)
        {
        }
    }

    public class BloomComponent : DrawableGameComponent
    {
        public BloomSettings Settings;
        Game game;
        SpriteBatch spriteBatch;
        RenderTarget2D scene;
        bool begun;

        public BloomComponent(Game game)
            : base(game)
        {
            this.game = game;
        }

        public void BeginDraw()
        {
            if (scene == null)
            {
                spriteBatch = new SpriteBatch(game.GraphicsDevice);
                scene = new RenderTarget2D(game.GraphicsDevice, spacegame.GameEngine.Global.HRES, spacegame.GameEngine.Global.VRES);
            }
            game.GraphicsDevice.SetRenderTarget(scene);
            begun = true;
        }

        public override void Draw(GameTime gameTime)
        {
            if (!begun) return;
            begun = false;
            game.GraphicsDevice.SetRenderTarget(null);
            spriteBatch.Begin();
            spriteBatch.Draw(scene, Vector2.Zero, Color.White);
            spriteBatch.End();
        }
    }
}
