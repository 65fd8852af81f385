/*
 * Saves a 32 by 16 picture of eight flat colour blocks in the low-colour bitmap, GIF and PNG types
 * with the host's save command. Each file is then loaded back with its load command into a PNG.
 * The tests check both the written file's header bytes and the colours that survive the round
 * trip. SaveAndLoad is the shared path: save, then load, each asserting a zero exit code with the
 * captured console text as the failure message. A separate test points the user-data environment
 * variable at a temporary folder, runs the palette-from-image command and reads the palette file
 * written there.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>038's low-colour file types through PdnHost's save and load, and 043's palette file.</summary>
    public class LowColorTests
    {
        // eight flat colours in blocks
        private static readonly Color[] Colours = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta, Color.White, Color.FromArgb(255, 64, 64, 64) };
        /// <summary>
        /// x / 8 picks the column, 0 to 3, and 4 * (y / 8) adds 0 or 4 for the row, so pixel (9,
        /// 12) takes Colours[1 + 4], magenta.
        /// </summary>
        private static string Picture() => TestImage.Make(32, 16, (x, y) => Colours[x / 8 + 4 * (y / 8)]);

        /// <summary>
        /// Returns the saved file's raw bytes, for header checks, with the picture loaded back from
        /// it; the settings follow the four fixed save arguments.
        /// </summary>
        private static (byte[] File, Bitmap Back) SaveAndLoad(string picture, string type, string ext, params string[] settings)
        {
            string file = TestImage.Temp("low." + ext), back = TestImage.Temp("back.png");
            var (code, text) = TestImage.Run(new[] { "save", type, picture, file }.Concat(settings).ToArray());
            Assert.True(code == 0, text);
            (code, text) = TestImage.Run("load", type, file, back);
            Assert.True(code == 0, text);
            return (File.ReadAllBytes(file), TestImage.Load(back));
        }

        /// <summary>
        /// Scans pixel index i as column i % Width and row i / Width and keeps the distinct ARGB
        /// values in ascending order, so the result compares with a sorted expected list wherever
        /// each colour sits.
        /// </summary>
        private static int[] ColoursOf(Bitmap b) =>
            Enumerable.Range(0, b.Width * b.Height).Select(i => b.GetPixel(i % b.Width, i / b.Width).ToArgb()).Distinct().OrderBy(c => c).ToArray();

        [Fact]
        public void BitmapOfSixteenColoursIsFourBitAndKeepsTheColours()
        {
            var (file, back) = SaveAndLoad(Picture(), "Bitmap (Low color)", "bmp", "ColorMode=16 color", "Dither=0");
            // Offset 28 of a BMP file is the info header's bits-per-pixel field, so 4 means 16
            // palette entries.
            Assert.Equal(4, BitConverter.ToInt16(file, 28));
            Assert.Equal(Colours.Select(c => c.ToArgb()).OrderBy(c => c), ColoursOf(back));
        }

        [Fact]
        public void GifKeepsTheChosenPaletteSize()
        {
            var (file, back) = SaveAndLoad(Picture(), "GIF (Low color)", "gif", "ColorMode=16 color", "Dither=0");
            // Byte 10 is the GIF logical screen descriptor's packed field; its low three bits N
            // give a global colour table of 2^(N+1) entries, which 2 << N computes: N = 3 gives
            // 16, N = 0 gives 2.
            Assert.Equal(16, 2 << (file[10] & 7));
            Assert.Equal(Colours.Select(c => c.ToArgb()).OrderBy(c => c), ColoursOf(back));
            (file, back) = SaveAndLoad(Picture(), "GIF (Low color)", "gif", "ColorMode=Black and white", "Dither=0");
            Assert.Equal(2, 2 << (file[10] & 7));
            Assert.Equal(new[] { Color.Black.ToArgb(), Color.White.ToArgb() }, ColoursOf(back));
            // dithered against black and white, a flat grey of 64 comes out a quarter white
            back = SaveAndLoad(TestImage.Make(16, 16, (x, y) => Color.FromArgb(64, 64, 64)), "GIF (Low color)", "gif", "ColorMode=Black and white", "Dither=8").Back;
            // Grey 64 of 255 is about a quarter, so about 64 of the 256 pixels should come out
            // white; 60 to 68 allows for the dither's rounding.
            Assert.InRange(Enumerable.Range(0, 256).Count(i => back.GetPixel(i % 16, i / 16).ToArgb() == Color.White.ToArgb()), 60, 68);
        }

        [Fact]
        public void PngOfACustomCountHasNoMoreColours()
        {
            // Three colours are asked for from an eight-colour picture; the check accepts two or
            // three distinct colours, so it bounds the count rather than requiring exactly three.
            var (file, back) = SaveAndLoad(Picture(), "PNG (Low color)", "png", "ColorMode=Custom (2-256)", "CustomColors=3", "Dither=0");
            Assert.Equal(3, file[25]); // colour type: palette
            Assert.InRange(ColoursOf(back).Length, 2, 3);
        }

        [Fact]
        public void PaletteFromImageWritesThePicturesColours()
        {
            string folder = TestImage.Temp("userdata");
            // The command writes into this folder's Palettes subfolder; the variable is cleared in
            // finally so later tests go back to the default location.
            Environment.SetEnvironmentVariable("PDN_USER_DATA", folder);
            try
            {
                var (code, text) = TestImage.Run("run", "Palette from image", Picture(), TestImage.Temp("out.png"));
                Assert.True(code == 0, text);
                string[] lines = File.ReadAllLines(Path.Combine(folder, "Palettes", "Palette.txt")).Where(l => !l.StartsWith(";")).ToArray();
                // Lines starting with ';' are skipped as comments; the first eight entries, as
                // eight-digit ARGB hex, are compared as sorted sets, so their order is not
                // checked.
                Assert.Equal(96, lines.Length);
                Assert.Equal(Colours.Select(c => c.ToArgb().ToString("X8")).OrderBy(s => s), lines.Take(Colours.Length).OrderBy(s => s));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PDN_USER_DATA", null);
            }
        }
    }
}
