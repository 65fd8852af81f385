using PaintDotNet;
using PaintDotNet.Effects;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using System.Text;

[assembly : AssemblyTitle("Water")]
[assembly : AssemblyDescription("")]

namespace Water 
{
    public class Water : PaintDotNet.Effects.Effect
    {
        public static string StaticSubMenuName
        {
            get
            {
                return PdnResources.GetString("DistortSubmenu.Name");
            }
        }

        PaintDotNet.Effects.BlurEffect blurEffect;
        PaintDotNet.Effects.BrightnessAndContrastAdjustment bcAdjustment;
        PaintDotNet.UserBlendOps.ScreenBlendOp screenBlendOp;

        /// <summary>
        /// Render may run on several threads at once, so each thread keeps its own sample count; it
        /// is reset before every pixel's window.
        /// </summary>
        [ThreadStatic]
        static int count;  // Used by the Accum and UnAccum routines.

        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            ThreeAmountsConfigToken token = (ThreeAmountsConfigToken) parameters;

            Rectangle selection = EnvironmentParameters.GetSelection(srcArgs.Bounds).GetBoundsInt();

            int amount1 = token.Amount1;
            int amount2 = token.Amount2;
            int offset  = token.Amount3;

            // Added for speed.  Unfortunately I never figured how to use 
            // SurfaceUtilities.ExpandStride to further speed up the render.
            float two = (float) 2.0;

            // One loop for each ROI rectangle
            for (int i = startIndex; i < startIndex + length; i++) 
			{
                Rectangle r = rois[i];
                Surface dst = dstArgs.Surface;
                Surface src = srcArgs.Surface;

                // Waterline row as a percentage of image height: 500 * 50 / 100 = 250. Only rows
                // strictly below it are rippled.
                int level = dst.Height * amount1/100;
                // Integer division happens before the float conversion: a height of 500 with
                // Amount2 = 10 gives 50, and a height of 505 also gives 50.
                float amp = dst.Height/amount2;

                // x,y loops for each pixel in ROI(s)
                for (int y = r.Top; y < r.Bottom; ++y)
                {
                    // Smoothing window rows, clamped to the image. An offset of 0 gives a single
                    // sample, and 10 gives up to 21 x 21 samples.
                    int iJMin = y - offset;
                    if (iJMin < 0) iJMin = 0;

                    int iJMax = y + offset;
                    if (iJMax >= dst.Height) iJMax = dst.Height - 1;
                    
                    for (int x = r.Left; x < r.Right; x++)
                    {
                        if (y > level)
                        {
                            // Window columns, clamped to the image width in the same way.
                            int iIMin = x - offset;
                            if (iIMin < 0) iIMin = 0;
                            int iIMax = x + offset;
                            if (iIMax >= dst.Width) iIMax = dst.Width - 1;

                            int a = 0, g = 0, b = 0, r1 = 0;

                            // Reset variables for "Fast Average" filter
                            count = 0;  // Fast average is dependent on this variable.

                            int j, i1;
                            float A, S, T, u, v;
                            #region Icky math

                            for (j = iJMin; j <= iJMax; ++j)  // don't exceed top or bottom bounds
                            {
                                for (i1 = iIMin; i1 <= iIMax; ++i1)  // don't exceed left or right bounds
                                {
                                    // Simplified code with minor math optimization.
                                    // derived from Paint.NET's Wave Transform effect
                                    A = (amp * (j - level) / level);
                                    // Horizontal ripple. Its period grows with A, and A grows with
                                    // the distance below the waterline. Where A is 0 (the waterline
                                    // row, or an image less tall than Amount2) there is no ripple.
                                    S = A == 0 ? 0 : (float)(two * Math.Sin(i1 / A));
                                    T = A == 0 ? 0 : (float)(S + A * Math.Sin(j / A));

                                    // The term 2 * level - j mirrors row j about the waterline, so
                                    // with level 250, row 300 samples row 200 plus the ripple T.
                                    u = two * level - j + T;
                                    if (u < 0)
                                    {
                                        // Rows that fall outside the image are wrapped back by
                                        // its height.
                                        u = dst.Height + u;
                                    }
                                    if (u >= dst.Height)
                                    {
                                        u = u - dst.Height;
                                    }

                                    v = i1 + S;

                                    if (v < 0)
                                    {
                                        v = i1 - S;
                                    }
                                    if (v >= dst.Width)
                                    {
                                        v = i1 - S;
                                    }

                                    // Replaces the far-longer InterpolatedGetColor routine
                                    Accum(ref b, ref g, ref r1, ref a, src.GetBilinearSampleWrapped(v, u));
                                }
                            }

                            // Diminish bright reflections at top of water
                            float mult = (two * level - y) * 256.0f / level;
                            // The sum is not used for alpha, because Accum keeps only the last
                            // sample's alpha. It is scaled linearly: almost 256/256 just below the
                            // waterline, 0 at y = 2 * level, and negative further down, which
                            // ClampToByte turns into 0.
                            a = (int) (a * mult / 256);

                            #endregion Icky math

                            // Calls the Fast Average filter
                            dst[x, y] = UnAccum(b, g, r1, a);
                        }
                        else
                        {
                            // Rows at or above the waterline are copied unchanged.
                            dst[x, y] = src[x, y];
                        }
                    }
                }
            }
        }
 
