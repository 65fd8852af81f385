/*
 * Swirls pixels around the selection's centre as a Paint.NET distortion effect. CreateConfigDialog
 * supplies a three-slider dialog, and Render reads the chosen values back from a
 * ThreeAmountsConfigToken. Render derives a centre, radius and twist angle from the selection,
 * then supersamples each pixel of the given rectangles. Each sample offset is rotated by an angle
 * that shrinks toward the circle's edge.
 */
using System;
using System.Drawing;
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
		private int amount;
		private int size;
		private int antialias;

		public override EffectConfigDialog CreateConfigDialog()
		{
			ThreeAmountsConfigDialog ecd = new ThreeAmountsConfigDialog();

			// Negative amounts turn the other way; the default of 45 is 0.45 of a turn, 162
			// degrees at the centre.
			ecd.Amount1Minimum = -100;
			ecd.Amount1Maximum = 100;
			ecd.Amount1Default = 45;
			ecd.Amount1Label = Strings.Twistz_Amount1_Name;
			
			ecd.Amount2Minimum = 1;
			// Size is a percentage of the half size, so 200 makes the circle reach twice the
			// smaller half-dimension.
			ecd.Amount2Maximum = 200;
			ecd.Amount2Default = 100;
			ecd.Amount2Label = Strings.Twistz_Amount2_Name;
			
			// Zero gives one sample per pixel; five gives a 6 x 6 grid of 36 samples.
			ecd.Amount3Minimum = 0;
			ecd.Amount3Maximum = 5;
			ecd.Amount3Default = 2;
			ecd.Amount3Label = Strings.Twistz_Amount3_Name;

			ecd.Text = Strings.Twistz_Name;
			
			return ecd;
		}

		/// <summary>
		/// Turns each pixel about the selection's centre: the angle is amount hundredths of a full turn at the
		/// centre and falls to nothing at the edge of a circle of size percent of the selection's half size.
		/// Each pixel averages (antialias + 1) x (antialias + 1) samples; a sample outside the circle takes the pixel as it is.
		/// </summary>
		public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
		{
			ThreeAmountsConfigToken token = (ThreeAmountsConfigToken)parameters;
			this.amount = token.Amount1;
			this.size = token.Amount2;
			this.antialias = token.Amount3;

			Surface dst = dstArgs.Surface;
			Surface src = srcArgs.Surface;
			Rectangle selection = EnvironmentParameters.GetSelection(srcArgs.Bounds).GetBoundsInt();
			// Subtracting one centres on pixel centres: a 100-wide selection at Left 0 gives cx =
			// 49.5.
			double cx = selection.Left + (selection.Width - 1) / 2.0;
			double cy = selection.Top + (selection.Height - 1) / 2.0;
			// A 200 x 100 selection at size 100 gives radius 50.
			double radius = Math.Min(selection.Width, selection.Height) / 2.0 * this.size / 100.0;
			double twist = this.amount / 100.0 * 2 * Math.PI;
			int steps = this.antialias + 1;
			int samples = steps * steps;

			for (int i = startIndex; i < startIndex + length; ++i)
			{
				Rectangle rect = rois[i];
				for (int y = rect.Top; y < rect.Bottom; ++y)
				{
					for (int x = rect.Left; x < rect.Right; ++x)
					{
						int b = 0, g = 0, r = 0, a = 0;
						for (int sy = 0; sy < steps; ++sy)
						{
							for (int sx = 0; sx < steps; ++sx)
							{
								// Sub-samples sit evenly inside the pixel; with steps 2 they fall
								// 0.25 either side of x.
								double dx = x + (sx + 0.5) / steps - 0.5 - cx;
								double dy = y + (sy + 0.5) / steps - 0.5 - cy;
								double distance = Math.Sqrt(dx * dx + dy * dy);
								double angle = 0;
								if (distance < radius)
								{
									// The squared falloff means that at half the radius the angle
									// is a quarter of the full twist.
									double falloff = 1 - distance / radius;
									angle = twist * falloff * falloff;
								}
								double cos = Math.Cos(angle);
								double sin = Math.Sin(angle);
								// Rotating (dx, dy) and adding the centre back gives the source
								// point; clamped sampling keeps rotated points past the image edge
								// usable.
								ColorBgra c = distance < radius ? src.GetBilinearSampleClamped((float)(cx + dx * cos - dy * sin), (float)(cy + dx * sin + dy * cos)) : src[x, y];
								b += c.B;
								g += c.G;
								r += c.R;
								a += c.A;
							}
						}
						// Integer division truncates the average; sums stay small, at most 36 x
						// 255 per channel.
						dst[x, y] = ColorBgra.FromBgra((byte)(b / samples), (byte)(g / samples), (byte)(r / samples), (byte)(a / samples));
					}
				}
			}
		}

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
			this.blurEffect = new BlurEffect();
			this.bcAdjustment = new BrightnessAndContrastAdjustment();
			this.screenBlendOp = new PaintDotNet.UserBlendOps.ScreenBlendOp();
		}
		
	}
}
