/*
 * Renders small flat or striped pictures through the host's run command with effects driven by
 * settings, palette colours and selections, and checks chosen pixels against the colours expected
 * for each setting. Several tests render one input twice, to compare two settings or a whole
 * picture with a selection of it. One test runs the Buttons effect inside a separate application
 * domain whose UI culture is Greek. The input path and the exit result pass through the domain's
 * data slots. XDG_DATA_HOME is restored afterwards because the new domain's TestImage sets that
 * process-wide variable again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Xunit;

namespace Tests
{
    /// <summary>Property-based effects with colour wheels and resources (006, 008, 009, 011, 018, 033, 044), through PdnHost.</summary>
    public class PropertyEffectsTests
    {
        /// <summary>
        /// Opaque mid grey as background, so the effects' own colours stand out.
        /// </summary>
        private static readonly Color Gray = Color.FromArgb(255, 128, 128, 128);

        [Fact]
        public void ButtonsFillsAnEllipseOfTheGivenSizeAndColour()
        {
            string input = TestImage.Make(64, 64, (x, y) => Gray);
            // With an empty label text, a 40 by 40 blue button covers (16,31), left of the
            // picture's centre.
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), TestImage.Render("Buttons", input, "textBox=", "tfond=#0000FF", "ttailleXBouton=40", "ttailleYBouton=40").GetPixel(16, 31));
            Bitmap small = TestImage.Render("Buttons", input, "textBox=", "tfond=#FF0000", "ttailleXBouton=20", "ttailleYBouton=20");
            // A 20 by 20 button does not reach (16,31), which keeps the grey, but covers (25,32)
            // near the centre.
            Assert.Equal(Gray, small.GetPixel(16, 31));
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), small.GetPixel(25, 32));
        }

        [Fact]
        public void ButtonsLoadsUnderAShortLanguageName()
        {
            // the labels' language is read once, when the class loads: in a fresh domain whose interface language is "Greek"
            string input = TestImage.Make(16, 16, (x, y) => Gray), settings = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // The new domain reuses the current setup but gets fresh copies of every static field,
            // so the labels' language is read again when the class loads there.
            AppDomain domain = AppDomain.CreateDomain("Greek", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("input", input);
                // The callback runs in the other domain, so data crosses only through SetData and
                // GetData.
                domain.DoCallBack(RenderButtonsInGreek);
                // "0" is the bare exit code; a failure carries the console text after it, which
                // the assertion then shows.
                Assert.Equal("0", domain.GetData("result"));
            }
            finally
            {
                // Unloaded in finally so a failing callback still frees the domain.
                AppDomain.Unload(domain);
                // the domain's own TestImage chose a settings folder of its own
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", settings);
            }
        }

        private static void RenderButtonsInGreek()
        {
            // The short culture name "el" is set before the first host call in this domain, so the
            // effect's class loads under it.
            CultureInfo.CurrentUICulture = new CultureInfo("el");
            var (code, text) = TestImage.Run("run", "Buttons", (string)AppDomain.CurrentDomain.GetData("input"), TestImage.Temp("out.png"), "textBox=");
            AppDomain.CurrentDomain.SetData("result", code + (code == 0 ? "" : ": " + text));
        }

        [Fact]
        public void WaterReflectionMirrorsWhatLiesAboveTheWaterline()
        {
            string input = TestImage.Make(64, 64, (x, y) => y < 32 ? Color.Red : Color.Blue);
            // (10,40) lies in the blue lower half: Distance 50 turns it red with the reflection,
            // Distance 100 leaves it blue.
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), TestImage.Render("Water Reflection", input, "Distance=50").GetPixel(10, 40));
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), TestImage.Render("Water Reflection", input, "Distance=100").GetPixel(10, 40));
            // at Distance 0 the waterline is the top row, and the picture below it mirrors from the bottom up
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), TestImage.Render("Water Reflection", input, "Distance=0").GetPixel(10, 10));
            // the waves' sideways shift turns back only at the selection's right edge, not at its bottom row
            string stripes = TestImage.Make(96, 64, (x, y) => x % 4 < 2 ? Color.Black : Color.White);
            // The selection drops the bottom four rows; columns 60 to 63 of row 45 must match the
            // whole-picture render.
            Bitmap whole = TestImage.Render("Water Reflection", stripes), part = TestImage.Render("Water Reflection", stripes, "--selection", "0,0,96,60");
            for (int x = 60; x < 64; x++)
                Assert.Equal(whole.GetPixel(x, 45), part.GetPixel(x, 45));
        }

        [Fact]
        public void BasicAdjustmentsSaturationAndWhiteLevel()
        {
            string input = TestImage.Make(8, 8, (x, y) => Color.FromArgb(255, 200, 100, 50));
            // Amount9=0 removes the saturation: (200,100,50) becomes a grey of 124.
            Assert.Equal(Color.FromArgb(255, 124, 124, 124), TestImage.Render("Basic Adjustments", input, "Amount9=0").GetPixel(3, 3));
            // Amount5=-100 turns the pixel black.
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), TestImage.Render("Basic Adjustments", input, "Amount5=-100").GetPixel(3, 3));
        }

        [Fact]
        public void ChartWhiteBalanceMapsThePaletteColoursOnTheChartsPatches()
        {
            // the primary and secondary colours are the chart's white and black patch as photographed
            string input = TestImage.Make(16, 8, (x, y) => x < 8 ? Color.FromArgb(255, 200, 190, 180) : Color.FromArgb(255, 20, 25, 30));
            // The primary and secondary colours equal the two halves, so the light half is mapped
            // to (241,240,234).
            Assert.Equal(Color.FromArgb(255, 241, 240, 234), TestImage.Render("Chart White Balance", input, "--primary", "#FFC8BEB4", "--secondary", "#FF14191E").GetPixel(2, 2));
            // With ChartName=QP201 and UseSecondary, the dark half at (12,2) is mapped to
            // (46,45,44).
            Assert.Equal(Color.FromArgb(255, 46, 45, 44), TestImage.Render("Chart White Balance", input, "--primary", "#FFC8BEB4", "--secondary", "#FF14191E", "ChartName=QP201", "UseSecondary=true").GetPixel(12, 2));
        }

        [Theory]
        [InlineData("PC", "red", "gray", "red")]
        [InlineData("SC", "blue", "gray", "blue")]
        [InlineData("BC", "red", "blue", "red")]
        [InlineData("FR1", "blue", "red", "red")]
        [InlineData("FR2", "red", "red", "red")]
        [InlineData("FR3", "red", "mean", "blue")]
        [InlineData("FR4", "red", "mean", "red")]
        public void FramesDrawsEachModesBands(string mode, string leftOuter, string leftInner, string topOuter)
        {
            // "mean" is the average of red and blue, (127,0,127), for bands that blend the two
            // palette colours.
            var colours = new Dictionary<string, Color> { ["red"] = Color.FromArgb(255, 255, 0, 0), ["blue"] = Color.FromArgb(255, 0, 0, 255), ["gray"] = Gray, ["mean"] = Color.FromArgb(255, 127, 0, 127) };
            // Each call makes a picture 40 by 40 plus the offset and selects the 40 by 40 square
            // at (left, top), with primary red, secondary blue and three bands 5 pixels wide.
            Func<int, int, Bitmap> frame = (left, top) => TestImage.Render("Frames", TestImage.Make(40 + left, 40 + top, (x, y) => Gray), "Choice=" + mode, "Width1=5", "Width2=5", "Width3=5",
                "--primary", "#FFFF0000", "--secondary", "#FF0000FF", "--selection", left + "," + top + ",40,40");
            Bitmap result = frame(0, 0);
            // (2,38) lies in the outer band on the left, (7,20) in the second band on the left and
            // (20,2) in the outer band on the top.
            Assert.Equal(new[] { colours[leftOuter], colours[leftInner], colours[topOuter] }, new[] { result.GetPixel(2, 38), result.GetPixel(7, 20), result.GetPixel(20, 2) });
            // the same frame in a selection that does not start at (0,0)
            Bitmap part = frame(7, 5);
            // Every pixel of the offset selection must equal the frame drawn at (0,0), shifted by
            // (7,5).
            for (int y = 0; y < 40; y++)
                for (int x = 0; x < 40; x++)
                    Assert.Equal(result.GetPixel(x, y), part.GetPixel(x + 7, y + 5));
        }

        [Fact]
        public void BlackAndWhiteConverterGreyOrChannelMixer()
        {
            string input = TestImage.Make(8, 8, (x, y) => Color.FromArgb(255, 200, 100, 50));
            // The default mix turns (200,100,50) into grey 124, the same grey as Basic Adjustments
            // with no saturation.
            Assert.Equal(Color.FromArgb(255, 124, 124, 124), TestImage.Render("Black and White Converter", input).GetPixel(3, 3));
            // With Amount1 set to red and Amount2 on, the result is a grey of 199, close to the
            // red channel's 200.
            Assert.Equal(Color.FromArgb(255, 199, 199, 199), TestImage.Render("Black and White Converter", input, "Amount1=#FF0000", "Amount2=true").GetPixel(3, 3));
        }

        [Fact]
        public void KillColorReplacesOnlyTheChosenColour()
        {
            string input = TestImage.Make(24, 24, (x, y) => x >= 8 && x < 16 && y >= 8 && y < 16 ? Color.Red : Gray);
            // Killing the primary red leaves the square near grey, with red and green within 16 of
            // each other.
            Color killed = TestImage.Render("Kill Color", input, "--primary", "#FFFF0000").GetPixel(12, 12);
            Assert.InRange(killed.R - killed.G, -16, 16);
            // Green is chosen instead, so the red square keeps its colour.
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), TestImage.Render("Kill Color", input, "Amount1=#00FF00").GetPixel(12, 12));
            // a red pixel between black ones, white rows above and below: a ring of radius 1 samples just its left and right neighbour
            string line = TestImage.Make(5, 3, (x, y) => y != 1 ? Color.White : x == 2 ? Color.Red : Color.Black);
            // The red pixel is replaced by the black of its two ring samples, not by the white
            // rows.
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), TestImage.Render("Kill Color", line, "Amount1=#FF0000", "Amount5=1", "Amount6=1", "Amount11=0").GetPixel(2, 1));
            // a colour half the tone amount away is replaced half way, not wholly
            Assert.InRange(TestImage.Render("Kill Color", line, "Amount1=#DC0000", "Amount5=1", "Amount6=1", "Amount11=0").GetPixel(2, 1).R, 100, 140);
        }
    }
}
