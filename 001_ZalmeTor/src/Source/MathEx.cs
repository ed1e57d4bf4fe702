using CA3DCLR;
using System;

namespace ZalmeTor.Source
{
    public static class MathEx
    {
        /// <summary>
        /// The distance between two points.
        /// </summary>
        public static float Vector2Length(CA3D_VEC2 a, CA3D_VEC2 b)
        {
            float x = a.x - b.x, y = a.y - b.y;
            return (float)Math.Sqrt(x * x + y * y);
        }
    }
}
