// Stand-in for the Paint.NET host's API (see README): a surface with GDI+ drawing into its memory, and the selection.
using System;
using System.Drawing;

namespace PaintDotNet
{
    public class RenderArgs : IDisposable
    {
        private Bitmap bitmap;
        private Bitmap drawable;
        private Graphics graphics;

        public RenderArgs(Surface surface)
        {
            Surface = surface;
        }

        public Surface Surface { get; }
        public Rectangle Bounds => Surface.Bounds;
        public int Width => Surface.Width;
        public int Height => Surface.Height;
        public Size Size => Surface.Size;

        public Bitmap Bitmap => bitmap ?? (bitmap = Surface.CreateAliasedBitmap());

        /// <summary>Draws straight into the surface: GDI+ on Mono writes caller-owned memory only in the premultiplied
        /// format, which reads the same as the surface's straight alpha wherever the pixels are opaque.</summary>
        public Graphics Graphics => graphics ?? (graphics = Graphics.FromImage(drawable =
            new Bitmap(Surface.Width, Surface.Height, Surface.Stride, System.Drawing.Imaging.PixelFormat.Format32bppPArgb, Surface.Scan0)));

        public void Dispose()
        {
            graphics?.Dispose();
            graphics = null;
            drawable?.Dispose();
            drawable = null;
            bitmap?.Dispose();
            bitmap = null;
        }
    }

    public sealed class PdnRegion
    {
        private readonly Rectangle bounds;

        internal PdnRegion(Rectangle bounds)
        {
            this.bounds = bounds;
        }

        public Rectangle GetBoundsInt() => bounds;

        public bool IsVisible(int x, int y) => bounds.Contains(x, y);

        public bool IsVisible(float x, float y) =>
            x >= bounds.Left && y >= bounds.Top && x < bounds.Right && y < bounds.Bottom;

        public Region GetRegionReadOnly() => new Region(bounds);
    }
}
