using System;
using Microsoft.Xna.Framework;

namespace spacegame.GameEngine
{
    /// <summary>
    /// A rectangle turned by rotation radians about its centre, for hit tests between turned
    /// sprites.
    /// </summary>
    public class RotatedRectangle
    {
        Rectangle rectangle;
        float rotation;

        public RotatedRectangle(Rectangle rectangle, float rotation)
        {
            this.rectangle = rectangle;
            this.rotation = rotation;
        }

        public Vector2 UpperLeftCorner() { return Corner(-1, -1); }
        public Vector2 UpperRightCorner() { return Corner(1, -1); }
        public Vector2 LowerRightCorner() { return Corner(1, 1); }
        public Vector2 LowerLeftCorner() { return Corner(-1, 1); }

        /// <summary>
        /// The corner on the given sides of the centre (-1 or 1 on each axis), turned with the
        /// rectangle.
        /// </summary>
        Vector2 Corner(int sideX, int sideY)
        {
            float x = sideX * rectangle.Width / 2f, y = sideY * rectangle.Height / 2f;
            float cos = (float)Math.Cos(rotation), sin = (float)Math.Sin(rotation);
            return new Vector2(rectangle.X + rectangle.Width / 2f, rectangle.Y + rectangle.Height / 2f)
                + new Vector2(x * cos - y * sin, x * sin + y * cos);
        }

        public bool Intersects(Rectangle other)
        {
            return Intersects(new RotatedRectangle(other, 0));
        }

        /// <summary>
        /// Separating axes: the two overlap unless, along the edges of one of them, their
        /// corners' shadows lie apart.
        /// </summary>
        public bool Intersects(RotatedRectangle other)
        {
            Vector2[] a = Corners(), b = other.Corners();
            foreach (Vector2 axis in new[] { a[1] - a[0], a[3] - a[0], b[1] - b[0], b[3] - b[0] })
            {
                float aMin, aMax, bMin, bMax;
                Shadow(a, axis, out aMin, out aMax);
                Shadow(b, axis, out bMin, out bMax);
                if (aMax < bMin || bMax < aMin) return false;
            }
            return true;
        }

        Vector2[] Corners()
        {
            return new[] { UpperLeftCorner(), UpperRightCorner(), LowerRightCorner(), LowerLeftCorner() };
        }

        static void Shadow(Vector2[] corners, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            foreach (Vector2 c in corners)
            {
                float d = c.X * axis.X + c.Y * axis.Y;
                min = Math.Min(min, d);
                max = Math.Max(max, d);
            }
        }
    }
}
