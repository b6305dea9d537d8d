using System;
using Microsoft.Xna.Framework;
using spacegame.GameEngine;
using Xunit;

namespace spacegame.Tests
{
    public class RotatedRectangleTests
    {
        [Fact]
        public void CornersTurnAboutTheCentre()
        {
            var r = new RotatedRectangle(new Rectangle(0, 0, 40, 20), (float)Math.PI / 2);
            // 40x20 about (20, 10), turned a quarter clockwise on screen, stands 20x40.
            Assert.Equal(30f, r.UpperLeftCorner().X, 3);
            Assert.Equal(-10f, r.UpperLeftCorner().Y, 3);
            Assert.Equal(10f, r.LowerRightCorner().X, 3);
            Assert.Equal(30f, r.LowerRightCorner().Y, 3);
        }

        [Fact]
        public void TurnedRectanglesOverlapOnlyWhereTheirShapesDo()
        {
            var bar = new RotatedRectangle(new Rectangle(0, 45, 100, 10), (float)Math.PI / 4);
            // The bar runs along the diagonal of 11..89: the box around it reaches the squares in
            // the off corners too, but only squares on the diagonal touch it.
            Assert.True(bar.Intersects(new Rectangle(45, 45, 10, 10)));
            Assert.False(bar.Intersects(new Rectangle(80, 5, 10, 10)));
            Assert.True(bar.Intersects(new RotatedRectangle(new Rectangle(75, 75, 10, 10), 0.3f)));
            Assert.False(bar.Intersects(new RotatedRectangle(new Rectangle(5, 80, 10, 10), 0.3f)));
            // Unturned, it is the plain rectangle test, edges apart by a pixel.
            var flat = new RotatedRectangle(new Rectangle(0, 0, 10, 10), 0);
            Assert.True(flat.Intersects(new Rectangle(9, 9, 10, 10)));
            Assert.False(flat.Intersects(new Rectangle(11, 0, 10, 10)));
        }
    }
}
