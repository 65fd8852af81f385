using PaintDotNet;
using PaintDotNet.Effects;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace PaintDotNet.Effects
{
	public partial class UserScript : Effect
	{
		public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
		{
			EffectConfigToken effectToken = (ThreeAmountsConfigToken)parameters;
			Amount1 = ((TwoAmountsConfigToken)effectToken).Amount1;
			Amount2 = ((TwoAmountsConfigToken)effectToken).Amount2;
			Amount3 = ((ThreeAmountsConfigToken)effectToken).Amount3;
			for (int i = startIndex; i < startIndex + length; ++i)
			{
				Render(dstArgs.Surface, srcArgs.Surface,  rois[i]);
			}
		}
		public override EffectConfigDialog CreateConfigDialog()
		{
			ThreeAmountsConfigDialog configDialog = new ThreeAmountsConfigDialog();
			//window title
			configDialog.Text = "Tube Oblique";
			configDialog.Amount1Label         = "Horizontal cylinder factor";					configDialog.Amount1Minimum       = -500;     configDialog.Amount1Maximum       = 500;  configDialog.Amount1Default       = 0;
			configDialog.Amount2Label         = "Vertical cylinder factor";							configDialog.Amount2Minimum       = -500;     configDialog.Amount2Maximum       = 500;  configDialog.Amount2Default       = 0;
			configDialog.Amount3Label        = "Centered 0=No,1=Yes";							configDialog.Amount3Minimum      = 0;    configDialog.Amount3Maximum      = 1;    configDialog.Amount3Default      = 1;
			return configDialog;
		}
		private void Render(Surface dst, Surface src, Rectangle rect)
		{
			Rectangle selection = base.EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
			long width = selection.Right - selection.Left;
			long height = selection.Bottom - selection.Top;
			long centerX = (long)((float)width / 2f + (float)selection.Left);
			long centerY = (long)((float)height / 2f + (float)selection.Top);
			ColorBgra pixelColor;
			// Slider values act as percentages of the selection's half-size, e.g. Amount1 = 50 with
			// centerY 200 rows below selection.Top gives amplitudeX = -100.
			float amplitudeX = -(float)(Amount1 * (centerY - selection.Top)) / 100f;
			float amplitudeY = (float)(Amount2 * (centerX - selection.Left)) / 100f;
			float num3 = 2f;
			for (int y = rect.Top; y < rect.Bottom; ++y)
			{
				for (int x = rect.Left; x < rect.Right; ++x)
				{
					// The Asin argument runs from -1 at the top row of the selection to 1 at the
					// bottom.
					float rowAngle = (float)Math.Asin((double)(num3 * (float)(y - centerY) / (float)height));
					// When Amount3 is 1, amplitudeX is subtracted, so the shift is zero on the middle
					// row, where cos(asin(0)) = 1, and grows toward the top and bottom edges.
					float shiftX = (float)(Math.Cos((double)rowAngle) * (double)amplitudeX + (double)(-(float)(Amount3 * amplitudeX)));
					// Measured from the selection's left edge, IEEERemainder keeps the column within
					// half a width of it, e.g. remainder(130, 100) = 30 and remainder(170, 100) = -30.
					// The checks below shift it by one width at most.
					float srcX = (float)Math.IEEERemainder((double)(shiftX + (float)(x - selection.Left)), (double)width) + selection.Left;
					if ((double)srcX < (double)selection.Left)
						srcX += (float)width;
					if ((double)srcX >= (double)selection.Right)
						srcX -= (float)width;
					float columnAngle = (float)Math.Acos((double)(num3 * (float)(x - centerX) / (float)width));
					// Same centring as above: with Amount3 = 1, amplitudeY is subtracted so the middle
					// column is not shifted.
					float shiftY = (float)(Math.Sin((double)columnAngle) * (double)amplitudeY - (double)(Amount3 * amplitudeY));
					float srcY = (float)Math.IEEERemainder((double)(shiftY + (float)(y - selection.Top)), (double)height) + selection.Top;
					if ((double)srcY < (double)selection.Top)
						srcY += (float)height;
					if ((double)srcY >= (double)selection.Bottom)
						srcY -= (float)height;
					// Bilinear sampling blends neighbouring pixels at fractional coordinates.
					pixelColor = src.GetBilinearSample(srcX, srcY);
					dst[x, y] = pixelColor;
				}
			}
		}
	}
}
