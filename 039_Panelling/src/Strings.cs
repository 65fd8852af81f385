/*
 * Keeps the effect's text as read-only static strings: its name and the captions for two offset
 * settings and a panel count.
 */
namespace Panelling
{
    /// <summary>
    /// The effect's name and slider labels.
    /// </summary>
    internal static class Strings
    {
        public static readonly string Panelling_Name = "Panelling";
        public static readonly string Panelling_Amount1_Name = "Vertical Offset";
        public static readonly string Panelling_Amount2_Name = "Horizontal Offset";
        public static readonly string Panelling_Amount3_Name = "Panels";
    }
}
