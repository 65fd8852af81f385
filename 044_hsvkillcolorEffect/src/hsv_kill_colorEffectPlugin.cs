/*
 * Removes a chosen colour from an image in Paint.NET by working in CIE Lab. Each visible pixel
 * whose Lab distance to the target colour is within tolerance is blended toward a weighted average
 * of colours sampled on rings around it. OnSetRenderInfo reads the twelve properties and derives
 * the scalar parameters and sine/cosine tables that Render uses; on its first call it also builds
 * padded Lab and alpha caches of the whole source. OnRender passes each rectangle to Render, which
 * reads neighbours through getLabAlphasample. Samples that differ more from the target carry more
 * weight, so the target colour is drawn out of the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System.Reflection;

namespace hsv_kill_colorEffect
{
	/// <summary>
	/// The fields below are state shared between OnSetRenderInfo, which writes them, and Render and
	/// its helpers, which only read them.
	/// </summary>
	[PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "hsv_kill_color")]
	public class hsv_kill_colorEffectPlugin : PropertyBasedEffect
	{
		/// <summary>
		/// Cleared on the first OnSetRenderInfo call and never set again, so the source caches are
		/// built once for each effect instance.
		/// </summary>
		bool first_run = true;
		/// <summary>
		/// Per-pixel Lab channels and alpha of the source, stored row-major with a stride of
		/// Width+1 and Height+1 rows. The extra column and row repeat the last real ones.
		/// </summary>
		float[] cache_l;
		float[] cache_a;
		float[] cache_b;
		byte[] cache_alpha;
		/// <summary>
		/// True when the cache arrays were allocated; false sends lookups back to converting
		/// surface pixels directly.
		/// </summary>
		bool cached;
		bool done;
		double Cutoff;
		double ToneAmount;
		double fade;
		double exponent;
		double weight;
		double weight_sel;
		double iweightnorm;
		double reduction;
		int rng;
		int prec;
		/// <summary>
		/// True when the sine/cosine tables were built; Render otherwise computes every ring angle
		/// itself.
		/// </summary>
		bool coscached;
		double[] cache_sin;
		double[] cache_cos;

		public static string StaticName
		{
			get
			{
				return "Kill Color";
			}
		}

		public static Image StaticIcon
		{
			get
			{
				try
				{
					Assembly myAssembly = Assembly.GetExecutingAssembly();
					return new Bitmap(myAssembly.GetManifestResourceStream("Kill_Color.Logo.png"));
				}
				catch { return null; }
			}
		}

		public enum PropertyNames
		{
			Amount1,
			Amount2,
			Amount3,
			Amount4,
			Amount5,
			Amount6,
			Amount7,
			Amount8,
			Amount9,
			Amount10,
			Amount11,
			Amount12
		}

		/// <summary>
		/// Defaults that OnSetRenderInfo replaces from the token before any rendering reads them.
		/// </summary>
		ColorBgra Amount1 = ColorBgra.FromBgr(255, 255, 255);
		bool Amount2 = false;
		double Amount3 = 40;
		double Amount4 = 100;
		int Amount5 = 40;
		int Amount6 = 5;
		double Amount7 = 20;
		double Amount8 = 10;
		double Amount9 = 50;
		double Amount10 = 50;
		double Amount11 = 10;
		bool Amount12 = true;

		public hsv_kill_colorEffectPlugin()
			: base(StaticName, StaticIcon, "Color", EffectFlags.Configurable)
		{ }

		protected override PropertyCollection OnCreatePropertyCollection()
		{
			List<Property> props = new List<Property>();
			// The default for the colour property is the current primary colour with alpha forced
			// to 255, stored as an opaque 0..0xffffff integer.
			props.Add(new Int32Property(PropertyNames.Amount1, ColorBgra.ToOpaqueInt32(ColorBgra.FromBgra(base.EnvironmentParameters.PrimaryColor.B, base.EnvironmentParameters.PrimaryColor.G, base.EnvironmentParameters.PrimaryColor.R, 255)), 0x000000, 0xffffff));
			props.Add(new BooleanProperty(PropertyNames.Amount2, false));
			props.Add(new DoubleProperty(PropertyNames.Amount3, 40, 0, 100));
			props.Add(new DoubleProperty(PropertyNames.Amount4, 30, 0, 150));
			props.Add(new Int32Property(PropertyNames.Amount5, 40, 1, 500));
			props.Add(new Int32Property(PropertyNames.Amount6, 20, 1, 100));
			props.Add(new DoubleProperty(PropertyNames.Amount7, 45, 0, 100));
			props.Add(new DoubleProperty(PropertyNames.Amount8, 60, 1, 100));
			props.Add(new DoubleProperty(PropertyNames.Amount9, 50, 0, 100));
			props.Add(new DoubleProperty(PropertyNames.Amount10, 50, 0, 100));
			props.Add(new DoubleProperty(PropertyNames.Amount11, 4, 0, 20));
			props.Add(new BooleanProperty(PropertyNames.Amount12, true));
			return new PropertyCollection(props);
		}

		protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
		{
			ControlInfo configUI = CreateDefaultConfigUI(props);
			configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Color to eliminate");
			configUI.SetPropertyControlType(PropertyNames.Amount1, PropertyControlType.ColorWheel);
			configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, string.Empty);
			configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.Description, "Use primary color instead");
			configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.DisplayName, "Tolerance");
			configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.UpDownIncrement, 0.25);
			configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.SliderLargeChange, 0.05);
			configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.SliderSmallChange, 0.01);
			configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.DisplayName, "Tone Amount");
			configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.UpDownIncrement, 0.25);
			configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.SliderLargeChange, 0.05);
			configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.SliderSmallChange, 0.01);
			configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.DisplayName, "Radius");
			configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.DisplayName, "Precision");
			configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.DisplayName, "Relevance of Proximity");
			configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.UpDownIncrement, 0.25);
			configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.SliderLargeChange, 0.05);
			configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.SliderSmallChange, 0.01);
			configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.DisplayName, "Relevance of Colordifference");
			configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.UpDownIncrement, 0.25);
			configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.SliderLargeChange, 0.05);
			configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.SliderSmallChange, 0.01);
			configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.DisplayName, "Weight (Replacement): Color <-> Intensity");
			configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.UpDownIncrement, 0.25);
			configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.SliderLargeChange, 0.05);
			configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.SliderSmallChange, 0.01);
			configUI.SetPropertyControlValue(PropertyNames.Amount10, ControlInfoPropertyNames.DisplayName, "Weight (Selection): Color <-> Intensity");
			configUI.SetPropertyControlValue(PropertyNames.Amount10, ControlInfoPropertyNames.UpDownIncrement, 0.25);
			configUI.SetPropertyControlValue(PropertyNames.Amount10, ControlInfoPropertyNames.SliderLargeChange, 0.05);
			configUI.SetPropertyControlValue(PropertyNames.Amount10, ControlInfoPropertyNames.SliderSmallChange, 0.01);
			configUI.SetPropertyControlValue(PropertyNames.Amount11, ControlInfoPropertyNames.DisplayName, "Assume Transparency");
			configUI.SetPropertyControlValue(PropertyNames.Amount11, ControlInfoPropertyNames.UpDownIncrement, 0.25);
			configUI.SetPropertyControlValue(PropertyNames.Amount11, ControlInfoPropertyNames.SliderLargeChange, 0.05);
			configUI.SetPropertyControlValue(PropertyNames.Amount11, ControlInfoPropertyNames.SliderSmallChange, 0.01);
			configUI.SetPropertyControlValue(PropertyNames.Amount12, ControlInfoPropertyNames.DisplayName, string.Empty);
			configUI.SetPropertyControlValue(PropertyNames.Amount12, ControlInfoPropertyNames.Description, "Use speed optimized averaging if caching fails (HIGHLY recommend)");
			return configUI;
		}

		/// <summary>
		/// Copies the token values into fields and then derives the working parameters. These must
		/// be ready before OnRender, which reads only fields.
		/// </summary>
		protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
		{
			Amount1 = ColorBgra.FromOpaqueInt32(newToken.GetProperty<Int32Property>(PropertyNames.Amount1).Value);
			Amount2 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount2).Value;
			Amount3 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount3).Value;
			Amount4 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount4).Value;
			Amount5 = newToken.GetProperty<Int32Property>(PropertyNames.Amount5).Value;
			Amount6 = newToken.GetProperty<Int32Property>(PropertyNames.Amount6).Value;
			Amount7 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount7).Value;
			Amount8 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount8).Value;
			Amount9 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount9).Value;
			Amount10 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount10).Value;
			Amount11 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount11).Value;
			Amount12 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount12).Value;

			// The caches depend only on the source, so they are kept even when later calls bring
			// new parameters.
			if (first_run)
			{
				first_run = false;

				cached = true;
				try
				{
					// A failed allocation of any array falls into the catch, which drops all four
					// arrays so no partial cache is used.
					cache_l = new float[(srcArgs.Height+1) * (srcArgs.Width+1)];
					cache_a = new float[(srcArgs.Height + 1) * (srcArgs.Width + 1)];
					cache_b = new float[(srcArgs.Height + 1) * (srcArgs.Width + 1)];
					cache_alpha = new byte[(srcArgs.Height + 1) * (srcArgs.Width + 1)];
				}
				catch
				{
					cache_l = cache_a = cache_b = null;
					cache_alpha = null;
					cached = false;
				}
				if (cached)
				{
					int width = srcArgs.Width + 1;

					ColorBgra cur;
					double l, a, b;
					for (int y = 0, y_max = base.SrcArgs.Height + 1; y < y_max; y++)
					{
						for (int x = 0; x < width; x++)
						{
							// Clamping fills the padding. With a width of 100, the stride is 101
							// and column 100 reads column 99; row Height likewise repeats row
							// Height-1.
							cur = srcArgs.Surface[x < width - 1 ? x : width - 2, y < y_max - 1 ? y : y_max - 2];

							rgbtolab(cur, out l, out a, out b);

							cache_alpha[width * y + x] = cur.A;
							cache_l[width * y + x] = (float)l;
							cache_a[width * y + x] = (float)a;
							cache_b[width * y + x] = (float)b;
						}
					}
				}
				// Set even when allocation failed; lookups then also need cached, so they fall
				// back to direct conversion.
				done = true;
			}

			// Rebuilt on every call because the precision setting may have changed.
			cache_sin = cache_cos = null;
			// Worked defaults: a tolerance of 40 gives Cutoff 0.4, and a tone of 30 gives
			// ToneAmount 0.3 squared, or 0.09.
			Cutoff = 0.01 * Amount3;
			ToneAmount = Amount4 * 0.01;
			ToneAmount *= ToneAmount;
			rng = Amount5;
			prec = Amount6;
			fade = 0.01 * Amount7;
			// A setting of 60 gives sqrt(6), about 2.449; a setting of 10 gives 1, so colour
			// difference then counts linearly.
			exponent = Math.Sqrt(Amount8 * 0.1);
			// Piecewise-linear map from the slider: 100 gives 0, 50 gives 0.25, and 0 gives 1.
			// Each half of the slider therefore maps to a different slope.
			weight = 1 - 0.01 * Amount9;
			if (weight <= 0.5)
			{
				weight *= 0.5;
			}
			else
			{
				weight = 0.25 + 0.75 * weight;
			}
			weight_sel = 1 - 0.01 * Amount10;
			if (weight_sel <= 0.5)
			{
				weight_sel *= 0.5;
			}
			else
			{
				weight_sel = 0.25 + 0.75 * weight_sel;
			}
			// Normalises the selection distance toward 0..1. At weight_sel 0.25 the root is
			// sqrt(28800 + 7500), about 190.5, so the factor is about 0.00525.
			iweightnorm = 1 / Math.Sqrt(2 * weight_sel * 240*240 + (1-weight_sel) * 100*100);
			reduction = Amount11;
			coscached = true;
			try
			{
				// There are 2*prec entries at angles pi*i/prec, one full circle. With prec 20 they
				// are spaced 9 degrees apart.
				cache_sin = new double[prec * 2];
				cache_cos = new double[prec * 2];
				for (int i = 0; i < prec * 2; i++)
				{
					cache_cos[i] = Math.Cos(Math.PI * i / prec);
					cache_sin[i] = Math.Sin(Math.PI * i / prec);
				}
			}
			catch
			{
				coscached = false;
			}
			base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
		}

		/// <summary>
		/// Lab of a whole pixel, read from the cache at x + y*(Width+1) when available, otherwise
		/// converted from the surface.
		/// </summary>
		private void getlab(Surface src, int x, int y, out double l, out double a, out double b)
		{
			if (cached && done)
			{
				int width = src.Width + 1;
				l = cache_l[x + y * width];
				a = cache_a[x + y * width];
				b = cache_b[x + y * width];
				return;
			}
			rgbtolab(src[x, y], out l, out a, out b);
		}

		/// <summary>
		/// Each rectangle in the given slice is rendered on its own; Render writes only inside its
		/// rectangle.
		/// </summary>
		protected override void OnRender(Rectangle[] rois, int startIndex, int length)
		{
			if (length == 0) return;
			for (int i = startIndex; i < startIndex + length; ++i)
			{
				Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
			}
		}

		private void rgbtolab(ColorBgra col, out double l, out double a, out double b)
		{
			rgbtolab(col.R, col.G, col.B, out l, out a, out b);
		}

		/// <summary>
		/// Standard sRGB to CIE Lab under D65. It removes the sRGB gamma, converts linear RGB to
		/// XYZ, scales by the D65 white point and applies the Lab cube-root curve. White
		/// (255,255,255) gives L near 100 and a and b near 0.
		/// </summary>
		private void rgbtolab(byte R, byte G, byte B, out double l, out double a, out double b) 
		{
			double rr, gg, bb, xx, yy, zz;
			rr = R / 255.0;
			gg = G / 255.0;
			bb = B / 255.0;
			if (rr > 0.04045) rr = Math.Pow((rr + 0.055) / 1.055, 2.4);
			else rr = rr / 12.92;
			if (gg > 0.04045) gg = Math.Pow((gg + 0.055) / 1.055, 2.4);
			else gg = gg / 12.92;
			if (bb > 0.04045) bb = Math.Pow((bb + 0.055) / 1.055, 2.4);
			else bb = bb / 12.92;
			rr *= 100; gg *= 100; bb *= 100;
			xx = rr * 0.4124 + gg * 0.3576 + bb * 0.1805;
			yy = rr * 0.2126 + gg * 0.7152 + bb * 0.0722;
			zz = rr * 0.0193 + gg * 0.1192 + bb * 0.9505;
			xx /= 95.047;
			yy /= 100.0;
			zz /= 108.883;
			if (xx > 0.008856) xx = Math.Pow(xx, 1.0 / 3.0);
			else xx = 7.787 * xx + 16.0 * 1.0 / 116.0;
			if (yy > 0.008856) yy = Math.Pow(yy, 1.0 / 3.0);
			else yy = 7.787 * yy + 16.0 * 1.0 / 116.0;
			if (zz > 0.008856) zz = Math.Pow(zz, 1.0 / 3.0);
			else zz = 7.787 * zz + 16.0 * 1.0 / 116.0;
			l = 116.0 * yy - 16.0;
			a = 500.0 * (xx - yy);
			b = 200.0 * (yy - zz);
		}

		/// <summary>
		/// Inverse of rgbtolab, cubing above 0.206893034, the cube root of its 0.008856; the final
		/// channels are rounded and clamped to 0..255, as out-of-gamut Lab values can exceed that range.
		/// </summary>
		private void labtorgb(double l, double a, double b, out byte R, out byte G, out byte B)
		{
			double rr, gg, bb, xx, yy, zz;
			yy = (l + 16.0) / 116.0;
			xx = yy + a / 500.0;
			zz = yy - b / 200.0;
			if (xx > 0.206893034)
				xx = xx * xx * xx;
			else
				xx = (xx - 16.0 / 116.0) / 7.787;
			if (yy > 0.206893034)
				yy = yy * yy * yy;
			else
				yy = (yy - 16.0 / 116.0) / 7.787;
			if (zz > 0.206893034)
				zz = zz * zz * zz;
			else
				zz = (zz - 16.0 / 116.0) / 7.787;
			// The D65 white point scaling is undone here; Y needs none because its white value is
			// 1.
			xx *= 0.95047;
			zz *= 1.08883;
			rr = xx * 3.2406 + yy * -1.5372 + zz * -0.4986;
			gg = xx * -0.9689 + yy * 1.8758 + zz * 0.0415;
			bb = xx * 0.0557 + yy * -0.2040 + zz * 1.0570;
			if (rr > 0.0031308)
				rr = 1.055 * Math.Pow(rr, 1 / 2.4) - 0.055;
			else
				rr = rr * 12.92;
			if (gg > 0.0031308)
				gg = 1.055 * Math.Pow(gg, 1 / 2.4) - 0.055;
			else
				gg = gg * 12.92;
			if (bb > 0.0031308)
				bb = 1.055 * Math.Pow(bb, 1 / 2.4) - 0.055;
			else
				bb = bb * 12.92;
			R = (byte)(Math.Min(255, Math.Max(0, Math.Floor( 255 * rr + 0.5))));
			G = (byte)(Math.Min(255, Math.Max(0, Math.Floor( 255 * gg + 0.5))));
			B = (byte)(Math.Min(255, Math.Max(0, Math.Floor( 255 * bb + 0.5))));
		}

		/// <summary>
		/// Bilinear Lab and alpha at a fractional position. Callers keep x in 0..Width-1 and y in
		/// 0..Height-1, so xx+1 and yy+1 reach at most the cache's padding column and row.
		/// </summary>
		private void getLabAlphasample(Surface src, float x, float y, out double l, out double a, out double b, out byte alpha)
		{
			if (cached && done)
			{
				int xx = (int)Math.Floor(x);
				int yy = (int)Math.Floor(y);
				int width = src.Width + 1;
				// u and v weigh the column xx and the row yy, so at whole coordinates the result
				// is the sample at (xx, yy) itself.
				double u = 1 - (x - xx);
				double v = 1 - (y - yy);
				l = cache_l[xx + yy * width] * u * v + cache_l[xx + 1 + yy * width] * (1 - u) * v + cache_l[xx + (yy + 1) * width] * u * (1 - v) + cache_l[xx + 1 + (yy + 1) * width] * (1 - u) * (1 - v);
				a = cache_a[xx + yy * width] * u * v + cache_a[xx + 1 + yy * width] * (1 - u) * v + cache_a[xx + (yy + 1) * width] * u * (1 - v) + cache_a[xx + 1 + (yy + 1) * width] * (1 - u) * (1 - v);
				b = cache_b[xx + yy * width] * u * v + cache_b[xx + 1 + yy * width] * (1 - u) * v + cache_b[xx + (yy + 1) * width] * u * (1 - v) + cache_b[xx + 1 + (yy + 1) * width] * (1 - u) * (1 - v);
				// Alpha is interpolated with the same weights and clamped to 0..255 before
				// narrowing to a byte.
				alpha = (byte)(Math.Min(255, Math.Max(0, cache_alpha[xx + yy * width] * u * v + cache_alpha[xx + 1 + yy * width] * (1 - u) * v + cache_alpha[xx + (yy + 1) * width] * u * (1 - v) + cache_alpha[xx + 1 + (yy + 1) * width] * (1 - u) * (1 - v))));
				return;
			}
			// Without a cache this path interpolates RGB through the surface and converts the
			// result once, which costs one Lab conversion instead of four.
			if (Amount12)
			{
				ColorBgra aa = src.GetBilinearSample(x, y);
				alpha = aa.A;
				rgbtolab(aa, out l, out a, out b);
				return;
			}
			else
			{
				// This path converts the four neighbours and interpolates in Lab, clamping the
				// second column and row to the last real pixel. Alpha still comes from the
				// surface's bilinear sample.
				int xx = (int)Math.Floor(x);
				int yy = (int)Math.Floor(y);
				double u = 1 - (x - xx);
				double v = 1 - (y - yy);
				double l1, l2, l3, l4;
				double a1, a2, a3, a4;
				double b1, b2, b3, b4;
				int maxx = src.Width - 1;
				int maxy = src.Height - 1;
				rgbtolab(src[xx, yy], out l1, out a1, out b1);
				rgbtolab(src[xx < maxx ? xx + 1 : maxx, yy], out l2, out a2, out b2);
				rgbtolab(src[xx, yy < maxy ? yy + 1 : maxy], out l3, out a3, out b3);
				rgbtolab(src[xx < maxx ? xx + 1 : maxx, yy < maxy ? yy + 1 : maxy], out l4, out a4, out b4);
				l = l1 * u * v + l2 * (1 - u) * v + l3 * u * (1 - v) + l4 * (1 - u) * (1 - v);
				a = a1 * u * v + a2 * (1 - u) * v + a3 * u * (1 - v) + a4 * (1 - u) * (1 - v);
				b = b1 * u * v + b2 * (1 - u) * v + b3 * u * (1 - v) + b4 * (1 - u) * (1 - v);
				alpha = src.GetBilinearSample(x, y).A;
			}
		}

		/// <summary>
		/// For every pixel in rect, Render measures how close it is to the target colour and, if
		/// close enough, samples rings of radius 1..rng around it. It then blends the weighted ring
		/// average in by that closeness.
		/// </summary>
		private void Render(Surface dst, Surface src, Rectangle rect)
		{
			long sx = src.Bounds.Width, sy = src.Bounds.Height;
			double[] qcol = new double[3]; // queried pixel
			ColorBgra nq;

			// The target is the live primary colour when the checkbox is set; otherwise it is the
			// chosen colour.
			if (Amount2)
			{
				nq = base.EnvironmentParameters.PrimaryColor;
			}
			else
			{
				nq = this.Amount1;
			}

			double[] col = new double[3];
			double[] col2 = new double[3];
			rgbtolab(nq, out col[0], out col[1], out col[2]);
			double dist, diff_lum, diff_a, diff_b;
			for (int y = rect.Top; y < rect.Bottom; y++)
			{
				for (int x = rect.Left; x < rect.Right; x++)
				{
					// Fully transparent pixels are copied unchanged and never sampled around.
					if (src[x, y].A == 0)
					{
						dst[x, y] = src[x, y];
						continue;
					}
					ColorBgra oq = src[x, y]; // original pixel
					getlab(src, x, y, out qcol[0], out qcol[1], out qcol[2]);
					diff_lum = qcol[0] - col[0];
					diff_a = qcol[1] - col[1];
					diff_b = qcol[2] - col[2];
					// This distance weights luminance by 1-weight_sel and chroma by weight_sel,
					// then scales by iweightnorm and clamps to 0..1.
					dist = Math.Max(0, Math.Min(1, iweightnorm * Math.Sqrt(diff_lum * diff_lum * (1 - weight_sel) + (diff_a*diff_a + diff_b*diff_b)*weight_sel)));

					// Strength falls linearly from 1 at distance 0 to 0 at distance ToneAmount.
					// With the defaults, a distance of 0.05 gives 1 - 0.05/0.09, about 0.444.
					// Beyond Cutoff the strength is forced to 0.
					if (dist <= Cutoff)
					{
						dist = 1 - dist / ToneAmount;
						dist = Math.Max(Math.Min(dist, 1), 0);
					}
					else
						dist = 0;

					double suml = 0, sumw = 0, suma = 0, sumb = 0;
					float xx, yy;
					double LL, AA, BB;
					byte aa;
					double x_sample, y_sample;
					if (dist != 0)
					{
						for (int i = 1; i < rng + 1; i++)
						{
							double sum = 0, sum2 = 0;
							double LL2 = 0, AA2 = 0, BB2 = 0;
							double conv, OO;
							// This ring weight falls with radius, and the fade setting chooses the
							// curve. At fade 0 every ring gets 1; at 0.25 it is 1/i. At the
							// default 0.45 it is 0.2/i + 0.8/i², giving 1 at i=1 and 0.3 at i=2.
							if (fade <= 0.25)
								conv = 1 - (4 * fade) + ((4 * fade) / i);
							else
								if (fade <= 0.5)
									conv = (1 - (4 * (fade - 0.25))) / i + (4 * (fade - 0.25)) / (i * i);
								else
									conv = (2 * (fade - 0.5)) / (i * i) + (2 * (fade - 0.5)) / (i * i * i);
							// Inner rings use fewer samples. With prec 20, ring 1 takes 8 samples
							// and ring 2 takes 32; ring 3 and beyond take 40.
							int precision = Math.Min(4 * i * i, prec);
							int count = 0;
							double result;
							for (int o = 0; o < precision * 2; o++)
							{
								// The tables hold only angles for the full precision, so reduced
								// rings compute their angles directly.
								if (precision < prec || !coscached)
								{
									result = Math.PI * o / precision;
									x_sample = x + i * Math.Cos(result);
									y_sample = y + i * Math.Sin(result);
								}
								else
								{
									x_sample = x + i * cache_cos[o];
									y_sample = y + i * cache_sin[o];
								}

								xx = (float)x_sample;
								yy = (float)y_sample;

								// Samples outside the image are skipped and not counted, so rings
								// near the border average fewer points.
								if (x_sample >= 0 && x_sample <= sx - 1 && y_sample >= 0 && y_sample <= sy - 1)
								{
									count++;
									getLabAlphasample(src, xx, yy, out col2[0], out col2[1], out col2[2], out aa);
									diff_lum = col2[0] - col[0];
									diff_a = col2[1] - col[1];
									diff_b = col2[2] - col[2];
									// A sample's weight grows with its difference from the target,
									// raised to the exponent. It is then scaled by the ring weight
									// and by the sample's alpha, so transparent neighbours add
									// nothing.
									sum2 = Math.Pow((diff_a * diff_a + diff_b * diff_b) * weight + diff_lum * diff_lum * (1 - weight), exponent);
									sum2 *= conv;
									sum2 *= aa;
									// Each sample is moved a further reduction units along its
									// direction away from the target in Lab. A sample equal to the
									// target has no direction and is left as it is.
									OO = Math.Sqrt(diff_lum * diff_lum + diff_a * diff_a + diff_b * diff_b);
									if (OO > 0)
									{
										OO = 1 / OO;
										col2[0] += diff_lum * OO * reduction;
										col2[1] += diff_a * OO * reduction;
										col2[2] += diff_b * OO * reduction;
									}
									sum += sum2;
									LL2 += sum2 * col2[0];
									AA2 += sum2 * col2[1];
									BB2 += sum2 * col2[2];
								}
							}
							// Each ring's sums are divided by its in-bounds sample count, so rings
							// with more samples do not outweigh smaller ones by count alone.
							if (sum != 0)
							{
								result = 1.0 / count;
								sumw += sum * result;
								suma += AA2 * result;
								sumb += BB2 * result;

								// suml carries lightness and sumw the total weight; the final
								// colour is the weight-normalised mean.
								suml += LL2 * result;
							}
						}
					}
					// When nothing usable was sampled, or the pixel is outside tolerance, the
					// source pixel is kept; otherwise the ring average is mixed with the pixel's own
					// Lab by the strength dist.
					if (sumw > 0)
					{
						LL = qcol[0] + (suml / sumw - qcol[0]) * dist;
						AA = qcol[1] + (suma / sumw - qcol[1]) * dist;
						BB = qcol[2] + (sumb / sumw - qcol[2]) * dist;
						// Only R, G and B are overwritten, so the pixel keeps its original alpha.
						labtorgb(LL, AA, BB, out oq.R, out oq.G, out oq.B);
						dst[x, y] = oq;
					}
					else
						dst[x, y] = src[x, y];
				}
			}
		}
	}
}
