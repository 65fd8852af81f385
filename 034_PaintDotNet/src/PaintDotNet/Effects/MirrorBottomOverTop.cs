/*
 * An effect that reflects the lower half of the image onto the upper half and leaves the lower
 * half as it is. Render handles length rectangles from rois, starting at startIndex, and copies
 * each of their rows into the destination one pixel at a time.
 */
using System.Drawing;
using System.Drawing.Imaging;
using PaintDotNet;
using PaintDotNet.Effects;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    internal class MirrorBottomOverTop
		: Effect
	{

        public MirrorBottomOverTop()
            : base("Mirror bottom half over top half", null,"Mirror", PaintDotNet.Effects.EffectFlags.None)
		{
        }

        /// <summary>
        /// Rows above halfHeight take the row mirrored from the bottom, Height - y - 1; lower rows
        /// take their own. Height 10 gives halfHeight 5: row 0 reads row 9, row 4 reads row 5.
        /// </summary>
        unsafe public override void Render(EffectConfigToken parameters, PaintDotNet.RenderArgs dstArgs, PaintDotNet.RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            // Integer division: for an odd height such as 5, halfHeight is 2, so rows 0 and 1 read
            // rows 4 and 3 and the middle row 2 keeps its own pixels.
            int halfHeight = srcArgs.Height / 2;
            while (length > 0)
            {
                Rectangle r = rois[startIndex];
                for (int y = r.Top; y < r.Bottom; y++)
                {
                    if (y < halfHeight)
                    {
                        // The destination pointer starts at the row's left edge and advances one
                        // pixel per x, while the source address is looked up for each pixel; the
                        // unchecked lookups need the rectangle to lie inside both surfaces.
                        ColorBgra* dstPtr = dstArgs.Surface.GetPointAddressUnchecked(r.Left, y);
                        for (int x = r.Left; x < r.Right; x++)
                        {
                            *dstPtr = *srcArgs.Surface.GetPointAddressUnchecked(x, srcArgs.Height - y - 1);
                            ++dstPtr;
                        }
                    }
                    else
                    {
                        // Rows from halfHeight down are copied unchanged.
                        ColorBgra* dstPtr = dstArgs.Surface.GetPointAddressUnchecked(r.Left, y);
                        for (int x = r.Left; x < r.Right; x++)
                        {
                            *dstPtr = *srcArgs.Surface.GetPointAddressUnchecked(x, y);
                            ++dstPtr;
                        }
                    }
                }
                ++startIndex;
                --length;
            }
        }
    }
}
