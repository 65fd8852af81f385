/*
 * Stores one image channel as a float matrix addressed by x and y, with pixel values normally
 * 0..1, and moves it to and from raw 8-bit bitmap memory. SetPixels fills the plane from a locked
 * buffer, optionally through a byte-to-float gamma table. The GetPixels family writes it back at
 * scale 1, enlarged or reduced, optionally through a float-to-byte table. Width is the matrix
 * column count and Height the row count, so every pixel access swaps the arguments to [y, x].
 */
using System;
using System.Linq;
using System.Drawing;
using IxriVia.Mathematics.LinearAlgebra;

namespace IxriVia.ImageProcessing
{
    public class BitmapPlane : MatrixFloat
    {
        /// <summary>
        /// Name travels with the pixels: Assign and TakeOver copy it from another BitmapPlane and
        /// set it to an empty string for a plain MatrixFloat source.
        /// </summary>
        public string Name;

        public BitmapPlane()
        {
        }

        public BitmapPlane(int width, int height)
            : base(height, width)
        {
        }

        public BitmapPlane(BitmapPlane source)
        {
            this.Assign(source);
        }

        public int Width { get { return base.NCols; } }
        public int Height { get { return base.NRows; } }

        public void New(int width, int height)
        {
            base.New(height, width);
        }


        public float this[int x, int y]
        {
            get { return _elements[y, x]; }
            set { _elements[y, x] = value; }
        }

        /// <summary>
        /// Clamps out-of-range coordinates to the nearest edge pixel, so (-3, 2) reads (0, 2) and
        /// (Width + 5, 2) reads (Width - 1, 2); the plane must not be empty.
        /// </summary>
        public float GetPixelSafe(int x, int y)
        {
            if (x < 0) x = 0;
            else if (x >= Width) x = Width - 1;
            if (y < 0) y = 0;
            else if (y >= Height) y = Height - 1;

            return _elements[y, x];
        }

        /// <summary>
        /// Bilinear sample that weights the four neighbours by the fractional parts of x and y: for
        /// x = 3.25, y = 2 the result is 0.75 of (3, 2) plus 0.25 of (4, 2). Negative coordinates
        /// clamp to 0. At or past the last column or row, the cell moves one step back with weight
        /// 1, so x = 9.6 on width 10 reads column 9 alone. The plane needs at least two columns and
        /// two rows.
        /// </summary>
        public float GetPixelInterpolate(float x, float y)
        {
            if (x < 0) x = 0;
            if (y < 0) y = 0;

            int ix = (int)x;
            int iy = (int)y;

            if (ix >= Width - 1) { ix = Width - 2; x = 1; }
            else x -= ix;
            if (iy >= this.Height - 1) { iy = Height - 2; y = 1; }
            else y -= iy;

            return _elements[iy, ix] * (1 - x) * (1 - y) +
                    _elements[iy, ix + 1] * x * (1 - y) +
                    _elements[iy + 1, ix] * (1 - x) * (y) +
                    _elements[iy + 1, ix + 1] * x * y;
        }

        public override void Assign(MatrixFloat source)
        {
            base.Assign(source);
            if (source is BitmapPlane)
                Name = ((BitmapPlane)source).Name;
            else
                Name = "";
        }

        public override void TakeOver(MatrixFloat source)
        {
            base.TakeOver(source);
            if (source is BitmapPlane)
                Name = ((BitmapPlane)source).Name;
            else
                Name = "";
        }

        /// <summary>
        /// Copies this plane into every plane of a new nPlanes bitmap; the gamma is only recorded
        /// on the result, and the values are not converted.
        /// </summary>
        public PlanarBitmap ToPlanarBitmap(int nPlanes, double gamma)
        {
            PlanarBitmap dest = new PlanarBitmap(nPlanes, gamma);
            for(int p=0 ; p<nPlanes ; p++)
                dest.Planes[p].Assign(this);
            return dest;
        }

        public PlanarBitmap ToPlanarBitmap(int nPlanes)
        {
            return ToPlanarBitmap(nPlanes, BitmapGammaLookup.DefaultMonitorGamma);
        }


