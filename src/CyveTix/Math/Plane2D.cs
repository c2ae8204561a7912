/*
 * Holds two public Vector2 fields, p and n, with no methods.
 */
using System;
using UnityEngine;

namespace CyveTix.Math
{
    public class Plane2D
    {
        public Vector2 p;
        public Vector2 n;
    }
}
