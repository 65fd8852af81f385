/*
 * Drives effect dialogs the way a user would, then checks pixels of the rendered result. Each test
 * builds a small input picture with TestImage.Make and passes RunDialog a setter. The setter finds
 * named controls with Find and fills them, and RunDialog then clicks buttonOK, so the values are
 * in place when the dialog closes. The effect name, the input path and any colour or selection
 * options go through to TestImage.Render, which returns the Bitmap the assertions read. The
 * AnimationHelper test also drives the dialog's player timer from inside the setter and collects
 * frames as it goes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>The dialogs of 001, 032, 045, 016 and 025, set as a user would and closed with OK, through PdnHost's --dialog.</summary>
    public class DialogEffectsTests
    {
        /// <summary>
        /// Searches the form and every nested container for the name and casts the first match. A
        /// missing name throws IndexOutOfRangeException from [0], and a control of another type
        /// throws InvalidCastException.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        /// <summary>
        /// args[0] is the effect name and args[1] the input picture; the rest go through as extra
        /// options, so at least two arguments are required. OK is clicked only after set has run,
        /// so every control value the setter writes is in effect for the final render.
        /// </summary>
        private static Bitmap RunDialog(Action<Form> set, params string[] args) =>
            TestImage.Render(form => { set(form); Find<Button>(form, "buttonOK").PerformClick(); }, args[0], args[1], args.Skip(2).ToArray());

        [Fact]
        public void AnaglyphTakesRedFromTheShiftedLeftPictureAndLeavesWhiteWhereTheRightOneEnds()
        {
            string input = TestImage.Make(8, 8, (x, y) => Color.Gray);
            string left = TestImage.Make(8, 8, (x, y) => Color.FromArgb(200, 10, 20));
            string right = TestImage.Make(4, 4, (x, y) => Color.FromArgb(30, 140, 250));
            Bitmap b = RunDialog(f =>
            {
                Find<TextBox>(f, "tbLeftFile").Text = left;
                Find<TextBox>(f, "tbRightFile").Text = right;
                // A shift of two pixels is what places the checked pixels on either side of the
                // picture edges asserted below.
                Find<NumericUpDown>(f, "nudX0").Value = 2;
            }, "Anaglyph.EffectPlugin", input);
            // The expected colour combines the red of the left picture (200) with the green and
            // blue of the right one (140, 250), and nothing from the grey input.
            Assert.Equal(Color.FromArgb(255, 200, 140, 250), b.GetPixel(3, 1));
            Assert.Equal(Color.FromArgb(255, 255, 255, 255), b.GetPixel(1, 1));
            // past the right picture's width: its next row must not be read
            Assert.Equal(Color.FromArgb(255, 255, 255, 255), b.GetPixel(5, 1));
            // and below its last row
            Assert.Equal(Color.FromArgb(255, 255, 255, 255), b.GetPixel(3, 5));
        }

        [Fact]
        public void TransparencyRaisesAlphaAndFillsTransparentPixelsWhenNotIgnored()
        {
            string input = TestImage.Make(4, 4, (x, y) => x < 2 ? Color.FromArgb(100, 255, 0, 0) : Color.Transparent);
            Bitmap b = RunDialog(f =>
            {
                // Amount 50 moves alpha halfway to 255: 100 + (255 - 100) * 0.5 = 177.5 gives 177,
                // and a transparent pixel gets 0 + 255 * 0.5 = 127.5, so 127.
                Find<NumericUpDown>(f, "nudAmount").Value = 50;
                // Unchecked, the transparent right half is filled with the secondary colour passed
                // below, which is green, so G must come out near 255.
                Find<CheckBox>(f, "cbIgnore").Checked = false;
            }, "Transparency", input, "--secondary", "#FF00FF00");
            Assert.Equal(177, b.GetPixel(0, 0).A);
            Assert.Equal(127, b.GetPixel(3, 0).A);
            Assert.True(b.GetPixel(3, 0).G > 250);
        }

        [Fact]
        public void GridMakerDrawsALinkedCheckerboardAndDotsFromTheTopLeft()
        {
            string input = TestImage.Make(8, 8, (x, y) => Color.Gray);
            Bitmap b = RunDialog(f =>
            {
                Find<NumericUpDown>(f, "nudStepX").Value = 4;
                // With a step of 4 on an 8x8 picture, this type and draw mode give 4x4 cells. The
                // top-left cell is primary blue, its right and lower neighbours are white, and the
                // diagonal cell (4,4) is blue again.
                Find<ComboBox>(f, "cmbType").SelectedIndex = 1;
                Find<ComboBox>(f, "cmbDrawMode").SelectedIndex = 3;
            }, "GridMaker.EffectPlugin", input, "--primary", "#FF0000FF");
            Color blue = Color.FromArgb(255, 0, 0, 255), white = Color.FromArgb(255, 255, 255, 255);
            Assert.Equal(blue, b.GetPixel(0, 0));
            Assert.Equal(blue, b.GetPixel(3, 3));
            Assert.Equal(white, b.GetPixel(4, 0));
            Assert.Equal(white, b.GetPixel(0, 4));
            Assert.Equal(blue, b.GetPixel(4, 4));
            // dots sized by the picture's brightness: grey 192 gives a radius of 0.75 * 8 / 1.5 = 4 about
            // (4,4) in every cell, whatever colour the pixel before was painted
            string grey = TestImage.Make(16, 16, (x, y) => Color.FromArgb(192, 192, 192));
            Bitmap dots = RunDialog(f =>
            {
                Find<NumericUpDown>(f, "nudStepX").Value = 8;
                Find<ComboBox>(f, "cmbType").SelectedIndex = 2;
                Find<ComboBox>(f, "cmbDrawMode").SelectedIndex = 3;
                // With variation on, the dot size follows the brightness of the grey 192 input, as
                // the comment above works out.
                Find<CheckBox>(f, "cbUseVariation").Checked = true;
            }, "GridMaker.EffectPlugin", grey, "--primary", "#FFFFFFFF", "--secondary", "#FF000000");
            Color black = Color.FromArgb(255, 0, 0, 0);
            // Within the cell at 0..7, (4,4) is the dot's centre and (1,4) is 3 away, so both are
            // white. (0,4) lies exactly 4 away and the test expects it to stay black. (12,12) is
            // the centre of the diagonal cell.
            Assert.Equal(white, dots.GetPixel(4, 4));
            Assert.Equal(white, dots.GetPixel(1, 4));
            Assert.Equal(black, dots.GetPixel(0, 4));
            Assert.Equal(white, dots.GetPixel(12, 12));
        }

        [Fact]
        public void LightRaysFanOutFromTheCornerItsPositionButtonSets()
        {
            string input = TestImage.Make(20, 20, (x, y) => Color.Gray);
            Bitmap b = RunDialog(f =>
            {
                Find<NumericUpDown>(f, "nudAmount1").Value = 4;
                // Without antialiasing, ray pixels are pure primary or secondary colour, which the
                // exact equality checks below need.
                Find<CheckBox>(f, "cbAntiA").Checked = false;
                Find<Button>(f, "buttonBR").PerformClick();
            }, "LightRays", input, "--primary", "#FFFF0000", "--secondary", "#FF0000FF");
            // With buttonBR pressed, the test expects pixels near the bottom-right corner of the
            // 20x20 picture to be red or blue, and the far corner (2,2) to keep the input grey.
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), b.GetPixel(15, 18));
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), b.GetPixel(18, 15));
            Assert.Equal(Color.FromArgb(255, 128, 128, 128), b.GetPixel(2, 2));
        }

        [Fact]
        public void AnimationHelperStepsThroughTheCellsOfTheSpriteSheet()
        {
            // four 4x4 cells, two a row, one pixel in from the corner and one pixel apart
            Color[] cells = { Color.Red, Color.Lime, Color.Blue, Color.Yellow };
            // Lines at x or y divisible by 5 (0, 5, 10) are black borders. Pixels 1..4 belong to
            // cell column or row 0 and 6..9 to 1, so cells[(x / 5) + 2 * (y / 5)] numbers the
            // cells 0 to 3 row by row.
            string input = TestImage.Make(11, 11, (x, y) =>
                x % 5 == 0 || y % 5 == 0 ? Color.Black : cells[(x / 5) + 2 * (y / 5)]);
            List<Color> seen = new List<Color>();
            RunDialog(f =>
            {
                Find<NumericUpDown>(f, "nudZoom").Value = 2;
                Find<NumericUpDown>(f, "nudCellWidth").Value = 4;
                Find<NumericUpDown>(f, "nudCellHeight").Value = 4;
                Find<NumericUpDown>(f, "nudOffsetX").Value = 1;
                Find<NumericUpDown>(f, "nudOffsetY").Value = 1;
                Find<NumericUpDown>(f, "nudBorder").Value = 1;
                Find<NumericUpDown>(f, "nudColumns").Value = 2;
                Find<NumericUpDown>(f, "nudFrames").Value = 4;
                // the player's timer ticks here one by one, not against the clock
                Timer timer = (Timer)f.GetType().GetField("timer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                PictureBox picture = Find<PictureBox>(f, "pictureBox");
                for (int i = 0; i < 5; i++)
                {
                    Bitmap frame = (Bitmap)picture.Image;
                    // A 4x4 cell at zoom 2 gives an 8x8 frame. Pixel (4,4) then comes from inside
                    // the cell, clear of the black border.
                    Assert.Equal(new Size(8, 8), frame.Size);
                    seen.Add(frame.GetPixel(4, 4));
                    // Invokes the protected OnTick of the Windows Forms Timer, which raises Tick
                    // just as an elapsed interval would. The frame is read before each tick, so
                    // five reads show frames 0 to 3 and then the first again.
                    typeof(Timer).GetMethod("OnTick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(timer, new object[] { EventArgs.Empty });
                }
            }, "AnimationHelper", input);
            // frame after frame in the sheet's order, round again after the last
            Assert.Equal(new[] { 0, 1, 2, 3, 0 }, seen.Select(c => Array.FindIndex(cells, cell => cell.ToArgb() == c.ToArgb())));
        }
    }
}
