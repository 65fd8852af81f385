using PaintDotNet;
using IxriVia.ImageProcessing;

namespace PaintDotNetImageProcessing
{
    /// <summary>
    /// Converts IxriVia image-processing values back to Paint.NET pixels.
    /// </summary>
    public static class PlanarPixelExtensions
    {
        /// <summary>
        /// Scales the 0..1 components to bytes, clipping values outside; alpha, which the planes
        /// do not hold, is taken from src.
        /// </summary>
        public static ColorBgra ToColorBgra(this PlanarPixel pixel, ColorBgra src)
        {
            return ColorBgra.FromBgra(ToByte(pixel.B), ToByte(pixel.G), ToByte(pixel.R), src.A);
        }

        private static byte ToByte(float value)
        {
            value = value * 255f + 0.5f;
            return value <= 0 ? (byte)0 : value >= 255 ? (byte)255 : (byte)value;
        }
    }
}
