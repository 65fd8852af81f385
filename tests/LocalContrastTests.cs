/*
 * Runs one effect with different Operation and setting strings on tiny pictures and compares the
 * results with values worked out from the inputs. TwoTone gives a low-contrast pair of colours,
 * and Dot gives one odd pixel on a flat background. Render passes the effect name and the settings
 * through to TestImage.Render. AssertNear accepts a difference of up to 2 in each channel, which
 * allows for rounding in the stretch.
 */
using System.Drawing;
using Xunit;

namespace Tests
{
    /// <summary>017_IxriVia: Increase local contrast, each operation through PdnHost.</summary>
    public class LocalContrastTests
    {
        private const string Effect = "Increase local contrast";

        // Low contrast: grey 120 on the left, a dull green (100, 150, 100) of slightly higher luminance on the right.
        private static string TwoTone() => TestImage.Make(24, 8, (x, y) => x < 12 ? Color.FromArgb(255, 120, 120, 120) : Color.FromArgb(255, 100, 150, 100));

        /// <summary>
        /// A 16x16 flat grey picture with one pixel of another grey at (8,8).
        /// </summary>
        private static string Dot(int background, int dot) => TestImage.Make(16, 16, (x, y) =>
            x == 8 && y == 8 ? Color.FromArgb(255, dot, dot, dot) : Color.FromArgb(255, background, background, background));

        private static Bitmap Render(string input, params string[] settings) => TestImage.Render(Effect, input, settings);

        /// <summary>
        /// Alpha is not compared, and R, G and B may each differ by up to 2.
        /// </summary>
        private static void AssertNear(Color expected, Color actual)
        {
            Assert.True(System.Math.Abs(expected.R - actual.R) <= 2 && System.Math.Abs(expected.G - actual.G) <= 2 && System.Math.Abs(expected.B - actual.B) <= 2,
                $"expected about {expected}, got {actual}");
        }

        [Fact]
        public void RgbStretchesBetweenTheLowestAndHighestComponentNearby()
        {
            // components around span 100..150: grey 120 lies at 0.4 of it, the green spans it fully
            Bitmap b = Render(TwoTone(), "Operation=LocalContrastIIR_RGB");
            // Grey 120 sits at (120 - 100) / (150 - 100) = 0.4 of the span, and 0.4 * 255 = 102.
            // The green's components 100 and 150 are the span's ends, so they stretch to 0 and
            // 255.
            AssertNear(Color.FromArgb(102, 102, 102), b.GetPixel(4, 4));
            AssertNear(Color.FromArgb(0, 255, 0), b.GetPixel(16, 4));
        }

        [Fact]
        public void LuminanceStretchesBetweenTheDarkestAndBrightestLuminanceNearby()
        {
            // the grey is the darkest luminance around, so it turns black
            Bitmap b = Render(TwoTone(), "Operation=LocalContrastIIR_Gray");
            // The green has the higher luminance, so it stretches to the top of the range while
            // keeping its hue.
            AssertNear(Color.FromArgb(0, 0, 0), b.GetPixel(4, 4));
            AssertNear(Color.FromArgb(0, 255, 0), b.GetPixel(16, 4));
        }

        [Fact]
        public void LocalMinimumSpreadsTheDarkPixelOverTheNeighbourhoodOnly()
        {
            string input = Dot(200, 100);
            Bitmap wide = Render(input, "Operation=MinIIR", "FilterSize=200");
            // With a large filter the dot's 100 stays at (8,8), and the corner, 8 pixels off in
            // each direction, is pulled close to it. With FilterSize=1 the minimum does not reach
            // the corner, which keeps the background 200.
            Assert.Equal(100, wide.GetPixel(8, 8).R);
            Assert.InRange(wide.GetPixel(0, 0).R, 100, 115);
            Bitmap narrow = Render(input, "Operation=MinIIR", "FilterSize=1");
            Assert.Equal(200, narrow.GetPixel(0, 0).R);
        }

        [Fact]
        public void LocalMaximumSpreadsTheBrightPixel()
        {
            Bitmap b = Render(Dot(100, 200), "Operation=MaxIIR", "FilterSize=200");
            Assert.Equal(200, b.GetPixel(8, 8).R);
            // The mirror case: the bright 200 dot raises the corner of the 100 background most of
            // the way.
            Assert.InRange(b.GetPixel(0, 0).R, 185, 200);
        }

        [Fact]
        public void ShadowGammaLiftsWhatTheStretchMadeDark()
        {
            // without gamma the grey side is 102 (see above)
            Bitmap b = Render(TwoTone(), "GammaCorrectShadow=0.4");
            // The shadow gamma of 0.4 raises the stretched 102 into 108..140, while the already
            // saturated green side keeps its value.
            Assert.InRange(b.GetPixel(4, 4).R, 108, 140);
            AssertNear(Color.FromArgb(0, 255, 0), b.GetPixel(16, 4));
        }

        [Fact]
        public void NoContrastAllowedOrShowOriginalGiveTheInput()
        {
            string input = TwoTone();
            // Both settings must give back the input within rounding: MaxContrast=0 allows no
            // stretch, and ShowOriginal=true shows the input itself.
            foreach (string setting in new[] { "MaxContrast=0", "ShowOriginal=true" })
            {
                Bitmap b = Render(input, setting);
                AssertNear(Color.FromArgb(120, 120, 120), b.GetPixel(4, 4));
                AssertNear(Color.FromArgb(100, 150, 100), b.GetPixel(16, 4));
            }
        }
    }
}
