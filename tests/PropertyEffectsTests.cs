using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace Tests
{
    /// <summary>Property-based effects with colour wheels and resources (006, 008, 009, 011, 018, 033, 044), through PdnHost.</summary>
    public class PropertyEffectsTests
    {
        private static readonly Color Gray = Color.FromArgb(255, 128, 128, 128);

        private static Color At(string effect, string input, int x, int y, params string[] settings)
        {
            string output = TestImage.Temp("out.png");
            var args = new List<string> { "run", effect, input, output };
            args.AddRange(settings);
            var (code, text) = TestImage.Run(args.ToArray());
            Assert.True(code == 0, text);
            return TestImage.Load(output).GetPixel(x, y);
        }

        [Fact]
        public void ButtonsFillsAnEllipseOfTheGivenSizeAndColour()
        {
            string input = TestImage.Make(64, 64, (x, y) => Gray);
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), At("Buttons", input, 16, 31, "textBox=", "tfond=#0000FF", "ttailleXBouton=40", "ttailleYBouton=40"));
            Assert.Equal(Gray, At("Buttons", input, 16, 31, "textBox=", "tfond=#FF0000", "ttailleXBouton=20", "ttailleYBouton=20"));
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), At("Buttons", input, 25, 32, "textBox=", "tfond=#FF0000", "ttailleXBouton=20", "ttailleYBouton=20"));
        }

        [Fact]
        public void WaterReflectionMirrorsWhatLiesAboveTheWaterline()
        {
            string input = TestImage.Make(64, 64, (x, y) => y < 32 ? Color.Red : Color.Blue);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), At("Water Reflection", input, 10, 40, "Distance=50"));
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), At("Water Reflection", input, 10, 40, "Distance=100"));
        }

        [Fact]
        public void BasicAdjustmentsSaturationAndWhiteLevel()
        {
            string input = TestImage.Make(8, 8, (x, y) => Color.FromArgb(255, 200, 100, 50));
            Assert.Equal(Color.FromArgb(255, 124, 124, 124), At("Basic Adjustments", input, 3, 3, "Amount9=0"));
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), At("Basic Adjustments", input, 3, 3, "Amount5=-100"));
        }

        [Fact]
        public void ChartWhiteBalanceMapsThePaletteColoursOnTheChartsPatches()
        {
            // the primary and secondary colours are the chart's white and black patch as photographed
            string input = TestImage.Make(16, 8, (x, y) => x < 8 ? Color.FromArgb(255, 200, 190, 180) : Color.FromArgb(255, 20, 25, 30));
            Assert.Equal(Color.FromArgb(255, 241, 240, 234), At("Chart White Balance", input, 2, 2, "--primary", "#FFC8BEB4", "--secondary", "#FF14191E"));
            Assert.Equal(Color.FromArgb(255, 46, 45, 44), At("Chart White Balance", input, 12, 2, "--primary", "#FFC8BEB4", "--secondary", "#FF14191E", "ChartName=QP201", "UseSecondary=true"));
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
            var colours = new Dictionary<string, Color> { ["red"] = Color.FromArgb(255, 255, 0, 0), ["blue"] = Color.FromArgb(255, 0, 0, 255), ["gray"] = Gray, ["mean"] = Color.FromArgb(255, 127, 0, 127) };
            string input = TestImage.Make(40, 40, (x, y) => Gray);
            string output = TestImage.Temp("out.png");
            var (code, text) = TestImage.Run("run", "Frames", input, output, "Choice=" + mode, "Width1=5", "Width2=5", "Width3=5", "--primary", "#FFFF0000", "--secondary", "#FF0000FF");
            Assert.True(code == 0, text);
            Bitmap result = TestImage.Load(output);
            Assert.Equal(new[] { colours[leftOuter], colours[leftInner], colours[topOuter] }, new[] { result.GetPixel(2, 38), result.GetPixel(7, 20), result.GetPixel(20, 2) });
        }

        [Fact]
        public void BlackAndWhiteConverterGreyOrChannelMixer()
        {
            string input = TestImage.Make(8, 8, (x, y) => Color.FromArgb(255, 200, 100, 50));
            Assert.Equal(Color.FromArgb(255, 124, 124, 124), At("Black and White Converter", input, 3, 3));
            Assert.Equal(Color.FromArgb(255, 199, 199, 199), At("Black and White Converter", input, 3, 3, "Amount1=#FF0000", "Amount2=true"));
        }

        [Fact]
        public void KillColorReplacesOnlyTheChosenColour()
        {
            string input = TestImage.Make(24, 24, (x, y) => x >= 8 && x < 16 && y >= 8 && y < 16 ? Color.Red : Gray);
            Color killed = At("Kill Color", input, 12, 12, "--primary", "#FFFF0000");
            Assert.InRange(killed.R - killed.G, -16, 16);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), At("Kill Color", input, 12, 12, "Amount1=#00FF00"));
        }
    }
}
