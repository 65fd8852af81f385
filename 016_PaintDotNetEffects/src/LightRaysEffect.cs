/*
 * Renders a fan of triangular light rays from a movable centre over the current selection, drawing
 * them with GDI+ on top of a copy of the source pixels. A config token carries six integer
 * settings and seven flags. Render scales these into a ray count, a centre offset, a ray length,
 * an alternating angular skew and a gradient reach. For each region of interest it copies source
 * to destination and then draws every ray clipped to that region. Rays alternate between the
 * primary and secondary colours and are either outlined or filled with a solid colour, an alpha
 * gradient or a two-colour gradient.
 */
using LightRays;
using PaintDotNet;
using PaintDotNet.Effects;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Holds the raw, unscaled settings chosen in the dialog; Render converts each integer into its
    /// working range, so these fields stay in their slider units.
    /// </summary>
    public class LightRaysConfigToken : EffectConfigToken
    {
        /// <summary>
        /// Defaults give 50 rays, a centred origin, full ray length, no skew and no gradient
        /// extension, drawn filled and anti-aliased with every gradient option off.
        /// </summary>
        public LightRaysConfigToken()
        {
            Amount1 = 50;
            Amount2 = 0;
            Amount3 = 0;
            Amount4 = 100;
            Amount5 = 0;
            Amount6 = 0;
            AntiA = true;
            Filld = true;
            AlpGrd = false;
            ColGrd = false;
            ColSwp = false;
            GrdSwp = false;
            GrdRay = false;
        }

        /// <summary>
        /// The parameters share the fields' names and shadow them here, so each assignment needs
        /// this. to reach the field; dropping it would assign a parameter to itself and leave the
        /// field unset.
        /// </summary>
        public LightRaysConfigToken(int Amount1, int Amount2, int Amount3, int Amount4, int Amount5, int Amount6, bool AntiA, bool Filld, bool AlpGrd, bool ColGrd, bool ColSwp, bool GrdSwp, bool GrdRay)
        {
            this.Amount1 = Amount1;
            this.Amount2 = Amount2;
            this.Amount3 = Amount3;
            this.Amount4 = Amount4;
            this.Amount5 = Amount5;
            this.Amount6 = Amount6;
            this.AntiA = AntiA;
            this.Filld = Filld;
            this.AlpGrd = AlpGrd;
            this.ColGrd = ColGrd;
            this.ColSwp = ColSwp;
            this.GrdSwp = GrdSwp;
            this.GrdRay = GrdRay;
        }

        /// <summary>
        /// Copies every field and passes copyMe to the base so its state is carried over too; Clone
        /// relies on this, so a newly added field must be copied here as well.
        /// </summary>
        protected LightRaysConfigToken(LightRaysConfigToken copyMe)
            : base(copyMe)
        {
            this.Amount1 = copyMe.Amount1;
            this.Amount2 = copyMe.Amount2;
            this.Amount3 = copyMe.Amount3;
            this.Amount4 = copyMe.Amount4;
            this.Amount5 = copyMe.Amount5;
            this.Amount6 = copyMe.Amount6;
            this.AntiA = copyMe.AntiA;
            this.Filld = copyMe.Filld;
            this.AlpGrd = copyMe.AlpGrd;
            this.ColGrd = copyMe.ColGrd;
            this.ColSwp = copyMe.ColSwp;
            this.GrdSwp = copyMe.GrdSwp;
            this.GrdRay = copyMe.GrdRay;
        }

        /// <summary>
        /// Ray count; Render uses it directly and divides a full turn by it, so zero draws no rays
        /// at all.
        /// </summary>
        private Int32 Amount1;

        /// <summary>
        /// The public properties below are plain lowercase wrappers over the fields, with no range
        /// checks; Render reads settings only through them.
        /// </summary>
        public Int32 amount1
        {
            get
            {
                return this.Amount1;
            }
            set
            {
                this.Amount1 = value;
            }
        }

        /// <summary>
        /// Horizontal centre offset; Render divides it by 50 and multiplies by half the selection
        /// width, so 50 moves the centre to the right edge and -50 to the left edge.
        /// </summary>
        private Int32 Amount2;

        public Int32 amount2
        {
            get
            {
                return this.Amount2;
            }
            set
            {
                this.Amount2 = value;
            }
        }

        /// <summary>
        /// Vertical centre offset, scaled the same way against half the selection height.
        /// </summary>
        private Int32 Amount3;

        public Int32 amount3
        {
            get
            {
                return this.Amount3;
            }
            set
            {
                this.Amount3 = value;
            }
        }

        /// <summary>
        /// Ray length in percent of the selection's half-diagonal.
        /// </summary>
        private Int32 Amount4;

        public Int32 amount4
        {
            get
            {
                return this.Amount4;
            }
            set
            {
                this.Amount4 = value;
            }
        }

        /// <summary>
        /// Angular skew; Render divides it by 200 to get a fraction of one ray's angular step.
        /// </summary>
        private Int32 Amount5;

        public Int32 amount5
        {
            get
            {
                return this.Amount5;
            }
            set
            {
                this.Amount5 = value;
            }
        }

        /// <summary>
        /// Gradient reach; Render turns it into the factor 1 + value/100 on the gradient end
        /// distance.
        /// </summary>
        private Int32 Amount6;

        public Int32 amount6
        {
            get
            {
                return this.Amount6;
            }
            set
            {
                this.Amount6 = value;
            }
        }

        /// <summary>
        /// Anti-aliasing flag; Render inverts it when both cross-ray and colour gradients are set.
        /// </summary>
        private bool AntiA;

        public bool antia
        {
            get
            {
                return this.AntiA;
            }
            set
            {
                this.AntiA = value;
            }
        }

        /// <summary>
        /// Filled triangles when true, outlines drawn with the brush width when false.
        /// </summary>
        private bool Filld;

        public bool filld
        {
            get
            {
                return this.Filld;
            }
            set
            {
                this.Filld = value;
            }
        }

        private bool AlpGrd;

        public bool alpgrd
        {
            get
            {
                return this.AlpGrd;
            }
            set
            {
                this.AlpGrd = value;
            }
        }

        private bool ColGrd;

        public bool colgrd
        {
            get
            {
                return this.ColGrd;
            }
            set
            {
                this.ColGrd = value;
            }
        }

        private bool ColSwp;

        public bool colswp
        {
            get
            {
                return this.ColSwp;
            }
            set
            {
                this.ColSwp = value;
            }
        }

        private bool GrdSwp;

        public bool grdswp
        {
            get
            {
                return this.GrdSwp;
            }
            set
            {
                this.GrdSwp = value;
            }
        }

        private bool GrdRay;

        public bool grdray
        {
            get
            {
                return this.GrdRay;
            }
            set
            {
                this.GrdRay = value;
            }
        }

        /// <summary>
        /// Returns an independent token through the protected copy constructor.
        /// </summary>
        public override object Clone()
        {
            return new LightRaysConfigToken(this);
        }
    }
}

