/*
 * Tests for the custom-brush painting window and the parts under it, run as xUnit cases that share
 * static state in GlobalData. The window test reaches private fields by reflection and calls
 * Control's protected mouse handlers directly. A timer meanwhile answers message boxes, so the
 * window is driven from code with no real input. The other tests build a GIMP brush file byte by
 * byte, walk the undo history, and recolour a brush in mask mode, each first resetting GlobalData
 * with InitVars where it needs it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CustomBrushesMini;
using PaintDotNet;
using Xunit;

namespace Tests
{
    /// <summary>012 + 028 Custom Brushes: the painting window through PdnHost, and the parts under it.</summary>
    public class CustomBrushesTests
    {
        /// <summary>
        /// Runs once, before any test. It resolves assemblies from the Effects folder beside
        /// PdnHost, returning null when no such dll exists so the normal load failure follows, and
        /// it points PDN_USER_DATA at a temporary folder.
        /// </summary>
        static CustomBrushesTests()
        {
            // the plug-in lives in build/Effects, as PdnHost loads it
            string effects = Path.Combine(Path.GetDirectoryName(typeof(PdnHost.Program).Assembly.Location), "Effects");
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string dll = Path.Combine(effects, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(dll) ? Assembly.LoadFrom(dll) : null;
            };
            Environment.SetEnvironmentVariable("PDN_USER_DATA", TestImage.Temp("user"));
        }

        /// <summary>
        /// Looks only for non-public instance fields declared on the object's runtime type; an
        /// unknown name makes GetField return null and GetValue then throws.
        /// </summary>
        private static object Field(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>
        /// Invokes OnMouseMove, OnMouseDown or OnMouseUp as named by what, with one click and no
        /// wheel delta.
        /// </summary>
        private static void Mouse(Control c, string what, MouseButtons button, int x, int y) =>
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(button, 1, x, y, 0) });

        /// <summary>
        /// The same test runs once with the effect's type name and once with its display name.
        /// </summary>
        [Theory]
        [InlineData("CustomBrushesMini.CustomBrushesMiniEffect")]
        [InlineData("Draw With Custom Brush")]
        public void AStampPaintedInTheWindowIsRenderedOverThePictureOnOk(string effect)
        {
            string input = TestImage.Make(40, 40, (x, y) => Color.White);
            // an unreadable brush beside the starter brushes: its message comes before the window has a layer
            new CBDraw().Dispose();
            File.WriteAllText(Path.Combine(PdnInfo.UserDataPath, "Custom Brushes", "broken.png"), "not a picture");
            // A Windows Forms timer ticks on the UI thread every 200 ms while the window runs, so
            // it can close message boxes the window raises.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // ToArray snapshots the boxes first, because clicking OK closes a form and changes
                // OpenForms during the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToArray())
                {
                    // the window behind the message repaints its canvas, then the user presses OK
                    ((Control)Field(box.Owner, "pictureBoxCanvas")).Refresh();
                    box.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }
            };
            timer.Start();
            // Stays null until paint runs; if the window never calls it, the assertion at the end
            // fails on null.
            int[] listed = null;
            Action<Form> paint = f =>
            {
                ListBox brushes = (ListBox)Field(Field(f, "brushList1"), "brushListMain");
                // Add Brush reindexes after copying a brush in: the list is built again, not added to
                listed = new[] { brushes.Items.Count, 0 };
                GlobalData.OnNeedsReindex();
                listed[1] = brushes.Items.Count;
                // First throws if no listed brush path ends in thebrush.png.
                brushes.SelectedItem = brushes.Items.Cast<BrushItem>().First(b => b.BrushPath.EndsWith("thebrush.png"));
                ((ToolStripNumericUpDown)Field(f, "sizePicker")).Value = 16;
                Control canvas = (Control)Field(f, "pictureBoxCanvas");
                // Move, press and release at one point make a single stamp with no drag.
                Mouse(canvas, "Move", MouseButtons.None, 10, 10);
                Mouse(canvas, "Down", MouseButtons.Left, 10, 10);
                Mouse(canvas, "Up", MouseButtons.Left, 10, 10);
                ((Button)Field(f, "btnOk")).PerformClick();
            };
            Bitmap result = TestImage.Render(paint, effect, input);
            // Disposed after rendering so no tick reaches later tests.
            timer.Dispose();
            Assert.Equal(listed[0], listed[1]);
            // With size 16 the stamp at (10,10) cannot reach (30,30), which stays white.
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), result.GetPixel(10, 10));
            Assert.Equal(Color.FromArgb(255, 255, 255, 255), result.GetPixel(30, 30));
        }

        /// <summary>
        /// Writes seven big-endian 32-bit header fields, then the name "b" with its terminating
        /// zero, then the pixels. The header size is 28 + 2 = 30.
        /// </summary>
        private static string Gbr(int width, int height, int depth, params byte[] pixels)
        {
            byte[] name = { (byte)'b', 0 };
            int[] header = { 28 + name.Length, 2, width, height, depth, 0x47494d50, 10 };
            string path = TestImage.Temp("brush.gbr");
            // Each int becomes four bytes, high byte first: 30 gives 0, 0, 0, 30.
            File.WriteAllBytes(path, header.SelectMany(n => new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n })
                .Concat(name).Concat(pixels).ToArray());
            return path;
        }

        [Fact]
        public void GimpBrushesAreReadFromBigEndianHeadersInGreyAndInColour()
        {
            PBrushFormat gbr = new GBRBrush();
            Bitmap grey = gbr.ReadBrush(Gbr(2, 1, 1, 200, 0));
            Assert.Equal(new Size(2, 1), grey.Size);
            // One byte per pixel: the byte 200 becomes alpha, and each colour channel is 255 - 200
            // = 55.
            Assert.Equal(Color.FromArgb(200, 55, 55, 55), grey.GetPixel(0, 0));
            Assert.Equal(0, grey.GetPixel(1, 0).A);
            Bitmap colour = gbr.ReadBrush(Gbr(1, 1, 4, 10, 20, 30, 40));
            Assert.Equal(Color.FromArgb(40, 10, 20, 30), colour.GetPixel(0, 0));
            // Three bytes per pixel must fail, and Assert.Throws demands exactly Exception, not a
            // subclass.
            Assert.Throws<Exception>(() => gbr.ReadBrush(Gbr(1, 1, 3, 1, 2, 3)));
        }

        [Fact]
        public void UndoAndRedoWalkTheSavedStepsAndANewStepDropsTheUndoneOnes()
        {
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CBHistory"));
            GlobalData.InitVars();
            GlobalData.image = new Surface(4, 4);
            // The Graphics draws on an aliased bitmap, so each fill changes GlobalData.image
            // itself.
            GlobalData.g = Graphics.FromImage(GlobalData.image.CreateAliasedBitmap());
            GlobalData.ResetSave();
            GlobalData.g.FillRectangle(Brushes.Red, 0, 0, 1, 1);
            GlobalData.UndoSave();
            GlobalData.g.FillRectangle(Brushes.Blue, 1, 0, 1, 1);
            GlobalData.UndoSave();
            PMenuItem undo = new Undo(), redo = new Redo();

            undo.Run();
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), GlobalData.image[0, 0].ToColor());
            Assert.Equal(0, GlobalData.image[1, 0].A);
            // The steps are empty, red, red+blue at position 2. The third undo stays at position
            // 0, the empty start.
            undo.Run();
            undo.Run();
            Assert.Equal(0, GlobalData.HistoryPos);
            Assert.Equal(0, GlobalData.image[0, 0].A);
            redo.Run();
            Assert.Equal(255, GlobalData.image[0, 0].A);

            GlobalData.g.FillRectangle(Brushes.Lime, 2, 0, 1, 1);
            // The new step replaces the undone blue step. History becomes empty, red, red+lime,
            // and redo has nothing left.
            GlobalData.UndoSave();
            redo.Run();
            Assert.Equal(3, GlobalData.History.Count);
            Assert.Equal(0, GlobalData.image[1, 0].A);
            Assert.Equal(Color.FromArgb(255, 0, 255, 0), GlobalData.image[2, 0].ToColor());

            ((PMenuItem)new Reset()).Run();
            Assert.Equal(0, GlobalData.image[2, 0].A);
        }

        [Fact]
        public void MaskModeRecoloursTheBrushInThePrimaryColourKeepingItsAlpha()
        {
            GlobalData.InitVars();
            PBrushMode mask = new MaskMode();
            Bitmap brush = new Bitmap(2, 1);
            brush.SetPixel(0, 0, Color.FromArgb(128, 10, 20, 30));
            brush.SetPixel(1, 0, Color.FromArgb(255, 200, 100, 0));
            // Before ModeBrushes[0] is set, the rendered brush is fully transparent.
            Assert.Equal(0, mask.RenderBrush(brush).BrushOrig.GetPixel(0, 0).A);

            GlobalData.ModeBrushes[0] = new SizeBrush(brush);
            GlobalData.primarycol = Color.FromArgb(255, 0, 255);
            Bitmap tinted = mask.RenderBrush(brush).BrushOrig;
            // The colour becomes the primary magenta while alpha 128 is kept.
            Assert.Equal(Color.FromArgb(128, 255, 0, 255), tinted.GetPixel(0, 0));
            Assert.Equal(Color.FromArgb(255, 255, 0, 255), tinted.GetPixel(1, 0));
        }
    }
}
