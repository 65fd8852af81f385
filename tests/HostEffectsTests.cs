/*
 * Renders host-backed effects by name with settings and checks the output against what simple
 * inputs predict. The inputs are a hard black and white edge, a red square on transparency, a
 * small black spot, flat colours and blank canvases for text. Some checks are exact values worked
 * out from the blend formula involved. Others are ranges, or Contains and All tests over the
 * pixels of a rectangle that Pixels enumerates. Colour and selection options travel as extra
 * arguments to TestImage.Render.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The plug-ins that run the host's own effects, blend ops and text drawing (023 024 026 027 031 048 049).</summary>
    public class HostEffectsTests
    {
        /// <summary>
        /// Yields pixels row by row, left to right within each row. The rectangle must lie inside
        /// the bitmap, or GetPixel throws ArgumentOutOfRangeException once enumeration reaches the
        /// outside pixel.
        /// </summary>
        private static IEnumerable<Color> Pixels(Bitmap b, Rectangle r) =>
            from y in Enumerable.Range(r.Top, r.Height) from x in Enumerable.Range(r.Left, r.Width) select b.GetPixel(x, y);

        /// <summary>
        /// A 32x16 picture whose edge runs between black column 15 and white column 16.
        /// </summary>
        private static string BlackWhite() => TestImage.Make(32, 16, (x, y) => x < 16 ? Color.Black : Color.White);

        [Fact]
        public void HighPassIsGreyButAtEdgesAndItsSharpenOverlaysTheResultOnItself()
        {
            string input = BlackWhite();
            Bitmap edges = TestImage.Render("High Pass", input, "Amount1=3");
            Bitmap sharp = TestImage.Render("High Pass", input, "Amount1=3", "Amount2=255");
            // Far from the edge the high pass is mid-grey. Just left of the edge it is darker and
            // just right of it brighter.
            Assert.InRange(edges.GetPixel(2, 8).R, 126, 129);
            Assert.InRange(edges.GetPixel(13, 8).R, 110, 126);
            int a = edges.GetPixel(16, 8).R;
            Assert.True(a > 150 && edges.GetPixel(15, 8).R < 105);
            // Overlaying a light value a on itself gives 255 - 2(255 - a)^2 / 255, in integer
            // arithmetic evaluated left to right. For a = 160: 2 * 95 * 95 = 18050, divided by 255
            // is 70, so the result is 185.
            Assert.Equal(255 - 2 * (255 - a) * (255 - a) / 255, sharp.GetPixel(16, 8).R);
        }

        [Fact]
        public void OutlineTintsTheBlurredHaloInThePrimaryColour()
        {
            string input = TestImage.Make(24, 24, (x, y) => x >= 8 && x < 16 && y >= 8 && y < 16 ? Color.Red : Color.Transparent);
            Bitmap wide = TestImage.Render("Outline", input, "FeatherAmount=3", "EffectStrength=10", "--primary", "#0000FF");
            Bitmap narrow = TestImage.Render("Outline", input, "FeatherAmount=1", "EffectStrength=10", "--primary", "#0000FF");
            // (5,12) lies three pixels left of the square. A feather of 3 reaches it with opaque
            // primary blue, while a feather of 1 leaves it transparent. The square keeps its red,
            // and the far corner stays transparent.
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), wide.GetPixel(5, 12));
            Assert.Equal(0, narrow.GetPixel(5, 12).A);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), wide.GetPixel(12, 12));
            Assert.Equal(0, wide.GetPixel(1, 1).A);
        }

        [Fact]
        public void GaussianBlurPlusBlursThenBlendsWithTheChosenMode()
        {
            string input = BlackWhite();
            Bitmap normal = TestImage.Render("Gaussian Blur+", input, "Radius=3");
            Bitmap difference = TestImage.Render("Gaussian Blur+", input, "Radius=3", "BlendOp=PaintDotNet.UserBlendOps+DifferenceBlendOp");
            Assert.Equal(255, normal.GetPixel(30, 8).G);
            Assert.InRange(normal.GetPixel(13, 8).G, 8, 40);
            // Difference blends the blur with the original. Flat white areas give 0, at black
            // column 15 the result is the blurred value itself, and at white column 16 it is 255
            // minus the blurred value.
            Assert.Equal(0, difference.GetPixel(30, 8).G);
            Assert.Equal(normal.GetPixel(15, 8).G, difference.GetPixel(15, 8).G);
            Assert.Equal(255 - normal.GetPixel(16, 8).G, difference.GetPixel(16, 8).G);
        }

        [Fact]
        public void LightningDrawsBoltsFromCloudsInColourOrMono()
        {
            string input = TestImage.Make(48, 48, (x, y) => Color.Black);
            Bitmap colour = TestImage.Render("Lightning", input, "Amount5=20");
            // Amount6Option2 selects mono, so every pixel must be grey with equal channels, yet
            // still contain bright bolt pixels and untouched black.
            Bitmap mono = TestImage.Render("Lightning", input, "Amount5=20", "Amount6=Amount6Option2");
            var all = new Rectangle(0, 0, 48, 48);
            Assert.Contains(Pixels(colour, all), c => c.R != c.B);
            Assert.All(Pixels(mono, all), c => Assert.True(c.R == c.G && c.G == c.B));
            Assert.Contains(Pixels(mono, all), c => c.R > 100);
            Assert.Contains(Pixels(mono, all), c => c.R == 0);
        }

        [Fact]
        public void PastelPluginOilPaintsAwaySpotsSmallerThanItsBrush()
        {
            string input = TestImage.Make(24, 24, (x, y) => x >= 11 && x < 14 && y >= 11 && y < 14 ? Color.Black : Color.White);
            Bitmap small = TestImage.Render("Pastel.PastelPlugin", input, "BrushSize=1");
            Bitmap large = TestImage.Render("Pastel.PastelPlugin", input, "BrushSize=3");
            // The 3x3 black spot at 11..13 survives brush size 1 only as a light grey. Brush size
            // 3 paints it away entirely.
            Assert.Equal(Color.FromArgb(255, 203, 203, 203), small.GetPixel(12, 12));
            Assert.Equal(Color.FromArgb(255, 255, 255, 255), large.GetPixel(12, 12));
        }

        [Fact]
        public void PastelUserScriptLightensAndSoftensOnlyTheSelection()
        {
            string input = TestImage.Make(16, 16, (x, y) => Color.FromArgb(255, 100, 0, 0));
            // The selection 0,0,8,8 covers the top-left quarter, so (3,3) changes and (12,12) must
            // keep the input red.
            Bitmap result = TestImage.Render("PaintDotNet.Effects.UserScript, 049_Pastel", input, "--selection", "0,0,8,8");
            Assert.Equal(Color.FromArgb(255, 230, 115, 115), result.GetPixel(3, 3));
            Assert.Equal(Color.FromArgb(255, 100, 0, 0), result.GetPixel(12, 12));
        }

        [Fact]
        public void SpiralTextDrawsTheTextInThePrimaryColourAroundTheCentre()
        {
            string input = TestImage.Make(48, 48, (x, y) => Color.White);
            Bitmap result = TestImage.Render("Spiral Text v1.1", input, "Amount1=WWW", "Amount2=[FontFamily: Name=DejaVu Sans]", "Amount3=12", "Amount9=10", "--primary", "#FF0000");
            // Some pixel near the centre must be close to the primary red, while the corner stays
            // white.
            Assert.Contains(Pixels(result, new Rectangle(8, 8, 32, 32)), c => c.R > 200 && c.G < 60);
            Assert.Equal(Color.FromArgb(255, 255, 255, 255), result.GetPixel(1, 1));
        }

        [Fact]
        public void SpeechBubbleFillsItsShapeInTheSecondaryColourWithTheTextOnIt()
        {
            string input = TestImage.Make(96, 96, (x, y) => Color.Gray);
            Bitmap box = TestImage.Render("Speech Bubble", input, "Amount2=-1,-1", "Amount6=Hi", "Amount7=[FontFamily: Name=DejaVu Sans]", "--secondary", "#FFFF00");
            Bitmap oval = TestImage.Render("Speech Bubble", input, "Amount2=-1,-1", "Amount6=Hi", "Amount7=[FontFamily: Name=DejaVu Sans]", "Amount1=Amount1Option2", "--secondary", "#FFFF00");
            Bitmap inSelection = TestImage.Render("Speech Bubble", input, "Amount2=-1,-1", "Amount6=Hi", "Amount7=[FontFamily: Name=DejaVu Sans]", "--secondary", "#FFFF00", "--selection", "40,40,50,50");
            // The default box shape fills (6,6) near the corner with the secondary yellow. The
            // oval (Amount1Option2) leaves that corner grey but still covers (60,30). Dark text
            // pixels lie inside, and (90,90) stays outside the shape.
            Assert.Equal(Color.FromArgb(255, 255, 255, 0), box.GetPixel(6, 6));
            Assert.Equal(Color.Gray.ToArgb(), oval.GetPixel(6, 6).ToArgb());
            Assert.Equal(Color.FromArgb(255, 255, 255, 0), oval.GetPixel(60, 30));
            Assert.Contains(Pixels(box, new Rectangle(10, 10, 30, 20)), c => c.R < 80 && c.G < 80);
            Assert.Equal(Color.Gray.ToArgb(), box.GetPixel(90, 90).ToArgb());
            // the position is taken from the selection's corner
            Assert.Equal(Color.FromArgb(255, 255, 255, 0), inSelection.GetPixel(85, 85));
            // The selection starts at (40,40), so the text is expected near (50,50) rather than
            // near the picture's corner.
            Assert.Contains(Pixels(inSelection, new Rectangle(50, 50, 20, 8)), c => c.R < 80 && c.G < 80 && c.B < 80);
        }
    }
}
