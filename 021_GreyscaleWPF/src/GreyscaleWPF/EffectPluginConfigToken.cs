/*
 * Holds the red, green and blue mix weights, in percent, that Render reads, and clones itself by
 * copying them.
 */
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;

namespace GreyscaleWPF
{
	public class EffectPluginConfigToken : EffectConfigToken
	{
		public double AmountRed
		{
			get { return amountRed; }
			set { amountRed = value; }
		}
		
		public double AmountGreen
		{
			get { return amountGreen; }
			set { amountGreen = value; }
		}
		
		public double AmountBlue
		{
			get { return amountBlue; }
			set { amountBlue = value; }
		}
		
		/// <summary>
		/// The defaults sum to 100, so a white pixel stays at 255 when Render applies them.
		/// </summary>
		public const double DefaultRed = 29.9;
		public const double DefaultGreen = 58.7;
		public const double DefaultBlue = 11.4;
		private double amountRed = DefaultRed;
		private double amountGreen = DefaultGreen;
		private double amountBlue = DefaultBlue;

		
		public EffectPluginConfigToken()
		{
		}
		
		protected EffectPluginConfigToken(EffectPluginConfigToken copyMe)
			: base(copyMe) 
		{
			this.AmountRed = copyMe.AmountRed;
			this.AmountGreen = copyMe.AmountGreen;
			this.AmountBlue = copyMe.AmountBlue;
		}

		/// <summary>
		/// Clone goes through the protected copy constructor, which lets the base copy its state
		/// before the three weights are copied.
		/// </summary>
		public override object Clone()
		{
			return new EffectPluginConfigToken(this);
		}
	}
}
