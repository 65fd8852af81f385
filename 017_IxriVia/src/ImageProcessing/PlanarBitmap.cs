/*
 * Holds an image as an array of float planes, one for gray or three for red, green and blue, plus
 * a gamma used when converting to and from 8-bit GDI+ bitmaps. Assign(Bitmap) decodes 24 or 32 bit
 * pixels into three planes through a cached byte-to-float table. PaintToBitmap and GetBitmap
 * encode them back through a cached float-to-byte table, with a linear path when gamma and scale
 * are 1. File, clipboard and swap helpers use these conversions and TakeOver, which moves planes
 * between bitmaps without copying pixels.
 */
using System.Windows.Forms;
using IxriVia.Mathematics.LinearAlgebra;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace IxriVia.ImageProcessing
{
    public class PlanarBitmap : IEnumerable
    {
        public BitmapPlane[] Planes;

        /// <summary>
        /// Built on first use by Assign(Bitmap) and PaintToBitmap and reset to null by the Gamma
        /// setter when the value changes, so a cached table always matches the current gamma.
        /// </summary>
        float[] _byteToFloatGammaLUT;
        byte[] _floatToByteGammaLUT;

        double _gamma = BitmapGammaLookup.DefaultMonitorGamma;


        /// <summary>
        /// Creates an empty bitmap
        /// </summary>
        public PlanarBitmap()
        {
        }

        /// <summary>
        /// Creates a new bitmap with specified number of planes
        /// </summary>
        public PlanarBitmap(int planeCount, double gamma)
            : this()
        {
            this.New(planeCount, gamma);
        }

        /// <summary>
        /// Creates a new bitmap as a copy of specified source bitmap
        /// </summary>
        /// <param name="source"></param>
        public PlanarBitmap(PlanarBitmap source)
            :this()
        {
            this.Assign(source);
        }

        /// <summary>
        /// Gets image width
        /// </summary>
        public int Width
        {
            get { return Planes[0].Width; }
        }

        /// <summary>
        /// Gets image height
        /// </summary>
        public int Height
        {
            get { return Planes[0].Height; }
        }

        /// <summary>
        /// Gets number of planes
        /// </summary>
        public int PlaneCount
        {
            get { return Planes.Count(); }
        }

        /// <summary>
        /// Provides enumerator of all bitmap planes. Needed for easy for-each use
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return Planes.GetEnumerator();
        }

        /// <summary>
        /// Gets or sets image gamma.
        /// </summary>
        public double Gamma
        {
            get { return _gamma; }
            set 
            {
                if (value != _gamma)
                {
                    _byteToFloatGammaLUT = null;
                    _floatToByteGammaLUT = null;
                    _gamma = value;
                }
            }
        }

        /// <summary>
        /// Gets the colour at x, y, encoded for display (0..1) with the bitmap's gamma as
        /// PaintToBitmap does. A single plane gives a gray colour.
        /// </summary>
        public PlanarPixel GetPixel(int x, int y)
        {
            // With one plane, g and b point back to plane 0, so the pixel comes out gray;
            // otherwise planes 0, 1 and 2 are read as R, G and B.
            int g = PlaneCount == 1 ? 0 : 1;
            int b = PlaneCount == 1 ? 0 : 2;
            var pixel = new PlanarPixel() { R = Planes[0][x, y], G = Planes[g][x, y], B = Planes[b][x, y] };
            // With gamma 2.2, a stored 0.25 becomes 0.25^(1/2.2), about 0.533. Negative values are
            // clamped to 0 first, since Pow of a negative base with a fractional exponent gives
            // NaN.
            if (Gamma != 1)
            {
                pixel.R = (float)Math.Pow(Math.Max(pixel.R, 0), 1 / Gamma);
                pixel.G = (float)Math.Pow(Math.Max(pixel.G, 0), 1 / Gamma);
                pixel.B = (float)Math.Pow(Math.Max(pixel.B, 0), 1 / Gamma);
            }
            return pixel;
        }

        public void New(int planeCount, double gamma)
        {
            // Planes are replaced only when the count changes; otherwise the existing plane
            // objects are kept with their pixels.
            if (Planes == null || planeCount != this.Planes.Count())
            {
                Planes = new BitmapPlane[planeCount];
                for (int p = 0; p < PlaneCount; p++)
                    Planes[p] = new BitmapPlane();
            }
            Gamma = gamma;
        }

        public void New(int width, int height, int planeCount, double gamma)
        {
            New(planeCount, gamma);
            // MatrixFloat.New reallocates only on a size change, so planes that already have this
            // size keep their old values rather than being cleared.
            for (int p = 0; p < planeCount; p++)
                Planes[p].New(width, height);
        }

        public unsafe void Assign(Bitmap source)
        {
            // Only the two 32-bit formats are locked as they are, at 4 bytes per pixel; every
            // other format is converted by LockBits to 24-bit RGB at 3 bytes per pixel.
            PixelFormat format = PixelFormat.Format24bppRgb;
            int srcBytesPerPixel = 3;
            if (
                   source.PixelFormat == PixelFormat.Format32bppRgb
                || source.PixelFormat == PixelFormat.Format32bppArgb
                )
            {
                format = source.PixelFormat;
                srcBytesPerPixel = 4;
            }
            BitmapData sourceData = source.LockBits(
                    new Rectangle(0, 0, source.Width, source.Height),
                    ImageLockMode.ReadOnly, format);

            try
            {
                this.New(source.Width, source.Height, 3, this.Gamma);
                // With Gamma 1, byte / 255 is stored directly. Otherwise the table is built with 1
                // / Gamma, which CreateGammaLookupByteToFloat inverts again, so each entry is (i /
                // 255)^Gamma: with gamma 2.2, byte 128 becomes about 0.22.
                if (Gamma == 1)
                {
                    for (int p = 0; p < 3; p++)
                    {
                        // GDI+ stores these pixels in blue, green, red byte order, so offset 2 - p
                        // sends red to plane 0, green to plane 1 and blue to plane 2.
                        Planes[p].SetPixels((byte*)sourceData.Scan0, 2 - p, srcBytesPerPixel, sourceData.Stride);
                    }
                }
                else
                {
                    //prepare gamma-correction lookup tables (LUT)
                    if (_byteToFloatGammaLUT == null)
                        _byteToFloatGammaLUT = BitmapGammaLookup.CreateGammaLookupByteToFloat(1 / Gamma);

                    for (int p = 0; p < 3; p++)
                    {
                        Planes[p].SetPixels((byte*)sourceData.Scan0, 2 - p, srcBytesPerPixel, sourceData.Stride, _byteToFloatGammaLUT);
                    }
                }
            }
            finally {
                source.UnlockBits(sourceData);
            }

        }

        public void Assign(PlanarBitmap source)
        {
            this.New(source.PlaneCount, source.Gamma);
            for (int p = 0; p < PlaneCount; p++)
                Planes[p].Assign(source.Planes[p]);
        }

        public void TakeOver(PlanarBitmap source)
        {
            // The plane array itself is moved, leaving source with null Planes, so its Width,
            // Height and PlaneCount fail until New or Assign fills it again.
            this.Gamma = source.Gamma;
            this.Planes = source.Planes;
            source.Planes = null;
            source.Clear();
        }

        private void Clear()
        {
            this.Planes = null;
        }

        public Bitmap GetBitmap()
        {
            return GetBitmap(new Rectangle(0, 0, this.Width, this.Height));
        }

        public Bitmap GetBitmap(Rectangle srcRect)
        {
            Bitmap result = new Bitmap(srcRect.Width, srcRect.Height, PixelFormat.Format24bppRgb);
            // PaintToBitmap's location is the source point drawn at the bitmap origin, so srcRect's
            // top-left lands there at scale 1.
            PaintToBitmap(result, srcRect.Location, 1);
            return result;
        }

        public unsafe void PaintToBitmap(Bitmap dest, Point dstLocation, float scale)
        {
            // booundsScaled starts as the whole destination and is cut down to where the scaled
            // image falls, shifted by -dstLocation * scale. At scale 1, a 50 x 50 image at
            // dstLocation (-10, -10) on a 100 x 100 bitmap gives (10, 10, 50, 50).
            Rectangle booundsScaled = new Rectangle(0, 0, dest.Width, dest.Height);
            Rectangle preliminaryDstRect = new Rectangle(0, 0, (int)(this.Width * scale), (int)(this.Height * scale));
            preliminaryDstRect.Offset((int)(-dstLocation.X * scale), (int)(-dstLocation.Y * scale));
            booundsScaled.Intersect(preliminaryDstRect);


            if (booundsScaled.Width > 0 && booundsScaled.Height > 0)
            {
                // bounds is the visible part of the image: the destination size divided by scale,
                // starting at dstLocation and clipped to the image. In the example above it is (0,
                // 0, 50, 50). At scale 0.5, a 300 x 200 image at (40, 0) on a 100 x 100 bitmap
                // gives booundsScaled (0, 0, 100, 100) and bounds (40, 0, 200, 200).
                Rectangle preliminarySrcRect = new Rectangle(0, 0, (int)(dest.Width / scale), (int)(dest.Height / scale));
                Rectangle bounds = new Rectangle(0, 0, Width, Height);
                preliminarySrcRect.Offset(dstLocation.X, dstLocation.Y);
                bounds.Intersect(preliminarySrcRect);

                int destBytesPerPixel;
                PixelFormat destDataFormat;
                if (dest.PixelFormat == PixelFormat.Format32bppArgb || dest.PixelFormat == PixelFormat.Format32bppRgb)
                {
                    destBytesPerPixel = 4;
                    destDataFormat = dest.PixelFormat;
                }
                else
                {
                    destBytesPerPixel = 3;
                    destDataFormat = PixelFormat.Format24bppRgb;
                }

                // Locking only booundsScaled makes Scan0 the address of its top-left pixel, which
                // is where each GetPixels call starts writing.
                BitmapData dataOut = dest.LockBits(
                        booundsScaled,
                        ImageLockMode.ReadWrite, destDataFormat);

                try
                {

                    // A single plane is written to all three colour bytes to make gray; otherwise
                    // plane p goes to byte 2 - p to match the blue, green, red layout. The fourth
                    // byte of 32-bit formats is left untouched.
                    if (scale == 1 && Gamma == 1)
                    {
                        if (Planes.Count() == 1)
                        {
                            for (int p = 0; p < 3; p++)
                                Planes[0].GetPixels((byte*)dataOut.Scan0, p, destBytesPerPixel, dataOut.Stride, bounds);
                        }
                        else
                        {
                            for (int p = 0; p < 3; p++)
                                Planes[p].GetPixels((byte*)dataOut.Scan0, 2 - p, destBytesPerPixel, dataOut.Stride, bounds);
                        }
                    }
                    else
                    {
                        //prepare gamma-correction lookup tables (LUT)
                        if (_floatToByteGammaLUT == null)
                            _floatToByteGammaLUT = BitmapGammaLookup.CreateGammaLookupFloatToByte(Gamma);

                        // Each table entry is (i / (FloatGammaLUTMax + 1))^(1 / Gamma) * 255,
                        // rounded, which encodes linear values for display.
                        if (scale == 1)
                        {
                            if (Planes.Count() == 1)
                            {
                                for (int p = 0; p < 3; p++)
                                    Planes[0].GetPixels((byte*)dataOut.Scan0, p, destBytesPerPixel, dataOut.Stride, bounds, _floatToByteGammaLUT);
                            }
                            else
                            {
                                for (int p = 0; p < 3; p++)
                                    Planes[p].GetPixels((byte*)dataOut.Scan0, 2 - p, destBytesPerPixel, dataOut.Stride, bounds, _floatToByteGammaLUT);
                            }
                        }
                        else if (scale > 1)
                        {
                            // Non-integer scales are truncated, so 2.5 draws each pixel as a 2 x 2
                            // block.
                            int iScale = (int)scale;
                            if (Planes.Count() == 1)
                            {
                                for (int p = 0; p < 3; p++)
                                    Planes[0].GetPixelsIncrease((byte*)dataOut.Scan0, p, destBytesPerPixel, dataOut.Stride, bounds, iScale, _floatToByteGammaLUT);
                            }
                            else
                            {
                                for (int p = 0; p < 3; p++)
                                    Planes[p].GetPixelsIncrease((byte*)dataOut.Scan0, 2 - p, destBytesPerPixel, dataOut.Stride, bounds, iScale, _floatToByteGammaLUT);
                            }
                        }
                        else //scale < 1
                        {
                            // Reduction also uses a whole step: scale 0.5 gives 2, and 0.3 gives
                            // 3, so every third pixel is drawn.
                            int iScale = (int)(1 / scale);
                            if (Planes.Count() == 1)
                            {
                                for (int p = 0; p < 3; p++)
                                    Planes[0].GetPixelsReduce((byte*)dataOut.Scan0, p, destBytesPerPixel, dataOut.Stride, bounds, iScale, _floatToByteGammaLUT);
                            }
                            else
                            {
                                for (int p = 0; p < 3; p++)
                                    Planes[p].GetPixelsReduce((byte*)dataOut.Scan0, 2 - p, destBytesPerPixel, dataOut.Stride, bounds, iScale, _floatToByteGammaLUT);
                            }
                        }
                    }
                }
                finally
                {
                    dest.UnlockBits(dataOut);
                }
            }
        }



        public static string GetFileFormatFilter()
        {
            return "Images (*.bmp;*.png;*.jpg;*.tif;*.gif;*.ico)|*.bmp;*.png;*.jpg;*.tif;*.gif;*.ico";
        }

        public void LoadFromFile(string fileName)
        {
            try
            {
                // The using block disposes the GDI+ bitmap after Assign has copied its pixels; any
                // failure, such as a missing file, is rethrown with the original as inner
                // exception.
                using (Bitmap bmp = new Bitmap(fileName))
                    Assign(bmp);
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to load file: " + ex.Message, ex);
            }
        }

        public void SaveToFile(string fileName)
        {
            GetBitmap().Save(fileName);
        }

        public void CopyToClipboard()
        {
            // The Windows Forms clipboard must be called from a single-threaded apartment thread.
            Clipboard.SetImage(this.GetBitmap());
        }

        public void GetFromClipboard()
        {
            Image img = Clipboard.GetImage();
            if (img == null)
                throw new Exception("Unsupported clipboard format");
            else
                Assign((Bitmap)img);
        }

        public static void SwapReferences(ref PlanarBitmap bitmap1, ref PlanarBitmap bitmap2)
        {
            PlanarBitmap tempBmp = bitmap1;
            bitmap1 = bitmap2;
            bitmap2 = tempBmp;
        }

        public static void SwapContents(PlanarBitmap bitmap1, PlanarBitmap bitmap2)
        {
            // Planes and gamma pass through an empty temporary by TakeOver, so no pixel data is
            // copied.
            PlanarBitmap tempBmp = new PlanarBitmap();
            tempBmp.TakeOver(bitmap1);
            bitmap1.TakeOver(bitmap2);
            bitmap2.TakeOver(tempBmp);
        }
    }
}
