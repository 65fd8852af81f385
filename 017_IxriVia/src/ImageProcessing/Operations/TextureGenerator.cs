using System;
using IxriVia.Mathematics.LinearAlgebra;
using IxriVia.Mathematics;
using System.Drawing;

namespace IxriVia.ImageProcessing.Operations
{
    public class TextureGenerator
    {
        /// <summary>
        /// A 2 × 2 checker tile with 0 at top-left and bottom-right and 1 elsewhere. Size 10, 10
        /// gives a 20 × 20 tile.
        /// </summary>
        public static BitmapPlane CreatePixelTexture(int xPixSize, int yPixSize)
        {
            var texture = new BitmapPlane(xPixSize * 2, yPixSize * 2);

            texture.FillRect(new Rectangle(0, 0, xPixSize, yPixSize), 0);
            texture.FillRect(new Rectangle(xPixSize, 0, xPixSize, yPixSize), 1);
            texture.FillRect(new Rectangle(0, yPixSize, xPixSize, yPixSize), 1);
            texture.FillRect(new Rectangle(xPixSize, yPixSize, xPixSize, yPixSize), 0);

            return texture;
        }

        public static BitmapPlane CreateGaussTexture(int size, float spread)
        {
            var texture = new BitmapPlane(size, size);

            // For even sizes, the peak sits one half-pixel right and below the geometric centre.
            int half = size / 2;
            float spreadSqr = spread * spread;

            for (int x = 0; x < size; x++)
                for (int y = 0; y < size; y++)
                {
                    // The squared distance from the centre goes into exp(−d² / spread²). The peak
                    // is 1, and spread 2 at distance 2 gives about 0.37.
                    texture[x, y] = RealMath.Sqr(x-half)+RealMath.Sqr(y-half);
                    texture[x, y] = (float)Math.Exp(-texture[x, y] / spreadSqr);
                }

            return texture;
        }

        public static PlanarBitmap TextureBitmap(BitmapPlane plane)
        {
            // Builds a three-plane bitmap from the single plane.
            return plane.ToPlanarBitmap(3);
        }
        

    }
}