        public override EffectConfigDialog CreateConfigDialog() 
        {
            ThreeAmountsConfigDialog dlg = new ThreeAmountsConfigDialog();

            // v1.4.3 Localization
            dlg.Amount1Label        = Strings.Water_Amount1_Name;
            // A minimum of 1 keeps level above 0, because level is a divisor in A and mult.
            dlg.Amount1Minimum      = 1;
            dlg.Amount1Maximum      = 100;
            dlg.Amount1Default      = 50;
            dlg.Amount2Label        = Strings.Water_Amount2_Name;
            // A minimum of 1 keeps the division in amp from dividing by zero.
            dlg.Amount2Minimum      = 1;
            dlg.Amount2Maximum      = 100;
            dlg.Amount2Default      = 10;
            dlg.Amount3Label        = Strings.Water_Amount3_Name;
            // Amount3 is the smoothing radius in pixels, and each step adds a ring of samples per
            // pixel.
            dlg.Amount3Minimum      = 0;
            dlg.Amount3Maximum      = 10;
            dlg.Amount3Default      = 0;

            dlg.Text                = Strings.Water_Name;

            return dlg;
        }

        /// <summary>
        /// The colour channels are summed for the box average, but alpha is overwritten, so the
        /// caller receives the alpha of the last sample.
        /// </summary>
        void Accum(ref int b, ref int g, ref int r, ref int a, ColorBgra col)  // very fast average averaging
        {
            // Super fast routine due to color by color averaging and other optimizations.
            count++;
            b = b + col.B;
            g = g + col.G;
            r = r + col.R;
            a = col.A;
        }

        ColorBgra UnAccum(int b, int g, int r, int a)
        {
            // count is at least 1 here because every window holds at least its own pixel.
            float mult = (float) count;

            ColorBgra answer = ColorBgra.FromBgra(
                            Utility.ClampToByte(b/mult),
                            Utility.ClampToByte(g/mult),
                            Utility.ClampToByte(r/mult),
                            Utility.ClampToByte(a));

            // Resetting here, as well as before each window, keeps a stale count from leaking into
            // the next pixel.
            count = 0;
            return answer;
        }

        public Water() : base(Strings.Water_Name, Properties.Resources.Water, StaticSubMenuName, EffectDirectives.None, true)
        {
            this.blurEffect = new BlurEffect();
            this.bcAdjustment = new PaintDotNet.Effects.BrightnessAndContrastAdjustment();
            this.screenBlendOp = new PaintDotNet.UserBlendOps.ScreenBlendOp();
        }
    }
}
