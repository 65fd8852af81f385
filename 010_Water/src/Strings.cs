namespace Water
{
    /// <summary>
    /// The effect's name and slider labels.
    /// </summary>
    internal static class Strings
    {
        public static readonly string Water_Name = "Water";
        public static readonly string Water_Amount1_Name = "Water Level (%)";
        public static readonly string Water_Amount2_Name = "Ripple Frequency";
        public static readonly string Water_Amount3_Name = "Smoothing";
    }
}
