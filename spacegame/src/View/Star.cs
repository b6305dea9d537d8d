/*
 * Background star that moves down by the given speed each call. Once it passes the bottom of the
 * screen it wraps to the top with a new random x and scale.
 */
using spacegame.GameEngine;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace spacegame.View {
    public class Star {
        public float scale;
        public Vector2 pos;
        public Star(Vector2 pos, float scale) {
            this.pos = pos;
            this.scale = scale;
        }
        public void Move(float speed) {
            pos.Y += speed;
            // Subtracting VRES keeps the overshoot. The new x may lie up to 154 pixels past either
            // side. Next(0,40)/10 uses integer division, so the new scale is 1 to 4.
            if(pos.Y>Global.VRES) {pos.Y-=Global.VRES; pos.X = Global.rnd.Next(-154, Global.HRES+154); scale = 1+Global.rnd.Next(0,40)/10;}
            }
    }
}
