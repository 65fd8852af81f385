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
			ThreeAmountsConfigToken effectToken = (ThreeAmountsConfigToken)parameters;
			Amount1 = effectToken.Amount1;
			Amount2 = effectToken.Amount2;
			Amount3 = effectToken.Amount3;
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
			long centerX = (long)(width / 2f + selection.Left);
			long centerY = (long)(height / 2f + selection.Top);
			// Slider values act as percentages of the selection's half-size, e.g. Amount1 = 50 with
			// centerY 200 rows below selection.Top gives amplitudeX = -100.
			float amplitudeX = -(Amount1 * (centerY - selection.Top)) / 100f;
			float amplitudeY = Amount2 * (centerX - selection.Left) / 100f;
			for (int y = rect.Top; y < rect.Bottom; ++y)
			{
				for (int x = rect.Left; x < rect.Right; ++x)
				{
					// The Asin argument runs from -1 at the top row of the selection to 1 at the
					// bottom.
					float rowAngle = (float)Math.Asin(2f * (y - centerY) / height);
					// When Amount3 is 1, amplitudeX is subtracted, so the shift is zero on the middle
					// row, where cos(asin(0)) = 1, and grows toward the top and bottom edges.
					float shiftX = (float)(Math.Cos(rowAngle) * amplitudeX - Amount3 * amplitudeX);
					// Measured from the selection's left edge, IEEERemainder keeps the column within
					// half a width of it, e.g. remainder(130, 100) = 30 and remainder(170, 100) = -30.
					// The checks below shift it by one width at most.
					float srcX = (float)Math.IEEERemainder(shiftX + (x - selection.Left), width) + selection.Left;
					if (srcX < selection.Left)
						srcX += width;
					if (srcX >= selection.Right)
						srcX -= width;
					float columnAngle = (float)Math.Acos(2f * (x - centerX) / width);
					// Same centring as above: with Amount3 = 1, amplitudeY is subtracted so the middle
					// column is not shifted.
					float shiftY = (float)(Math.Sin(columnAngle) * amplitudeY - Amount3 * amplitudeY);
					float srcY = (float)Math.IEEERemainder(shiftY + (y - selection.Top), height) + selection.Top;
					if (srcY < selection.Top)
						srcY += height;
					if (srcY >= selection.Bottom)
						srcY -= height;
					// Bilinear sampling blends neighbouring pixels at fractional coordinates.
					dst[x, y] = src.GetBilinearSample(srcX, srcY);
				}
			}
		}
	}
}
