using System.Linq;

namespace IxriVia.ImageProcessing
{
    /// <summary>
    /// Lookup tables caching gamma functions
    /// </summary>
    public class BitmapGammaLookup
    {
        /// <summary>
        /// Default monitor gamma
        /// </summary>
        public const double DefaultMonitorGamma = 2.2;

        /// <summary>
        /// Maximum of Float-To-Byte LUT (range [0..MaxValue]).
        /// To accounts, for example, for image overflows and highlights.
        /// </summary>
        public const int FloatGammaLUTMax = 90000;

        /// <summary>
        /// Creates gamma-function lookup converting from Byte to Float type
        /// </summary>
        /// <param name="gamma">Gamma value</param>
        /// <returns></returns>
        public static float[] CreateGammaLookupByteToFloat(double gamma)
        {
            float[] B2FGammaLUT = new float[256];
            // The caller passes the gamma of the curve to apply, so it is inverted here;
            // PlanarBitmap passes 1/Gamma, which makes this raise to Gamma and linearise the
            // bytes.
            gamma = 1 / gamma;
            // create LUT for byte to float conversion
            for (int i = 0; i < 256; i++)
            {
                // Index 0 maps to 0 and 255 maps to 1.0, e.g. with gamma 2.2 passed in, byte 128
                // gives (128/255)^(1/2.2), about 0.73.
                B2FGammaLUT[i] = (float)System.Math.Pow(i / 255d, gamma);
            }
            return B2FGammaLUT;
        }

        /// <summary>
        /// Creates gamma-function lookup converting from Float to Byte type
        /// </summary>
        /// <param name="gamma">Gamma value</param>
        /// <returns></returns>
        public static byte[] CreateGammaLookupFloatToByte(double gamma)
        {
            byte[] F2BGammaLUT = new byte[FloatGammaLUTMax + 1];
            // Output is encoded with exponent 1/gamma; with gamma 2.2 a float of 0.5 at index
            // 45000 gives about 0.73*255, so byte 186.
            gamma = 1 / gamma;
            // create LUT for float to byte conversion
            for (int i = 0; i <= FloatGammaLUTMax; i++)
            {
                // Dividing by Max+1 means the last entry stays just below 1.0 and still rounds to
                // 255, and each entry covers a float step of 1/90001.
                F2BGammaLUT[i] = (byte)System.Math.Round(System.Math.Pow((double)i / (FloatGammaLUTMax + 1), gamma) * 255d);
            }
            return F2BGammaLUT;
        }
    }
}
