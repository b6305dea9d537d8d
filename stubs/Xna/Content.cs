// A stand-in for XNA 4.0 written for this project (not the real framework): content loading from
// plain files (.png, .spritefont, .wav, .fx) instead of compiled .xnb files, and sound effects that
// make no sound.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// An asset is missing or cannot be read.
    /// </summary>
    public class ContentLoadException : Exception
    {
        internal ContentLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Loads assets by name (forward slashes, no extension) from RootDirectory, which is taken
    /// from the program's folder when relative, as XNA did. The file is the name plus an extension
    /// by the asset type: Texture2D .png, SpriteFont .spritefont (the XNA XML font description),
    /// SoundEffect .wav, Effect .fx. Each name is loaded once and then given from the cache. When
    /// the exact file is not there, a file whose name differs only in case is taken, as on Windows.
    /// </summary>
    public class ContentManager
    {
        readonly Game game;
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();
        string rootDirectory = "";

        internal ContentManager(Game game)
        {
            this.game = game;
        }

        public string RootDirectory
        {
            internal get { return rootDirectory; }
            set { rootDirectory = value ?? ""; }
        }

        public T Load<T>(string assetName)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                throw new ArgumentNullException("assetName");
            }
            object asset;
            if (loaded.TryGetValue(assetName, out asset))
            {
                if (asset is T)
                {
                    return (T)asset;
                }
                throw new ContentLoadException("Asset " + assetName + " was loaded as " + asset.GetType().Name + ", not as " + typeof(T).Name + ".", null);
            }
            if (typeof(T) == typeof(Texture2D))
            {
                asset = LoadTexture(Find(assetName, ".png"));
            }
            else if (typeof(T) == typeof(SpriteFont))
            {
                asset = LoadFont(Find(assetName, ".spritefont"));
            }
            else if (typeof(T) == typeof(SoundEffect))
            {
                CheckReadable(Find(assetName, ".wav"));
                asset = new SoundEffect();
            }
            else if (typeof(T) == typeof(Effect))
            {
                CheckReadable(Find(assetName, ".fx"));
                asset = new Effect(game);
            }
            else
            {
                throw new ContentLoadException("Assets of type " + typeof(T).Name + " cannot be loaded.", null);
            }
            loaded.Add(assetName, asset);
            return (T)asset;
        }

        internal void Unload()
        {
            foreach (object asset in loaded.Values)
            {
                Texture2D texture = asset as Texture2D;
                if (texture != null)
                {
                    texture.Dispose();
                }
            }
            loaded.Clear();
        }

        /// <summary>
        /// The file of an asset, or ContentLoadException when there is none.
        /// </summary>
        string Find(string assetName, string extension)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, rootDirectory);
            string[] parts = (assetName + extension).Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                string next = Path.Combine(path, parts[i]);
                bool last = i == parts.Length - 1;
                if (!(last ? File.Exists(next) : Directory.Exists(next)))
                {
                    next = FindIgnoringCase(path, parts[i], last);
                    if (next == null)
                    {
                        throw new ContentLoadException("Asset " + assetName + " not found: there is no file " +
                            Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, rootDirectory), assetName + extension) + ".", null);
                    }
                }
                path = next;
            }
            return path;
        }

        static string FindIgnoringCase(string directory, string name, bool file)
        {
            if (!Directory.Exists(directory))
            {
                return null;
            }
            IEnumerable<string> entries = file ? Directory.EnumerateFiles(directory) : Directory.EnumerateDirectories(directory);
            foreach (string entry in entries)
            {
                if (string.Equals(Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
            }
            return null;
        }

        static void CheckReadable(string path)
        {
            try
            {
                using (File.OpenRead(path))
                {
                }
            }
            catch (Exception e)
            {
                throw new ContentLoadException("Cannot read " + path + ": " + e.Message, e);
            }
        }

        /// <summary>
        /// Reads the picture into a bitmap of its own, so the file is not kept open.
        /// </summary>
        static Texture2D LoadTexture(string path)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                using (Image image = Image.FromStream(stream))
                {
                    return Texture2D.FromImage(image);
                }
            }
            catch (Exception e)
            {
                throw new ContentLoadException("Cannot read the picture " + path + ": " + e.Message, e);
            }
        }

        /// <summary>
        /// Reads FontName, Size (points) and Style (Regular, Bold, Italic or "Bold, Italic") from
        /// the font description. A font not installed falls back to the system's sans serif.
        /// </summary>
        static SpriteFont LoadFont(string path)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(path);
                string name = Text(document, "FontName", "Arial");
                float size = float.Parse(Text(document, "Size", "12"), CultureInfo.InvariantCulture);
                FontStyle style = (FontStyle)Enum.Parse(typeof(FontStyle), Text(document, "Style", "Regular"), true);
                // A point is 96/72 pixels, as XNA's font processor took it.
                return new SpriteFont(new Font(name, size * 96f / 72f, style, GraphicsUnit.Pixel));
            }
            catch (Exception e)
            {
                throw new ContentLoadException("Cannot read the font description " + path + ": " + e.Message, e);
            }
        }

        static string Text(XmlDocument document, string element, string fallback)
        {
            XmlNodeList nodes = document.GetElementsByTagName(element);
            if (nodes.Count == 0 || nodes[0].InnerText.Trim().Length == 0)
            {
                return fallback;
            }
            return nodes[0].InnerText.Trim();
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// A sound from a .wav file. There is no sound device here: playing makes no sound.
    /// </summary>
    public class SoundEffect
    {
        internal SoundEffect()
        {
        }

        public bool Play(float volume, float pitch, float pan)
        {
            return true;
        }
    }
}
