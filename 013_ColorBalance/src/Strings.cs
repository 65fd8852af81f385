/*
 * These are readonly fields, not constants, so callers read the values at run time; the three
 * amounts are labelled Red, Green and Blue.
 */
namespace ColorBalance
{
    /// <summary>
    /// The effect's name and slider labels.
    /// </summary>
    internal static class Strings
    {
        public static readonly string ColorBalance_Name = "Color Balance";
        public static readonly string ColorBalance_Amount1_Name = "Red";
        public static readonly string ColorBalance_Amount2_Name = "Green";
        public static readonly string ColorBalance_Amount3_Name = "Blue";
    }
}
