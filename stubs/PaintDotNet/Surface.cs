// Stand-in for the Paint.NET host's API (see README): pixels in pinned BGRA memory.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PaintDotNet
{
    public enum ResamplingAlgorithm
    {
        SuperSampling
    }

    /// <summary>
    /// Its memory is freed by Dispose only (no finalizer): bitmaps and pointers that alias it
    /// must never see it freed while the surface object itself is no longer referenced.
    /// </summary>
    public sealed unsafe class Surface : IDisposable
    {
        private IntPtr scan0;
        private readonly int width;
        private readonly int height;

        public Surface(int width, int height)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentOutOfRangeException(nameof(width), "a surface is at least 1 x 1");
            this.width = width;
            this.height = height;
            long bytes = (long)width * height * 4;
            scan0 = Marshal.AllocHGlobal(new IntPtr(bytes));
            byte* p = (byte*)scan0;
            for (long i = 0; i < bytes; i++) p[i] = 0;
        }

        public Surface(Size size) : this(size.Width, size.Height) { }

        public void Dispose()
        {
            if (scan0 != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(scan0);
                scan0 = IntPtr.Zero;
            }
        }

        internal IntPtr Scan0 => scan0;
        internal int Stride => width * 4;

        public int Width => width;
        public int Height => height;
        public Size Size => new Size(width, height);
        public Rectangle Bounds => new Rectangle(0, 0, width, height);

        private void Check(int x, int y)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
                throw new ArgumentOutOfRangeException("(x, y)", $"({x}, {y}) is outside the {width} x {height} surface");
        }

        public ColorBgra this[int x, int y]
        {
            get { Check(x, y); return *GetPointAddressUnchecked(x, y); }
            set { Check(x, y); *GetPointAddressUnchecked(x, y) = value; }
        }

        public ColorBgra GetPoint(int x, int y) => this[x, y];

        public ColorBgra* GetPointAddress(int x, int y)
        {
            Check(x, y);
            return GetPointAddressUnchecked(x, y);
        }

        public ColorBgra* GetPointAddressUnchecked(int x, int y) => (ColorBgra*)scan0 + (long)y * width + x;

        public ColorBgra* GetRowAddressUnchecked(int y) => GetPointAddressUnchecked(0, y);

        private enum Edge { Clamp, Wrap }

        public ColorBgra GetBilinearSample(float x, float y) => Sample(x, y, Edge.Clamp);

        public ColorBgra GetBilinearSample(float x, float y, bool wrap) => Sample(x, y, wrap ? Edge.Wrap : Edge.Clamp);

        public ColorBgra GetBilinearSampleWrapped(float x, float y) => Sample(x, y, Edge.Wrap);

        public ColorBgra GetBilinearSampleClamped(float x, float y) => Sample(x, y, Edge.Clamp);

        private int Fit(int v, int size, Edge edge)
        {
            if (edge == Edge.Wrap)
            {
                v %= size;
                return v < 0 ? v + size : v;
            }
            return v < 0 ? 0 : (v >= size ? size - 1 : v);
        }

        private ColorBgra Sample(float x, float y, Edge edge)
        {
            if (float.IsNaN(x) || float.IsNaN(y) || float.IsInfinity(x) || float.IsInfinity(y))
                return ColorBgra.Transparent;
            double fx0 = Math.Floor(x), fy0 = Math.Floor(y);
            if (Math.Abs(fx0) > int.MaxValue / 2 || Math.Abs(fy0) > int.MaxValue / 2)
                return ColorBgra.Transparent;
            int x0 = (int)fx0, y0 = (int)fy0;
            double fx = x - fx0, fy = y - fy0;
            ColorBgra c00 = *GetPointAddressUnchecked(Fit(x0, width, edge), Fit(y0, height, edge));
            ColorBgra c10 = *GetPointAddressUnchecked(Fit(x0 + 1, width, edge), Fit(y0, height, edge));
            ColorBgra c01 = *GetPointAddressUnchecked(Fit(x0, width, edge), Fit(y0 + 1, height, edge));
            ColorBgra c11 = *GetPointAddressUnchecked(Fit(x0 + 1, width, edge), Fit(y0 + 1, height, edge));
            double w00 = (1 - fx) * (1 - fy), w10 = fx * (1 - fy), w01 = (1 - fx) * fy, w11 = fx * fy;
            double a = c00.A * w00 + c10.A * w10 + c01.A * w01 + c11.A * w11;
            if (a <= 0)
                return ColorBgra.Transparent;
            // interpolate premultiplied colours so transparent neighbours add no colour
            double b = (c00.B * c00.A * w00 + c10.B * c10.A * w10 + c01.B * c01.A * w01 + c11.B * c11.A * w11) / a;
            double g = (c00.G * c00.A * w00 + c10.G * c10.A * w10 + c01.G * c01.A * w01 + c11.G * c11.A * w11) / a;
            double r = (c00.R * c00.A * w00 + c10.R * c10.A * w10 + c01.R * c01.A * w01 + c11.R * c11.A * w11) / a;
            return ColorBgra.FromBgra(ToByte(b), ToByte(g), ToByte(r), ToByte(a));
        }

        private static byte ToByte(double v) => (byte)(v < 0 ? 0 : (v > 255 ? 255 : (int)(v + 0.5)));

        /// <summary>GDI+ on Mono paints a straight-alpha bitmap in a premultiplied buffer of its own and copies that
        /// into the memory only while the bitmap is locked. The alias made while the surface is blank is taken as
        /// the one painted in (028 paints its layer so): it is locked to bring its painting in before another
        /// alias is made, and around CopySurface into the surface, so that its buffer takes up what is copied.</summary>
        private Bitmap painted;

        private BitmapData LockPainted()
        {
            try { return painted?.LockBits(Bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb); }
            catch (ArgumentException) { painted = null; return null; } // disposed
        }

        private void UnlockPainted(BitmapData data)
        {
            if (data != null)
                painted.UnlockBits(data);
        }

        public Bitmap CreateAliasedBitmap()
        {
            UnlockPainted(LockPainted());
            Bitmap alias = new Bitmap(width, height, Stride, PixelFormat.Format32bppArgb, scan0);
            int* p = (int*)scan0, end = p + (long)width * height;
            while (p < end && *p == 0) p++;
            if (painted == null && p == end)
                painted = alias;
            return alias;
        }

        public static Surface CopyFromBitmap(Bitmap bitmap)
        {
            Surface surface = new Surface(bitmap.Width, bitmap.Height);
            // rows are copied: GDI+ on Mono does not draw into caller-owned memory of straight (non-premultiplied) alpha
            BitmapData data = bitmap.LockBits(surface.Bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < surface.height; y++)
                    Buffer.MemoryCopy((byte*)data.Scan0 + (long)y * data.Stride, surface.GetRowAddressUnchecked(y), surface.Stride, surface.Stride);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return surface;
        }

        public void CopySurface(Surface source) =>
            CopySurface(source, Point.Empty, source.Bounds);

        public void CopySurface(Surface source, Point dstOffset, Rectangle sourceRoi)
        {
            sourceRoi.Intersect(source.Bounds);
            Rectangle dst = new Rectangle(dstOffset, sourceRoi.Size);
            dst.Intersect(Bounds);
            BitmapData locked = LockPainted();
            for (int y = dst.Top; y < dst.Bottom; y++)
            {
                ColorBgra* s = source.GetPointAddressUnchecked(sourceRoi.Left + dst.Left - dstOffset.X, sourceRoi.Top + y - dstOffset.Y);
                ColorBgra* d = GetPointAddressUnchecked(dst.Left, y);
                Buffer.MemoryCopy(s, d, (long)dst.Width * 4, (long)dst.Width * 4);
            }
            UnlockPainted(locked);
        }

        public void CopySurface(Surface source, Rectangle[] rois, int startIndex, int length)
        {
            for (int i = startIndex; i < startIndex + length; i++)
                CopySurface(source, rois[i].Location, rois[i]);
        }

        public void FitSurface(ResamplingAlgorithm algorithm, Surface source) => SuperSamplingFitSurface(source);

        public void SuperSamplingFitSurface(Surface source)
        {
            double sx = (double)source.width / width, sy = (double)source.height / height;
            for (int y = 0; y < height; y++)
            {
                int y0 = (int)(y * sy), y1 = Math.Max(y0 + 1, (int)((y + 1) * sy));
                for (int x = 0; x < width; x++)
                {
                    int x0 = (int)(x * sx), x1 = Math.Max(x0 + 1, (int)((x + 1) * sx));
                    long b = 0, g = 0, r = 0, a = 0, n = 0;
                    for (int v = y0; v < y1 && v < source.height; v++)
                        for (int u = x0; u < x1 && u < source.width; u++)
                        {
                            ColorBgra c = *source.GetPointAddressUnchecked(u, v);
                            b += c.B * c.A; g += c.G * c.A; r += c.R * c.A; a += c.A; n++;
                        }
                    *GetPointAddressUnchecked(x, y) = a == 0 ? ColorBgra.Transparent
                        : ColorBgra.FromBgra((byte)(b / a), (byte)(g / a), (byte)(r / a), (byte)(a / Math.Max(1, n)));
                }
            }
        }
    }
}
