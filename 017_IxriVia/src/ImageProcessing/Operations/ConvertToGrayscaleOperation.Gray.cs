namespace IxriVia.ImageProcessing.Operations
{
    public partial class ConvertToGrayscaleOperation
    {
        /// <summary>
        /// Returns a new plane with the luminance of the bitmap's R, G, B planes
        /// (0.299 R + 0.587 G + 0.114 B); a single-plane bitmap gives a copy of its plane.
        /// </summary>
        public static BitmapPlane ConvertToGrayscale(PlanarBitmap bitmap)
        {
            var grayPlane = new BitmapPlane(bitmap.Planes[0]);
            if (bitmap.PlaneCount < 3)
                return grayPlane;

            BitmapPlane r = bitmap.Planes[0], g = bitmap.Planes[1], b = bitmap.Planes[2];
            for (int y = 0; y < grayPlane.Height; y++)
                for (int x = 0; x < grayPlane.Width; x++)
                    grayPlane[x, y] = 0.299f * r[x, y] + 0.587f * g[x, y] + 0.114f * b[x, y];
            return grayPlane;
        }
    }
}