namespace LightRays
{
    /// <summary>
    /// Registers under the Render submenu as a configurable effect, so its settings come from the
    /// dialog built in CreateConfigDialog.
    /// </summary>
    public class LightRays : Effect
    {
        public static string StaticName
        {
            get
            {
                return "LightRays";
            }
        }

        public static System.Drawing.Bitmap StaticIcon
        {
            get
            {
                return PaintDotNet.Effects.LightRaysResource.icon;
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return SubmenuNames.Render;
            }
        }

        public LightRays()
            : base(StaticName, StaticIcon, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            return new LightRaysConfigDialog();
        }

        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            // Integer bounding box of the selection; rays are sized and centred on this box rather
            // than on the whole image.
            Rectangle effectBoundsRect = this.EnvironmentParameters.GetSelection(srcArgs.Bounds).GetBoundsInt();

            // Half the box's width and height, relative to the box; the box's left and top are
            // added later to get image coordinates.
            PointF center = new PointF(
                ((float)effectBoundsRect.Right - (float)effectBoundsRect.Left) / 2,
                ((float)effectBoundsRect.Bottom - (float)effectBoundsRect.Top) / 2);

            LightRaysConfigToken token = (LightRaysConfigToken)parameters;

            Int32 raycount = token.amount1;
            double offsetX = (token.amount2 / 50d) * center.X;
            double offsetY = (token.amount3 / 50d) * center.Y;
            double radSize = token.amount4 / 100d;
            double revolve = token.amount5 / 200d;
            // For example, amount6 = 50 gives extframe 1.5, pushing the gradient end half again as
            // far out.
            double extframe = token.amount6 / 100d + 1;
            bool antia = token.antia;
            bool filld = token.filld;
            bool alpgrd = token.alpgrd;
            bool colgrd = token.colgrd;
            bool colswp = token.colswp;
            bool grdswp = token.grdswp;
            bool grdray = token.grdray;

