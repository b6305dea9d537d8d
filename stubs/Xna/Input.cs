// A stand-in for XNA 4.0 written for this project (not the real framework): keyboard and mouse
// state, read from the game's Windows Forms window.
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Keys by their Windows virtual-key code, as in XNA and Windows Forms, so any other key can
    /// be had by casting its code (e.g. (Keys)32 for the space bar).
    /// </summary>
    public enum Keys
    {
        Enter = 13,
        Escape = 27,
        A = 65,
        D = 68,
        S = 83,
        W = 87,
        F6 = 117,
        F7 = 118,
        LeftAlt = 164,
        RightAlt = 165
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }

    /// <summary>
    /// The set of keys held at one moment (256 bits, one per key code).
    /// </summary>
    public struct KeyboardState
    {
        readonly ulong keys0, keys1, keys2, keys3;

        internal KeyboardState(ulong keys0, ulong keys1, ulong keys2, ulong keys3)
        {
            this.keys0 = keys0;
            this.keys1 = keys1;
            this.keys2 = keys2;
            this.keys3 = keys3;
        }

        public bool IsKeyDown(Keys key)
        {
            int code = (int)key;
            if (code < 0 || code > 255)
            {
                return false;
            }
            ulong bits = code < 64 ? keys0 : code < 128 ? keys1 : code < 192 ? keys2 : keys3;
            return (bits & (1UL << (code & 63))) != 0;
        }

        public static bool operator ==(KeyboardState a, KeyboardState b)
        {
            return a.keys0 == b.keys0 && a.keys1 == b.keys1 && a.keys2 == b.keys2 && a.keys3 == b.keys3;
        }

        public static bool operator !=(KeyboardState a, KeyboardState b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is KeyboardState && this == (KeyboardState)obj;
        }

        public override int GetHashCode()
        {
            return (keys0 ^ keys1 ^ keys2 ^ keys3).GetHashCode();
        }
    }

    /// <summary>
    /// The keys held in the game's window, from its KeyDown and KeyUp events. All are let go
    /// when the window loses the focus.
    /// </summary>
    public static class Keyboard
    {
        static readonly ulong[] held = new ulong[4];

        public static KeyboardState GetState()
        {
            return new KeyboardState(held[0], held[1], held[2], held[3]);
        }

        internal static void SetKey(System.Windows.Forms.Keys key, bool right, bool down)
        {
            int code = Map(key & System.Windows.Forms.Keys.KeyCode, right);
            if (code <= 0 || code > 255)
            {
                return;
            }
            ulong bit = 1UL << (code & 63);
            if (down)
            {
                held[code >> 6] |= bit;
            }
            else
            {
                held[code >> 6] &= ~bit;
            }
        }

        internal static void ReleaseAll()
        {
            for (int i = 0; i < held.Length; i++)
            {
                held[i] = 0;
            }
        }

        /// <summary>
        /// Windows Forms reports Alt, Shift and Control without a side (Menu, ShiftKey,
        /// ControlKey); XNA has only the left and right keys (codes 160 to 165). The others keep
        /// their code.
        /// </summary>
        static int Map(System.Windows.Forms.Keys key, bool right)
        {
            switch (key)
            {
                case System.Windows.Forms.Keys.ShiftKey:
                    return right ? 161 : 160;
                case System.Windows.Forms.Keys.ControlKey:
                    return right ? 163 : 162;
                case System.Windows.Forms.Keys.Menu:
                    return right ? 165 : 164;
                default:
                    return (int)key;
            }
        }
    }

    public struct MouseState
    {
        readonly int x, y;
        readonly ButtonState leftButton, rightButton;

        internal MouseState(int x, int y, ButtonState leftButton, ButtonState rightButton)
        {
            this.x = x;
            this.y = y;
            this.leftButton = leftButton;
            this.rightButton = rightButton;
        }

        public int X
        {
            get { return x; }
        }

        public int Y
        {
            get { return y; }
        }

        public ButtonState LeftButton
        {
            get { return leftButton; }
        }

        public ButtonState RightButton
        {
            get { return rightButton; }
        }
    }

    /// <summary>
    /// The pointer relative to the game's back buffer (the window's client area, unless the back
    /// buffer is stretched over a full screen) and its buttons.
    /// </summary>
    public static class Mouse
    {
        public static MouseState GetState()
        {
            GameForm form = GameForm.Current;
            if (form == null || form.IsDisposed || !form.IsHandleCreated)
            {
                return new MouseState(0, 0, ButtonState.Released, ButtonState.Released);
            }
            System.Drawing.Point p = form.ToBackBuffer(form.PointToClient(Control.MousePosition));
            MouseButtons buttons = Control.MouseButtons;
            return new MouseState(p.X, p.Y,
                (buttons & MouseButtons.Left) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (buttons & MouseButtons.Right) != 0 ? ButtonState.Pressed : ButtonState.Released);
        }
    }
}
