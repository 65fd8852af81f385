/*
 * Runs three effects through the host's run command, either plainly or with a callback that drives
 * the effect's form as a user would. The tests check pixels of the written picture or values read
 * off the form. The Render helper picks the path: a null callback runs without the dialog, any
 * other callback goes to the TestImage overload that hooks the host's dialog event and appends
 * --dialog. Every callback ends by clicking a button that closes the form. Values read inside a
 * callback go into captured locals that are asserted after Render returns.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>036 Kaleidoscope, 047 Rounded Rectangle and 021 Greyscale channel mixer, through PdnHost.</summary>
    public class OwnDialogsTests
    {
        /// <summary>
        /// The true argument searches the whole control tree by name and the first match is taken;
        /// a name that is not found makes the [0] index throw instead of returning null.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        /// <summary>
        /// args[0] is the effect name and args[1] the input picture; the rest are settings, so
        /// callers can build one array with Concat and pass it whole.
        /// </summary>
        private static Bitmap Render(Action<Form> shown, params string[] args) => shown == null
            ? TestImage.Render(args[0], args[1], args.Skip(2).ToArray())
            : TestImage.Render(shown, args[0], args[1], args.Skip(2).ToArray());

        // top half red, bottom half blue; (85,32) lies 4.6 degrees below the centre's right, in the first wedge
        private static string Halves() => TestImage.Make(120, 60, (x, y) => y < 30 ? Color.Red : Color.Blue);

        [Fact]
        public void KaleidoscopeCopiesTheSelectedWedgeAroundTheCentre()
        {
            string input = Halves();
            using (Bitmap plain = Render(null, "Kaleidoscope", input))
            using (Bitmap opposite = Render(null, "Kaleidoscope", input, "SelPce=8"))
            using (Bitmap offset = Render(null, "Kaleidoscope", input, "--selection", "40,20,80,40"))
            {
                // 16 wedges about (60,30): (62,10) in wedge 12 and (62,50) in wedge 4 are turned back
                // into the first wedge, to (80,32) below its axis and (80,28) above it
                Assert.Equal(Color.Blue.ToArgb(), plain.GetPixel(62, 10).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), plain.GetPixel(62, 50).ToArgb());
                // SelPce=8 takes the wedge half a turn round of the 16, and (85,32), blue in the
                // input, comes out red.
                Assert.Equal(Color.Red.ToArgb(), opposite.GetPixel(85, 32).ToArgb());
                // the selection 40,20,80,40 takes a disk of its own half height, 20, about (80,40): (80,25) is
                // turned into the blue first wedge, (55,25), 29 away, keeps its red
                Assert.Equal(Color.Blue.ToArgb(), offset.GetPixel(80, 25).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), offset.GetPixel(55, 25).ToArgb());
            }
        }

        [Fact]
        public void KaleidoscopeDialogTakesItsAngleBox()
        {
            using (Bitmap b = Render(f =>
            {
                // An angle of 10 turns the pattern so (85,32) shows red, where the plain render's
                // first wedge keeps it blue.
                Find<NumericUpDown>(f, "angleUpDown").Value = 10;
                Find<Button>(f, "buttonOK").PerformClick();
            }, "Kaleidoscope", Halves()))
                Assert.Equal(Color.Red.ToArgb(), b.GetPixel(85, 32).ToArgb());
        }

        [Fact]
        public void KaleidoscopeDialogOpensWithTheGivenSettings()
        {
            // 036 loads its Helper box first, whose handler writes the other boxes back into the token
            decimal[] shown = null;
            bool reversed = false;
            Render(f =>
            {
                // Read before OK is clicked, so these are the values the form shows on opening,
                // after the Helper box's handler has run.
                shown = new[] { "nud_NbPce", "nud_RadAdj", "nud_ColorAdj" }.Select(n => Find<NumericUpDown>(f, n).Value).ToArray();
                reversed = Find<RadioButton>(f, "rb_RefAll").Checked;
                Find<Button>(f, "buttonOK").PerformClick();
            }, "Kaleidoscope", Halves(), "NbPce=2", "RadAdj=80", "DisplayOption=3", "ColorAdj=2", "Helper=true").Dispose();
            // 2, 80 and 2 are the NbPce, RadAdj and ColorAdj values given as settings; with
            // DisplayOption=3 the rb_RefAll button is expected to be checked.
            Assert.Equal(new[] { 2m, 80m, 2m }, shown);
            Assert.True(reversed);
        }

        /// <summary>
        /// Primary red and secondary blue let fill and outline be told apart; the brush width is 4.
        /// </summary>
        private static readonly string[] Colours = { "--primary", "#FFFF0000", "--secondary", "#FF0000FF", "--brush", "4" };

        [Fact]
        public void RoundedRectangleFillsAndOutlinesTheSelectionAndLeavesItWhenBothAreOff()
        {
            string input = TestImage.Make(40, 40, (x, y) => Color.Gray);
            // Only the fill and outline renders get the selection; the third render has no
            // selection and both parts off.
            string[] selected = Colours.Concat(new[] { "--selection", "8,8,28,28" }).ToArray();
            using (Bitmap fill = Render(null, new[] { "Rounded Rectangle", input, "fill_brush_type=SolidPrimary" }.Concat(selected).ToArray()))
            using (Bitmap outline = Render(null, new[] { "Rounded Rectangle", input, "fill=false", "outline=true", "outline_brush_type=SolidSecondary" }.Concat(selected).ToArray()))
            using (Bitmap none = Render(null, "Rounded Rectangle", input, "fill=false", "outline=false"))
            {
                Assert.Equal(Color.Red.ToArgb(), fill.GetPixel(22, 22).ToArgb());
                // (9,9) lies inside the selection but in its rounded-off corner, so it keeps the
                // grey.
                Assert.Equal(Color.Gray.ToArgb(), fill.GetPixel(9, 9).ToArgb());
                // (9,22) falls on the left edge within the width-4 outline, while the centre stays
                // grey because fill is off.
                Assert.Equal(Color.Blue.ToArgb(), outline.GetPixel(9, 22).ToArgb());
                Assert.Equal(Color.Gray.ToArgb(), outline.GetPixel(22, 22).ToArgb());
                // With fill and outline both off the picture is left as it was.
                Assert.Equal(Color.Gray.ToArgb(), none.GetPixel(20, 20).ToArgb());
            }
        }

        [Fact]
        public void RoundedRectangleDialogTakesAnEmptyRadiusAsSquareCorners()
        {
            string input = TestImage.Make(40, 40, (x, y) => Color.Gray);
            using (Bitmap b = Render(f =>
            {
                // An emptied radius box must be taken as radius 0: with no selection the rectangle
                // covers the picture, and the square corner pixel (0,0) is filled red.
                Find<RadioButton>(f, "radioButtonFillPrimaryColour").Checked = true;
                Find<TextBox>(f, "textBoxTopLeftX").Text = "";
                Find<Button>(f, "buttonOK").PerformClick();
            }, new[] { "Rounded Rectangle", input }.Concat(Colours).ToArray()))
                Assert.Equal(Color.Red.ToArgb(), b.GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void RadiusAndAngleBoxesRefuseWhatTheirFilterForbids()
        {
            // OnKeyPress is protected, so it is called through reflection to raise KeyPress with
            // the box's own handlers; Handled set to true means the character was refused.
            MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic);
            bool Refuses(TextBox box, string text, char c)
            {
                box.Text = text;
                // The caret goes to the end so the filter judges the character as typed after the
                // existing text, for instance '-' after "-1" would be a second minus.
                box.SelectionStart = text.Length;
                KeyPressEventArgs e = new KeyPressEventArgs(c);
                keyPress.Invoke(box, new object[] { e });
                return e.Handled;
            }
            bool[] refused = null;
            Render(f =>
            {
                try
                {
                    TextBox uint_box = Find<TextBox>(f, "textBoxTopLeftX"), int_box = Find<TextBox>(f, "textBoxTopLeftY");
                    TextBox float_box = Find<TextBox>(f, "textBoxFillBrushAngle");
                    // The decimal separator comes from the current culture so the test holds
                    // whichever character it is.
                    char dot = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                    refused = new[]
                    {
                        Refuses(uint_box, "1", '5'), Refuses(uint_box, "", '-'), Refuses(uint_box, "1", 'x'),
                        Refuses(int_box, "", '-'), Refuses(int_box, "-1", '-'), Refuses(int_box, "1", dot),
                        Refuses(float_box, "-1", dot), Refuses(float_box, "-1" + dot + "5", dot), Refuses(float_box, "12", '\b'),
                    };
                }
                finally
                {
                    // Cancel runs in finally so the form closes even when a lookup or reflection
                    // call throws.
                    Find<Button>(f, "buttonCancel").PerformClick();
                }
            }, "Rounded Rectangle", TestImage.Make(8, 8, (x, y) => Color.Gray)).Dispose();
            // In the order built above: the unsigned box takes digits but refuses '-' and letters;
            // the signed box takes one leading '-' but refuses a second and a decimal point; the
            // float box takes one decimal point after "-1", refuses a second and lets backspace
            // through.
            Assert.Equal(new[] { false, true, true, false, true, true, false, true, false }, refused);
        }

        [Fact]
        public void GreyscaleMixesTheChannelsByItsTokensWeights()
        {
            string input = TestImage.Make(4, 4, (x, y) => Color.FromArgb(200, 100, 50));
            using (Bitmap red = Render(null, "GreyscaleWPF.EffectPlugin", input, "AmountRed=100", "AmountGreen=0", "AmountBlue=0"))
            using (Bitmap mixed = Render(null, "GreyscaleWPF.EffectPlugin", input, "AmountRed=0", "AmountGreen=50", "AmountBlue=50"))
            {
                // A weight of 100 on red alone copies the red value 200 into every channel.
                Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), red.GetPixel(1, 1).ToArgb());
                // Half green and half blue of (200,100,50) gives 0.5 * 100 + 0.5 * 50 = 75 in each
                // channel.
                Assert.Equal(Color.FromArgb(75, 75, 75).ToArgb(), mixed.GetPixel(1, 1).ToArgb());
            }
        }
    }
}