        /// <summary>
        /// Copies the overlap of source, placed with its top-left at (destX, destY), into this
        /// plane, skipping whatever falls outside either plane. Example: a 4 x 3 source at (-1, 2)
        /// in a 5 x 4 plane gives x0 = 1, y0 = 0, w = min(3, 5) = 3 and h = min(3, 2) = 2. Source
        /// rows 0..1 from column 1 then land at rows 2..3, column 0.
        /// </summary>
        public void Paste(BitmapPlane source, int destX, int destY)
        {
            //determine intersection
            int x0 = Math.Max(-destX, 0);
            int y0 = Math.Max(-destY, 0);
            int w = Math.Min(source.Width - x0, this.Width - Math.Max(destX, 0));
            int h = Math.Min(source.Height - y0, this.Height - Math.Max(destY, 0));
            destX = Math.Max(destX, 0);
            destY = Math.Max(destY, 0);

            // Array.Copy treats both 2D arrays as one row-major run, so each row segment is
            // addressed as row * width + column.
            for (int y = 0; y < h; y++)
                Array.Copy(source.Elements, (y + y0) * source.Width + x0, this._elements, (y + destY) * this.Width + destX, w);

        }

        /// <summary>
        /// Reads one byte per pixel at source + srcOffset, stepping srcBytesPerPixel along a row
        /// and srcBytesPerLine between rows, and scales it to 0..1 so that byte 255 gives 1.0. The
        /// offset picks the channel inside an interleaved pixel. The plane must already have its
        /// final size, since the loops run over Width x Height.
        /// </summary>
        public unsafe void SetPixels(byte* source, int srcOffset, int srcBytesPerPixel, int srcBytesPerLine)
        {
            for (int y = 0; y < Height; y++)
            {
                int src = srcOffset + y * srcBytesPerLine;
                for (int x = 0; x < Width; x++)
                {
                    this[x, y] = (*(source + src)) / 255f;
                    src += srcBytesPerPixel;
                }
            }
        }


        public unsafe void SetPixels(byte* source, int srcOffset, int srcBytesPerPixel, int srcBytesPerLine, float[] gammaLUT)
        {
            for (int y = 0; y < Height; y++)
            {
                int src = srcOffset + y * srcBytesPerLine;
                for (int x = 0; x < Width; x++)
                {
                    this[x, y] = gammaLUT[*(source + src)];
                    src += srcBytesPerPixel;
                }
            }
        }

        /// <summary>
        /// Element-wise minimum: each pixel keeps the smaller of its value and the other plane's.
        /// </summary>
        public void Min(BitmapPlane other)
        {
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    if (other._elements[y, x] < _elements[y, x])
                        _elements[y, x] = other._elements[y, x];
        }

        /// <summary>
        /// Element-wise maximum: each pixel keeps the larger of its value and the other plane's.
        /// </summary>
        public void Max(BitmapPlane other)
        {
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    if (other._elements[y, x] > _elements[y, x])
                        _elements[y, x] = other._elements[y, x];
        }

        /// <summary>
        /// Clips rect to the plane first, so a rectangle partly or wholly outside fills only the
        /// overlapping pixels, or none.
        /// </summary>
        public void FillRect(Rectangle rect, float value)
        {
            rect.Intersect(new Rectangle(0, 0, Width, Height));
            for (int y = rect.Top; y < rect.Bottom; y++)
                for (int x = rect.Left; x < rect.Right; x++)
                    _elements[y, x] = value;
        }

        /// <summary>
        /// Writes the pixels of bounds to dest, the reverse of SetPixels: 0..1 is scaled to
        /// 0..255 and clipped. The first pixel of bounds goes to dest + destOffset.
        /// </summary>
        public unsafe void GetPixels(byte* dest, int destOffset, int destBytesPerPixel, int destBytesPerLine, Rectangle bounds)
        {
            // Adding 0.5 before truncation rounds: 0.5 becomes 128 and 0.999 becomes 255. bounds
            // must lie inside the plane, since pixels are read without clamping.
            for (int y = 0; y < bounds.Height; y++)
            {
                int dst = destOffset + y * destBytesPerLine;
                for (int x = 0; x < bounds.Width; x++)
                {
                    float value = this[bounds.Left + x, bounds.Top + y] * 255f + 0.5f;
                    *(dest + dst) = value <= 0 ? (byte)0 : value >= 255 ? (byte)255 : (byte)value;
                    dst += destBytesPerPixel;
                }
            }
        }

