/*
 * Checks the 2D bounding box and circle helpers and the edges built from a chain of points.
 */
using System.Collections.Generic;
using CyveTix.Math;
using UnityEngine;
using Xunit;

namespace CyveTix.Tests
{
    public class MathTests
    {
        static BBox2D Box(float x0, float y0, float x1, float y1) => new BBox2D(new Vector2(x0, y0), new Vector2(x1, y1));

        [Fact]
        public void BoundsFromLinesIntersectAndEdges()
        {
            BBox2D box = BBox2D.FromLine(new Vector2(3, 1), new Vector2(1, 4));
            Assert.Equal(new Vector2(1, 1), box.min);
            Assert.Equal(new Vector2(3, 4), box.max);
            // Boxes that share only the corner (3, 4) count as intersecting.
            Assert.True(BBox2D.Intersect(box, Box(3, 4, 5, 5)));

            BSphere2D circle = BSphere2D.FromLine(new Vector2(0, 0), new Vector2(4, 0));
            Assert.Equal(new Vector2(2, 0), circle.origin);
            Assert.Equal(2, circle.radius);
            // Centres 3 apart with radii 2 and 1 only touch, which does not count; at 2.9 apart
            // the circles overlap.
            Assert.False(BSphere2D.Intersect(circle, new BSphere2D(new Vector2(5, 0), 1)));
            Assert.True(BSphere2D.Intersect(circle, new BSphere2D(new Vector2(4.9f, 0), 1)));

            var points = new List<Vector2> { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 8) };
            Vector2Edge[] edges = Vector2Edge.FromPoints(points, 8);
            Assert.Equal(2, edges.Length);
            // Three points give two edges; the first, from (0, 0) to (2, 0), has length 2, t = 2/8
            // and m = 8/2 for the passed 8.
            Assert.Equal((2f, 0.25f, 4f), (edges[0].magnitude, edges[0].t, edges[0].m));
            edges[0].b = new Vector2(0, 4);
            // Update recomputes from the moved end: length 4 gives t = 4/8 = .5 and m = 8/4 = 2.
            edges[0].Update(8);
            Assert.Equal((4f, 0.5f, 2f), (edges[0].magnitude, edges[0].t, edges[0].m));
        }

        [Fact]
        public void BoxesApartOnAnyAxisDoNotMeetAndShortChainsHaveNoEdges()
        {
            BBox2D box = Box(0, 0, 1, 1);
            Assert.False(BBox2D.Intersect(box, Box(2, 0, 3, 1)));
            Assert.False(BBox2D.Intersect(box, Box(-3, 0, -2, 1)));
            Assert.False(BBox2D.Intersect(box, Box(0, 2, 1, 3)));
            Assert.False(BBox2D.Intersect(box, Box(0, -3, 1, -2)));
            // A single point makes no edge, so the array is empty.
            Assert.Empty(Vector2Edge.FromPoints(new List<Vector2> { Vector2.zero }, 1));
        }
    }
}
