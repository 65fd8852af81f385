using System;

namespace IxriVia.Mathematics
{
    /// <summary>
    /// Helpers for integer numbers
    /// </summary>
    public static class IntMath
    {
        /// <summary>
        /// Nearest integer of x
        /// </summary>
        public static int Round(float x)
        {
            return (int)Math.Round(x);
        }

        /// <summary>
        /// Square of x
        /// </summary>
        public static int Sqr(this int x)
        {
            return x * x;
        }

        /// <summary>
        /// True if value lies within [min, max], both ends included
        /// </summary>
        public static bool InRange(this int value, int min, int max)
        {
            return value >= min && value <= max;
        }
    }
}