        /// <summary>
        /// As GetPixels, through a table made by BitmapGammaLookup.CreateGammaLookupFloatToByte.
        /// </summary>
        public unsafe void GetPixels(byte* dest, int destOffset, int destBytesPerPixel, int destBytesPerLine, Rectangle bounds, byte[] gammaLUT)
        {
            for (int y = 0; y < bounds.Height; y++)
            {
                int dst = destOffset + y * destBytesPerLine;
                for (int x = 0; x < bounds.Width; x++)
                {
                    *(dest + dst) = LookupByte(this[bounds.Left + x, bounds.Top + y], gammaLUT);
                    dst += destBytesPerPixel;
                }
            }
        }

        /// <summary>
        /// As GetPixels, enlarged: each pixel of bounds becomes a scale x scale block.
        /// </summary>
        public unsafe void GetPixelsIncrease(byte* dest, int destOffset, int destBytesPerPixel, int destBytesPerLine, Rectangle bounds, int scale, byte[] gammaLUT)
        {
            // Integer division repeats each source pixel: with scale 3, output columns 0, 1 and 2
            // all read bounds.Left.
            for (int y = 0; y < bounds.Height * scale; y++)
            {
                int dst = destOffset + y * destBytesPerLine;
                for (int x = 0; x < bounds.Width * scale; x++)
                {
                    *(dest + dst) = LookupByte(this[bounds.Left + x / scale, bounds.Top + y / scale], gammaLUT);
                    dst += destBytesPerPixel;
                }
            }
        }

        /// <summary>
        /// As GetPixels, reduced: only every scale-th pixel of bounds in each direction is written.
        /// </summary>
        public unsafe void GetPixelsReduce(byte* dest, int destOffset, int destBytesPerPixel, int destBytesPerLine, Rectangle bounds, int scale, byte[] gammaLUT)
        {
            // The bounds size is divided with truncation, so a 10-wide bounds at scale 3 gives 3
            // output columns reading offsets 0, 3 and 6, and the leftover column is dropped.
            for (int y = 0; y < bounds.Height / scale; y++)
            {
                int dst = destOffset + y * destBytesPerLine;
                for (int x = 0; x < bounds.Width / scale; x++)
                {
                    *(dest + dst) = LookupByte(this[bounds.Left + x * scale, bounds.Top + y * scale], gammaLUT);
                    dst += destBytesPerPixel;
                }
            }
        }

        /// <summary>
        /// Table entry i covers the float i / (FloatGammaLUTMax + 1); values outside are clipped.
        /// </summary>
        private static byte LookupByte(float value, byte[] gammaLUT)
        {
            // Example: 0.5 gives index 45000, while 1.0 and above give 90001, which is clipped to
            // the last entry, 90000.
            int i = (int)(value * (BitmapGammaLookup.FloatGammaLUTMax + 1));
            if (i < 0) i = 0;
            else if (i > BitmapGammaLookup.FloatGammaLUTMax) i = BitmapGammaLookup.FloatGammaLUTMax;
            return gammaLUT[i];
        }

        /// <summary>
        /// A ".MAP" extension in any case writes the matrix as text; any other name renders a
        /// one-plane bitmap with gamma 1, so values map linearly to gray. This method hides the
        /// base one rather than overriding it, so a call through a MatrixFloat reference writes
        /// text.
        /// </summary>
        public void SaveToFile(string fileName)
        {
            if (System.IO.Path.GetExtension(fileName).ToUpper() == ".MAP")
                base.SaveToFile(fileName);
            else
                ToPlanarBitmap(1, 1).SaveToFile(fileName);
        }



        
    }
}
