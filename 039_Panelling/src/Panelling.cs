/*
 * Shifts the whole image by a set number of pixels on each axis and wraps pixels that leave one
 * edge back in at the opposite edge, as a Paint.NET distort effect. CreateConfigDialog offers
 * three integers, and Render multiplies the panel count by each offset. For every destination
 * pixel in the requested rectangles, Render then copies the source pixel at the shifted, wrapped
 * position.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using System.Drawing;
using System.Drawing.Imaging;

namespace Panelling
{
    public class Panelling : Effect
    {
        public static string StaticSubMenuName
        {
            get { return PdnResources.GetString("DistortSubmenu.Name"); }
        }

        /// <summary>
        /// Only the rois entries from startIndex through startIndex + length - 1 are written, so
        /// separate calls can each fill their own slice of rectangles.
        /// </summary>
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            ThreeAmountsConfigToken token = (ThreeAmountsConfigToken)parameters;
            // Get the selection and its bounds if present
            PdnRegion selectionRegion = this.EnvironmentParameters.GetSelection(srcArgs.Bounds);
            Rectangle selectionBounds = selectionRegion.GetBoundsInt();

            // Amount1 moves rows and Amount2 moves columns; the dialog limits both to -500..500
            // and the panel count to 1..100.
            int verticalOffset = token.Amount1;
            int horizontalOffset = token.Amount2;
            int panels = token.Amount3;

            for (int rectIndex = startIndex; rectIndex < startIndex + length; rectIndex++)
            {
                Rectangle rect = rois[rectIndex];

                Surface dst = dstArgs.Surface;
                Surface src = srcArgs.Surface;

                // Wrapping uses the full surface size rather than the rectangle, so source pixels
                // can come from anywhere in the image.
                int width = dst.Width;
                int height = dst.Height;

                for (int y = rect.Top; y < rect.Bottom; ++y)
                {
                    unsafe
                    {
                        // dstRow starts at the rectangle's left edge on row y and moves one pixel
                        // per x step.
                        ColorBgra* dstRow = dst.GetPointAddressUnchecked(rect.Left, y);

                        for (int x = rect.Left; x < rect.Right; ++x)
                        {
                            int xOffsetFactor = (panels * horizontalOffset);
                            int srcX = (x + xOffsetFactor) % width;
                            // C# % keeps the dividend's sign, so a negative sum leaves a remainder
                            // in (-width, 0], and one added width brings it into [0, width); with
                            // width 200, x 10, 3 panels and offset -40, 10 - 120 = -110, which
                            // becomes 90.
                            if (srcX < 0)
                            {
                                srcX = srcX + width;
                            }


                            int yOffsetFactor = (panels * verticalOffset);
                            // The same wrap applies vertically, with height in place of width.
                            int srcY = (y + yOffsetFactor) % height;
                            if (srcY < 0)
                            {
                                srcY = srcY + height;
                            }

                            *dstRow = src[srcX, srcY];
                            ++dstRow;
                        }
                    }
                }
            }
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            ThreeAmountsConfigDialog window = new ThreeAmountsConfigDialog();

            window.Amount1Label = Strings.Panelling_Amount1_Name;
            window.Amount1Minimum = -500;
            window.Amount1Maximum = 500;
            window.Amount1Default = 0;

            window.Amount2Label = Strings.Panelling_Amount2_Name;
            window.Amount2Minimum = -500;
            window.Amount2Maximum = 500;
            window.Amount2Default = 0;

            window.Amount3Label = Strings.Panelling_Amount3_Name;
            window.Amount3Minimum = 0x001;
            window.Amount3Maximum = 100;
            window.Amount3Default = 0x001;

            window.Text = Strings.Panelling_Name;

            return window;
        }

        public Panelling() : base(Strings.Panelling_Name, Properties.Resources.Panelling, StaticSubMenuName, EffectDirectives.None, true)
        {

        }
    }
}
