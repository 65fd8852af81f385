using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>005: the two halftone dithers and Fast Blur, through PdnHost.</summary>
    public class HalftoneAndFastBlurTests
    {
        [Fact]
        public void AtkinsonDithersToThePrimaryAndSecondaryColours()
        {
            // left half 25% grey, right half 75%: about a quarter and three quarters of each half is light
            // (Atkinson passes on only part of the error: a little less and a little more)
            string input = TestImage.Make(16, 64, (x, y) => x < 8 ? Color.FromArgb(255, 64, 64, 64) : Color.FromArgb(255, 191, 191, 191));
            Bitmap result = TestImage.Render("Dither - Atkinson Halftone", input, "--primary", "#FF0000FF", "--secondary", "#FFFFFF00");
            var colours = Enumerable.Range(0, 16 * 64).Select(i => result.GetPixel(i % 16, i / 16).ToArgb()).ToArray();
            Assert.All(colours, c => Assert.Contains(c, new[] { Color.Blue.ToArgb(), Color.Yellow.ToArgb() }));
            Assert.InRange(colours.Where((c, i) => i % 16 < 8 && c == Color.Yellow.ToArgb()).Count(), 60, 190);
            Assert.InRange(colours.Where((c, i) => i % 16 >= 8 && c == Color.Yellow.ToArgb()).Count(), 320, 450);

            // each of the six neighbours takes 1/8 of the error, so a grey darker than 1/8 (28 of 255) never gathers
            // enough to pass the half way mark: all primary
            Bitmap dark = TestImage.Render("Dither - Atkinson Halftone", TestImage.Make(16, 16, (x, y) => Color.FromArgb(255, 28, 28, 28)), "--primary", "#FF0000FF", "--secondary", "#FFFFFF00");
            Assert.All(Enumerable.Range(0, 256), i => Assert.Equal(Color.Blue.ToArgb(), dark.GetPixel(i % 16, i / 16).ToArgb()));
        }

        [Fact]
        public void FloydSteinbergSpreadsTheErrorIntoTheColumnsItCameFrom()
        {
            // left half black, right half 75% grey: every grey column is about three quarters white
            string input = TestImage.Make(8, 64, (x, y) => x < 4 ? Color.Black : Color.FromArgb(255, 191, 191, 191));
            Bitmap result = TestImage.Render("Dither - Floyd-Steinberg Halftone", input);
            for (int x = 0; x < 8; x++)
            {
                int white = Enumerable.Range(0, 64).Count(y => result.GetPixel(x, y).ToArgb() == Color.White.ToArgb());
                int black = Enumerable.Range(0, 64).Count(y => result.GetPixel(x, y).ToArgb() == Color.Black.ToArgb());
                Assert.Equal(64, white + black);
                if (x < 4)
                    Assert.Equal(0, white);
                else
                    Assert.InRange(white, 35, 61);
            }
        }

        [Fact]
        public void FastBlurBlursByItsRadiusAlsoAfterThePreview()
        {
            string input = TestImage.Make(32, 32, (x, y) => x < 16 ? Color.Black : Color.White);
            Assert.Equal(0, TestImage.Render("Fast Blur", input, "Amount=1").GetPixel(12, 5).R);
            Assert.InRange(TestImage.Render("Fast Blur", input, "Amount=8").GetPixel(12, 5).R, 10, 120);

            // the dialog's preview renders first; OK then renders the same radius again
            Bitmap ok = TestImage.Render(f => { f.DialogResult = DialogResult.OK; f.Close(); }, "Fast Blur", input);
            Assert.InRange(ok.GetPixel(12, 5).R, 10, 120);
        }
    }
}
