using PaintDotNet;
using PaintDotNet.Effects;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System;

namespace Kaleidoscope
{
	/// <summary>
	/// This is the main class for the plugin effect.
	/// </summary>
	public class EffectPlugin : Effect
	{
		public static string StaticSubMenuName
		{
			// Couldn't find any other better generic place to put this effect
			get { return "Distort"; }
		}

		/// <summary>
		/// The name of the plugin
		/// </summary>
		public static string StaticName
		{
			get { return "Kaleidoscope"; }
		}

		/// <summary>
		/// The icon associated with the plugin, loaded from the embedded resource
		/// </summary>
		public static Bitmap StaticIcon
		{
			get { return new Bitmap(typeof(EffectPlugin), "EffectPluginIcon.png"); }
		}

		/// <summary>
		/// Constructor for the Plug-in Effect class
		/// </summary>
		public EffectPlugin() : base(StaticName, StaticIcon, StaticSubMenuName, true) { }
		
		/// <summary>
		/// The function Called to create the Effect configuration dialog and return it to Paint.NET
		/// </summary>
		public override EffectConfigDialog CreateConfigDialog() { return new EffectPluginConfigDialog(); }

		/// <summary>
		/// Renders the effect on the given regions of interest
		/// </summary>
		public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
		{
			// cast the paramaters
			EffectPluginConfigToken token = (EffectPluginConfigToken)parameters;
		
			int nbPce = token.NbPce;
			int selPce = token.SelPce;
			int colAdj = token.ColorAdj;
			int radAdj = token.RadAdj;
			// set the angle for rotation using selected option
			float angleRot = (float)((Math.PI / 180) * token.AngleRot);
			// set the display mode of the image
			int opt = token.DisplayOption;
			// set the visualize triangle mode
			bool helper = token.Helper;
			// use local variables
			float angle, angle2, angle3, u1, v1, u2, v2, r, u, v, ur, vr;
			int color;
			// vertex definitions
			Point vertexP1, vertexP2, vertexP3;
			Point[] triangle;

			//Get selected region from paint.net
			PdnRegion sel = this.EnvironmentParameters.GetSelection(srcArgs.Bounds);

			//setup
			Rectangle selection = this.EnvironmentParameters.GetSelection(srcArgs.Bounds).GetBoundsInt();
			// Setup centre of Polar coordinate system
			long xc = ((selection.Right - selection.Left) / 2) + selection.Left;
			// With a selection spanning x 0..200 and y 0..100, the centre is (100, 50).
			long yc = ((selection.Bottom - selection.Top) / 2) + selection.Top;
			// Setup maximum radius
			long radius = xc - selection.Left;
			// The radius is the smaller of the selection's half width and half height, then scaled
			// by RadAdj percent in integer arithmetic, e.g. 50 * 80 / 100 = 40.
			if (radius > yc - selection.Top) radius = yc - selection.Top;
			radius = radius * radAdj / 100;

			// Main loop.
			lock (dstArgs.Graphics)
			{
				// loop the selected rectangle
				for (int i = startIndex; i < startIndex + length; i++)
				{
					Rectangle roi = rois[i];
					// Antialiasing stays off so every wedge pixel keeps the exact marker colour
					// that the second pass tests for.
					dstArgs.Graphics.SmoothingMode = SmoothingMode.None;
					// Clipping to this region keeps drawing inside the rectangle this call owns;
					// the lock is needed because the Graphics object is shared.
					dstArgs.Graphics.Clip = new Region(roi);

					// set whole image
					for (int y = roi.Top; y < roi.Bottom; y++)
					{
						for (int x = roi.Left; x < roi.Right; x++)
						{
							// Copy the source first, so pixels outside every wedge keep their
							// original value.
							dstArgs.Surface[x,y] = srcArgs.Surface[x,y];
						}
					}
					
					// create the mirror duplicates of the selected area
					double slice = ((Math.PI / 180) * (360d / (4 * nbPce)));
					// There are 4 * NbPce wedges; with NbPce = 4 that is 16 wedges of 22.5 degrees
					// each.
					for (int j = 0; j < 4 * nbPce; j++)
					{
						// The wedge index is stored in the blue channel as j * ColorAdj. Decoding
						// only works while 4 * NbPce * ColorAdj stays at or below 255, because the
						// byte cast wraps.
						color = (byte)(j * colAdj);
						// Red and green carry a fixed marker that the second pass uses to
						// recognise wedge pixels.
						SolidBrush brush = new SolidBrush(Color.FromArgb(255, 254 - colAdj, 253 - colAdj, color));

						// triangle slice starting at the centre
						angle = (float)(angleRot + slice * ((j) - 0.5));
						u1 = (float)(radius * Math.Cos(angle) + xc);
						v1 = (float)(radius * Math.Sin(angle) + yc);
						angle = (float)(angleRot + slice * ((j) + 0.5));
						u2 = (float)(radius * Math.Cos(angle) + xc);
						v2 = (float)(radius * Math.Sin(angle) + yc);
						
						vertexP1 = new Point((int)xc, (int)yc);
						vertexP2 = new Point((int)u1, (int)v1);
						vertexP3 = new Point((int)u2, (int)v2);
						triangle = new Point[3] {vertexP1, vertexP2, vertexP3 };
						dstArgs.Graphics.FillPolygon(brush, triangle);
					}
					
					// In helper mode the coloured wedges are left visible as a preview of the
					// outlines.
					if (!helper)
					{
						for (int y = roi.Top; y < roi.Bottom; y++)
						{
							for (int x = roi.Left; x < roi.Right; x++)
							{
								ColorBgra pixel = dstArgs.Surface.GetPoint(x, y);
								// only mirror the pixels of the selected area
								if (pixel.A == 255 && pixel.R == (byte)(254 - colAdj) && pixel.G == (byte)(253 - colAdj))
								{
									// compute the position to mirror the selected area
									color = pixel.B / colAdj;
									// check the opt type
									if (opt != 1 && (color != color / 2 * 2 || opt == 3))
									{
										angle = (float)(-angleRot - slice*(color - selPce));
										u = (float)((x - xc) * Math.Cos(angle) - (y - yc) * Math.Sin(angle));
										v = (float)((x - xc) * Math.Sin(angle) + (y - yc) * Math.Cos(angle));
										r = (float)Math.Sqrt(u * u + v * v);
										// When u equals -r the half-angle formula divides by zero,
										// so the point on the negative axis is given angle 0.
										if (u == -r)
										{
											angle2 = 0;
										}
										else
										{
											// The half-angle identity 2*atan(v/(r+u)) gives the
											// polar angle of (u, v) in the range -pi to pi.
											angle2 = (float)(2 * Math.Atan(v / r / (1 + u / r)));
										}
										// Negating the angle reflects the point across the wedge's
										// axis, which mirrors the alternate wedges.
										angle3 = -angle2;
										ur = (float)(0.5 + r * Math.Cos(angle3)) + xc;
										vr = (float)(0.5 + r * Math.Sin(angle3)) + yc;
									}
									else
									{
										// Rotate the pixel back into wedge SelPce and sample
										// there.
										angle = (float)(-angleRot - slice * (selPce + color));
										ur = (float)(0.5 + (x - xc) * Math.Cos(angle) - (y - yc) * Math.Sin(angle)) + xc;
										vr = (float)(0.5 + (x - xc) * Math.Sin(angle) + (y - yc) * Math.Cos(angle)) + yc;
									}

									// sample the mirrored position when it lies inside the selection
									if (sel.IsVisible((float)((int)ur), (float)((int)vr)))
									{
										// The 0.5 added to ur and vr rounds the source position
										// before bilinear sampling.
										dstArgs.Surface[x, y] = srcArgs.Surface.GetBilinearSample(ur, vr);
									} else {
										// Positions that fall outside the selection keep the
										// source pixel, so no empty or outside pixels are pulled
										// in.
										dstArgs.Surface[x, y] = srcArgs.Surface.GetBilinearSample(x, y);
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
