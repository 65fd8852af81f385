/*
 * Copies screen pixels into a new 32-bit ARGB bitmap that the caller owns and should dispose. A
 * negative index captures the virtual screen, the rectangle spanning all monitors, whose origin
 * can be negative. Otherwise the bounds of Screen.AllScreens[screenIndex] are used, and an
 * out-of-range index throws.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace IxriVia.Utilities
{
    /// <summary>
    /// Captures a screen or the whole virtual screen
    /// </summary>
    public class ScreenCapture
    {
        public static Bitmap Capture(int screenIndex)
        {
            Rectangle screenRect;
            if (screenIndex < 0)
                screenRect = SystemInformation.VirtualScreen;
            else
                screenRect = Screen.AllScreens[screenIndex].Bounds;

            Bitmap bmp = new Bitmap(screenRect.Width, screenRect.Height, PixelFormat.Format32bppArgb);
            using (var graph = Graphics.FromImage(bmp))
            {
                graph.CopyFromScreen(screenRect.X, screenRect.Y, 0, 0, screenRect.Size, CopyPixelOperation.SourceCopy);
            }

            return bmp;
        }

    }
}
