/*
 * Renders each frame in layers. Enemies go into an off-screen target first. Background, stars,
 * effects, particles, bullets, that enemy layer, the player, the shield and the HUD then go into
 * the bloom scene or the back buffer, and bloom is applied last when it is enabled. Update turns
 * the background, moves the stars and scales bloom from cur_speed; Draw reloads cur_speed from the
 * level data at the song position, so each Draw feeds the next Update. Draw also changes shared
 * state: it consumes Global.MusicP entries, updates and removes particles and emitters, and writes
 * engine.camera_speed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using spacegame.GameEngine;
using TextInput;
using SquidXNA;
using spacegame;
using BloomPostprocess;

namespace spacegame.View
{
    /// <summary>
    /// Owns the render targets, shaders and per-frame visual state, and registers its bloom and FPS
    /// components with the game.
    /// </summary>
    public class Camera : DrawableGameComponent
    {
        int hud_t = 0;
        List<Star> stars;
        float tick = 0.0f;
        BloomComponent bloom;
        Effect effectLight;
        Engine engine;
        Game game;
        /// <summary>
        /// Colour shift, speed, zoom and rotation values persist across frames so the visuals
        /// change gradually instead of jumping.
        /// </summary>
        float curRot = 0.0f;
        SpriteBatch spriteBatch;
        RenderTarget2D offScreen;
        RenderTarget2D Screen;
        RenderTarget2D unSmooth;
        Texture2D bg;
        /// <summary>
        /// Speed read from LevelCreatorSmoothData at the song position, capped at 200 before it is
        /// published to engine.camera_speed and used for star motion, bloom and the background
        /// tint.
        /// </summary>
        float cur_speed = 0.0f;
        FpsCounter fc;
        Effect forceshield;
        Effect fx_bullet;
        Effect fx_bullet_deffred;
        Effect smooth;
        /// <summary>
        /// Background rotation in radians; it grows by 0.001 each Update and the background is
        /// drawn at its negative.
        /// </summary>
        float bg_r;
        /// <summary>
        /// Per-channel tint weights, nudged by the dominant music band in Draw and clamped there
        /// (blue 0 to 0.8, green 0 to 0.6, red 0 to 0.8); the overlay colour is the weight times
        /// cur_speed.
        /// </summary>
        float bgc_r = 0.0f;
        float bgc_g = 0.0f;
        float bgc_b = 0.0f;
        /// <summary>
        /// The four band levels of the current frame, each scaled by 0.1; they are compared to find
        /// the dominant band.
        /// </summary>
        float pre1 = 0.0f, pre2 = 0.0f, pre3 = 0.0f, pre4 = 0.0f;
        /// <summary>
        /// Background zoom multiplier, never below 1; the background is drawn at 2 times this.
        /// </summary>
        float bg_m = 1.0f;

        public Camera(Game game, Engine engine)
            : base(game)
        {
            // Bloom and the FPS counter are added to game.Components, so the game updates them
            // alongside this component.
            this.bloom = new BloomComponent(game);
            game.Components.Add(bloom);
            this.smooth = game.Content.Load<Effect>("Shader/smooth");
            this.fc = new FpsCounter(game);
            game.Components.Add(fc);
            this.engine = engine;
            this.game = game;
            this.spriteBatch = new SpriteBatch(game.GraphicsDevice);
            // All three targets match the logical resolution, so offScreen can later be drawn at
            // the origin with no scaling.
            this.offScreen = new RenderTarget2D(game.GraphicsDevice, Global.HRES, Global.VRES);
            this.Screen = new RenderTarget2D(game.GraphicsDevice, Global.HRES, Global.VRES);
            this.unSmooth = new RenderTarget2D(game.GraphicsDevice, Global.HRES, Global.VRES);
            this.effectLight = game.Content.Load<Effect>("Shader/Point");
            this.forceshield = game.Content.Load<Effect>("Shader/Shield");
            bg = game.Content.Load<Texture2D>("Graphics/bg2");
            fx_bullet = game.Content.Load<Effect>("Shader/fast_bullet");
            fx_bullet_deffred = game.Content.Load<Effect>("Shader/bullet");
            stars = new List<Star>();
            for (int x = 0; x < 50; x++)
            {
                // Stars are scattered 154 pixels past each horizontal edge so that parallax shifts
                // don't reveal empty borders. The second argument is 1 plus an integer division of
                // 0..29 by 10, so it is 1, 2 or 3.
                stars.Add(new Star(new Vector2(Global.rnd.Next(-154, Global.HRES + 154), Global.rnd.Next(0, Global.VRES)), 1 + Global.rnd.Next(0, 30) / 10));
            }
        }

        public override void Initialize()
        {
            base.Initialize();
        }


        public override void Update(GameTime gameTime)
        {
            // Rotates the background slowly, independent of the music.
            bg_r += 0.001f;

            // The fourth bloom value rises with speed; at cur_speed 120 it is 2.
            bloom.Settings = new BloomSettings("Default", 0.25f, 1f, 1f+cur_speed/120f, 1, 1, 1);
            foreach (Star s in stars)
            {
                // Stars move one tenth of the current speed per update; at speed 200 they move 20.
                s.Move(cur_speed / 10);
            }

            base.Update(gameTime);
        }

        public static void DrawLine(SpriteBatch batch, Texture2D blank, float width, Color color, Vector2 point1,
            Vector2 point2)
        {
            // The direction angle rotates a stretched one-pixel texture from point1 toward point2;
            // for (0,0) to (3,4) the angle is about 0.93 rad and the length 5.
            float angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);
            float length = Vector2.Distance(point1, point2);

            // Scale (length, width) stretches the texture along the line, and the zero origin
            // makes the line start exactly at point1.
            batch.Draw(blank, point1, null, color,
                       angle, Vector2.Zero, new Vector2(length, width),
                       SpriteEffects.None, 0);
        }

        /// <summary>
        /// Outlines a quadrilateral by joining the four corners in order and closing p4 back to p1,
        /// each edge 2 pixels wide.
        /// </summary>
        public static void DrawSquare(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, SpriteBatch sb, Color color)
        {
            DrawLine(sb, Global.s_dot, 2, color, p1, p2);
            DrawLine(sb, Global.s_dot, 2, color, p2, p3);
            DrawLine(sb, Global.s_dot, 2, color, p3, p4);
            DrawLine(sb, Global.s_dot, 2, color, p4, p1);
        }

        float[] data;
        Vector2 bg1_off = new Vector2();
        Vector2 bg2_off = new Vector2();

        public override void Draw(GameTime gameTime)
        {

            // Six random values in 0.20..0.59 are shared by both bullet shaders this frame, and
            // two of them also drive screen shake; the last entry copies the second.
            data = new float[6];
            for (int x = 0; x < 5; x++) data[x] = (Global.rnd.Next(20, 60) / 100.0f);
            data[5] = data[1];
            fx_bullet.Parameters["data"].SetValue(data);
            fx_bullet_deffred.Parameters["data"].SetValue(data);
            // Sprite growth factor from song speed; at song_speed 75 it is 1.5, so glow sprites
            // get 30 extra pixels per side length.
            float scale =( engine.song_speed / 150.0f) + 1;

            // The shake offset per axis lies in about -0.2..0.19 before scaling, so there is no
            // shake while shieldTimer is 0.
            Vector2 screen_shake = new Vector2(data[0] - 0.4f, data[1] - 0.4f) * engine.s_player.shieldTimer * (1+(engine.s_player.old_combo/50));
            bool drawFrames = Global.DrawFrames;
            tick++;
            // The cap runs before cur_speed is reloaded from the level data further down, so it
            // limits the value carried over from the previous frame.
            if (cur_speed > 200)
                cur_speed = 200;

            engine.camera_speed = cur_speed;
            
            float xDelta = 1500 - Global.HRES;
            float yDelta = 1500 - Global.VRES;

            // Horizontal parallax from the player's distance to screen centre. With HRES 1280,
            // xDelta is 220, so a player at x 0 shifts the background by about 94 pixels.
            Vector2 parallax = new Vector2(((Global.HRES / 2) - engine.s_player.Position().X) / 1500.0f * xDelta, 0);

            // Color clamps each channel to 0..255; for example a blue weight of 0.8 at speed 200
            // gives 160, times 1.5 gives 240.
            Color overlay = new Color((int)(bgc_r * cur_speed),(int)(bgc_g * cur_speed), (int)(bgc_b * cur_speed)) * 1.5f;

            //Draw Entities
            game.GraphicsDevice.SetRenderTarget(offScreen);
            // Enemies are rendered alone into offScreen so the layer can be composited later above
            // the bullets.
            game.GraphicsDevice.Clear(Color.Transparent);

            // Immediate mode is required so that each pass Apply below affects the very next Draw
            // call.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            fx_bullet.Parameters["col"].SetValue(new Vector4(0.3f, 0.3f, 0.3f, 0.1f));
            foreach (Enemy e in engine.Enemies)
            {
                if (drawFrames)
                {
                    // The debug frames show three things: a white square sized by the larger
                    // dimension around the position, the red collision bounds, and a 1-pixel blue
                    // box at each weapon position.
                    var maxDim = (e.Width() > e.Height() ? e.Width() : e.Height());
                    Rectangle rectangle = new Rectangle((int)e.Position().X - maxDim / 2, (int)e.Position().Y - maxDim / 2, maxDim, maxDim);
                    DrawSquare(new Vector2(rectangle.Left, rectangle.Top), new Vector2(rectangle.Right, rectangle.Top), new Vector2(rectangle.Right, rectangle.Bottom), new Vector2(rectangle.Left, rectangle.Bottom), spriteBatch, Color.White);
                    DrawSquare(e.Bounds().UpperLeftCorner(), e.Bounds().UpperRightCorner(), e.Bounds().LowerRightCorner(), e.Bounds().LowerLeftCorner(), spriteBatch, Color.Red);
                    foreach (Weapon w in e.Weapons)
                    {
                        DrawSquare(w.GetPosition(), w.GetPosition() + new Vector2(1, 0), w.GetPosition() + new Vector2(1, 1), w.GetPosition() + new Vector2(0, 1), spriteBatch, Color.Blue);
                    }
                }
                else
                {
                    // Pass 0 draws an enlarged glow copy. Its size is padded by 20*scale and
                    // further grown by song speed.
                    fx_bullet.CurrentTechnique.Passes[0].Apply();
                    spriteBatch.Draw(e.GetTexture(), new Rectangle((int)e.Position().X, (int)e.Position().Y,
                        (int)(20 * scale) + (int)(e.GetTexture().Width * e.Scale() * ((1 + engine.song_speed / 200.0f))),
                        (int)(20 * scale) + (int)(e.GetTexture().Height * e.Scale() * ((1 + engine.song_speed / 200.0f)))), null, Color.White, e.Rotation(), e.Origin(), 
                        SpriteEffects.None, 0);
                    // The hit timer raises the shader power, so pass 2 draws the normal-size
                    // sprite brighter while an enemy is recently hit.
                    fx_bullet.Parameters["pow"].SetValue(1+e.HitTimerValue());
                    fx_bullet.CurrentTechnique.Passes[2].Apply();
                    
                    spriteBatch.Draw(e.GetTexture(), e.Position(), null, Color.White, e.Rotation(), e.Origin(), e.Scale(), SpriteEffects.None, 0);
                }
            }

            spriteBatch.End();

            //Draw Glow
            if (Global.UserSettings.USE_BLOOM) bloom.BeginDraw();
            else game.GraphicsDevice.SetRenderTarget(null);

            game.GraphicsDevice.Clear(Color.Black);

            //Draw Background
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);

            // Music pulses zoom the background: a first entry with angle 10 adds 0.05 per frame,
            // and without a pulse the zoom decays by 0.003 per frame to the floor of 1.
            if (Global.MusicP.Count > 0 && Global.MusicP.First().angle > 1)
            {
                bg_m += Math.Abs(Global.MusicP.First().angle/200);
            }
            else
            {
                bg_m -= 0.003f;
            }
            if (bg_m < 1) bg_m = 1;

            // Draws the tinted, mirrored background, centred on screen with its origin at the
            // texture centre so rotation and zoom pivot there.
            spriteBatch.Draw(bg, parallax +
                new Vector2(Global.HRES / 2, Global.VRES / 2) + bg2_off, null, overlay, -bg_r, 
                new Vector2(bg.Width / 2, bg.Height / 2), 2f*bg_m, SpriteEffects.FlipHorizontally, 1);    
            
            // A second, unmirrored copy with a dark translucent colour is drawn at the same
            // position, rotation and zoom.
            spriteBatch.Draw(bg, parallax + new Vector2(Global.HRES / 2, Global.VRES / 2) + bg2_off, null, new Color(0, 0, 0, 100), -bg_r, new Vector2(bg.Width / 2, bg.Height / 2), 2f * bg_m, SpriteEffects.None, 0);

            // Maps the song position to an index into the level data; the +1 avoids dividing by
            // zero. With pos 30, dur 119 and 240 entries, the index is 60.
            int idx = (int)((float)engine.song_pos / (engine.song_dur + 1) * engine.LevelCreatorSmoothData.Count);

                // Past the end of the data, cur_speed keeps its previous value.
                if (engine.LevelCreatorSmoothData.Count > idx) cur_speed = engine.LevelCreatorSmoothData[idx];
                if (Global.MusicP.Count > 0)
                {
                    // The oldest pulse stays while its end lies beyond the current index.
                    // Otherwise it is dropped, so entries are consumed in order as the song
                    // advances.
                    if (Global.MusicP.First().end > idx)
                    {
                    }
                    else
                    {


                        Global.MusicP.RemoveAt(0);
                    }
                }

            foreach (Star s in stars)
            {
                // Stars share the background parallax offset.
                spriteBatch.Draw(Global.s_dot, s.pos + parallax, null, Color.Gray, 1f, Vector2.Zero, s.scale, SpriteEffects.None, 0);
            }
            //Draw Background effects
            
            foreach (EffectEntry ee in Global.effectman.Effects)
            {
                // Effects are drawn centred on pos by using half the current frame's size as
                // origin.
                spriteBatch.Draw(ee.CurrentSprite(), ee.pos, null, Color.White, 0, new Vector2(ee.CurrentSprite().Width/2, ee.CurrentSprite().Height/2), ee.scale, SpriteEffects.None, 0);
            }

            spriteBatch.End();

            //Draw Particles
            int emCount = engine.emList.Count;
            // Consecutive emitters with the same colour share one batch. The shader colour is used
            // when a batch flushes at End, so each colour change must end the open batch before
            // setting the new colour.
            Vector4 comparison = Vector4.Zero;
            bool begun = false;
            for (int x = 0; x < emCount; x++)
            {
                ParticleEmitter em = engine.emList[x];
                Vector4 current = em.color;
                // The first emitter always opens a batch, whatever its colour.
                if (!begun || comparison != current)
                {
                    if (begun)
                    {
                        spriteBatch.End();
                    }
                    fx_bullet_deffred.Parameters["col"].SetValue(current);
                    spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive, null, null, null, fx_bullet_deffred);
                    comparison = current;
                    begun = true;
                }

                // The emitter is updated before its particles are drawn, and each particle is
                // drawn before its own Update.
                em.Update();
                int len = em.particles.Count;
                for (int y = 0; y < len; y++)
                {
                    Particle p = em.particles[y];

                    // The emitter offset is offPos rotated by offRot + rot; at a total angle of 0
                    // it is (offPos, 0).
                    float xx = (float)Math.Cos(em.offRot + em.rot);
                    float yy = (float)Math.Sin(em.offRot + em.rot);
                    Vector2 offsetPos = new Vector2(xx, yy) * em.offPos;

                    // The one-pixel dot is centred on its midpoint and scaled to five times the
                    // particle size.
                    spriteBatch.Draw(Global.s_dot, p.pos + offsetPos, null, Color.White, 0, new Vector2(.5f, .5f), p.size * 5, SpriteEffects.None, 0);
                    p.Update();

                    //Remove this particle if needed
                    if (!p.isAlive)
                    {
                        // After RemoveAt the next particle slides into slot y; decrementing y and
                        // len makes the loop revisit that slot instead of skipping it.
                        em.particles.RemoveAt(y);
                        y--;
                        len--;
                    }
                }

                //Remove this emitter if needed
                if (!em.isAlive)
                {
                    // The same index correction keeps the emitter loop from skipping the emitter
                    // that moves into slot x.
                    engine.emList.RemoveAt(x);
                    x--;
                    emCount--;
                }
            }
            // With no emitters no batch was opened, so End is only called when one is open.
            if (begun)
            {
                spriteBatch.End();
            }

            //Draw Player
            fx_bullet.Parameters["col"].SetValue(new Vector4(0, 0, 1.5f, 0.1f) * ((40 + engine.s_player.clamped_combo) / 240.0f));
            // Player bullets get a blue glow scaled by combo: clamped_combo 0 gives 1/6 strength
            // and 200 gives full strength.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            
            foreach (Sprite s in engine.Bullets)
            {
                fx_bullet.CurrentTechnique.Passes[0].Apply();
                spriteBatch.Draw(s.GetTexture(), new Rectangle((int)s.Position().X, (int)s.Position().Y,
                        (int)(20*scale) + (int)(s.GetTexture().Width * s.Scale()),
                        (int)(20*scale) + (int)(s.GetTexture().Height * s.Scale())), null, Color.White, s.Rotation(), s.Origin(), SpriteEffects.None, 0);
            }
            
            // The glow copies use alpha blending, and a separate additive batch then adds the
            // bright normal-size cores on top.
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            foreach (Sprite s in engine.Bullets)
            {
                fx_bullet.CurrentTechnique.Passes[1].Apply();
                spriteBatch.Draw(s.GetTexture(), s.Position(), null, new Color(0.9f,0.9f,1.0f), s.Rotation(), s.Origin(), s.Scale(), SpriteEffects.None, 1);
            }

            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            fx_bullet.Parameters["col"].SetValue(new Vector4(1.0f, 0.0f, 0.0f, 0.1f));
            // Enemy bullets use a red glow from pass 0 at enlarged size, then an orange pass-1
            // sprite at normal size, both in one alpha batch.
            foreach (EnemyBullet e in engine.EnemyBullets)
            {
                fx_bullet.CurrentTechnique.Passes[0].Apply();
                spriteBatch.Draw(e.GetTexture(), new Rectangle((int)e.Position().X, (int)e.Position().Y,
                        (int)(20 * scale) + (int)(e.GetTexture().Width * e.Scale()),
                        (int)(20 * scale) + (int)(e.GetTexture().Height * e.Scale())), null, Color.White, e.Rotation(), e.Origin(), SpriteEffects.None, 0);
                fx_bullet.CurrentTechnique.Passes[1].Apply();
                spriteBatch.Draw(e.GetTexture(), e.Position(), null, Color.Orange, e.Rotation(), e.Origin(), e.Scale(), SpriteEffects.None, 0);

                if(drawFrames)
                DrawSquare(e.Bounds().UpperLeftCorner(), e.Bounds().UpperRightCorner(), e.Bounds().LowerRightCorner(), e.Bounds().LowerLeftCorner(), spriteBatch, Color.Red);
            }

            // The enemy layer from offScreen is composited here, above all bullets and below the
            // player.
            spriteBatch.Draw(offScreen,Vector2.Zero,Color.White);

            if(engine.s_player.isAlive()) spriteBatch.Draw(engine.s_player.GetTexture(), engine.s_player.Position(), null, Color.White, engine.s_player.Rotation(), engine.s_player.Origin(), engine.s_player.Scale(), SpriteEffects.None, 0);
            spriteBatch.End();

            //Draw Shield
            if (engine.s_player.shieldTimer > 0)
            {
                forceshield.Parameters["pow"].SetValue(engine.s_player.shieldTimer);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive, null, null, null, forceshield);
                // The shield is a square with the side of the texture height, centred on the
                // player. Inflate grows each side by a quarter, so a 64x48 texture gives an 80x72
                // area filled by the shield shader.
                var shield = new Rectangle((int)engine.s_player.Position().X - engine.s_player.GetTexture().Height / 2, (int)engine.s_player.Position().Y - engine.s_player.GetTexture().Height / 2,
                    engine.s_player.GetTexture().Height, engine.s_player.GetTexture().Height);
                shield.Inflate(engine.s_player.GetTexture().Width/4, engine.s_player.GetTexture().Height/4);
                spriteBatch.Draw(Global.s_dot, shield, null, Color.White);
                spriteBatch.End();
            }

            //Draw Labels

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            Vector2 size = Global.i_font24.MeasureString(engine.song_title);

            if (engine.Tick < 200)
            {

                // For positive ticks the offset is (Tick²/80)^4. At Tick 10 that is about 2.4
                // pixels and at Tick 20 it is 625, so the two title copies split apart quickly and
                // leave the screen.
                float b = engine.Tick;
                if(engine.Tick>0) b = (float)Math.Pow(b, 2);


                spriteBatch.DrawString(Global.i_font24, engine.song_title, new Vector2((Global.HRES - size.X) / 2 - ((float)Math.Pow(b / 80.0f, 4)), 141), Color.DarkBlue);
                spriteBatch.DrawString(Global.i_font24, engine.song_title, new Vector2((Global.HRES - size.X) / 2 + ((float)Math.Pow(b / 80.0f, 4)), 120), Color.White);
            }

            // With no known duration, progress counts as complete, which puts the band meter at
            // the right end.
            float song_progress = 1;

            if (engine.song_dur > 0)
            {
                song_progress = (float)engine.song_pos / engine.song_dur;
            }

            float low = 1;
            float lowmid = 1;
            float mid = 1;
            float high = 1;
            if (Global.engine.low.Count > 0)
            {
                // The 0.1 scaling is the same for all bands, so it does not change which band
                // dominates.
                low = Global.engine.low.First() * 0.1f;
                lowmid = Global.engine.lowmid.First() * 0.1f;
                mid = Global.engine.mid.First() * 0.1f;
                high = Global.engine.high.First() * 0.1f;

                pre1 = low;
                pre2 = lowmid;
                pre3 = mid;
                pre4 = high;

                // Bar heights are normalised to 0..1, with the mid band reaching full height at 15
                // instead of 25.
                low = MathHelper.Clamp(Global.engine.low.First() / 25f, 0, 1);
                lowmid = MathHelper.Clamp(Global.engine.lowmid.First() / 25f, 0, 1);
                mid = MathHelper.Clamp(Global.engine.mid.First() / 15f, 0, 1);
                high = MathHelper.Clamp(Global.engine.high.First() / 25f, 0, 1);

                string t = "";


                // Only a strictly dominant band shifts the tint; ties change nothing. Low favours
                // blue, lowmid green, mid all channels, and high red.
                if (pre1 > pre2 && pre1 > pre3 && pre1 > pre4) //B
                {
                    bgc_r -= 0.003f;
                    bgc_g -= 0.003f;
                    bgc_b += 0.006f;
                    t = "1";
                }

                if (pre2 > pre1 && pre2 > pre3 && pre2 > pre4) //G
                {
                    bgc_r -= 0.003f;
                    bgc_g += 0.006f;
                    bgc_b -= 0.003f;
                    t = "2";
                }

                if (pre3 > pre2 && pre3 > pre1 && pre3 > pre4)//W
                {
                    bgc_r += 0.006f;
                    bgc_g += 0.006f;
                    bgc_b += 0.006f;
                    t = "3";
                }

                if (pre4 > pre2 && pre4 > pre3 && pre4 > pre1) //R
                {
                    bgc_r += 0.006f;
                    bgc_g -= 0.003f;
                    bgc_b -= 0.003f;
                    t = "4";
                }


                bgc_b = MathHelper.Clamp(bgc_b, 0, 0.8f);
                bgc_g = MathHelper.Clamp(bgc_g, 0, 0.6f);
                bgc_r = MathHelper.Clamp(bgc_r, 0, 0.8f);

                
                // Four 20-pixel bars ride along the song progress, each with its bottom at
                // VRES-28, level with the HP line. The source rectangle crops the texture to the
                // bar height.
                spriteBatch.Draw(Global.i_l4, screen_shake + new Vector2(50 + ((Global.HRES - 178) * song_progress) + 0, Global.VRES - 88 + (60) - (60 * low)), new Rectangle(0, 0, 20, (int)(60 * low)), Color.White);
                spriteBatch.Draw(Global.i_l4, screen_shake + new Vector2(50 + ((Global.HRES - 178) * song_progress) + 20, Global.VRES - 88 + (60) - (60 * lowmid)), new Rectangle(0, 0, 20, (int)(60 * lowmid)), Color.White);
                spriteBatch.Draw(Global.i_l4, screen_shake + new Vector2(50 + ((Global.HRES - 178) * song_progress) + 40, Global.VRES - 88 + (60) - (60 * mid)), new Rectangle(0, 0, 20, (int)(60 * mid)), Color.White);
                spriteBatch.Draw(Global.i_l4, screen_shake + new Vector2(50 + ((Global.HRES - 178) * song_progress) + 60, Global.VRES - 88 + (60) - (60 * high)), new Rectangle(0, 0, 20, (int)(60 * high)), Color.White);
            }



            //Bomb Ammunition

            int bc = engine.s_player.Weapons.OfType<PlayerWeaponBomb>().Count();
            for (int x = 0; x < bc; x++)
            {
                // Draws one bomb icon per bomb weapon, starting at HRES-90 and stepping 50 pixels
                // left.
                spriteBatch.Draw(Global.s_nucbw, screen_shake + new Vector2(Global.HRES - 50 - 40 - (50 * x), Global.VRES - 58), Color.White);
            }

            DrawLine(spriteBatch, Global.s_dot, 3, Color.Gray, screen_shake + new Vector2(50, Global.VRES - 28), screen_shake + new Vector2(Global.HRES - 50, Global.VRES - 28));
            // The white HP bar runs from x 50 to 50 + HP/MaxHP*(HRES-100), with negative HP
            // clamped to 0; half HP at HRES 1280 ends at 640.
            DrawLine(spriteBatch, Global.s_dot, 3, Color.White, screen_shake + new Vector2(50, Global.VRES - 28), screen_shake + new Vector2((50 + (engine.s_player.HP < 0 ? 0 : engine.s_player.HP) / engine.s_player.MaxHP * (Global.HRES - (100))), Global.VRES - 28));
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The combo counter sits above the band meter and shakes with the HUD.
            spriteBatch.DrawString(Global.i_font24, "x" + engine.s_player.Combo, screen_shake + new Vector2(1, Global.VRES - 88 - 1), Color.White);
            spriteBatch.End();



            // Runs the bloom post-process on the scene drawn since BeginDraw and presents the
            // result.
            if (Global.UserSettings.USE_BLOOM) bloom.Draw(gameTime);

            base.Draw(gameTime);

        }
    }
}
