using System.Drawing;
using System.Drawing.Imaging;
using PaintDotNet;

namespace ImageShackUpload
{
    public static class PdnReflection
    {
        /// <summary>
        /// Copies the given rectangle of a surface into a new image.
        /// </summary>
        public static Image GetImage(Surface surface, Rectangle rect)
        {
            using (Bitmap whole = surface.CreateAliasedBitmap())
            {
                return whole.Clone(rect, PixelFormat.Format32bppArgb);
            }
        }
    }
}
