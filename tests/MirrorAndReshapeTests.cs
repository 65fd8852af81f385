using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;
using Xunit;

namespace Tests
{
    /// <summary>034_PaintDotNet: Conditional Hue/Saturation, the mirrors and the octagonal reshape, through PdnHost and, where its command line does not reach, directly.</summary>
    public class MirrorAndReshapeTests
    {
        // the plug-in as PdnHost loads it, for the parts the command line does not reach
        private static readonly Assembly Plugin = Assembly.LoadFrom(Path.Combine(
            Path.GetDirectoryName(typeof(PdnHost.Program).Assembly.Location), "Effects", "034_PaintDotNet.dll"));

        private static object New(string type, params object[] args) => Activator.CreateInstance(Plugin.GetType(type), args);

        private static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method).Invoke(o, args);

        private static bool IsPointIn(object region, float x, float y) =>
            (bool)Call(region, "IsPointIn", New("EOVector2D", x, y), New("EOPolyRgn2D+Vertex"));

        [Fact]
        public void ConditionalHueSetsOnlyHuesInsideTheRange()
        {
            string input = TestImage.Make(8, 4, (x, y) => x < 4 ? Color.FromArgb(255, 255, 0, 0) : Color.FromArgb(255, 0, 0, 255));
            Bitmap b = TestImage.Render("CondHSAdjustment", input, "HueAction=2", "HueParam=120", "LHueRange=200", "UHueRange=260");
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), b.GetPixel(1, 1));
            Assert.Equal(Color.FromArgb(255, 0, 255, 0), b.GetPixel(6, 1));
            // halving the saturation, then setting the lightness to 0.5, keeps the halved saturation
            b = TestImage.Render("CondHSAdjustment", input, "HueAction=0", "SatParam=50", "LAction=2", "LParam=0.5");
            Assert.Equal(Color.FromArgb(255, 127, 29, 29), b.GetPixel(1, 1));
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), b.GetPixel(6, 1));
        }

        [Fact]
        public void ConditionalHueDialogKeepsTheSaturationRangeItOpensWith()
        {
            // saturation 0.55: R 200, G and B 90
            string input = TestImage.Make(4, 4, (x, y) => Color.FromArgb(255, 200, 90, 90));
            Action<Form> upperDownAndBack = form =>
            {
                TrackBar upper = (TrackBar)form.Controls.Find("Sat2TrackBar", true)[0];
                MethodInfo scroll = typeof(TrackBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic);
                // the upper end dragged below the lower end pushes the lower end down with it, then back up
                foreach (int value in new[] { 50, 70 })
                {
                    upper.Value = value;
                    scroll.Invoke(upper, new object[] { EventArgs.Empty });
                }
                ((Button)form.AcceptButton).PerformClick();
            };
            Bitmap b = TestImage.Render(upperDownAndBack, "CondHSAdjustment", input, "HueAction=2", "HueParam=120", "LSatRange=0.6", "USatRange=0.9");
            // the range is now 0.5 to 0.7, and the pixel's hue is set to 120
            Assert.Equal(Color.FromArgb(255, 90, 200, 90), b.GetPixel(1, 1));
        }

        [Fact]
        public void MirrorHalvesOnAnEvenHeightChangeOnlyTheirHalf()
        {
            string input = TestImage.Make(2, 10, (x, y) => Color.FromArgb(255, y * 20, 0, 0));
            Bitmap top = TestImage.Render("MirrorTopOverBottom", input);
            Bitmap bottom = TestImage.Render("MirrorBottomOverTop", input);
            for (int y = 0; y < 10; y++)
            {
                Assert.Equal((y < 5 ? y : 9 - y) * 20, top.GetPixel(0, y).R);
                Assert.Equal((y < 5 ? 9 - y : y) * 20, bottom.GetPixel(0, y).R);
            }
            // the destination need not hold the source: each writes every row it is given
            using (Bitmap picture = TestImage.Load(input))
            using (Surface src = Surface.CopyFromBitmap(picture))
                foreach (string mirror in new[] { "PaintDotNet.Effects.MirrorTopOverBottom", "PaintDotNet.Effects.MirrorBottomOverTop" })
                    using (Surface dst = new Surface(2, 10))
                    {
                        Effect effect = (Effect)Activator.CreateInstance(Plugin.GetType(mirror), true);
                        effect.Render(null, new RenderArgs(dst), new RenderArgs(src), new[] { dst.Bounds }, 0, 1);
                        for (int y = 0; y < 10; y++)
                            Assert.Equal(mirror.EndsWith("TopOverBottom") ? top.GetPixel(0, y) : bottom.GetPixel(0, y), dst[0, y].ToColor());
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
        public void OctagonalDialogKeepsTheEightPointsOfATokenItIsGiven()
        {
            string input = TestImage.Make(16, 16, (x, y) => Color.FromArgb(255, 50, 100, 150));
            Action<Form> restore = form =>
            {
                // the last token, with eight points and the right edge's midpoint pulled to the centre
                PropertyInfo tokenProperty = form.GetType().GetProperty("EffectToken");
                object token = ((ICloneable)tokenProperty.GetValue(form)).Clone();
                Call(token, "Reinit", 8);
                object v = ((Array)token.GetType().GetField("verts").GetValue(token)).GetValue(3);
                v.GetType().GetField("x").SetValue(v, 0.5f);
                tokenProperty.SetValue(form, token);
                ((Button)form.AcceptButton).PerformClick();
            };
            Bitmap b = TestImage.Render(restore, "PDNOctagonal", input);
            // row 6 runs from the left edge to the slanted edge at x = 10
            Assert.Equal(new[] { 255, 255, 0 }, new int[] { b.GetPixel(5, 6).A, b.GetPixel(9, 6).A, b.GetPixel(14, 6).A });
        }

        [Fact]
        public void OctagonalRegionFollowsItsCurrentVertices()
        {
            // a new token, whose region has no points yet, copies
            object token = New("PaintDotNet.Effects.PDNOctagonalConfigToken", 4);
            Assert.NotNull(((ICloneable)token).Clone());

            // dragging the right corners to the middle, as the dialog does, shrinks the region's bounds
            Call(token, "BuildRegion");
            Array verts = (Array)token.GetType().GetField("verts").GetValue(token);
            foreach (int i in new[] { 1, 2 })
                verts.GetValue(i).GetType().GetField("x").SetValue(verts.GetValue(i), 0.5f);
            object[] bounds = (object[])Call(Call(token, "BuildRegion"), "GetBoundingRectangle");
            Assert.Equal(0.5f, (float)bounds[1].GetType().GetField("x").GetValue(bounds[1]));

            // a point is tested, a vertex added, and a point on the same row tested again
            object region = New("EOPolyRgn2D");
            foreach (float[] p in new[] { new[] { 0f, 0f }, new[] { 10f, 0f }, new[] { 10f, 10f } })
                Call(region, "AddPoint", New("EOVector2D", p[0], p[1]));
            Assert.True(IsPointIn(region, 7, 5));
            Assert.False(IsPointIn(region, 2, 5));
            Call(region, "AddPoint", New("EOVector2D", 0f, 10f));
            Assert.True(IsPointIn(region, 2, 5));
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
