/*
 * Bounding circles in 2D, built around a line segment and tested for overlap by comparing the
 * distance between centres against the summed radii.
 */
using System;
using UnityEngine;

namespace CyveTix.Math
{
    public struct BSphere2D 
    {
        public float radius;
        public Vector2 origin;

        public BSphere2D(Vector2 origin, float radius)
        {
            this.origin = origin;
            this.radius = radius;
        }

        /// <summary>
        /// The centre is the midpoint and the radius is half the segment's length: a = (0,0) and b
        /// = (4,0) give centre (2,0) and radius 2.
        /// </summary>
        public static BSphere2D FromLine( Vector2 a, Vector2 b )
        {
            Vector2 center = (a + b) * 0.5f;
            return new BSphere2D( center, (b - center).magnitude );
        }

        /// <summary>
        /// Comparing squared values avoids a square root. Circles that only touch do not intersect:
        /// origins 4 apart with radii 2 and 2 give 16 &lt; 16, which is false.
        /// </summary>
        public static bool Intersect( BSphere2D a, BSphere2D b )
        {
            Vector2 d = a.origin - b.origin;
            float distSq = d.sqrMagnitude;
            float radiusSum = a.radius + b.radius;
            return distSq < (radiusSum * radiusSum);
        }

    }
}
