/*
 * Replaces the bottom half of the image with a vertical mirror of its top half. It copies pixel by
 * pixel over rois[startIndex] through rois[startIndex + length − 1].
 */
using PaintDotNet;
using PaintDotNet.Effects;
using System.Drawing;

namespace PaintDotNet.Effects
{
    internal class MirrorTopOverBottom : Effect
    {
        public MirrorTopOverBottom()
            : base("Mirror top half over bottom half", null, "Mirror", EffectFlags.None)
        {
        }

        public unsafe override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, System.Drawing.Rectangle[] rois, int startIndex, int length)
        {
            // Integer division: with an odd height of 7, HalfHeight is 3, so the middle row 3 maps
            // to 7 − 3 − 1 = 3, which is itself.
            int HalfHeight = srcArgs.Height / 2;

            while (length-- > 0)
            {
                Rectangle roi = rois[startIndex];

                for (int y = roi.Top; y < roi.Bottom; y++)
                {
                    // These addresses are unchecked, so every rectangle must lie inside both
                    // surfaces.
                    ColorBgra* dstPixelPtr = dstArgs.Surface.GetPointAddressUnchecked(roi.Left, y);

                    // Rows above HalfHeight take their own source row, the others the vertical
                    // mirror y → Height - 1 - y. With height 6, row 5 takes row 0.
                    int srcY = (y < HalfHeight) ? y : srcArgs.Height - y - 1;
                    for (int x = roi.Left; x < roi.Right; x++)
                    {
						*dstPixelPtr = *srcArgs.Surface.GetPointAddressUnchecked(x, srcY);
						
						dstPixelPtr++;
                    }
                }

                ++startIndex;
            }				
        }
    }
}
