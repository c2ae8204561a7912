/*
 * Turns a polyline into consecutive segments, each caching its length and two ratios against a
 * shared maximum length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyveTix.Math
{
    public class Vector2Edge
    {
        public Vector2 a;
        public Vector2 b;
        public float magnitude;
        public float t;
        public float m;

        public Vector2 Lerp( float t )
        {
            return Vector2.Lerp( a, b, t );
        }

        /// <summary>
        /// With max = 10 and a segment from (0,0) to (3,4), magnitude is 5, t is 0.5 and m is 2. A
        /// zero-length segment makes m infinite, or NaN when max is also 0.
        /// </summary>
        public void Update( float max )
        {
            magnitude = (a - b).magnitude;
            t = magnitude / max;
            m = max / magnitude;
        }

        /// <summary>
        /// Consecutive points are paired, so n points give n - 1 edges, and fewer than two points
        /// give an empty array.
        /// </summary>
        public static Vector2Edge[] FromPoints( List<Vector2> points, float max )
        {
            List<Vector2Edge> edges = new List<Vector2Edge>();

            for (int i = 0; i + 1 < points.Count; i++)
            {
                Vector2Edge edge = new Vector2Edge() {
                    a = points[ i ],
                    b = points[ i + 1 ]
                };
                edge.Update( max );
                edges.Add( edge );
            }

            return edges.ToArray();
        }
    }
}
