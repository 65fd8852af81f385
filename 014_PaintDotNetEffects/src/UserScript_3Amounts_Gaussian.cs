/*
 * Brightens or darkens each selected pixel of the source by a polynomial of its position relative
 * to the selection's centre, scaled by three amounts from a dialog. The public Render stores the
 * token's amounts in instance fields, then calls the private per-rectangle Render, which reads
 * only those fields.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using PaintDotNet;

namespace PaintDotNet.Effects
{
    public partial class UserScript
        : PaintDotNet.Effects.Effect
    {
        /// <summary>
        /// The amounts must be copied before the loop, because the private Render reads the fields
        /// rather than the token. The loop covers rois[startIndex] through rois[startIndex + length
        /// - 1].
        /// </summary>
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            ThreeAmountsConfigToken token = (ThreeAmountsConfigToken)parameters;
            this.Amount1 = token.Amount1;
            this.Amount2 = token.Amount2;
            this.Amount3 = token.Amount3;

            for (int i = startIndex; i < (startIndex + length); ++i)
            {
                this.Render(dstArgs.Surface, srcArgs.Surface, rois[i]);
            }
        }

        /// <summary>
        /// Amount1 and Amount2 are later divided by 10 and Amount3 by 100, so each default gives a
        /// factor of 1.0.
        /// </summary>
        public override EffectConfigDialog CreateConfigDialog()
        {
            ThreeAmountsConfigDialog result = new ThreeAmountsConfigDialog();
            result.Text = "Vibrato";
            result.Amount1Label = "X axis factor";
            result.Amount1Minimum = 0;
            result.Amount1Maximum = 300;
            result.Amount1Default = 10;
            result.Amount2Label = "Y axis factor";
            result.Amount2Minimum = 0;
            result.Amount2Maximum = 300;
            result.Amount2Default = 10;
            result.Amount3Label = "Z result factor";
            result.Amount3Minimum = 0;
            result.Amount3Maximum = 300;
            result.Amount3Default = 100;
            return result;
        }

        void Render(Surface dst, Surface src, Rectangle rect)
        {
            // Pixels outside this region are skipped, so their dst values are not written here.
            PdnRegion srcRegion = EnvironmentParameters.GetSelection(src.Bounds);
            double x_fact = this.Amount1 / 10.0;
            double y_fact = this.Amount2 / 10.0;
            double z_fact = this.Amount3 / 100.0;
            Rectangle selRect = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            // Integer division, so Left 0 and Right 10 give xcenter 5.
            long xcenter = (selRect.Right - selRect.Left) / 2 + selRect.Left;
            long ycenter = (selRect.Bottom - selRect.Top) / 2 + selRect.Top;

            ColorBgra CurrentPixel;
            for (int y = rect.Top; y < rect.Bottom; y++)
            {

                for (int x = rect.Left; x < rect.Right; x++)
                {
                    if (srcRegion.IsVisible(x, y))
                    {
                        // Divides by the half-size (at least 1), so x = selRect.Left maps to -1
                        // and x = 2 * xcenter - selRect.Left maps to +1.
                        double X_Displacement = (double)(x - xcenter) / Math.Max(xcenter - selRect.Left, 1);
                        double Y_Displacement = (double)(y - ycenter) / Math.Max(ycenter - selRect.Top, 1);
                        // The product is zero where X equals Y, where |X| equals x_fact, or where
                        // |Y| equals y_fact. At the centre (X = Y = 0), value is 0.5.
                        double value = 0.5 + (X_Displacement - Y_Displacement) * (X_Displacement - x_fact) * (X_Displacement + x_fact) * (Y_Displacement - y_fact) * (Y_Displacement + y_fact);
                        CurrentPixel = src.GetBilinearSample(x, y);
                        // With value 0.5 and z_fact 1.0, dim is 128. Each colour channel gets dim
                        // added and is clamped to 0–255; a negative value darkens, and alpha is
                        // unchanged.
                        int dim = (int)(256 * value * z_fact);
                        CurrentPixel.R = Utility.ClampToByte(CurrentPixel.R + dim);
                        CurrentPixel.G = Utility.ClampToByte(CurrentPixel.G + dim);
                        CurrentPixel.B = Utility.ClampToByte(CurrentPixel.B + dim);
                        dst[x, y] = CurrentPixel;
                    }
                }
            }
        }
    }
}
