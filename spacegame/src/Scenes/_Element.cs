/*
 * Base class for the UI widgets. It holds a rectangle shifted by offsets and polls the mouse each
 * Update to raise hover and click events. It can also draw a light-blue frame. Subclasses override
 * Update and Draw and call the base versions to keep hover, click and frame behaviour.
 */
using System;
using spacegame.View;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using spacegame.GameEngine;

namespace spacegame.Scenes {
    public class _Element {
        public event EventHandler MouseMove;
        public event EventHandler Click;
        public bool Frame = true; //draw frame
        public bool isClicked = false;
        /// <summary>
        /// Default rectangle
        /// </summary>
        public Rectangle init_bounds;
        /// <summary>
        /// Reading returns init_bounds moved by x_off and y_off. Setting stores the value without
        /// offsets, so a value read back includes the offsets again.
        /// </summary>
        public Rectangle bounds {
            get {
                Rectangle b = init_bounds;
                b.Offset(x_off, y_off);
                return b;
            }
            set {
                init_bounds = value;
            }
        }
        public int x_off = 0; //общий сдвиг для элементов
        public int y_off = 0;
        public object UserData; //Данные
        
        public _Element(Rectangle Bounds) {
            bounds = Bounds;
            ms = Mouse.GetState();
        }
        /// <summary>
        /// Mouse state from the previous Update. Click fires only when the left button goes from
        /// released to pressed inside the bounds, so holding the button does not repeat the click.
        /// </summary>
        MouseState ms;
        public virtual void Update() {
            // A 1x1 rectangle at the cursor, used for the hit test.
            Rectangle mouse = new Rectangle(Mouse.GetState().X, Mouse.GetState().Y, 1,1);
            if (mouse.Intersects(bounds)) {
                MouseOver();
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && ms.LeftButton != ButtonState.Pressed) {
                    if (Click != null)
                        Click(this, EventArgs.Empty);
                }
            }
            // Saved on every Update, even outside the bounds. A press that starts outside and
            // drags in therefore does not count as a click.
            ms = Mouse.GetState();
        }
        /// <summary>
        /// Called on every Update in which the cursor is inside the bounds.
        /// </summary>
        public virtual void MouseOver() {
            if (MouseMove != null)
                MouseMove(this, EventArgs.Empty);
        }
        public virtual void Draw(SpriteBatch spriteBatch) {
            if(Frame)
                Camera.DrawSquare(new Vector2(bounds.Left, bounds.Top), new Vector2(bounds.Right, bounds.Top), new Vector2(bounds.Right, bounds.Bottom), new Vector2(bounds.Left, bounds.Bottom), spriteBatch, Color.LightBlue);
        }
    }
}
