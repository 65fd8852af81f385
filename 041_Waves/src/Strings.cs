namespace Waves
{
    /// <summary>
    /// The effect's name and slider labels.
    /// </summary>
    internal static class Strings
    {
        public static readonly string Waves_Name = "Waves";
        public static readonly string Waves_Amount1_Name = "Amplitude";
        public static readonly string Waves_Amount2_Name = "Cosine Period";
        public static readonly string Waves_Amount3_Name = "Sine Period";
    }
}
