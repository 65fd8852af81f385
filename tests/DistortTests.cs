/*
 * Runs distort and colour-adjust effects by name with Amount settings through TestImage.Render and
 * checks where output pixels came from. Ramp encodes each pixel's position in its colour, so
 * comparing an output pixel with a source pixel from TestImage.Load shows which source location it
 * was read from. The tests check fixed shifts and wrap-around, the direction of a turn, that a
 * clamped amount matches the slider minimum, and that rendering with a selection gives the same
 * pixels as a whole render.
 */
using System.Drawing;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The three-slider Distort / Adjust effects 010 013 022 035 039 041, run through PdnHost.</summary>
    public class DistortTests
    {
        /// <summary>
        /// args[0] is the effect name and the rest are settings such as "Amount1=50" or options
        /// such as "--selection". The input path goes in as the second argument.
        /// </summary>
        private static Bitmap Render(string input, params string[] args) => TestImage.Render(args[0], input, args.Skip(1).ToArray());

        /// <summary>
        /// Red is 8x and green is 8y, so a pixel's colour identifies its source column and row.
        /// FromArgb throws ArgumentException for values above 255, so the width and height must
        /// stay at 31 or less.
        /// </summary>
        private static string Ramp(int w, int h) => TestImage.Make(w, h, (x, y) => Color.FromArgb(x * 8, y * 8, 100));

        [Fact]
        public void WaterRipplesBelowTheLevelAlikeHoweverTheWorkIsSplit()
        {
            string input = Ramp(24, 30);
            using (Bitmap src = TestImage.Load(input))
            using (Bitmap whole = Render(input, "Water", "Amount1=50", "Amount2=10", "Amount3=1"))
            using (Bitmap shifted = Render(input, "Water", "Amount1=50", "Amount2=10", "Amount3=1", "--selection", "0,3,24,27"))
            {
                // Row 15 is expected to come out unchanged and row 20 to differ, so the rippling
                // lies below the level.
                Assert.Equal(src.GetPixel(5, 15), whole.GetPixel(5, 15));
                Assert.NotEqual(src.GetPixel(5, 20), whole.GetPixel(5, 20));
                // every sample of the ramp is blue 100, also where the smoothing window reaches the waterline row
                // (give or take the rounding of a partly transparent pixel)
                for (int x = 0; x < 24; x++)
                    Assert.InRange(whole.GetPixel(x, 16).B, 98, 100);
                // The selection 0,3,24,27 covers rows 3 to 29. Each of those pixels must equal the
                // whole-picture render, so the result may not depend on where the processed area
                // begins.
                for (int y = 3; y < 30; y++)
                    for (int x = 0; x < 24; x++)
                        Assert.Equal(whole.GetPixel(x, y), shifted.GetPixel(x, y));
            }
        }

        [Fact]
        public void WaterTakesAnAmountBelowItsSliderAsTheSliderHoldsIt()
        {
            string input = Ramp(24, 30);
            // Amount2=0 lies below the slider's range, so the test expects it to render exactly as
            // the slider's lowest value, 1.
            using (Bitmap zero = Render(input, "Water", "Amount1=50", "Amount2=0", "Amount3=1"))
            using (Bitmap one = Render(input, "Water", "Amount1=50", "Amount2=1", "Amount3=1"))
                for (int y = 0; y < 30; y++)
                    for (int x = 0; x < 24; x++)
                        Assert.Equal(one.GetPixel(x, y), zero.GetPixel(x, y));
        }

        [Fact]
        public void ColorBalanceIsAnAdjustmentThatShiftsTheChannels()
        {
            // The list command must show the effect under the Adjustments menu.
            Assert.Contains("Color Balance [Adjustments]", TestImage.Run("list").Output);
            using (Bitmap b = Render(TestImage.Make(4, 4, (x, y) => Color.FromArgb(100, 100, 100)), "Color Balance", "Amount1=50", "Amount2=0", "Amount3=-20"))
                Assert.Equal(Color.FromArgb(160, 85, 55).ToArgb(), b.GetPixel(1, 1).ToArgb());
        }

        [Fact]
        public void ObliqueShiftsEachRowByItsDistanceFromTheCentre()
        {
            string input = Ramp(20, 20);
            using (Bitmap src = TestImage.Load(input))
            using (Bitmap b = Render(input, "Oblique", "Amount1=0", "Amount2=100", "Amount3=0"))
            {
                Assert.Equal(src.GetPixel(5, 10), b.GetPixel(5, 10));
                // Row 10 is the centre of 20 rows and stays put. Row 12, two rows below it, reads
                // two pixels to the right: output x 5 reads source x 7.
                Assert.Equal(src.GetPixel(7, 12), b.GetPixel(5, 12));
            }
        }

        [Fact]
        public void TwistzTurnsTheCentreByTheAmountAndLeavesTheCorners()
        {
            string input = Ramp(21, 21);
            using (Bitmap src = TestImage.Load(input))
            using (Bitmap left = Render(input, "Twistz", "Amount1=20", "Amount2=100", "Amount3=0"))
            using (Bitmap right = Render(input, "Twistz", "Amount1=-20", "Amount2=100", "Amount3=1"))
            {
                Assert.Equal(src.GetPixel(0, 0), left.GetPixel(0, 0));
                Assert.Equal(src.GetPixel(0, 0), right.GetPixel(0, 0));
                // Red encodes x, so at (10,8), just above the centre (10,10), a positive amount
                // reads from a column further right and a negative one from further left. The
                // corner (0,0) is outside the twist and unchanged in both.
                Assert.True(left.GetPixel(10, 8).R > src.GetPixel(10, 8).R);
                Assert.True(right.GetPixel(10, 8).R < src.GetPixel(10, 8).R);
            }
        }

        [Fact]
        public void PanellingShiftsByAmountTimesPanels()
        {
            string input = Ramp(20, 10);
            using (Bitmap src = TestImage.Load(input))
            using (Bitmap b = Render(input, "Panelling", "Amount1=0", "Amount2=3", "Amount3=2"))
            {
                // The shift is Amount2 * Amount3 = 3 * 2 = 6, so output x 0 reads source x 6.
                // Output x 15 would read 21, which wraps on the 20-wide picture to 1.
                Assert.Equal(src.GetPixel(6, 4), b.GetPixel(0, 4));
                Assert.Equal(src.GetPixel(1, 4), b.GetPixel(15, 4));
            }
        }

        [Fact]
        public void WavesMoveTheOriginByTheAmplitude()
        {
            string input = Ramp(20, 16);
            using (Bitmap src = TestImage.Load(input))
            using (Bitmap b = Render(input, "Waves", "Amount1=200", "Amount2=400", "Amount3=400"))
                Assert.Equal(src.GetPixel(18, 14), b.GetPixel(0, 0));
        }
    }
}
