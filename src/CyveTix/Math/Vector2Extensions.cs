using UnityEngine;

namespace CyveTix.Math
{
    public static class Vector2Extensions
    {
        /// <summary>
        /// Smaller value on each axis: (1,4) and (3,2) give (1,2).
        /// </summary>
        public static Vector2 Minimize( this Vector2 a, Vector2 b )
        {
            return new Vector2( Mathf.Min( a.x, b.x ), Mathf.Min( a.y, b.y ) );
        }

        /// <summary>
        /// Larger value on each axis: (1,4) and (3,2) give (3,4).
        /// </summary>
        public static Vector2 Maximize( this Vector2 a, Vector2 b )
        {
            return new Vector2( Mathf.Max( a.x, b.x ), Mathf.Max( a.y, b.y ) );
        }
    }
}
