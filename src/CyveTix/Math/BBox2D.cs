/*
 * Axis-aligned 2D bounding boxes stored as min and max corners, with an overlap test that checks
 * for a gap on the x and y axes separately.
 */
using System;
using UnityEngine;

namespace CyveTix.Math
{
    public struct BBox2D
    {
        public Vector2 min;
        public Vector2 max;

        public BBox2D(Vector2 min, Vector2 max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// Reads only bbox[0] as min and bbox[1] as max; an array shorter than two throws, and
        /// extra entries are ignored.
        /// </summary>
        public BBox2D(Vector2[] bbox)
        {
            this.min = bbox[ 0 ];
            this.max = bbox[ 1 ];
        }

        public static BBox2D FromLine( Vector2 a, Vector2 b )
        {
            return new BBox2D( a.Minimize( b ), a.Maximize( b ) );
        }

        /// <summary>
        /// Boxes that only touch still count as overlapping, because each test is strict: with
        /// a.max.x = 2 and b.min.x = 2, 2 &lt; 2 is false, so no gap is found on that side.
        /// </summary>
        public static bool Intersect( BBox2D a, BBox2D b )
        {
            if (a.max.x < b.min.x)
                return false; // a is left of b
            if (a.min.x > b.max.x)
                return false; // a is right of b
            if (a.max.y < b.min.y)
                return false;
            if (a.min.y > b.max.y)
                return false;
            return true; // The two rectangles overlap
        }
    }
}
