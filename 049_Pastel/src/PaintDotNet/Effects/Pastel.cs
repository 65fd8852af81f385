/*
 * Gives each selected pixel a pastel look by quantizing its hue and squeezing saturation and
 * brightness into light ranges. The public Render walks rois[startIndex .. startIndex+length) and
 * hands each rectangle to the private Render. The private Render converts each pixel to HSV,
 * adjusts it and converts it back. Gray pixels come out of the RGB-to-HSV step with hue -999 and
 * saturation 0. Because saturation is 0, the HSV-to-RGB step takes its gray path.
 */
using System;
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;

namespace PaintDotNet.Effects
{	public class UserScript : Effect
{
  public override void Render(EffectConfigToken parameters, 
		RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, 
		int startIndex, int length)
  {	for (int i = startIndex; i < startIndex + length; i++)
    	Render(dstArgs.Surface, srcArgs.Surface, rois[i]);
  }
  #region UserBegin
  public UserScript() : base("Pastel", null) {}

  private void Render(Surface dst, Surface src, Rectangle rect)
  {
	// 72 hue steps give divide = 360/72 = 5 degrees.
	double myColors = 72;

	PdnRegion mySelection = EnvironmentParameters.GetSelection(src.Bounds);
	Rectangle selection = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();

	// My variables.
	ColorBgra srcPixel;
	double divide = 360 / myColors; double H=0; double S=0; double V=0;

	for (int y = rect.Top; y < rect.Bottom; y++)
	{
		for (int x = rect.Left; x < rect.Right; x++)
		{
			// Pixels outside the selection are skipped, so dst keeps whatever it already held
			// there.
			if (mySelection.IsVisible((float)x, (float)y))
			{
				srcPixel = src[x, y];
				ObnozoRGBtoHSV(srcPixel.R, srcPixel.G, srcPixel.B,
							ref H, ref S, ref V);

				// Snaps hue to the nearest multiple of 5, e.g. 37 becomes round(7.4)*5 = 35, while
				// 358 becomes 360.
				H = Math.Round (H / divide) * divide;

				// Saturation above 0.15 maps linearly onto (0.15, 0.5], e.g. 1.0 becomes 0.5.
				if (S > 0.15)
					S = 0.35 * (S - 0.15) / (0.85) + 0.15;
				// Value above 0.05 maps onto (0.85, 1.0], so colors stay light. Near-black pixels
				// become light gray in [0.75, 0.8].
				if (V > 0.05)
					V = 0.15 * (V - 0.05) / (0.95) + 0.85;
				else {
					S = 0; V = V + 0.75;
				}

				// Writes into srcPixel's channels, so the source alpha is kept.
				ObnozoHSVtoRGB(H, S, V, ref srcPixel.R, ref srcPixel.G, ref srcPixel.B);

				dst[x, y] = srcPixel;
			}
		}
	}
  }
	// H in Degrees, S and V in [0.0, 1.0].
	public void ObnozoHSVtoRGB (double H, double S, double V, ref byte bR, ref byte bG, ref byte bB)
	{	if ((S==0) || (H == -999))
		{	byte Gray = (byte)((V)*255);
			bR = Gray; bG = Gray; bB = Gray;
			return;
		}

		// Constrain H, just in case.
		if (H>=360) H = AngleConstrain(H);

		// Get other variables.
		double outR = V; double outG = V; double outB = V;

		// Convert.
		double I = Math.Floor(H/60);
		double F = (H/60)-I;
		double P = V*(1-S);
		double Q = V*(1-(F*S));
		double T = V*(1-((1-F)*S));

		if (I==0) 		{	outR = V; outG = T; outB = P; 	}
    	else if (I==1) 	{	outR = Q; outG = V; outB = P; 	}
    	else if (I==2)	{	outR = P; outG = V; outB = T; 	}
    	else if (I==3)	{	outR = P; outG = Q; outB = V; 	}
    	else if (I==4)	{	outR = T; outG = P; outB = V; 	}
    	else if (I==5) 	{	outR = V; outG = P; outB = Q; 	}
		// Casting truncates toward zero, so 1.0 gives 255 and 0.999 gives 254.
		int	outRi = (int) (outR*255);
		int	outGi = (int) (outG*255);
		int	outBi = (int) (outB*255);

		bR = (byte)outRi;
		bG = (byte)outGi;
		bB = (byte)outBi;
	}

	// H in Degrees, S and V in [0.0, 1.0].
	public void ObnozoRGBtoHSV(int R, int G, int B, ref double outH, ref double outS, ref double outV)
  	{	// Get RGB in [0.0, 1.0].
		double r = (double)R/255; double g = (double)G/255; double b = (double)B/255;
		double max = ObnozoMax3(r, g, b);
		double min = ObnozoMin3(r, g, b);
		double chroma = max - min;
		outV = max;

		// If Gray, I don't need to do more.
		if (max==0)
			{	outH = -999; outS = 0; return;	}


		// Compute Saturation.
		outS = chroma/max;

		// If Gray, I don't need to do more.
		if (max==min)
			{	outH = -999; return;	}


		// Compute Hue [0, 360) degrees.
		if (r == max)
			outH = ((g-b)/chroma)*60;
		else if (g == max)
			outH = (2+((b-r)/chroma))*60;
		else
			outH = (4+((r-g)/chroma))*60;

		// Force H to range [0, 360).
		if (outH<0)
			outH = outH + 360;
  	}

	/// <summary>
	/// Ties resolve to a later argument, which has the same value.
	/// </summary>
	public double ObnozoMax3 (double x, double y, double z)
  	{
		if (x <= y)
			if (y <= z)
				return z;
			else
				return y;
		else if (x <= z)
			return z;
		else
			return x;
  	}

	public double ObnozoMin3 (double x, double y, double z)
  	{
		if (x >= y)
			if (y >= z)
				return z;
			else
				return y;
		else if (x >= z)
			return z;
		else
			return x;
  	}

  	// Uses a double-MyAngle, and trims it between [0, 360)
	public double AngleConstrain (double MyAngle)
  	{	if (MyAngle >= 360)
      		MyAngle = MyAngle - (Math.Floor(MyAngle/360) * 360);
    	if (MyAngle < 0)
      		MyAngle = MyAngle + 360;
    	return MyAngle;
  	}

  #endregion
}
}
