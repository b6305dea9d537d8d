/*
 * Shows the title screen with music and a waveform drawn from it. The constructor starts the title
 * track with sample capture on and loads the interf shader. Draw first renders the splash and
 * waveform into a 1024×768 off-screen target, then draws that target through the shader at the
 * button's offset, with the scene's elements after it. Continue stops and disposes the music and
 * sets stop before switching to the menu. From then on, Draw no longer reads samples and only
 * clears the target.
 */
using System;
using System.Linq;
using JalteBex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using spacegame.GameEngine;

namespace spacegame.Scenes
{
    public class Scene_StartScreen : Scene
    {


        _Image splash;
        _Button Next;

        RenderTarget2D offscr;

        Effect interf;

        KeyboardState ks;

        JalteBexEngine music = new JalteBexEngine();

        bool stop = false;

        public Scene_StartScreen(Game game)
            : base(game)
        {
            offscr = new RenderTarget2D(game.GraphicsDevice, 1024, 768);

            Next = new _Button(new Rectangle(400, 500, 200, 80), "Continue");

            splash = new _Image(new Vector2(90, 30), Global.i_splash);

            Elements.Add(Next);

            // Turned on before Prepare, since Draw reads samples from the player every frame.
            music.LoadSamples = true;

            music.Prepare("Content/sound/main.wma");
            music.setVolume(0.5f);
            music.Play();

            Next.Click += new EventHandler(Next_Click);

            interf = game.Content.Load<Effect>("Shader/interf");
        }

        void Next_Click(object sender, EventArgs e)
        {
            // Set before the music is disposed, so Draw stops calling getSamples on it.
            stop = true;
            music.Stop();

            music.Dispose();


            setScene(new Scene_Menu(game));
        }

        

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            game.GraphicsDevice.SetRenderTarget(offscr);

            game.GraphicsDevice.Clear(Color.Black);

            if (!stop)
            {
                // The first sample, scaled by 5, sets the shader strength for this frame.
                float[] samples = music.getSamples(1600);

                interf.Parameters["pow"].SetValue(samples[0] * 5);

                spriteBatch.Begin();

                splash.Draw(spriteBatch);

                Color c = new Color(255, 0, 0);

                // Every second sample is plotted at x = 110 + j/2 and y = 300 - sample × 100; with
                // 1600 samples, x spans 110 to 909. The colour shifts by band of j. Starting from
                // red, 128 steps up to j = 254 raise G to 128, then 127 steps from 256 to 508
                // bring the colour to (128, 1, 127).
                for (int j = 0; j < samples.Count(); j += 2)
                {
                    if (j < 255)
                    {
                        c.G += 1;
                    }
                    if (j < 255 * 2 && j > 255)
                    {
                        c.R -= 1;
                        c.B += 1;
                        c.G -= 1;
                    }

                    if (j < 900 && j > 810)
                    {
                        c.R += 1;
                        c.B -= 1;
                    }

                    if (j > 1100)
                    {
                        c.R += 1;
                        c.B -= 1;
                        c.G += 1;
                    }

                    spriteBatch.Draw(Global.s_dot2, new Vector2(110 + j / 2, 300 - samples[j] * 100), c);

                }

                spriteBatch.End();
            }

            // Switches back to the back buffer; the off-screen image is drawn through the interf
            // pass applied below.
            game.GraphicsDevice.SetRenderTarget(null);


            game.GraphicsDevice.Clear(Color.Black);


            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);


            interf.CurrentTechnique.Passes[0].Apply();


            spriteBatch.Draw(offscr, new Vector2(Next.x_off, Next.y_off), Color.White);

            spriteBatch.End();

            // Elements are drawn afterwards, outside this batch's shader pass.
            base.Draw(gameTime);
        }
    }
}
