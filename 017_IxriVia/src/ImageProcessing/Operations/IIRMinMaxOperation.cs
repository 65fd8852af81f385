using System;

namespace IxriVia.ImageProcessing.Operations
{
    public partial class IIRMinMaxOperation
    {
        /// <summary>
        /// Local minimum in place: a recursive envelope that never lies above the pixel values
        /// and rises back from a dark pixel towards the values around it, by the decay of
        /// IIRSmoothOperation (0.707 of the way left at filterSize pixels).
        /// </summary>
        public static void MinFilter(BitmapPlane plane, float filterSize)
        {
            Envelope(plane, filterSize, -1);
        }

        /// <summary>
        /// Local maximum in place: as MinFilter, with an envelope that never lies below the pixel
        /// values.
        /// </summary>
        public static void MaxFilter(BitmapPlane plane, float filterSize)
        {
            Envelope(plane, filterSize, 1);
        }

        /// <summary>
        /// Runs the envelope forwards and backwards along every row, then every column; the sign
        /// is 1 for the maximum and -1 for the minimum.
        /// </summary>
        private static void Envelope(BitmapPlane plane, float filterSize, float sign)
        {
            float a = IIRSmoothOperation.Decay(filterSize);
            float[,] p = plane.Elements;
            int w = plane.Width, h = plane.Height;

            for (int y = 0; y < h; y++)
            {
                float s = p[y, 0];
                for (int x = 0; x < w; x++)
                    p[y, x] = s = Follow(s, p[y, x], a, sign);
                for (int x = w - 1; x >= 0; x--)
                    p[y, x] = s = Follow(s, p[y, x], a, sign);
            }
            for (int x = 0; x < w; x++)
            {
                float s = p[0, x];
                for (int y = 0; y < h; y++)
                    p[y, x] = s = Follow(s, p[y, x], a, sign);
                for (int y = h - 1; y >= 0; y--)
                    p[y, x] = s = Follow(s, p[y, x], a, sign);
            }
        }

        private static float Follow(float envelope, float value, float a, float sign)
        {
            float decayed = a * envelope + (1 - a) * value;
            return (decayed - value) * sign > 0 ? decayed : value;
        }
    }
}
