// A stand-in for XNA 4.0 written for this project (not the real framework): Game, its window (a
// Windows Forms Form, as XNA's own window was on Windows), components and the device manager.
// Only the members the game uses are public.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Passed to Update and Draw. The game reads nothing from it.
    /// </summary>
    public class GameTime
    {
        internal GameTime()
        {
        }
    }

    public interface IGameComponent
    {
        void Initialize();
    }

    /// <summary>
    /// The game's components. It may be changed at any time, also in the middle of a frame: Game
    /// walks a copy of it. A component added once the game has been initialized is initialized as
    /// it is added.
    /// </summary>
    public class GameComponentCollection : Collection<IGameComponent>
    {
        readonly Game game;

        internal GameComponentCollection(Game game)
        {
            this.game = game;
        }

        protected override void InsertItem(int index, IGameComponent item)
        {
            base.InsertItem(index, item);
            game.ComponentAdded(item);
        }

        protected override void SetItem(int index, IGameComponent item)
        {
            IGameComponent old = this[index];
            base.SetItem(index, item);
            game.ComponentRemoved(old);
            game.ComponentAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            IGameComponent old = this[index];
            base.RemoveItem(index);
            game.ComponentRemoved(old);
        }

        protected override void ClearItems()
        {
            IGameComponent[] old = new IGameComponent[Count];
            CopyTo(old, 0);
            base.ClearItems();
            foreach (IGameComponent c in old)
            {
                game.ComponentRemoved(c);
            }
        }
    }

    public class GameComponent : IGameComponent, IDisposable
    {
        readonly Game game;

        public GameComponent(Game game)
        {
            this.game = game;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// As in XNA, a disposed component takes itself out of the game's components.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && game != null)
            {
                game.Components.Remove(this);
            }
        }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        // Initialize and Dispose(bool) are overridden only so that the game's base calls bind to
        // this class, as they did with XNA; they add nothing.
        public override void Initialize()
        {
            base.Initialize();
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The game's window. The Form exists from Game.Run on; Handle is its window handle, so
    /// Form.FromHandle(Window.Handle) finds it.
    /// </summary>
    public class GameWindow
    {
        string title = "";

        internal GameWindow()
        {
        }

        internal GameForm Form { get; set; }

        public IntPtr Handle
        {
            get { return Form == null ? IntPtr.Zero : Form.Handle; }
        }

        public string Title
        {
            internal get { return title; }
            set
            {
                title = value ?? "";
                if (Form != null)
                {
                    Form.Text = title;
                }
            }
        }
    }

    /// <summary>
    /// Raised while the device is made (once, in Game.Run). It carries nothing.
    /// </summary>
    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        internal PreparingDeviceSettingsEventArgs()
        {
        }
    }

    public class GraphicsDeviceManager
    {
        readonly Game game;
        System.Drawing.Rectangle windowedBounds;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            game.GraphicsManager = this;
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 480;
            SynchronizeWithVerticalRetrace = true;
        }

        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        public int PreferredBackBufferWidth { internal get; set; }
        public int PreferredBackBufferHeight { internal get; set; }

        /// <summary>
        /// Stored only: frames are paced by Game's timer.
        /// </summary>
        public bool SynchronizeWithVerticalRetrace { internal get; set; }

        /// <summary>
        /// Stored only: drawing is not multisampled.
        /// </summary>
        public bool PreferMultiSampling { internal get; set; }

        public bool IsFullScreen { get; private set; }

        internal void RaisePreparingDeviceSettings()
        {
            EventHandler<PreparingDeviceSettingsEventArgs> handler = PreparingDeviceSettings;
            if (handler != null)
            {
                handler(this, new PreparingDeviceSettingsEventArgs());
            }
        }

        /// <summary>
        /// Resizes the back buffer and the window's client area to the preferred size. Does
        /// nothing before the device exists.
        /// </summary>
        public void ApplyChanges()
        {
            GraphicsDevice device = game.GraphicsDevice;
            if (device == null)
            {
                return;
            }
            device.ResizeBackBuffer(PreferredBackBufferWidth, PreferredBackBufferHeight);
            GameForm form = game.Window.Form;
            if (form != null && !IsFullScreen)
            {
                form.ClientSize = new System.Drawing.Size(device.BackBuffer.Width, device.BackBuffer.Height);
            }
        }

        /// <summary>
        /// Switches between a bordered window and a borderless one covering the screen. The back
        /// buffer keeps its size and is stretched over the screen.
        /// </summary>
        public void ToggleFullScreen()
        {
            IsFullScreen = !IsFullScreen;
            ApplyWindowMode();
        }

        internal void ApplyWindowMode()
        {
            GameForm form = game.Window.Form;
            if (form == null)
            {
                return;
            }
            if (IsFullScreen)
            {
                windowedBounds = form.Bounds;
                form.FormBorderStyle = FormBorderStyle.None;
                form.Bounds = Screen.FromControl(form).Bounds;
                form.WindowState = FormWindowState.Maximized;
            }
            else
            {
                form.WindowState = FormWindowState.Normal;
                form.FormBorderStyle = FormBorderStyle.FixedSingle;
                if (windowedBounds.Width > 0)
                {
                    form.Location = windowedBounds.Location;
                }
                GraphicsDevice device = game.GraphicsDevice;
                if (device != null)
                {
                    form.ClientSize = new System.Drawing.Size(device.BackBuffer.Width, device.BackBuffer.Height);
                }
            }
            form.Invalidate();
        }
    }

    /// <summary>
    /// The game loop. Run makes the window and the device, calls Initialize (which initializes the
    /// components and calls LoadContent), and then, on the window's thread, steps Update and Draw
    /// 60 times a second until Exit is called or the window is closed. When a step falls behind,
    /// up to four Updates run before the next Draw, so the game keeps its speed. A step never
    /// starts while another is under way (a modal dialog opened in Update still gets timer ticks).
    /// </summary>
    public class Game : IDisposable
    {
        const int StepsPerSecond = 60;
        const int MaxUpdatesPerStep = 4;

        readonly List<IGameComponent> notYetInitialized = new List<IGameComponent>();
        readonly GameTime gameTime = new GameTime();
        GraphicsDevice device;
        bool initialized;
        bool running;
        bool stepping;
        bool exiting;
        bool disposed;
        Timer timer;
        Stopwatch clock;
        long stepsDone;
        ExceptionDispatchInfo failure;

        public Game()
        {
            Components = new GameComponentCollection(this);
            Content = new ContentManager(this);
            Window = new GameWindow();
        }

        internal GraphicsDeviceManager GraphicsManager { get; set; }

        public GameComponentCollection Components { get; private set; }

        public ContentManager Content { get; private set; }

        public GameWindow Window { get; private set; }

        public GraphicsDevice GraphicsDevice
        {
            get { return device; }
        }

        /// <summary>
        /// True while the game's window is shown and is active or holds the keyboard focus; false
        /// while a modal dialog it opened is up. Under Xvfb with no window manager Mono never
        /// activates a form, so there it is the focus: the window takes it when shown and takes it
        /// back in the next step after a dialog of its own has closed.
        /// </summary>
        public bool IsActive
        {
            get
            {
                GameForm form = Window.Form;
                return form != null && !form.IsDisposed && form.Visible && form.HasFocus;
            }
        }

        public void Run()
        {
            if (running)
            {
                throw new InvalidOperationException("The game is already running.");
            }
            running = true;
            try
            {
                int width = GraphicsManager != null ? GraphicsManager.PreferredBackBufferWidth : 800;
                int height = GraphicsManager != null ? GraphicsManager.PreferredBackBufferHeight : 480;

                GameForm form = new GameForm(this);
                form.Text = Window.Title;
                form.ClientSize = new System.Drawing.Size(width, height);
                Window.Form = form;
                GameForm.Current = form;
                if (GraphicsManager != null)
                {
                    GraphicsManager.RaisePreparingDeviceSettings();
                }
                device = new GraphicsDevice(this, width, height);
                if (GraphicsManager != null && GraphicsManager.IsFullScreen)
                {
                    GraphicsManager.ApplyWindowMode();
                }

                Initialize();
                if (!exiting)
                {
                    timer = new Timer();
                    timer.Interval = 15;
                    timer.Tick += OnTick;
                    form.Shown += OnShown;
                    Application.Run(form);
                }
            }
            finally
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }
                running = false;
            }
            UnloadContent();
            if (failure != null)
            {
                ExceptionDispatchInfo f = failure;
                failure = null;
                f.Throw();
            }
        }

        /// <summary>
        /// Ends Run once the current step is over (at once when no step is under way).
        /// </summary>
        public void Exit()
        {
            exiting = true;
            if (!stepping)
            {
                CloseWindow();
            }
        }

        void CloseWindow()
        {
            GameForm form = Window.Form;
            if (form != null && !form.IsDisposed && form.IsHandleCreated)
            {
                form.Close();
            }
        }

        void OnShown(object sender, EventArgs e)
        {
            GameForm form = Window.Form;
            form.Activate();
            form.Focus();
            clock = Stopwatch.StartNew();
            stepsDone = 0;
            timer.Start();
        }

        void OnTick(object sender, EventArgs e)
        {
            if (stepping || exiting)
            {
                return;
            }
            stepping = true;
            try
            {
                long due = clock.ElapsedTicks * StepsPerSecond / Stopwatch.Frequency + 1;
                long count = due - stepsDone;
                Window.Form.KeepFocus();
                if (count <= 0)
                {
                    return;
                }
                if (count > MaxUpdatesPerStep)
                {
                    // Far behind (a slow frame, or a modal dialog): the missed steps are dropped.
                    count = MaxUpdatesPerStep;
                    stepsDone = due - count;
                }
                for (long i = 0; i < count && !exiting; i++)
                {
                    Update(gameTime);
                    stepsDone++;
                }
                if (!exiting)
                {
                    Draw(gameTime);
                    device.Present();
                }
            }
            catch (Exception ex)
            {
                failure = ExceptionDispatchInfo.Capture(ex);
                exiting = true;
            }
            finally
            {
                stepping = false;
                if (exiting)
                {
                    CloseWindow();
                }
            }
        }

        internal void ComponentAdded(IGameComponent component)
        {
            if (initialized)
            {
                component.Initialize();
            }
            else
            {
                notYetInitialized.Add(component);
            }
        }

        internal void ComponentRemoved(IGameComponent component)
        {
            notYetInitialized.Remove(component);
        }

        /// <summary>
        /// Initializes the components added so far, then calls LoadContent.
        /// </summary>
        protected virtual void Initialize()
        {
            while (notYetInitialized.Count > 0)
            {
                IGameComponent component = notYetInitialized[0];
                notYetInitialized.RemoveAt(0);
                component.Initialize();
            }
            initialized = true;
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        /// <summary>
        /// Updates a copy of the components, in order.
        /// </summary>
        protected virtual void Update(GameTime gameTime)
        {
            IGameComponent[] components = new IGameComponent[Components.Count];
            Components.CopyTo(components, 0);
            foreach (IGameComponent c in components)
            {
                GameComponent component = c as GameComponent;
                if (component != null)
                {
                    component.Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Draws a copy of the drawable components, in order.
        /// </summary>
        protected virtual void Draw(GameTime gameTime)
        {
            IGameComponent[] components = new IGameComponent[Components.Count];
            Components.CopyTo(components, 0);
            foreach (IGameComponent c in components)
            {
                DrawableGameComponent component = c as DrawableGameComponent;
                if (component != null)
                {
                    component.Draw(gameTime);
                }
            }
        }

        /// <summary>
        /// Disposes the components, the loaded content, the device and the window.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            IGameComponent[] components = new IGameComponent[Components.Count];
            Components.CopyTo(components, 0);
            foreach (IGameComponent c in components)
            {
                IDisposable disposable = c as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            Content.Unload();
            if (device != null)
            {
                device.Dispose();
            }
            GameForm form = Window.Form;
            if (form != null)
            {
                if (GameForm.Current == form)
                {
                    GameForm.Current = null;
                }
                form.Dispose();
            }
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// The Form behind GameWindow: shows the device's back buffer and feeds Keyboard and Mouse.
    /// </summary>
    sealed class GameForm : Form
    {
        /// <summary>
        /// The window of the game that runs now; Keyboard and Mouse are static and read it.
        /// </summary>
        internal static GameForm Current;

        readonly Game game;
        bool focused;
        bool seenActivated;
        long keyInfo;

        internal GameForm(Game game)
        {
            this.game = game;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque, true);
            KeyPreview = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// The form is active or holds the keyboard focus.
        /// </summary>
        internal bool HasFocus
        {
            get { return focused || ActiveForm == this; }
        }

        /// <summary>
        /// Maps a point in the client area to the back buffer, which is stretched over it.
        /// </summary>
        internal System.Drawing.Point ToBackBuffer(System.Drawing.Point client)
        {
            GraphicsDevice device = game.GraphicsDevice;
            System.Drawing.Size size = ClientSize;
            if (device == null || size.Width <= 0 || size.Height <= 0)
            {
                return client;
            }
            int width = device.BackBuffer.Width;
            int height = device.BackBuffer.Height;
            if (size.Width == width && size.Height == height)
            {
                return client;
            }
            return new System.Drawing.Point(client.X * width / size.Width, client.Y * height / size.Height);
        }

        protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            // Every key reaches KeyDown, also the arrows, Tab, Enter and Escape.
            return true;
        }

        protected override void WndProc(ref Message m)
        {
            // WM_KEYDOWN, WM_KEYUP, WM_SYSKEYDOWN, WM_SYSKEYUP: the scan code tells left from right.
            if (m.Msg == 0x100 || m.Msg == 0x101 || m.Msg == 0x104 || m.Msg == 0x105)
            {
                keyInfo = m.LParam.ToInt64();
            }
            base.WndProc(ref m);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            Keyboard.SetKey(e.KeyCode, IsRightKey(), true);
            e.Handled = true;
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            Keyboard.SetKey(e.KeyCode, IsRightKey(), false);
            e.Handled = true;
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Whether the key message being handled comes from a right-hand Alt, Control or Shift.
        /// Windows marks right Alt and Control as extended keys (scan codes 0x38 and 0x1D) and has
        /// scan code 0x36 for right Shift; Mono on X11 puts the X key code there instead (108
        /// Alt_R, 105 Control_R, 62 Shift_R).
        /// </summary>
        bool IsRightKey()
        {
            int scan = (int)((keyInfo >> 16) & 0xFF);
            bool extended = ((keyInfo >> 24) & 1) != 0;
            return scan == 108 || scan == 105 || scan == 62 || scan == 0x36 || (extended && (scan == 0x38 || scan == 0x1D));
        }

        /// <summary>
        /// Without a window manager (as under a bare Xvfb) Mono never activates a form and
        /// nobody gives the focus back to the window when a modal dialog it opened is closed
        /// (Activate does nothing there). So, as long as no Activated event has been seen, the
        /// window takes the focus back when it is the only visible form.
        /// </summary>
        internal void KeepFocus()
        {
            if (seenActivated || focused || !Visible || !CanFocus || WindowState == FormWindowState.Minimized)
            {
                return;
            }
            foreach (Form other in Application.OpenForms)
            {
                if (other != this && other.Visible)
                {
                    return;
                }
            }
            Focus();
        }

        protected override void OnActivated(EventArgs e)
        {
            focused = true;
            seenActivated = true;
            base.OnActivated(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            focused = true;
            base.OnGotFocus(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            focused = false;
            Keyboard.ReleaseAll();
            base.OnDeactivate(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (ActiveForm != this)
            {
                focused = false;
                Keyboard.ReleaseAll();
            }
            base.OnLostFocus(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            GraphicsDevice device = game.GraphicsDevice;
            if (device == null)
            {
                e.Graphics.Clear(System.Drawing.Color.Black);
                return;
            }
            device.PaintBackBuffer(e.Graphics, ClientSize);
        }
    }
}
