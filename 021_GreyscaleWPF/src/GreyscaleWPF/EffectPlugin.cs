/*
 * Turns selected pixels grey by mixing their red, green and blue channels with weights from the
 * config token. It also registers the effect's name, embedded icon, submenu and config dialog.
 * Paint.NET calls Render with a slice of the rois array, given by startIndex and length. Each
 * pixel inside the selection is written to the destination, and pixels outside it are not touched.
 */
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;

namespace GreyscaleWPF
{
	public class EffectPlugin : Effect
	{
		#region Static
		public static string StaticName {
			get {
				return "Greyscale channel mixer in WPF (.NET 3.0)";
			}
		}
		
		public static Bitmap StaticIcon {
			get {
				return new Bitmap(typeof(EffectPlugin), "GreyscalePluginIcon.png");
			}
		}
		
		public static string StaticSubMenuName {
			get {
				return "Solrano";
			}
		}
		#endregion
		
		public EffectPlugin () : base(StaticName, StaticIcon, StaticSubMenuName, true)
		{
		}
		
		public override EffectConfigDialog CreateConfigDialog()
		{
			return new EffectPluginConfigDialog();
		}
		
		public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
		{
			EffectPluginConfigToken token = (EffectPluginConfigToken)parameters;
			PdnRegion selectRegion = this.EnvironmentParameters.GetSelection(srcArgs.Bounds);
			Surface srcSurface = srcArgs.Surface;
			Surface dstSurface = dstArgs.Surface;
			for (int i = startIndex; i < startIndex + length; i++)
			{
				Rectangle rectangle = rois[i];
				ColorBgra mycolor;
				int mygrey = 0;
				for (int my = rectangle.Top; my < rectangle.Bottom; ++my)
					for (int mx = rectangle.Left; mx < rectangle.Right; ++mx)
						if (selectRegion.IsVisible(mx, my))
					{
						mycolor = srcSurface[mx, my];
						// Weights are percentages. With 29.9, 58.7 and 11.4, a pixel (200,100,50)
						// gives 59.8 + 58.7 + 5.7 = 124.2, which truncates to 124; alpha is kept
						// as it was.
						mygrey = (int)((token.AmountRed / 100.0) * mycolor.R + (token.AmountGreen / 100.0)* mycolor.G + (token.AmountBlue/ 100.0) * mycolor.B);
						byte mypix = SolranoUtilities.LimitToByte(mygrey);
						mycolor.R = mypix;
						mycolor.G = mypix;
						mycolor.B = mypix;
						dstSurface[mx, my] = mycolor;
					}
			}
		}
	}
}
