using PaintDotNet;
using PaintDotNet.Effects;
using Twistz.Properties;
using ColorBgra = PaintDotNet.ColorBgra;

namespace Twistz
{
	public class Twistz : Effect
	{
		private BlurEffect blurEffect;
		private BrightnessAndContrastAdjustment bcAdjustment;
		private PaintDotNet.UserBlendOps.ScreenBlendOp screenBlendOp;
		private int Value1;
		private int Value2;
		private int Value3;

		public override EffectConfigDialog CreateConfigDialog()
		{
			ThreeAmountsConfigDialog ecd = new ThreeAmountsConfigDialog();

			// Slider 1 is signed, so both twist directions are offered; the default of 45 is
			// inside the -100 to 100 range.
			ecd.Amount1Minimum = -100;
			ecd.Amount1Maximum = 100;
			ecd.Amount1Default = 45;
			ecd.Amount1Label = Strings.Twistz_Amount1_Name;
			
			// The size slider starts at 1 rather than 0, so it can never be set to zero.
			ecd.Amount2Minimum = 1;
			ecd.Amount2Maximum = 200;
			ecd.Amount2Default = 100;
			ecd.Amount2Label = Strings.Twistz_Amount2_Name;
			
			ecd.Amount3Minimum = 0;
			ecd.Amount3Maximum = 5;
			ecd.Amount3Default = 2;
			ecd.Amount3Label = Strings.Twistz_Amount3_Name;

			ecd.Text = Strings.Twistz_Name;
			
			return ecd;
		}

		/// <summary>
		/// Looked up by resource key so the effect is placed under the host's Distort menu.
		/// </summary>
		public static string StaticSubMenuName
		{
			get { return PdnResources.GetString("DistortSubmenu.Name"); }
		}

		public Twistz()
			: base(Strings.Twistz_Name,
			        Resources.Twistz,
			        StaticSubMenuName,
			        EffectDirectives.None,
			        true)
		{
			// The helpers are built once per effect instance and kept in fields for drawing the
			// effect.
			this.blurEffect = new BlurEffect();
			this.bcAdjustment = new BrightnessAndContrastAdjustment();
			this.screenBlendOp = new PaintDotNet.UserBlendOps.ScreenBlendOp();
		}
		
	}
}
