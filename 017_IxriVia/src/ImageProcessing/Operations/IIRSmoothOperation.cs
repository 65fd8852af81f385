using System;

namespace IxriVia.ImageProcessing.Operations
{
    public partial class IIRSmoothOperation
    {
        /// <summary>
        /// Smooths the plane in place with a first-order recursive (exponential) filter, run
        /// forwards and backwards along every row and then every column, so the result is
        /// symmetric. Only dstPlane is used: the in-place base has already copied the source into it.
        /// </summary>
        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            float a = Decay(FilterSize);
            float[,] p = dstPlane.Elements;
            int w = dstPlane.Width, h = dstPlane.Height;

            for (int y = 0; y < h; y++)
            {
                float s = p[y, 0];
                for (int x = 0; x < w; x++)
                    p[y, x] = s = a * s + (1 - a) * p[y, x];
                for (int x = w - 1; x >= 0; x--)
                    p[y, x] = s = a * s + (1 - a) * p[y, x];
            }
            for (int x = 0; x < w; x++)
            {
                float s = p[0, x];
                for (int y = 0; y < h; y++)
                    p[y, x] = s = a * s + (1 - a) * p[y, x];
                for (int y = h - 1; y >= 0; y--)
                    p[y, x] = s = a * s + (1 - a) * p[y, x];
            }
        }

        /// <summary>
        /// Factor by which a value's weight falls per pixel, so that at a distance of filterSize
        /// it has fallen to 0.707 (3dB).
        /// </summary>
        internal static float Decay(float filterSize)
        {
            return (float)Math.Pow(Math.Sqrt(0.5), 1.0 / filterSize);
        }
    }
}
