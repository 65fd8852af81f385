using IxriVia.Mathematics.LinearAlgebra;

namespace IxriVia.ImageProcessing.Operations
{
    public partial class FIRMinMaxOperation
    {
        /// <summary>
        /// Weighted local minimum: each neighbour under the kernel (centred on the pixel, clipped
        /// at the borders) pulls the pixel towards its own value by its kernel weight, and the
        /// lowest result is kept.
        /// </summary>
        public static void MinFilter(BitmapPlane srcPlane, BitmapPlane dstPlane, MatrixFloat kernel)
        {
            WeightedExtreme(srcPlane, dstPlane, kernel, -1);
        }

        /// <summary>
        /// Weighted local maximum, as MinFilter keeping the highest result.
        /// </summary>
        public static void MaxFilter(BitmapPlane srcPlane, BitmapPlane dstPlane, MatrixFloat kernel)
        {
            WeightedExtreme(srcPlane, dstPlane, kernel, 1);
        }

        private static void WeightedExtreme(BitmapPlane srcPlane, BitmapPlane dstPlane, MatrixFloat kernel, float sign)
        {
            dstPlane.New(srcPlane.Width, srcPlane.Height);
            int halfX = kernel.NCols / 2;
            int halfY = kernel.NRows / 2;

            for (int y = 0; y < srcPlane.Height; y++)
                for (int x = 0; x < srcPlane.Width; x++)
                {
                    float value = srcPlane[x, y];
                    float best = value;
                    for (int ky = 0; ky < kernel.NRows; ky++)
                    {
                        int sy = y + ky - halfY;
                        if (sy < 0 || sy >= srcPlane.Height)
                            continue;
                        for (int kx = 0; kx < kernel.NCols; kx++)
                        {
                            int sx = x + kx - halfX;
                            if (sx < 0 || sx >= srcPlane.Width)
                                continue;
                            float candidate = value + kernel[ky, kx] * (srcPlane[sx, sy] - value);
                            if ((candidate - best) * sign > 0)
                                best = candidate;
                        }
                    }
                    dstPlane[x, y] = best;
                }
        }
    }
}
