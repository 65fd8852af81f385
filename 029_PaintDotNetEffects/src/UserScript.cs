/*
 * Applies a majority filter: each pixel in the rendered rectangles samples a square window of
 * source pixels, clipped to the selection's bounding box, and each channel takes the window's
 * darkest or brightest value depending on whether most window pixels exceed the tolerance. The
 * public Render copies the three dialog amounts (mode, radius, tolerance) into the Amount1–Amount3
 * members before the per-rectangle pass reads them. CreateConfigDialog sets the ranges those
 * amounts can take.
 */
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
		// Only rectangles startIndex through startIndex+length-1 are rendered by this call.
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
		// Window edges are clamped to the selection's bounding box, so pixels near its edge sample
		// a smaller window.
		Rectangle bounds = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
		for (int y = rect.Top; y < rect.Bottom; y++) {
			for (int x = rect.Left; x < rect.Right; x++) {
				dst[x, y] = src[x, y];
			}
		}
		for (int y = rect.Top; y < rect.Bottom; y++) {
			int top = y - Amount2;
			if (top < bounds.Top) top = bounds.Top;
			int bottom = y + Amount2;
			if (bottom > bounds.Bottom) bottom = bounds.Bottom;
			for (int x = rect.Left; x < rect.Right; x++) {
				int left = x - Amount2;
				if (left < bounds.Left) left = bounds.Left;
				int right = x + Amount2;
				if (right > bounds.Right) right = bounds.Right;
				int aboveR = 0;
				int darkR = 255;
				int brightR = 0;
				int aboveG = 0;
				int darkG = 255;
				int brightG = 0;
				int aboveB = 0;
				int darkB = 255;
				int brightB =0;
				int samples = 0;
				// Upper limits are exclusive, so with Radius 2 the window covers rows y-2 to y+1
				// and columns x-2 to x+1, 16 pixels.
				for (int suby = top; suby < bottom; suby++) {
					for (int subx = left; subx < right; subx++) {
						ColorBgra color = src[subx, suby];
						// Each pixel above the tolerance adds 2 to its channel's count, and each
						// sample adds 1 to samples, so "count*2 > total" means a strict majority. For example, with 9 of
						// 16 pixels above, 18 > 16 picks the darkest value.
						if (color.R > Amount3) aboveR += 2;
						if (color.G > Amount3) aboveG += 2;
						if (color.B > Amount3) aboveB += 2;
						// In mode 1 the extremes stay at their initial 255 and 0, so each channel
						// becomes 255 when most pixels exceed the tolerance and 0 otherwise.
						if (Amount1 != 1) {
							if (color.R > brightR) {
								brightR = color.R;
							}
							if (color.R < darkR) {
								darkR = color.R;
							}
							if (color.G > brightG) {
								brightG = color.G;
							}
							if (color.G < darkG) {
								darkG = color.G;
							}
							if (color.B > brightB) {
								brightB = color.B;
							}
							if (color.B < darkB) {
								darkB = color.B;
							}
						}
						samples++;
					}
				}
				ColorBgra pixel = src[x, y];
				// Mode 2 averages the counts and extremes over the three channels with integer
				// division, for example counts 10, 6 and 2 give 6 for every channel, so the output
				// is gray.
				if (Amount1 == 2) {
					aboveR = (aboveR + aboveG + aboveB) / 3;
					aboveG = aboveR;
					aboveB = aboveR;
					brightR = (brightR + brightG + brightB) / 3;
					brightG = brightR;
					brightB = brightR;
					darkR = (darkR + darkG + darkB) / 3;
					darkG = darkR;
					darkB = darkR;
				}
				// A window of one pixel or none leaves the source pixel unchanged; alpha always
				// comes from the source pixel.
				if (samples > 1) {
					// A majority above the tolerance yields the darkest value, otherwise the
					// brightest.
					if (aboveR > samples) pixel.R = (byte) darkR;
					else pixel.R = (byte) brightR;
					if (aboveG > samples) pixel.G = (byte) darkG;
					else pixel.G = (byte) brightG;
					if (aboveB > samples) pixel.B = (byte) darkB;
					else pixel.B = (byte) brightB;
				}
				dst[x, y] = pixel;
			}
		}
	}

}
}
