using System.Drawing;
using System.Drawing.Drawing2D;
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
            Bitmap image = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);
            using (Bitmap whole = surface.CreateAliasedBitmap())
            using (Graphics g = Graphics.FromImage(image))
            {
                g.CompositingMode = CompositingMode.SourceCopy;
                g.DrawImage(whole, new Rectangle(0, 0, rect.Width, rect.Height), rect, GraphicsUnit.Pixel);
            }
            return image;
        }
    }
}
