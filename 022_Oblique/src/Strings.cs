namespace Oblique
{
    /// <summary>
    /// The effect's name and slider labels.
    /// </summary>
    internal static class Strings
    {
        public static readonly string Oblique_Name = "Oblique";
        public static readonly string Oblique_Amount1_Name = "Horizontal Shear";
        public static readonly string Oblique_Amount2_Name = "Vertical Shear";
        public static readonly string Oblique_Amount3_Name = "Smoothing";
    }
}
