/*
 * Each test builds a picture with TestImage.Make, renders a CodeLab effect on it through
 * TestImage.Render with "AmountN=value" properties and host options such as --primary, --secondary
 * and --selection, then checks single pixels of the returned bitmap. The dialog test passes a
 * callback that runs against the shown form instead of property arguments.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>The CodeLab scripts 004 007 014 015 029 037 and their three-slider dialog, run through PdnHost.</summary>
    public class CodeLabTests
    {
        /// <summary>
        /// Takes the effect name as the first of args and moves it before the input path, so
        /// callers can write the input first; args must hold at least the name, or args[0] throws.
        /// </summary>
        private static Bitmap Render(string input, params string[] args) => TestImage.Render(args[0], input, args.Skip(1).ToArray());

        [Fact]
        public void GradientBarsRunFromPrimaryAtTheTopToSecondary()
        {
            // The grey fill does not matter: the checks look only for the red primary and blue
            // secondary given as options.
            using (Bitmap b = Render(TestImage.Make(10, 20, (x, y) => Color.Gray), "Gradient Bars", "Amount1=0", "Amount2=100", "Amount3=5", "--primary", "#FFFF0000", "--secondary", "#FF0000FF"))
            {
                Assert.All(Enumerable.Range(0, 10), x => Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), b.GetPixel(x, 0).ToArgb()));
                // The bottom row is only checked as strongly blue, not as exactly the secondary
                // colour.
                Assert.All(Enumerable.Range(0, 10), x => Assert.True(b.GetPixel(x, 19).B > 200));
            }
            // in a selection from row 10, every anchor's bars are placed from the selection's rows, so its top row is primary
            foreach (string anchor in new[] { "Amount1=0", "Amount1=1", "Amount1=2" })
                using (Bitmap b = Render(TestImage.Make(10, 30, (x, y) => Color.Gray), "Gradient Bars", anchor, "Amount2=100", "Amount3=5", "--primary", "#FFFF0000", "--secondary", "#FF0000FF", "--selection", "0,10,10,20"))
                    Assert.All(Enumerable.Range(0, 10), x => Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), b.GetPixel(x, 10).ToArgb()));
        }

        [Fact]
        public void TubeObliqueLeavesTheMiddleRowOfAnOffsetSelection()
        {
            // Red and green grow by 8 per column and row, so a pixel's colour tells which source
            // pixel it came from.
            string input = TestImage.Make(30, 30, (x, y) => Color.FromArgb(x * 8, y * 8, 100));
            using (Bitmap src = TestImage.Load(input))
            using (Bitmap b = Render(input, "Tube Oblique", "Amount1=50", "Amount2=0", "Amount3=1", "--selection", "10,10,16,16"))
            {
                // Row 18 is the selection's middle row (10 + 16 / 2), checked across all 16 of its
                // columns, x = 10 to 25.
                Assert.All(Enumerable.Range(10, 16), x => Assert.Equal(src.GetPixel(x, 18), b.GetPixel(x, 18)));
                Assert.NotEqual(src.GetPixel(12, 10), b.GetPixel(12, 10));
                // the top row shifts by Amount1 = 50% of the selection's half-height of 8: 4 columns
                Assert.Equal(src.GetPixel(16, 10), b.GetPixel(12, 10));
                // Green is the row times 8, so 200 shows that (12,25) still samples row 25: the
                // bottom row moves only sideways.
                Assert.Equal(25 * 8, b.GetPixel(12, 25).G);
            }
        }

        [Fact]
        public void VibratoBrightensByItsPolynomialOfTheThreeAmounts()
        {
            // (15,10) of 21x21: X = 0.5, Y = 0; x_fact 1, y_fact 2, z_fact 0.2:
            // 0.5 + (0.5 - 0) * (0.5 - 1) * (0.5 + 1) * (0 - 2) * (0 + 2) = 2, brightened by 256 * 2 * 0.2 = 102
            using (Bitmap b = Render(TestImage.Make(21, 21, (x, y) => Color.FromArgb(50, 50, 50)), "Vibrato", "Amount1=10", "Amount2=20", "Amount3=20"))
                Assert.Equal(50 + 102, b.GetPixel(15, 10).R);
            // in a selection from (10,10), displacements are measured in its half-size: (25,15) is its (15,5), X = 0.5, Y = -0.5:
            // 0.5 + (0.5 + 0.5) * (0.5 - 1) * (0.5 + 1) * (-0.5 - 2) * (-0.5 + 2) = 3.3125, brightened by 256 * 3.3125 * 0.2 = 169
            using (Bitmap b = Render(TestImage.Make(31, 31, (x, y) => Color.FromArgb(50, 50, 50)), "Vibrato", "Amount1=10", "Amount2=20", "Amount3=20", "--selection", "10,10,21,21"))
                Assert.Equal(50 + 169, b.GetPixel(25, 15).R);
            // a sum past 255 is held at 255
            using (Bitmap b = Render(TestImage.Make(21, 21, (x, y) => Color.FromArgb(220, 220, 220)), "Vibrato", "Amount1=10", "Amount2=20", "Amount3=20"))
                Assert.Equal(255, b.GetPixel(15, 10).R);
            // a one-pixel selection at the origin is its own centre: value 0.5, brightened by 256 * 0.5 * 0.2 = 25
            using (Bitmap b = Render(TestImage.Make(4, 4, (x, y) => Color.FromArgb(50, 50, 50)), "Vibrato", "Amount1=10", "Amount2=20", "Amount3=20", "--selection", "0,0,1,1"))
                Assert.Equal(50 + 25, b.GetPixel(0, 0).R);
        }

        [Fact]
        public void ScanLinesBlackenEveryAmount1thRow()
        {
            // With Amount1=4, row 8, a multiple of 4, turns black while row 9 stays white.
            using (Bitmap b = Render(TestImage.Make(8, 12, (x, y) => Color.White), "Scan Lines", "Amount1=4", "Amount2=1", "Amount3=0"))
            {
                Assert.Equal(Color.Black.ToArgb(), b.GetPixel(3, 8).ToArgb());
                Assert.Equal(Color.White.ToArgb(), b.GetPixel(3, 9).ToArgb());
            }
        }

        [Fact]
        public void MajorityAboveToleranceTakesTheWindowsDarkest()
        {
            // every pixel is above the tolerance, so each one becomes the darkest of its window,
            // the window's first pixel included
            using (Bitmap b = Render(TestImage.Make(12, 8, (x, y) => Color.FromArgb(130 + 5 * x + 10 * y, 0, 0)), "Majority", "Amount1=0", "Amount2=2", "Amount3=127"))
            {
                // Red grows with x and y, so a window's darkest pixel is its top-left corner, two
                // pixels up and left. For (0,5) the picture's edge holds x at 0, giving (0,3): 130
                // + 30 = 160.
                Assert.Equal(160, b.GetPixel(0, 5).R);
                // (5,5) reaches (3,3): 130 + 15 + 30 = 175.
                Assert.Equal(175, b.GetPixel(5, 5).R);
            }
        }

        [Fact]
        public void PowerStretchMovesPixelsInsideItsRadiusOnly()
        {
            string input = TestImage.Make(21, 21, (x, y) => Color.FromArgb(x * 12, y * 12, 100));
            using (Bitmap src = TestImage.Load(input))
            using (Bitmap b = Render(input, "PowerStretch", "Amount1=100", "Amount2=40", "Amount3=0"))
            {
                // The corner lies outside the radius, so it keeps its source colour.
                Assert.Equal(src.GetPixel(0, 0), b.GetPixel(0, 0));
                // The centre moves by enough to lower red by more than 20.
                Assert.True(b.GetPixel(10, 10).R < src.GetPixel(10, 10).R - 20);
            }
            // the radius comes from the selection's size, so a selection in the picture's corner samples inside the picture
            input = TestImage.Make(42, 42, (x, y) => Color.FromArgb(x * 6, y * 6, 100));
            using (Bitmap src = TestImage.Load(input))
            using (Bitmap b = Render(input, "PowerStretch", "Amount1=100", "Amount2=40", "Amount3=0", "--selection", "21,21,21,21"))
            {
                // (21,21) is the selection's top-left corner, outside its radius.
                Assert.Equal(src.GetPixel(21, 21), b.GetPixel(21, 21));
                // (31,31) is the selection's centre, 21 + 10.
                Assert.True(b.GetPixel(31, 31).R < src.GetPixel(31, 31).R - 20);
            }
        }

        [Fact]
        public void DialogGivesItsDefaultsAndRangesAndRendersTheChosenValue()
        {
            // Filled inside the callback, so the sliders' starting state is read before the test
            // changes anything.
            string[] seen = null;
            void Shown(Form form)
            {
                // Find searches nested controls by name; indexing [0] throws if a slider is
                // missing.
                TrackBar[] sliders = Enumerable.Range(1, 3).Select(n => (TrackBar)form.Controls.Find("amount" + n + "Slider", true)[0]).ToArray();
                // Each slider becomes "min..max=value".
                seen = sliders.Select(s => $"{s.Minimum}..{s.Maximum}={s.Value}").ToArray();
                // Changing only the first slider from its default of 5 to 3 is what the render
                // checks below rely on.
                sliders[0].Value = 3;
                ((Button)form.AcceptButton).PerformClick();
            }
            // This overload takes the form callback first, then the effect name and the input,
            // with no property arguments.
            using (Bitmap b = TestImage.Render(Shown, "Scan Lines", TestImage.Make(8, 12, (x, y) => Color.White)))
            {
                Assert.Equal(new[] { "2..25=5", "1..5=1", "0..1=0" }, seen);
                // With the slider at 3, row 9, a multiple of 3, is black; with the default 5 it
                // would have stayed white.
                Assert.Equal(Color.Black.ToArgb(), b.GetPixel(3, 9).ToArgb());
                Assert.Equal(Color.White.ToArgb(), b.GetPixel(3, 10).ToArgb());
            }
        }
    }
}
