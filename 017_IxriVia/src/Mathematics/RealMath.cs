namespace IxriVia.Mathematics
{
    /// <summary>
    /// Helpers for floating-point numbers
    /// </summary>
    public static class RealMath
    {
        /// <summary>
        /// Square of x
        /// </summary>
        public static float Sqr(float x)
        {
            return x * x;
        }

        /// <summary>
        /// True if value lies within [min, max], both ends included
        /// </summary>
        public static bool InRange(this double value, double min, double max)
        {
            return value >= min && value <= max;
        }
    }
}
