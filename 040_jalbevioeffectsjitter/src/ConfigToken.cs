using PaintDotNet.Effects;

namespace jalbevio.effects.jitter
{
	/// <summary>
	/// The Jitter settings the ConfigDialog reads and writes. The defaults are the dialog's
	/// designer values, inside each control's range.
	/// </summary>
	public class ConfigToken : EffectConfigToken
	{
		public decimal Angle=0;
		public int Width=1;
		public int Distance=1;
		public int Seed=0;
		public bool Wrap=false;
		
		public ConfigToken()
		{
		}
		
		protected ConfigToken(ConfigToken copyMe) : base(copyMe)
		{
			Angle=copyMe.Angle;
			Width=copyMe.Width;
			Distance=copyMe.Distance;
			Seed=copyMe.Seed;
			Wrap=copyMe.Wrap;
		}
		
		public override object Clone()
		{
			return new ConfigToken(this);
		}
	}
}
