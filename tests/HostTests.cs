using System.Drawing;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The host stand-in and the first five plug-ins, through PdnHost's own command line.</summary>
    public class HostTests
    {
        private static string Gradient() => TestImage.Make(40, 40, (x, y) => Color.FromArgb(255, x * 6, y * 6, 100));

        [Fact]
        public void ListNamesEachEffectWithItsCaptions()
        {
            var (code, text) = TestImage.Run("list");
            Assert.Equal(0, code);
            Assert.Contains("Input To Output [Adjustments] InputToOutputEffect.InputToOutputEffectPlugin", text);
            Assert.Contains("Amount1 \"Ratio1-Top or Left\" default=1 0.01..16", text);
            Assert.Contains("Left \"Left\" default=20 0..100", text);
            Assert.Contains("Length \"Blur length\"", text);
            Assert.Contains("Amount1 \"Angle Chooser\" default=45 -180..180", text);
        }

        [Fact]
        public void UnknownEffectOrPropertyIsOneLineAndExitOne()
        {
            string input = Gradient();
            var (code, text) = TestImage.Run("run", "No Such Effect", input, TestImage.Temp("o.png"));
            Assert.Equal((1, "Unknown effect: No Such Effect"), (code, text.Trim()));
            (code, text) = TestImage.Run("run", "Extend border", input, TestImage.Temp("o.png"), "Middle=3");
            Assert.Equal((1, "Unknown property: Middle"), (code, text.Trim()));
            (code, text) = TestImage.Run("run", "Extend border", TestImage.Temp("missing.png"), TestImage.Temp("o.png"));
            Assert.Equal(1, code);
            Assert.StartsWith("Cannot read picture", text);
            // an exception of the effect (here its token's picture) is one line too, and writes no picture
            string output = TestImage.Temp("o.png");
            (code, text) = TestImage.Run("run", "Anaglyph from scratch", input, output, "LeftFile=/no/such.png", "RightFile=" + input);
            Assert.Equal((1, "Anaglyph from scratch failed: /no/such.png", false), (code, text.Trim(), File.Exists(output)));
        }

        [Fact]
        public void InputToOutputCopiesTheReadChannelIntoTheWrittenOne()
        {
            string input = TestImage.Make(8, 8, (x, y) => Color.FromArgb(255, 10, 200, 30));
            Bitmap same = TestImage.Render("Input To Output", input);
            Assert.Equal(10, same.GetPixel(3, 3).R);
            Bitmap greenIntoRed = TestImage.Render("Input To Output", input, "Amount1=Amount1Option1", "Amount2=Amount2Option2");
            Assert.Equal(Color.FromArgb(255, 200, 200, 30), greenIntoRed.GetPixel(3, 3));
            // the dialog names Amount1, the channel written, Output, and Amount2, the one read, Input
            string list = TestImage.Run("list").Output;
            Assert.Contains("Amount1 \"Output\" default=Amount1Option1", list);
            Assert.Contains("Amount2 \"Input\" default=Amount2Option1", list);
        }

        [Fact]
        public void PerspectiveRatiosChangeTheResult()
        {
            string input = Gradient();
            Bitmap flat = TestImage.Render("Perspective", input);
            Bitmap tilted = TestImage.Render("Perspective", input, "Amount1=0.5", "Amount2=2");
            Assert.Equal(TestImage.Load(input).GetPixel(20, 20), flat.GetPixel(20, 20));
            // row 20: r = 1 / (0.5 + 1.5 * 20 / 40) = 0.8, so x 5 reads 0.8 * (5 - 20) + 20 = 8;
            // row 5: r = 1 / 0.6875, x 5 reads -1.8, outside the picture
            Assert.Equal(TestImage.Load(input).GetPixel(8, 20), tilted.GetPixel(5, 20));
            Assert.Equal(0, tilted.GetPixel(5, 5).A);
        }

        [Fact]
        public void ExtendBorderRepeatsTheEdgeOfTheKeptArea()
        {
            string input = Gradient();
            Bitmap none = TestImage.Render("Extend border", input, "Left=0", "Top=0", "Right=0", "Bottom=0");
            Assert.Equal(TestImage.Load(input).GetPixel(2, 2), none.GetPixel(2, 2));
            Bitmap wide = TestImage.Render("Extend border", input, "Left=50", "Top=0", "Right=0", "Bottom=0");
            Assert.Equal(wide.GetPixel(20, 7), wide.GetPixel(0, 7));
            Assert.Equal(wide.GetPixel(20, 7), wide.GetPixel(19, 7));
            Assert.NotEqual(none.GetPixel(0, 7), wide.GetPixel(0, 7));
        }

        [Fact]
        public void PointBlurLengthBlursAndSelectionKeepsTheRest()
        {
            string input = TestImage.Make(40, 40, (x, y) => x % 4 < 2 ? Color.White : Color.Black);
            Bitmap sharp = TestImage.Render("Point Blur", input, "Length=0");
            Assert.Equal(Color.FromArgb(255, 255, 255, 255), sharp.GetPixel(5, 30));
            Bitmap blurred = TestImage.Render("Point Blur", input, "Length=20", "--selection", "0,0,40,20");
            Color c = blurred.GetPixel(5, 10);
            Assert.InRange(c.R, 1, 254);
            Assert.Equal(Color.FromArgb(255, 255, 255, 255), blurred.GetPixel(5, 30));
            // the point picker shows the whole picture, so Point 0,0 is its centre (20,20), not the
            // selection's: (20,10) lies straight above it and its blur stays in its white column
            Assert.Equal(Color.FromArgb(255, 255, 255, 255), blurred.GetPixel(20, 10));
        }

        [Fact]
        public void StrangeBulgerAngleChangesTheResult()
        {
            string input = Gradient();
            Bitmap a = TestImage.Render("UntitledEffect.UntitledEffectPlugin", input, "Amount1=45");
            Bitmap b = TestImage.Render("UntitledEffect.UntitledEffectPlugin", input, "Amount1=-90");
            // (10,10), centre (20,20): both offsets bend to 10 * 10 / 20 = 5; at 45 degrees x reads
            // 10 + (5 + 5) * 0.707 = 17, and y reads 10 + (5 + 5) * 0.707 = 17; at -90, (5,5)
            Assert.Equal(TestImage.Load(input).GetPixel(17, 17), a.GetPixel(10, 10));
            Assert.Equal(TestImage.Load(input).GetPixel(5, 5), b.GetPixel(10, 10));
        }

        [Fact]
        public void StrangeBulgerWrapsItsSamplesInsideTheSelection()
        {
            string input = Gradient();
            // selection 20,20 to 40,40, centre (30,30), angle 0: (25,25) bends to (0, 20) and reads
            // (25 + 25, 25 + 5) = (50,30), one selection width, 20, past (30,30)
            Bitmap a = TestImage.Render("UntitledEffect.UntitledEffectPlugin", input, "Amount1=0", "--selection", "20,20,20,20");
            Assert.Equal(TestImage.Load(input).GetPixel(30, 30), a.GetPixel(25, 25));
            // one pixel wide at the left edge, so its midpoint is 0: (0,10) bends to (1, 5), reads
            // (-1, 15) and wraps to (0,15)
            Bitmap b = TestImage.Render("UntitledEffect.UntitledEffectPlugin", input, "Amount1=0", "--selection", "0,0,1,40");
            Assert.Equal(TestImage.Load(input).GetPixel(0, 15), b.GetPixel(0, 10));
        }
    }
}