            // With gradients across the ray the skew is capped at 0.35 of a step either way, which
            // keeps the narrow rays at 0.3 of a step or wider.
            if (grdray == true && Math.Abs(revolve) > 0.35)
            {
                revolve = 0.35 * Math.Sign(revolve);
            }

            // With gradients across the ray and the colour gradient both on, smoothing is the
            // opposite of the chosen setting.
            if (grdray == true)
            {
                if (colgrd == true)
                {
                    antia = !token.antia;
                }
            }

            ColorBgra color1 = this.EnvironmentParameters.PrimaryColor;
            ColorBgra color2 = this.EnvironmentParameters.SecondaryColor;

            if (colswp == true)
            {
                color1 = this.EnvironmentParameters.SecondaryColor;
                color2 = this.EnvironmentParameters.PrimaryColor;
            }

            // alt1 and alt2 are reassigned for every ray to give the alternating colours.
            ColorBgra alt1 = color1;
            ColorBgra alt2 = color2;

            float lineWidth = this.EnvironmentParameters.BrushWidth;
            bool shift_even = true;

            // Absolute centre: box origin plus half extent plus offset, e.g. a box at left 10 and
            // 200 wide with amount2 = 25 gives 10 + 100 + 50 = 160.
            double centerX = center.X + offsetX + effectBoundsRect.Left;
            double centerY = center.Y + offsetY + effectBoundsRect.Top;

            double edgeAngle;

            // Half extents rounded to whole pixels; the long type keeps the squares below from
            // overflowing int.
            long halfX = (int)Math.Abs(0.5 + center.X);
            long halfY = (int)Math.Abs(0.5 + center.Y);

            // Half-diagonal scaled by radSize, plus one pixel; a 200 by 100 box gives sqrt(100² +
            // 50²) ≈ 111.8, so 112.8 at full length, reaching the box corners from an unshifted
            // centre.
            double rayLength = 1 + radSize * Math.Sqrt(halfX * halfX + halfY * halfY);
            double angleStep = ((2.0 * Math.PI) / raycount);
            // The skew as an angle, a fraction of one step; it is added to some edges and
            // subtracted from others below.
            double rayAngle = revolve * angleStep;

            double firstEdgeX;
            double firstEdgeY;

            double ray1X;
            double ray1Y;
            double ray4X;
            double ray4Y;
            double ray5X;
            double ray5Y;

            System.Drawing.PointF point1;
            System.Drawing.PointF point2;
            System.Drawing.PointF point3;

