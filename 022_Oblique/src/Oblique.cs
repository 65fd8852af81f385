/*
 * Paint.NET effect that shears the image with wrap-around and smooths the result by averaging
 * several bilinear samples per pixel. The constructor registers the effect, and CreateConfigDialog
 * offers three integer amounts. Render reads them back from the ThreeAmountsConfigToken: the first
 * two, divided by 100, become shear factors, and the third sets how many subpixel samples are
 * taken. Render builds the sample offsets once per call, then fills each rectangle of interest row
 * by row through a raw pointer into the destination surface.
 */
using PaintDotNet;
using PaintDotNet.Effects;

using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Oblique
{
    [Guid("270DCBF1-CE42-411e-9885-162E2BFA8265")]
    public class Oblique : PaintDotNet.Effects.Effect

    {
 
        public override unsafe void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            // get amount and selection
            ThreeAmountsConfigToken amounts = (ThreeAmountsConfigToken)parameters;
            Rectangle selection = EnvironmentParameters.GetSelection(srcArgs.Bounds).GetBoundsInt();            

            
            // A value of 50 gives 0.5, so a sample shifts half a row for each column it lies from
            // the horizontal centre; yShear does the same for columns per row.
            double xShear = amounts.Amount1 / 100.0f;
            double yShear = amounts.Amount2 / 100.0f;

            int n = amounts.Amount3;

            // With n = 0 there is a single sample at offset (0,0); the dialog maximum of 7 gives
            // 50 samples.
            int samples = 1 + n * n;

            PointF[] offSets = new PointF[samples];
            PointF offSet = new PointF(0, 0);
            for (int i=0; i<samples; i++)
            {
                // Spreads the offsets over a lattice in [0,1). For n = 2, samples = 5 and i = 0..4
                // gives x = 0, 0.4, 0.8, 0.2, 0.6 and y = 0, 0.2, 0.4, 0.6, 0.8.
                double x = ((i * n) % samples) / (double)samples;
                double y = ((i * 1) % samples) / (double)samples;
                x = x - (int) x;
                offSets[i] = new PointF((float) x, (float) y);
            }

            for (int i = startIndex; i < (startIndex + length); ++i)
            {
                Rectangle rect = rois[i];
                Surface dst = dstArgs.Surface;
                Surface src = srcArgs.Surface;

                int width = dst.Width;
                int height = dst.Height;

                // Shear is measured from the surface centre, so the centre pixel stays in place.
                int xOff = dst.Width / 2;
                int yOff = dst.Height / 2;


                for (int y = rect.Top; y < rect.Bottom; ++y)
                {
                    ColorBgra* pDst = dst.GetPointAddressUnchecked(rect.Left, y);

                    double realSampleX;
                    double realSampleY;

                    for (int x = rect.Left; x < rect.Right; ++x)
                    {
                        int cB = 0;
                        int cG = 0;
                        int cR = 0;
                        int cA = 0;

                        foreach (PointF sample in offSets)
                        {
                            // Only the shear term is reduced modulo height. For example, with
                            // xShear 0.5 and a width of 200, column 150 reads from 25 rows lower.
                            realSampleY = sample.Y + (y - yOff + ((x - xOff) * xShear) % height) + yOff;

                            // One add or subtract of the height wraps samples that leave the
                            // surface back in from the opposite edge.
                            if (realSampleY < 0)
                            {
                                realSampleY += dst.Height;
                            }
                            if (realSampleY >= dst.Height)
                            {
                                realSampleY -= dst.Height;
                            }
                            realSampleX = sample.X + (x - xOff + ((y - yOff) * yShear) % width) + xOff;
                            if (realSampleX < 0)
                            {
                                realSampleX += dst.Width;
                            }
                            if (realSampleX >= dst.Width)
                            {
                                realSampleX -= dst.Width;
                            }
                            
                            ColorBgra col = src.GetBilinearSample((float) realSampleX, (float)realSampleY, true);

                            // The channel sums stay within 50 × 255, which fits an int. They are
                            // then divided by the sample count, truncating the result.
                            cB += col.B;
                            cG += col.G;
                            cR += col.R;
                            cA += col.A;
                        }
                        *pDst = ColorBgra.FromBgra((byte) (cB / samples), (byte) (cG / samples), (byte) (cR / samples), (byte) (cA / samples));
                        // The pointer is fetched again at rect.Left for each row, so stepping it
                        // only moves along the current row.
                        pDst++;
                    }
                }
            }
        }


        public override EffectConfigDialog CreateConfigDialog()
        {
            // Amount3 is capped at 7 so that each pixel takes at most 50 samples.
            ThreeAmountsConfigDialog dialog = new ThreeAmountsConfigDialog();
            dialog.Amount1Label = Strings.Oblique_Amount1_Name;
            dialog.Amount1Minimum = -200;
            dialog.Amount1Maximum = 200;
            dialog.Amount1Default = 0;
            dialog.Amount2Label = Strings.Oblique_Amount2_Name;
            dialog.Amount2Minimum = -200;
            dialog.Amount2Maximum = 200;
            dialog.Amount2Default = 50;
            dialog.Amount3Label = Strings.Oblique_Amount3_Name;
            dialog.Amount3Minimum = 0;
            dialog.Amount3Maximum = 7;
            dialog.Amount3Default = 2;
            dialog.Text = Strings.Oblique_Name;

            return dialog;
        }

        /// <summary>
        /// Passes the effect name and image resource to the base class, with no shortcut key.
        /// </summary>
        public Oblique()
            : base(Strings.Oblique_Name, global::Oblique.Properties.Resources.Oblique, System.Windows.Forms.Keys.None, null, EffectDirectives.None, true)
        {

             
        }
    }
}
