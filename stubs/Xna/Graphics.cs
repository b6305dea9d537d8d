// A stand-in for XNA 4.0 written for this project (not the real framework): the graphics types,
// drawn with System.Drawing onto bitmaps. Shaders cannot run: a draw made while an Effect given to
// Begin, or a pass applied in a sorted batch, is in force draws nothing, as a blank placeholder
// shader would; after a pass applied in an Immediate batch sprites are drawn plainly.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using GdiGraphics = System.Drawing.Graphics;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteSortMode
    {
        Deferred,
        Immediate,
        BackToFront
    }

    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipHorizontally = 1
    }

    public enum TextureFilter
    {
        Anisotropic
    }

    /// <summary>
    /// Taken by SpriteBatch.Begin and not emulated: every sprite is alpha blended.
    /// </summary>
    public class BlendState
    {
        public static readonly BlendState AlphaBlend = new BlendState();
        public static readonly BlendState Additive = new BlendState();

        BlendState()
        {
        }
    }

    /// <summary>
    /// Only named in a SpriteBatch.Begin overload.
    /// </summary>
    public class DepthStencilState
    {
        DepthStencilState()
        {
        }
    }

    /// <summary>
    /// Only named in a SpriteBatch.Begin overload.
    /// </summary>
    public class RasterizerState
    {
        RasterizerState()
        {
        }
    }

    /// <summary>
    /// Stores its values; drawing does not use them.
    /// </summary>
    public class SamplerState
    {
        public SamplerState()
        {
        }

        public TextureFilter Filter { internal get; set; }

        public int MaxAnisotropy { internal get; set; }
    }

    public class SamplerStateCollection
    {
        readonly SamplerState[] states = new SamplerState[16];

        internal SamplerStateCollection()
        {
        }

        public SamplerState this[int index]
        {
            internal get { return states[index]; }
            set { states[index] = value; }
        }
    }

    /// <summary>
    /// A picture held in a Bitmap (32-bit premultiplied ARGB). A loaded picture is kept with a
    /// border of one pixel that repeats its edge pixels: libgdiplus filters every scaled draw
    /// bilinearly and takes what lies outside the picture as transparent, so without the border a
    /// stretched 1x1 texture would fade out towards its edges. With it, edges are clamped as by
    /// XNA's default sampler.
    /// </summary>
    public class Texture2D
    {
        GdiGraphics canvas;

        internal Texture2D(Bitmap bitmap, int border)
        {
            Bitmap = bitmap;
            Border = border;
            Width = bitmap.Width - 2 * border;
            Height = bitmap.Height - 2 * border;
        }

        internal Bitmap Bitmap { get; private set; }

        /// <summary>
        /// The width of the border around the picture in Bitmap: 1 for loaded pictures, 0 for
        /// render targets and the back buffer.
        /// </summary>
        internal int Border { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        internal static Bitmap NewBitmap(int width, int height)
        {
            Bitmap bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format32bppPArgb);
            bitmap.SetResolution(96, 96);
            return bitmap;
        }

        /// <summary>
        /// A texture holding a copy of image, with the clamping border.
        /// </summary>
        internal static Texture2D FromImage(Image image)
        {
            int width = image.Width;
            int height = image.Height;
            Bitmap bitmap = NewBitmap(width + 2, height + 2);
            using (GdiGraphics g = GdiGraphics.FromImage(bitmap))
            {
                g.CompositingMode = CompositingMode.SourceCopy;
                g.DrawImage(image, new System.Drawing.Rectangle(1, 1, width, height));
            }
            BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width + 2, height + 2),
                ImageLockMode.ReadWrite, PixelFormat.Format32bppPArgb);
            try
            {
                int stride = data.Stride / 4;
                int rows = height + 2;
                int[] pixels = new int[stride * rows];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                for (int y = 1; y <= height; y++)
                {
                    pixels[y * stride] = pixels[y * stride + 1];
                    pixels[y * stride + width + 1] = pixels[y * stride + width];
                }
                Array.Copy(pixels, stride, pixels, 0, width + 2);
                Array.Copy(pixels, height * stride, pixels, (height + 1) * stride, width + 2);
                Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return new Texture2D(bitmap, 1);
        }

        /// <summary>
        /// A Graphics that draws into this texture, made when first asked for.
        /// </summary>
        internal GdiGraphics Canvas
        {
            get
            {
                if (canvas == null)
                {
                    canvas = GdiGraphics.FromImage(Bitmap);
                    canvas.CompositingMode = CompositingMode.SourceOver;
                    canvas.CompositingQuality = CompositingQuality.HighSpeed;
                    canvas.InterpolationMode = InterpolationMode.Bilinear;
                    canvas.PixelOffsetMode = PixelOffsetMode.Half;
                    canvas.SmoothingMode = SmoothingMode.None;
                    canvas.TextRenderingHint = TextRenderingHint.AntiAlias;
                }
                return canvas;
            }
        }

        internal void Dispose()
        {
            if (canvas != null)
            {
                canvas.Dispose();
                canvas = null;
            }
            Bitmap.Dispose();
        }
    }

    /// <summary>
    /// A texture that GraphicsDevice.SetRenderTarget can draw into; it starts transparent.
    /// </summary>
    public class RenderTarget2D : Texture2D
    {
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height)
            : base(NewBitmap(width, height), 0)
        {
        }
    }

    /// <summary>
    /// Draws into the back buffer, a Bitmap the game's window shows after each Draw, or into the
    /// render target set.
    /// </summary>
    public class GraphicsDevice
    {
        readonly Game game;
        Texture2D target;

        internal GraphicsDevice(Game game, int width, int height)
        {
            this.game = game;
            BackBuffer = new Texture2D(Texture2D.NewBitmap(width, height), 0);
            BackBuffer.Canvas.Clear(System.Drawing.Color.Black);
            target = BackBuffer;
            SamplerStates = new SamplerStateCollection();
        }

        internal Texture2D BackBuffer { get; private set; }

        /// <summary>
        /// Where draws go now: the back buffer or a render target.
        /// </summary>
        internal Texture2D Target
        {
            get { return target; }
        }

        /// <summary>
        /// Set by EffectPass.Apply and cleared by SpriteBatch.Begin and End: while set, sprites
        /// of a sorted batch are not drawn.
        /// </summary>
        internal bool ShaderApplied { get; set; }

        public SamplerStateCollection SamplerStates { get; private set; }

        public void Clear(Color color)
        {
            target.Canvas.Clear(System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        /// <summary>
        /// Draws go into renderTarget from now on; null goes back to the back buffer.
        /// </summary>
        public void SetRenderTarget(RenderTarget2D renderTarget)
        {
            target = renderTarget ?? BackBuffer;
        }

        internal void ResizeBackBuffer(int width, int height)
        {
            if (width == BackBuffer.Width && height == BackBuffer.Height)
            {
                return;
            }
            Texture2D old = BackBuffer;
            BackBuffer = new Texture2D(Texture2D.NewBitmap(width, height), 0);
            BackBuffer.Canvas.Clear(System.Drawing.Color.Black);
            if (target == old)
            {
                target = BackBuffer;
            }
            old.Dispose();
        }

        /// <summary>
        /// Shows the back buffer in the game's window at once.
        /// </summary>
        internal void Present()
        {
            GameForm form = game.Window.Form;
            if (form != null && !form.IsDisposed && form.IsHandleCreated)
            {
                form.Invalidate();
                form.Update();
            }
        }

        internal void PaintBackBuffer(GdiGraphics g, Size clientSize)
        {
            g.CompositingMode = CompositingMode.SourceCopy;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.DrawImage(BackBuffer.Bitmap, new System.Drawing.Rectangle(0, 0, clientSize.Width, clientSize.Height));
        }

        internal void Dispose()
        {
            BackBuffer.Dispose();
        }
    }

    /// <summary>
    /// Draws sprites and text at once, in call order, into the device's current target. Sort
    /// modes, blend states and layer depths are taken and not emulated. While an Effect is in force
    /// (given to Begin, or a pass applied since Begin in a sorted batch) nothing is drawn; after a
    /// pass applied in an Immediate batch sprites are drawn plainly, as with no shader.
    /// </summary>
    public class SpriteBatch
    {
        const int MaxCachedTints = 256;

        static readonly Dictionary<int, ImageAttributes> tints = new Dictionary<int, ImageAttributes>();
        static readonly Dictionary<int, SolidBrush> brushes = new Dictionary<int, SolidBrush>();
        static readonly PointF[] corners = new PointF[3];

        readonly GraphicsDevice device;
        bool begun;
        Effect effect;
        SpriteSortMode sortMode;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            if (graphicsDevice == null)
            {
                throw new ArgumentNullException("graphicsDevice");
            }
            device = graphicsDevice;
        }

        public void Begin()
        {
            Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null);
        }

        public void Begin(SpriteSortMode sortMode, BlendState blendState)
        {
            Begin(sortMode, blendState, null, null, null, null);
        }

        public void Begin(SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState,
            DepthStencilState depthStencilState, RasterizerState rasterizerState, Effect effect)
        {
            if (begun)
            {
                throw new InvalidOperationException("Begin cannot be called again until End has been called.");
            }
            begun = true;
            this.effect = effect;
            this.sortMode = sortMode;
            device.ShaderApplied = false;
        }

        public void End()
        {
            if (!begun)
            {
                throw new InvalidOperationException("Begin must be called before End.");
            }
            begun = false;
            effect = null;
            device.ShaderApplied = false;
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Draw(texture, position, null, color, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            Draw(texture, position, sourceRectangle, color, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Draw(texture, position, sourceRectangle, color, rotation, origin, new Vector2(scale, scale), effects, layerDepth);
        }

        /// <summary>
        /// Draws the source rectangle (the whole texture when null) with its origin point at
        /// position, scaled, then turned by rotation radians (clockwise on screen) about position.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            Rectangle source = SourceOf(texture, sourceRectangle);
            DrawSprite(texture, source, color, position.X, position.Y, scale.X, scale.Y, rotation, origin, effects);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Draw(texture, destinationRectangle, null, color, 0, Vector2.Zero, SpriteEffects.None, 0);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            Draw(texture, destinationRectangle, sourceRectangle, color, 0, Vector2.Zero, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Stretches the source rectangle over the destination rectangle. The origin is a point of
        /// the source rectangle; it is put at the destination's top-left corner, and the sprite is
        /// turned about that corner.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            Rectangle source = SourceOf(texture, sourceRectangle);
            if (source.Width == 0 || source.Height == 0)
            {
                return;
            }
            float scaleX = destinationRectangle.Width / (float)source.Width;
            float scaleY = destinationRectangle.Height / (float)source.Height;
            DrawSprite(texture, source, color, destinationRectangle.X, destinationRectangle.Y, scaleX, scaleY, rotation, origin, effects);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            CheckBegun();
            if (spriteFont == null)
            {
                throw new ArgumentNullException("spriteFont");
            }
            if (string.IsNullOrEmpty(text) || color.A == 0 || Blank)
            {
                return;
            }
            device.Target.Canvas.DrawString(text, spriteFont.Font, BrushOf(color), position.X, position.Y, SpriteFont.Format);
        }

        bool Blank
        {
            get { return effect != null || (device.ShaderApplied && sortMode != SpriteSortMode.Immediate); }
        }

        void CheckBegun()
        {
            if (!begun)
            {
                throw new InvalidOperationException("Begin must be called before drawing.");
            }
        }

        static Rectangle SourceOf(Texture2D texture, Rectangle? sourceRectangle)
        {
            if (texture == null)
            {
                throw new ArgumentNullException("texture");
            }
            return sourceRectangle ?? new Rectangle(0, 0, texture.Width, texture.Height);
        }

        void DrawSprite(Texture2D texture, Rectangle source, Color color, float x, float y,
            float scaleX, float scaleY, float rotation, Vector2 origin, SpriteEffects effects)
        {
            CheckBegun();
            // A tint with no alpha leaves nothing to see with alpha blending.
            if (color.A == 0 || Blank || source.Width == 0 || source.Height == 0 || scaleX == 0 || scaleY == 0)
            {
                return;
            }
            Texture2D target = device.Target;
            if (target == texture)
            {
                return;
            }
            float cos = 1, sin = 0;
            if (rotation != 0)
            {
                cos = (float)Math.Cos(rotation);
                sin = (float)Math.Sin(rotation);
            }
            // Corners of the sprite's box (source pixels, relative to the origin) on screen:
            // scale first, then turn about the origin, then move the origin to (x, y).
            float left = -origin.X * scaleX;
            float top = -origin.Y * scaleY;
            float right = (source.Width - origin.X) * scaleX;
            float bottom = (source.Height - origin.Y) * scaleY;
            bool flip = (effects & SpriteEffects.FlipHorizontally) != 0;
            float imageLeft = flip ? right : left;
            float imageRight = flip ? left : right;
            corners[0] = new PointF(x + imageLeft * cos - top * sin, y + imageLeft * sin + top * cos);
            corners[1] = new PointF(x + imageRight * cos - top * sin, y + imageRight * sin + top * cos);
            corners[2] = new PointF(x + imageLeft * cos - bottom * sin, y + imageLeft * sin + bottom * cos);
            target.Canvas.DrawImage(texture.Bitmap, corners,
                new System.Drawing.Rectangle(source.X + texture.Border, source.Y + texture.Border, source.Width, source.Height),
                GraphicsUnit.Pixel, TintOf(color));
        }

        static int Key(Color color)
        {
            return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
        }

        /// <summary>
        /// Image attributes that multiply the texture by the tint, or null for white. The tint is
        /// premultiplied as in XNA: the colour is taken relative to its alpha.
        /// </summary>
        static ImageAttributes TintOf(Color color)
        {
            if (color.A == 255 && color.R == 255 && color.G == 255 && color.B == 255)
            {
                return null;
            }
            int key = Key(color);
            ImageAttributes attributes;
            if (tints.TryGetValue(key, out attributes))
            {
                return attributes;
            }
            if (tints.Count >= MaxCachedTints)
            {
                foreach (ImageAttributes a in tints.Values)
                {
                    a.Dispose();
                }
                tints.Clear();
            }
            float alpha = color.A / 255f;
            ColorMatrix matrix = new ColorMatrix();
            matrix.Matrix00 = color.R / 255f / alpha;
            matrix.Matrix11 = color.G / 255f / alpha;
            matrix.Matrix22 = color.B / 255f / alpha;
            matrix.Matrix33 = alpha;
            attributes = new ImageAttributes();
            attributes.SetColorMatrix(matrix);
            tints.Add(key, attributes);
            return attributes;
        }

        static SolidBrush BrushOf(Color color)
        {
            int key = Key(color);
            SolidBrush brush;
            if (brushes.TryGetValue(key, out brush))
            {
                return brush;
            }
            if (brushes.Count >= MaxCachedTints)
            {
                foreach (SolidBrush b in brushes.Values)
                {
                    b.Dispose();
                }
                brushes.Clear();
            }
            brush = new SolidBrush(System.Drawing.Color.FromArgb(color.A,
                Math.Min(255, color.R * 255 / color.A),
                Math.Min(255, color.G * 255 / color.A),
                Math.Min(255, color.B * 255 / color.A)));
            brushes.Add(key, brush);
            return brush;
        }
    }

    /// <summary>
    /// A font described by a .spritefont file, drawn with a System.Drawing Font.
    /// </summary>
    public class SpriteFont
    {
        static readonly GdiGraphics measure = GdiGraphics.FromImage(Texture2D.NewBitmap(1, 1));

        internal static readonly StringFormat Format = MakeFormat();

        internal SpriteFont(Font font)
        {
            Font = font;
        }

        internal Font Font { get; private set; }

        static StringFormat MakeFormat()
        {
            StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            return format;
        }

        public Vector2 MeasureString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Vector2.Zero;
            }
            SizeF size = measure.MeasureString(text, Font, PointF.Empty, Format);
            return new Vector2(size.Width, size.Height);
        }
    }

    /// <summary>
    /// A shader loaded from a .fx file. It cannot run here: its parameters take values and its
    /// passes can be applied, and neither does anything but keep sprites from being drawn (a pass
    /// applied in an Immediate batch leaves them drawn plainly).
    /// Parameters and passes are made as they are asked for.
    /// </summary>
    public class Effect
    {
        internal Effect(Game game)
        {
            Parameters = new EffectParameterCollection();
            CurrentTechnique = new EffectTechnique(game);
        }

        public EffectParameterCollection Parameters { get; private set; }

        public EffectTechnique CurrentTechnique { get; private set; }
    }

    public class EffectParameterCollection
    {
        readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        internal EffectParameterCollection()
        {
        }

        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                if (!parameters.TryGetValue(name, out parameter))
                {
                    parameter = new EffectParameter();
                    parameters.Add(name, parameter);
                }
                return parameter;
            }
        }
    }

    /// <summary>
    /// Takes a value and does nothing with it.
    /// </summary>
    public class EffectParameter
    {
        internal EffectParameter()
        {
        }

        public void SetValue(float value)
        {
        }

        public void SetValue(float[] value)
        {
        }

        public void SetValue(int value)
        {
        }

        public void SetValue(Vector4 value)
        {
        }
    }

    public class EffectTechnique
    {
        internal EffectTechnique(Game game)
        {
            Passes = new EffectPassCollection(game);
        }

        public EffectPassCollection Passes { get; private set; }
    }

    public class EffectPassCollection
    {
        readonly Game game;
        readonly Dictionary<int, EffectPass> passes = new Dictionary<int, EffectPass>();

        internal EffectPassCollection(Game game)
        {
            this.game = game;
        }

        public EffectPass this[int index]
        {
            get
            {
                EffectPass pass;
                if (!passes.TryGetValue(index, out pass))
                {
                    pass = new EffectPass(game);
                    passes.Add(index, pass);
                }
                return pass;
            }
        }
    }

    public class EffectPass
    {
        readonly Game game;

        internal EffectPass(Game game)
        {
            this.game = game;
        }

        /// <summary>
        /// Puts the (blank) shader in force: sprites drawn after this, until the sprite batch's
        /// next Begin or End, draw nothing in a sorted batch and plainly in an Immediate one.
        /// </summary>
        public void Apply()
        {
            GraphicsDevice device = game.GraphicsDevice;
            if (device != null)
            {
                device.ShaderApplied = true;
            }
        }
    }
}
