/*
 * Applies a directional blur that streaks each pixel along the line joining it to a user-chosen
 * point. OnSetRenderInfo turns the token's properties into the shared fields point, length and
 * step before any rendering happens. OnRender then passes each region of interest to Render, which
 * reads those fields for every pixel. Each output pixel is the per-channel mean of source samples
 * taken along that line, on the side facing away from the point.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.Threading;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;

namespace PointBlur
{
    public class PointBlur : PropertyBasedEffect
    {
        public enum PropertyNames
        {
            Point,
            Length,
            Quality,
        }

        /// <summary>
        /// These hold the point's pixel coordinates, the blur length in pixels and the sample
        /// spacing. OnSetRenderInfo sets them and rendering only reads them.
        /// </summary>
        Point point;
        int length;
        double step;

        public static string StaticName
        {
            get { return "Point Blur"; }
        }

        public static Bitmap StaticImage
        {
            get { return new Bitmap(16, 16); }
        }

        public static string StaticSubmenuName
        {
            get { return SubmenuNames.Blurs; }
        }

        public PointBlur()
            : base(StaticName, StaticImage, StaticSubmenuName, EffectFlags.Configurable)
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();
            // The point is stored in a -1..1 range on both axes, with 0,0 at the image centre, so
            // the setting does not depend on image size.
            props.Add(new DoubleVectorProperty(PropertyNames.Point, new Pair<double, double>(0, 0), new Pair<double, double>(-1, -1), new Pair<double, double>(1, 1)));
            props.Add(new Int32Property(PropertyNames.Length, 10, 0, 300));
            props.Add(new Int32Property(PropertyNames.Quality, 3, 1, 5));
            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);
            // The picker shows the source image underneath it, so the user can click a spot on the
            // picture.
            ImageResource image = PaintDotNet.ImageResource.FromImage(EnvironmentParameters.SourceSurface.CreateAliasedBitmap());
            configUI.SetPropertyControlValue(PropertyNames.Point, ControlInfoPropertyNames.DisplayName, "Set convention point");
            configUI.SetPropertyControlValue(PropertyNames.Point, ControlInfoPropertyNames.StaticImageUnderlay, image);
            configUI.SetPropertyControlValue(PropertyNames.Length, ControlInfoPropertyNames.DisplayName, "Blur length");
            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, "Quality");
            return configUI;
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            
            Pair<double, double> p = (Pair<double, double>) newToken.GetProperty(PropertyNames.Point).Value;
            Rectangle image = this.EnvironmentParameters.SourceSurface.Bounds;
            // Maps the -1..1 control range onto 0..image width, the picture the picker shows. For
            // example, 0.5 on a width of 200 gives 150.
            double x = (p.First + 1) * image.Width / 2;
            double y = (p.Second + 1) * image.Height / 2;
            point = new Point((int)x, (int)y); 

            length = (int)newToken.GetProperty(PropertyNames.Length).Value;
            // Quality 1..5 becomes a sample spacing of 1 down to 0.2 pixels, so a higher quality
            // takes more samples per pixel.
            step = 1d / (int)newToken.GetProperty(PropertyNames.Quality).Value;

            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        /// <summary>
        /// Here length is the parameter giving how many rectangles to process from startIndex. It
        /// is not the blur length field, which Render reads.
        /// </summary>
        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {   
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Rectangle rect = rois[i];
                Render(this.DstArgs.Surface, this.SrcArgs.Surface, rect);
            }
        }

        void Render(Surface dst, Surface src, Rectangle rect)
        {
            Rectangle selection = this.EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                for (int x = rect.Left; x < rect.Right; x++)
                {
                    // This is the angle of the vector from the current pixel toward the point.
                    double teta = Math.Atan2(point.Y-y , point.X-x );

                    // After this reflection, the sin and cos offsets below equal minus the cos and
                    // minus the sin of the original angle, so sampling moves away from the point.
                    // For a pixel directly left of the point, teta becomes 3π/2 and the samples
                    // step further left.
                    teta = (3 * Math.PI / 2) - teta;
                    
                    double[] rgba = new double[4];
                    double count = 0;
                    double f = 1;

                    int ptX;
                    int ptY;

                    // Samples start one pixel out and advance by step until they reach length.
                    // With length 10 and quality 3 that gives about 27 samples, while a length of
                    // 0 or 1 takes none.
                    while (f < length)
                    {
                        // Clamping keeps samples that fall past the edge on the nearest border
                        // pixel, so they never leave the surface.
                        ptX = (int)(Math.Sin(teta) * f + x).Clamp(src.Bounds.Left  , src.Bounds.Right - 1);
                        ptY = (int)(Math.Cos(teta) * f + y).Clamp(src.Bounds.Top, (src.Bounds.Bottom - 1));

                        rgba[0] += src[ptX, ptY].A;
                        rgba[1] += src[ptX, ptY].R;
                        rgba[2] += src[ptX, ptY].B;
                        rgba[3] += src[ptX, ptY].G;

                        count += 1;
                        f+= step;
                    }

                    // No samples were taken, so the pixel is copied unchanged.
                    if (count == 0)
                    {
                        dst[x, y] = src[x, y];
                        continue;
                    }

                    ColorBgra rg = new ColorBgra();

                    // The division truncates the mean. Each channel is written back from the same
                    // slot it was summed into, so the B/G slot order in rgba does not swap
                    // colours.
                    rg.A = (byte)(rgba[0] / count);
                    rg.R = (byte)(rgba[1] / count);
                    rg.B = (byte)(rgba[2] / count);
                    rg.G = (byte)(rgba[3] / count);

                    dst[x, y] = rg;

                }
            }
        }

    }
}
