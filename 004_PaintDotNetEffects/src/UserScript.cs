/*
 * Fills each rendered rectangle with vertical bars that blend the primary colour into the
 * secondary colour, with one random bar length per column. The Render override copies the dialog's
 * three amounts into Amount1 to Amount3 before the per-rectangle Render reads them.
 * CreateConfigDialog sets their ranges: anchor 0 to 2, scale 1 to 10000 percent, seed 0 to 999999.
 * Separately rendered rectangles line up because each column's length depends only on the seed and
 * the column's offset from the selection's left edge.
 */
using System;
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects
{
    public partial class UserScript
        : Effect
    {
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            // The cast throws InvalidCastException if the token is not a ThreeAmountsConfigToken.
            ThreeAmountsConfigToken args = (ThreeAmountsConfigToken)parameters;
            Amount1 = args.Amount1;
            Amount2 = args.Amount2;
            Amount3 = args.Amount3;
            // Only the slice of rois from startIndex for length entries is drawn in this call.
            for (int index = startIndex; index < startIndex + length; ++index)
            {
                Render(dstArgs.Surface, srcArgs.Surface, rois[index]);
            }
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            ThreeAmountsConfigDialog dialog = new ThreeAmountsConfigDialog();
            dialog.Text = "Gradient Bars";
            // The three words name slider values 0, 1 and 2, matching the anchor cases in Render.
            dialog.Amount1Label = "Top               Center              Bottom";
            dialog.Amount1Minimum = 0;
            dialog.Amount1Maximum = 2;
            dialog.Amount1Default = 0;
            dialog.Amount2Label = "Scale (%)";
            dialog.Amount2Minimum = 1;
            dialog.Amount2Maximum = 10000;
            dialog.Amount2Default = 100;
            dialog.Amount3Label = "Seed";
            dialog.Amount3Minimum = 0;
            dialog.Amount3Maximum = 999999;
            dialog.Amount3Default = 0;
            return dialog;
        }

        unsafe void Render(Surface dst, Surface src, Rectangle rect)
        {
            Rectangle selection = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            ColorBgra primary = EnvironmentParameters.PrimaryColor;
            ColorBgra secondary = EnvironmentParameters.SecondaryColor;
            // The generator is reseeded with Amount3 for every rectangle, so one seed always
            // yields the same sequence of heights, drawn one per column from selection.Left.
            Random rand = new Random(Amount3);
            // Discards one draw per column left of rect, so rect's first column gets the height it
            // would have had if rendering began at selection.Left; the loop does nothing when rect
            // starts at or before that edge.
            for (int i = selection.Left; i < rect.Left; i++)
            {
                rand.Next(selection.Height);
            }
            float x = 0.0f;
            for (int i = rect.Left; i < rect.Right; i++)
            {
                int height = rand.Next(selection.Height);
                // Scales the draw by Amount2 percent and adds 1, so height is never 0 in the
                // divisions below; for example, a draw of 50 at 150 percent gives 50*150/100+1 =
                // 76.
                height = height * Amount2 / 100 + 1;
                for (int j = rect.Top; j < rect.Bottom; j++)
                {
                    switch (Amount1)
                    {
                        case 0:
                            // Top anchor: x is 1 at the selection's top row and falls to 0
                            // height rows below it.
                            x = (float)(height - (j - selection.Top)) / height;
                            break;
                        case 1:
                            // Centre anchor: x is 0.5 at the selection's middle row and moves by 1
                            // over a band of height rows centred there.
                            x = (float)(height + selection.Height - 2 * (j - selection.Top)) / (2 * height);
                            break;
                        case 2:
                            // Bottom anchor: x is 0 at j = selection.Bottom and reaches 1 at j =
                            // selection.Bottom - height.
                            x = (float)(selection.Bottom - j) / height;
                            break;
                    }
                    // Clamping keeps the blend between the two colours, so rows past a bar's ends
                    // get pure primary or pure secondary.
                    if (x < 0.0f)
                    {
                        x = 0.0f;
                    }
                    if (x > 1.0f)
                    {
                        x = 1.0f;
                    }
                    // Pixels are written through a pointer, which is why the method is unsafe; src
                    // supplies only its bounds for the selection.
                    ColorBgra* dstPixel = dst.GetPointAddress(i, j);
                    // Every channel, alpha included, is interpolated linearly: x = 0.25 with
                    // primary R 200 and secondary R 0 gives 50.
                    dstPixel->R = Utility.ClampToByte(primary.R * x + secondary.R * (1f - x));
                    dstPixel->G = Utility.ClampToByte(primary.G * x + secondary.G * (1f - x));
                    dstPixel->B = Utility.ClampToByte(primary.B * x + secondary.B * (1f - x));
                    dstPixel->A = Utility.ClampToByte(primary.A * x + secondary.A * (1f - x));
                }
            }
        }
    }
}
