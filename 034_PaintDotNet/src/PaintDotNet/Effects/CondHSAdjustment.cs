// The Effect class (in Effect.cs) defines a set of commonly used values and methods. Since all
// our effects will be implemented by inheriting from Effect, we want easy access to all the stuff
// in that file.
using System;
using PaintDotNet;
using PaintDotNet.Effects;
using System.Windows.Forms;
using System.Drawing;

// The namespace our effect will be part of. 
namespace PaintDotNet.Effects
{
    /// <summary>
    /// Performs a conditional hue/saturation adjustment.
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal class CondHSAdjustment
        : Effect
    {
        /// <summary>
        /// Marks a hue with no meaning, for black or gray pixels. ObnozoRGBtoHSV sets it, and
        /// Render and ObnozoHSVtoRGB check it before using the hue.
        /// </summary>
        private const double HSV_UNDEFINED = -999;

        /// <summary>
        /// Initializes a new instance of the CondHSAdjustment class. All Effects must have a
        /// public constructor like this one, and pass the 3 arguments shown to the base class
        /// constructor.
        /// </summary>
        public CondHSAdjustment()
            : base("Conditional Hue/Saturation", global::MelreRa.Properties.Resources.wheel, EffectFlags.Configurable)
        {
        }

        /// <summary>
        /// The dialog is seeded with the current primary and secondary colors.
        /// </summary>
        public override EffectConfigDialog CreateConfigDialog()
        {
            return new ObnozoHSFilterConfigDialog(
                EnvironmentParameters.PrimaryColor,
                EnvironmentParameters.SecondaryColor);
        }

		/// <summary>
		/// Walks every rectangle in rois and processes each pixel in four stages. It converts the
		/// source pixel to HSV and tests its hue and saturation against the token's ranges. It then
		/// applies the hue action, then the saturation change, then the lightness action, each
		/// stage building on the pixel the previous one wrote.
		/// </summary>
		public unsafe override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
			CondHSConfigToken token = (CondHSConfigToken)parameters;

			Surface dst = dstArgs.Surface;
			Surface src = srcArgs.Surface;

			// These are the last column and row indices, so x / w and y / h run from 0 to 1 across
			// the image for the gradient hue actions 3 and 4.
			double w = src.Width - 1;			// width and height are used for
			double h = src.Height - 1;			// the override adjustment

			// With no action configured, the source is copied unchanged.
			if (!token.HaveAction())
			{
                foreach (Rectangle roi in rois)
				{
                    for (int y = roi.Top; y < roi.Bottom; y++)
					{
                        ColorBgra* dstPixel = dst.GetPointAddress(roi.Left, y);

                        for (int x = roi.Left; x < roi.Right; x++)
						{
							*dstPixel = src.GetPoint(x, y);
							++dstPixel;
						}
					}
				}
			}
			else
			{
                foreach (Rectangle roi in rois)
				{
					for (int y = roi.Top; y < roi.Bottom; y++)
					{
						ColorBgra* dstPixel = dst.GetPointAddress(roi.Left, y);

						for (int x = roi.Left; x < roi.Right; x++)
						{
							ColorBgra pxl = src.GetPoint(x, y);

							double hue = 0;
							double sat = 0;
							double lightness = 0;
							byte alpha = pxl.A;
							ObnozoRGBtoHSV(pxl.R, pxl.G, pxl.B, ref hue, ref sat, ref lightness);

							// Hue is in degrees and saturation runs 0 to 1. Pixels outside either
							// range are copied unchanged in the else branch below.
							if (IsInWrapRange(hue, token.LHueRange, token.UHueRange, 0, 360) && sat >= token.LSatRange && sat <= token.USatRange)
							{
								// Action 1 shifts the hue by HueParam. Gray and black pixels keep
								// their source color, since their hue is undefined.
								if (token.HueAction == 1)
								{
									if (hue == HSV_UNDEFINED || sat == 0)
										*dstPixel = pxl;
									else
									{
										// For example, hue 350 plus 30 gives 380, and
										// AngleConstrain brings it back to 20.
										hue += token.HueParam;
										hue = AngleConstrain(hue);
										if (hue >= 360)
											hue = AngleConstrain(hue);
										*dstPixel = ObnozoHSVtoRGB(hue, sat, lightness, alpha);
									}
								}

								else if (token.HueAction == 2)
								{
									if (hue == HSV_UNDEFINED || sat == 0)
										*dstPixel = pxl;
									else
									{
										// Action 2 replaces the hue with HueParam outright.
										hue = token.HueParam;
										hue = AngleConstrain(hue);
										if (hue >= 360)
											hue = AngleConstrain(hue);
										*dstPixel = ObnozoHSVtoRGB(hue, sat, lightness, alpha);
									}
								}

								else if (token.HueAction == 3)
								{
									if (hue == HSV_UNDEFINED || sat == 0)
										*dstPixel = pxl;
									else
									{
										// Action 3 adds a vertical gradient on top of HueParam,
										// running from -180 at the top row to +180 at the bottom
										// row; the middle row (y / h = 0.5) adds 0.
										hue += token.HueParam + (((y / h) * 360.0) - 180.0);
										hue = AngleConstrain(hue);
										*dstPixel = ObnozoHSVtoRGB(hue, sat, lightness, alpha);
									}
								}
								else if (token.HueAction == 4)
								{
									if (hue == HSV_UNDEFINED || sat == 0)
										*dstPixel = pxl;
									else
									{
										// Action 4 applies the same gradient horizontally, from
										// -180 at the left column to +180 at the right column.
										hue += token.HueParam + (((x / w) * 360) - 180.0);
										hue = AngleConstrain(hue);
										*dstPixel = ObnozoHSVtoRGB(hue, sat, lightness, alpha);
									}
								}
								// A SatParam of 100 means unchanged. Above 100 the excess is
								// tripled, so 120 becomes 160 before it is passed to
								// HueSaturationLightness.
								if (token.SatParam != 100)
								{
									int SatLoc = token.SatParam;
   									if (token.SatParam > 100)
										SatLoc = (token.SatParam - 100) * 3 + 100;
									UnaryPixelOps.HueSaturationLightness act = new UnaryPixelOps.HueSaturationLightness(0, SatLoc, 0);

									// With hue action 0 nothing has been written to this pixel
									// yet, so the change starts from the source pixel.
									if (token.HueAction == 0)
										*dstPixel = act.Apply(pxl);
									else
										*dstPixel = act.Apply(*dstPixel);
									// Set lightness below rebuilds the pixel from these, so they take
									// the adjusted saturation.
									ObnozoRGBtoHSV((*dstPixel).R, (*dstPixel).G, (*dstPixel).B, ref hue, ref sat, ref lightness);
								}
								// Action 1 adds LParam * 255 to each channel and clamps the result
								// to 0–255; LParam 0.2 adds 51. When neither hue nor saturation
								// changed, the pixel is first reset to the source.
								if (token.LAction == 1)
								{
									if (token.HueAction == 0 && token.SatParam == 100)
										*dstPixel = pxl;

									int R = (*dstPixel).R;
									int G = (*dstPixel).G;
									int B = (*dstPixel).B;
									byte A = (*dstPixel).A;

									int Dy = (int)(token.LParam * 255);

									R += Dy;
									G += Dy;
									B += Dy;

									if (R < 0) R = 0;
									if (R > 255) R = 255;
									if (G < 0) G = 0;
									if (G > 255) G = 255;
									if (B < 0) B = 0;
									if (B > 255) B = 255;

									*dstPixel = ColorBgra.FromBgra(
										(byte)B,
										(byte)G,
										(byte)R,
										A
									);

								}

								else if (token.LAction == 2)
								{
									// Action 2 sets V to LParam and rebuilds the color from the
									// current hue and saturation.
									lightness = token.LParam;

									*dstPixel = ObnozoHSVtoRGB(hue, sat, lightness, alpha);
								}
							}
							else
								*dstPixel = pxl;
							dstPixel++;
						}
					}
				}
			}
		}
		/// <summary>
		/// Wraps angles at or above 360 into [0, 360) by removing whole turns, so 725 gives 5. A
		/// negative angle gets a single 360 added, so -30 gives 330 but -400 gives -40.
		/// </summary>
		public static double AngleConstrain(double MyAngle)
        {
            if (MyAngle >= 360.0f) MyAngle -= (Math.Floor(MyAngle / 360.0f) * 360.0f);
            if (MyAngle < 0) MyAngle += 360.0f;
            return MyAngle;
		}
		/// <summary>
		/// True when R, G and B are all equal.
		/// </summary>
		public bool IsGrayscale(ColorBgra clr)
        {
            if (clr.R == clr.G && clr.R == clr.B)
                return true;

            return false;
        }
		/// <summary>
		/// When minimum &lt; maximum this is a plain inclusive interval. Otherwise the range wraps
		/// through RangeMax to RangeMin: with minimum 330 and maximum 30, hues 350 and 10 pass but
		/// 180 fails. Equal bounds fall into the wrap branch and accept the whole range.
		/// </summary>
		public bool IsInWrapRange(double val, double minimum, double maximum, double RangeMin, double RangeMax)
        {
			if (minimum < maximum)
			{
				if (val >= minimum && val <= maximum) return true;
				else return false;
			}

			if (val >= minimum && val <= RangeMax || val >= RangeMin && val <= maximum) return true;
            return false;
        }

