using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>034_PaintDotNet: Conditional Hue/Saturation, the mirrors and the octagonal reshape, through PdnHost.</summary>
    public class MirrorAndReshapeTests
    {
        [Fact]
        public void ConditionalHueSetsOnlyHuesInsideTheRange()
        {
            string input = TestImage.Make(8, 4, (x, y) => x < 4 ? Color.FromArgb(255, 255, 0, 0) : Color.FromArgb(255, 0, 0, 255));
            Bitmap b = TestImage.Render("CondHSAdjustment", input, "HueAction=2", "HueParam=120", "LHueRange=200", "UHueRange=260");
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), b.GetPixel(1, 1));
            Assert.Equal(Color.FromArgb(255, 0, 255, 0), b.GetPixel(6, 1));
        }

        [Fact]
        public void MirrorHalvesOnAnEvenHeightWriteOnlyTheirHalf()
        {
            string input = TestImage.Make(2, 10, (x, y) => Color.FromArgb(255, y * 20, 0, 0));
            Bitmap top = TestImage.Render("MirrorTopOverBottom", input);
            Bitmap bottom = TestImage.Render("MirrorBottomOverTop", input);
            for (int y = 0; y < 10; y++)
            {
                Assert.Equal((y < 5 ? y : 9 - y) * 20, top.GetPixel(0, y).R);
                Assert.Equal((y < 5 ? 9 - y : y) * 20, bottom.GetPixel(0, y).R);
            }
        }

        [Fact]
        public void MirrorOverLineReflectsTheChosenSide()
        {
            string input = TestImage.Make(10, 4, (x, y) => Color.FromArgb(255, x * 20, 0, 0));
            Bitmap b = TestImage.Render("MirrorOverLineEffect", input, "Point1=0.5,0", "Point2=0.5,1", "BOverA=true");
            Assert.Equal(new[] { 0, 20, 80, 100, 80, 60, 40 },
                new int[] { b.GetPixel(0, 1).R, b.GetPixel(1, 1).R, b.GetPixel(4, 1).R, b.GetPixel(5, 1).R, b.GetPixel(6, 1).R, b.GetPixel(7, 1).R, b.GetPixel(8, 1).R });
        }

        [Fact]
        public void OctagonalFeathersTheMatteEdgesOfItsEightPoints()
        {
            string input = TestImage.Make(16, 16, (x, y) => Color.FromArgb(255, 50, 100, 150));
            Action<Form> eight = form =>
            {
                ((RadioButton)form.Controls.Find("EightRBtn", true)[0]).Checked = true;
                ((Button)form.AcceptButton).PerformClick();
            };
            // the top and right midpoints join their sides' ends into one edge each
            Bitmap b = TestImage.Render(eight, "PDNOctagonal", input, "Feather=true", "FeatherRadius=4");
            Assert.Equal(new[] { 0, 127, 255, 63 }, new int[] { b.GetPixel(0, 8).A, b.GetPixel(8, 2).A, b.GetPixel(8, 8).A, b.GetPixel(15, 8).A });
            Assert.Equal(Color.FromArgb(255, 50, 100, 150), b.GetPixel(8, 8));
        }

        [Fact]
        public void OctagonalReshapeSqueezesTheImageIntoTheDialogsQuad()
        {
            string input = TestImage.Make(20, 10, (x, y) => Color.FromArgb(255, x * 12, 0, 0));
            Action<Form> setQuad = form =>
            {
                ((RadioButton)form.Controls.Find("ReshapeRBtn", true)[0]).Checked = true;
                // as dragging the bottom right corner to the middle of the bottom edge does
                object token = form.GetType().GetProperty("EffectToken").GetValue(form);
                object v = ((Array)token.GetType().GetField("verts").GetValue(token)).GetValue(2);
                v.GetType().GetField("x").SetValue(v, 0.5f);
                ((Button)form.AcceptButton).PerformClick();
            };
            Bitmap b = TestImage.Render(setQuad, "PDNOctagonal", input, "Feather=true", "FeatherRadius=4");
            // row 5 of the quad spans x = 0 to 15 (the slanted edge) and holds the whole source row: x = 9 shows source x = 11
            Assert.Equal(Color.FromArgb(255, 132, 0, 0), b.GetPixel(9, 5));
            Assert.Equal(0, b.GetPixel(16, 5).A);
            // (6,9) is 1 from the bottom edge; the slanted edge ends at (10,10), 4.1 away, out of the radius
            Assert.Equal(63, b.GetPixel(6, 9).A);
        }
    }
}
