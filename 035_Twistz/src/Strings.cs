namespace Twistz.Properties
{
	/// <summary>
	/// The effect's name and slider labels.
	/// </summary>
	internal static class Strings
	{
		public static readonly string Twistz_Name = "Twistz";
		public static readonly string Twistz_Amount1_Name = "Amount";
		public static readonly string Twistz_Amount2_Name = "Size";
		public static readonly string Twistz_Amount3_Name = "Antialias";
	}
}
