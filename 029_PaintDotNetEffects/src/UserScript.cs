namespace PaintDotNet.Effects
{
using System.Drawing;

public partial class UserScript : Effect
{
	public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length) {
		ThreeAmountsConfigToken effectParameters = (ThreeAmountsConfigToken) parameters;
		Amount1 = effectParameters.Amount1;
		Amount2 = effectParameters.Amount2;
		Amount3 = effectParameters.Amount3;
		for (int i = startIndex; i < startIndex + length; i++) {
			Render(dstArgs.Surface, srcArgs.Surface, rois[i]);
		}
	}

	public override EffectConfigDialog CreateConfigDialog() {
		ThreeAmountsConfigDialog dialog = new ThreeAmountsConfigDialog();
		dialog.Text = "Majority";
		dialog.Amount1Label = "Mode:0=Color,1=Primary,2=B&W";
		dialog.Amount1Minimum = 0;
		dialog.Amount1Maximum = 2;
		dialog.Amount1Default = 0;
		dialog.Amount2Label = "Radius";
		dialog.Amount2Minimum = 1;
		dialog.Amount2Maximum = 20;
		dialog.Amount2Default = 2;
		dialog.Amount3Label = "Tolerance";
		dialog.Amount3Minimum = 0;
		dialog.Amount3Maximum = 255;
		dialog.Amount3Default = 127;
		return dialog;
	}

	void Render(Surface dst, Surface src, Rectangle rect) {
		EnvironmentParameters.GetSelection(src.Bounds);
		Rectangle bounds = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
		for (int y = rect.Top; y < rect.Bottom; y++) {
			for (int x = rect.Left; x < rect.Right; x++) {
				dst[x, y] = src[x, y];
			}
		}
		for (int y = rect.Top; y < rect.Bottom; y++) {
			// The window is clamped to the selection bounds. Because bottom and right are
			// exclusive, it covers y-Amount2 through y+Amount2-1. With radius 2, that is a 4x4
			// window.
			int top = y - Amount2;
			if (top < bounds.Top) top = bounds.Top;
			int bottom = y + Amount2;
			if (bottom > bounds.Bottom) bottom = bounds.Bottom;
			for (int x = rect.Left; x < rect.Right; x++) {
				int left = x - Amount2;
				if (left < bounds.Left) left = bounds.Left;
				int right = x + Amount2;
				if (right > bounds.Right) right = bounds.Right;
				int brightR0 = 0;
				int darkR0 = 255;
				int brightR = 0;
				int brightG0 = 0;
				int darkG0 = 255;
				int brightG = 0;
				int brightB0 = 0;
				int darkB0 = 255;
				int brightB =0;
				int darkB = 0;
				for (int suby = top; suby < bottom; suby++) {
					for (int subx = left; subx < right; subx++) {
						ColorBgra color = src[subx, suby];
						// Each pixel above the tolerance adds 2, and the sample count darkB adds
						// 1, so "count*2 > total" means a strict majority. For example, with 9 of
						// 16 pixels above, 18 > 16 picks the darkest value.
						if (color.R > Amount3) brightR0 += 2;
						if (color.G > Amount3) brightG0 += 2;
						if (color.B > Amount3) brightB0 += 2;
						// In primary mode the extremes stay at their initial values (dark 255,
						// bright 0). Each channel therefore becomes exactly 255 or 0.
						if (Amount1 != 1) {
							if (color.R > brightR) {
								brightR = color.R;
							}
							if (color.R < darkR0) {
								darkR0 = color.R;
							}
							if (color.G > brightG) {
								brightG = color.G;
							}
							if (color.G < darkG0) {
								darkG0 = color.G;
							}
							if (color.B > brightB) {
								brightB = color.B;
							}
							if (color.B < darkB0) {
								darkB0 = color.B;
							}
						}
						darkB++;
					}
				}
				ColorBgra color2 = src[x, y];
				if (Amount1 == 2) {
					// In B&W mode the counts and extremes are averaged across channels. All three
					// channels then share one decision and one value, giving grey output.
					brightR0 = (brightR0 + brightG0 + brightB0) / 3;
					brightG0 = brightR0;
					brightB0 = brightR0;
					brightR = (brightR + brightG + brightB) / 3;
					brightG = brightR;
					brightB = brightR;
					darkR0 = (darkR0 + darkG0 + darkB0) / 3;
					darkG0 = darkR0;
					darkB0 = darkR0;
				}
				// At least two sampled pixels are required; with fewer, the pixel keeps its source
				// colour.
				if (darkB > 1) {
					if (brightR0 > darkB) color2.R = (byte) darkR0;
					else color2.R = (byte) brightR;
					if (brightG0 > darkB) color2.G = (byte) darkG0;
					else color2.G = (byte) brightG;
					if (brightB0 > darkB) color2.B = (byte) darkB0;
					else color2.B = (byte) brightB;
				}
				dst[x, y] = color2;
			}
		}
	}

}
}