            // Graphics calls are serialised on the shared destination Graphics, since calls for
            // different regions draw through that one object.
            lock (dstArgs.Graphics)
            {
                // Each region is handled in full: smoothing, clip, pixel copy, then every ray, so
                // rays crossing several regions are drawn once per region and clipped to it.
                for (int i = startIndex; i < startIndex + length; ++i)
                {
                    Rectangle roi = rois[i];

                    if (antia == true)
                    {
                        dstArgs.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    }
                    else if (antia != true)
                    {
                        dstArgs.Graphics.SmoothingMode = SmoothingMode.None;
                    }

                    // Clipping to the region keeps this pass from touching pixels outside it.
                    dstArgs.Graphics.Clip = new Region(roi);

                    // Source pixels are copied first so the rays are drawn over the original
                    // image, and anything not covered by a ray keeps its source value.
                    for (int y = roi.Top; y < roi.Bottom; ++y)
                    {
                        for (int x = roi.Left; x < roi.Right; ++x)
                        {
                            dstArgs.Surface[x, y] = srcArgs.Surface[x, y];
                        }
                    }

                    // First edge sits half a step round plus the skew; it is stored so the last
                    // ray can close exactly on it.
                    edgeAngle = angleStep * 0.5 + rayAngle;

                    ray4X = (rayLength * Math.Cos(edgeAngle)) + centerX;
                    ray4Y = (rayLength * Math.Sin(edgeAngle)) + centerY;

                    firstEdgeX = ray4X;
                    firstEdgeY = ray4Y;

                    // Each triangle runs from the centre to the previous edge tip (ray4) and the
                    // next edge tip (ray5). Odd rays end on an edge with the skew subtracted and
                    // even rays on one with it added, so with skew s odd rays span step - 2s and
                    // even rays step + 2s. For example, revolve 0.25 gives 0.5 and 1.5 steps.
                    for (int rayIndex = 1; rayIndex <= raycount; rayIndex++)
                    {
                        shift_even = rayIndex % 2 == 0;

                        if (shift_even == true)
                        {
                            alt1 = color1;
                            alt2 = color2;
                            edgeAngle = angleStep * (rayIndex + 0.5) + rayAngle;
                        }
                        else
                        {
                            alt1 = color2;
                            alt2 = color1;
                            edgeAngle = angleStep * (rayIndex + 0.5) - rayAngle;
                        }

                        // The last ray ends on the stored first edge instead of a recomputed one,
                        // so the fan closes without a gap; with an odd ray count that last ray
                        // spans exactly one step.
                        if (rayIndex < raycount)
                        {
                            ray5X = (rayLength * Math.Cos(edgeAngle)) + centerX;
                            ray5Y = (rayLength * Math.Sin(edgeAngle)) + centerY;
                        }
                        else
                        {
                            ray5X = firstEdgeX;
                            ray5Y = firstEdgeY;
                        }

                        point1 = new PointF((float)centerX, (float)centerY);
                        point2 = new PointF((float)ray4X, (float)ray4Y);
                        point3 = new PointF((float)ray5X, (float)ray5Y);
                        System.Drawing.PointF[] points = new System.Drawing.PointF[] { point1, point2, point3 };

                        // The solid brush and pen use alt1 and serve as the fill for non-gradient
                        // cases and the outline otherwise.
                        System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(alt1.A, alt1.R, alt1.G, alt1.B));
                        System.Drawing.Pen myPen = new System.Drawing.Pen(myBrush, lineWidth);

                        if (filld == true)
                        {
                            // Gradient end point on the ray's middle direction (rayIndex steps),
                            // (1 + rayLength) * extframe out. Since this lies past the tip, the
                            // tip stops short of the gradient's end colour.
                            ray1X = (1 + rayLength) * extframe * Math.Cos(angleStep * rayIndex) + centerX;
                            ray1Y = (1 + rayLength) * extframe * Math.Sin(angleStep * rayIndex) + centerY;
                            PointF point4 = new PointF((float)ray1X, (float)ray1Y);
                            PointF lastPoint1 = point1;

                            // For gradients across the ray, the gradient runs from the previous
                            // edge tip to the next edge tip instead of from the far point to the
                            // centre.
                            if (grdray == true)
                            {
                                point4 = point2;
                                lastPoint1 = point3;
                            }
                            // A gradient is built only when its two end points are more than 5
                            // pixels apart; shorter spans fall back to the solid fill, which
                            // avoids a gradient line of zero or near-zero length.
                            if (Math.Sqrt((double)(
                              (point4.X - lastPoint1.X) * (point4.X - lastPoint1.X) +
                              (point4.Y - lastPoint1.Y) * (point4.Y - lastPoint1.Y))) > 5)
                            {
                                // The alpha gradient takes precedence over the colour gradient
                                // when both are set. Here alt1 is opaque at point4 and fades to
                                // transparent at the other end.
                                if (alpgrd == true && grdswp == true)
                                {
                                    try
                                    {
                                        System.Drawing.Drawing2D.LinearGradientBrush linGrBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                           point4,
                                           lastPoint1,
                               System.Drawing.Color.FromArgb(alt1.A, alt1.R, alt1.G, alt1.B),
                                System.Drawing.Color.FromArgb(0, alt1.R, alt1.G, alt1.B));

                                        dstArgs.Graphics.FillPolygon(linGrBrush, points, FillMode.Winding);
                                        linGrBrush.Dispose();
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (alpgrd == true && grdswp != true)
                                {
                                    // Reverse alpha gradient, transparent at point4 and reaching
                                    // alt1's own alpha at lastPoint1.
                                    try
                                    {
                                        System.Drawing.Drawing2D.LinearGradientBrush linGrBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                           point4,
                                           lastPoint1,
                               System.Drawing.Color.FromArgb(0, alt1.R, alt1.G, alt1.B),
                                System.Drawing.Color.FromArgb(alt1.A, alt1.R, alt1.G, alt1.B));

                                        dstArgs.Graphics.FillPolygon(linGrBrush, points, FillMode.Winding);
                                        linGrBrush.Dispose();
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (colgrd == true && grdswp == true)
                                {
                                    // Colour gradient from alt1 at point4 to alt2 at lastPoint1;
                                    // an exception from building or filling skips this ray and
                                    // drawing continues.
                                    try
                                    {
                                        System.Drawing.Drawing2D.LinearGradientBrush linGrBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                            point4,
                            lastPoint1,
                                System.Drawing.Color.FromArgb(alt1.A, alt1.R, alt1.G, alt1.B),
                                System.Drawing.Color.FromArgb(alt2.A, alt2.R, alt2.G, alt2.B));

                                        dstArgs.Graphics.FillPolygon(linGrBrush, points, FillMode.Winding);
                                        linGrBrush.Dispose();
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (colgrd == true && grdswp != true)
                                {
                                    // Same two colours with the end points reversed, so alt1 sits
                                    // at lastPoint1 and alt2 at point4.
                                    try
                                    {
                                        System.Drawing.Drawing2D.LinearGradientBrush linGrBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                            lastPoint1,
                            point4,
                                System.Drawing.Color.FromArgb(alt1.A, alt1.R, alt1.G, alt1.B),
                                System.Drawing.Color.FromArgb(alt2.A, alt2.R, alt2.G, alt2.B));

                                        dstArgs.Graphics.FillPolygon(linGrBrush, points, FillMode.Winding);
                                        linGrBrush.Dispose();
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    // No gradient selected: plain fill with the ray's alternating
                                    // colour.
                                    dstArgs.Graphics.FillPolygon(myBrush, points, FillMode.Winding);
                                }
                            }
                            else
                            {
                                dstArgs.Graphics.FillPolygon(myBrush, points, FillMode.Winding);
                            }
                        }
                        else
                        {
                            // Outline mode traces the triangle, including both edges to the
                            // centre, with the environment brush width.
                            dstArgs.Graphics.DrawPolygon(myPen, points);
                        }
                        // The pen and brush are created for every ray and released here before the
                        // next one.
                        myPen.Dispose();
                        myBrush.Dispose();

                        // The next ray starts on this ray's closing edge, so adjacent triangles
                        // share an edge exactly.
                        ray4X = ray5X;
                        ray4Y = ray5Y;
                    }
                }
            }

        }
    }
}