		/// <summary>
		/// Converts an HSV value to RGB.
		/// </summary>
		public static ColorBgra ObnozoHSVtoRGB(double H, double S, double V, byte A)
        {
            double MyR, MyG, MyB;
            int MyDarkR, MyDarkG, MyDarkB;
            int HSTep;
            double Red, Green, Blue;

            // Zero saturation or an undefined hue gives a gray whose level is V * 255, with V
            // expected in 0 to 1.
            if (S == 0 || H == HSV_UNDEFINED)
            {
				MyDarkR = (int)(V * 255);
				return ColorBgra.FromBgra((byte)MyDarkR, (byte)MyDarkR, (byte)MyDarkR, A);
            }
            
			if (H >= 360) H = AngleConstrain(H);

			// Every channel starts at V, so a sector outside 0–5 leaves the color as a gray of
			// level V.
			Red = MyB = V;
			Blue = MyR = V;
            Green = MyG = V;

            // HSTep picks one of six 60° sectors and PartialHue is the position within it. For H =
            // 90: HSTep is 1 and PartialHue is 0.5, so Red = V(1 − 0.5S), Green = V and Blue = V(1
            // − S).
            HSTep = (int)Math.Floor((H / 60.0));
            double PartialHue = (H / 60.0) - HSTep;
            double Lowest = V * (1.0f - S);
            double Falling = V * (1.0f - (PartialHue * S));
            double Rising = V * (1.0f - ((1.0f - PartialHue) * S));

            switch(HSTep)
            {
                case 0:
                    Red = V;
                    Green = Rising;
                    Blue = Lowest;
                    break;
                case 1:
                    Red = Falling;
                    Green = V;
                    Blue = Lowest;
                    break;
                case 2:
                    Red = Lowest;
                    Green = V;
                    Blue = Rising;
                    break;
                case 3:
                    Red = Lowest;
                    Green = Falling;
                    Blue = V;
                    break;
                case 4:
                    Red = Rising;
                    Green = Lowest;
                    Blue = V;
                    break;
                case 5:
                    Red = V;
                    Green = Lowest;
                    Blue = Falling;
                    break;
            }



            // FromBgra takes blue first.
            MyDarkB = (int)(Blue * 255f);
            // The casts truncate rather than round; V = 1 gives 255.
            MyDarkG = (int)(Green * 255f);
            MyDarkR = (int)(Red * 255f);

            return ColorBgra.FromBgra((byte)MyDarkB, (byte)MyDarkG, (byte)MyDarkR, A);

        }
		/// <summary>
		/// Converts an RGB value to HSV.
		/// </summary>
		public static void ObnozoRGBtoHSV(int R, int G, int B, ref double outH, ref double outS, ref double outV)
		{
			double Rf, Gf, Bf, H, S, V;

			// Channels are scaled to 0–1. V is the largest channel, S is (max − min) / max, and H
			// depends on which channel is largest. For R=255, G=128, B=0, H ≈ 30.1, S = 1 and V =
			// 1.
			Rf = R / 255.0;
			Gf = G / 255.0;
			Bf = B / 255.0;

			double max = ObnozoMax3(Rf, Gf, Bf);
			double min = ObnozoMin3(Rf, Gf, Bf);

			double change = max - min;

			V = max;

			if (max == 0)   // black
			{
				H = HSV_UNDEFINED;
				S = 0;
			}
			else
			{
				S = change / max;


				// For a gray pixel the hue is left undefined; S is already 0 here.
				if (max == min)    // gray
					H = HSV_UNDEFINED;
				else
				{
					if (Rf == max) H = (Gf - Bf) / change * 60.0;
					else if (Gf == max) H = (2 + (Bf - Rf) / change) * 60.0;
					else H = (4 + (Rf - Gf) / change) * 60.0;

					// When red is largest and blue exceeds green, H comes out negative: R=255,
					// G=0, B=128 gives about -30, which becomes 330.
					if (H < 0) H = H + 360;
				}
			}

			outH = H;
			outS = S;
			outV = V;

		}

		/// <summary>
		/// On ties the later argument is returned, which has the same value.
		/// </summary>
		public static double ObnozoMax3(double x, double y, double z)
		{
			if (x > y)		// compare RGB values
			{
				if (x > z) return x;
				else return z;
			}
			else if (y > z) return y;
			else return z;
		}

		public static double ObnozoMin3(double x, double y, double z)
		{
			if (x < y)		// compare RGB values
			{
				if (x < z) return x;
				else return z;
			}
			else if (y < z) return y;
			else return z;
		}

		
	}

}
