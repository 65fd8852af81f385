/*
 * Implements a Paint.NET effect that lets the user pick image or GBR brush files and composites
 * the result onto the layer. BrushList scans the brush folders recursively and decodes each file
 * through the PBrushFormat whose extension matches. It caches 40-pixel thumbnails and groups
 * underscore-prefixed subfolders as categories. Choosing a list item decodes the full brush into
 * GlobalData.CurrentBrush and renders it through a PBrushMode into a SizeBrush of pre-scaled
 * copies kept in GlobalData.ModeBrushes. Menu items change shared GlobalData state such as zoom
 * and history position and raise its events, and the effect's Render blends the token's image over
 * the source.
 */
#region CS_Modules
using System;
using System.Runtime.InteropServices;

using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using PaintDotNet;
using PaintDotNet.Effects;
using CustomBrushes;

using CustomBrushesMini;
#endregion

#region Config_&_Token_Stuff
namespace CustomBrushesMini
{
    /// <summary>
    /// Lists the brush file decoders. A new array of new instances is built on every call, and
    /// BrushList.ReadBrush uses the array index to pick the decoder.
    /// </summary>
    public static class FormatDirectory
    {
        public static PBrushFormat[] GetFormats()
        {
            return new PBrushFormat[]{ new IMGBrush(), new GBRBrush() };
        }
    }

    /// <summary>
    /// Decodes a brush file into a Bitmap. The file starts with a header of five four-byte numbers
    /// (header length, version, width, height, depth), and pixel rows follow from the header-length
    /// offset.
    /// </summary>
    public class GBRBrush : PBrushFormat
    {
        string[] PBrushFormat.GetExtension()
        {
            return new string[]{ ".gbr" };
        }

        Bitmap PBrushFormat.ReadBrush(string path)
        {
            FileStream br = new FileStream(path, FileMode.Open);

            int header = StreamTools.ReadNumber(br, 4); // header length
            // Only version 2 is accepted; any other value throws before the size fields are read.
            if (StreamTools.ReadNumber(br, 4) != 2)
                throw new Exception("Unknown version."); //version
            int width = StreamTools.ReadNumber(br, 4);
            int height = StreamTools.ReadNumber(br, 4);
            int depth = StreamTools.ReadNumber(br, 4);

            // Depth is bytes per pixel: 4 means RGBA bytes and 1 means one grey byte. Any other
            // depth falls through to the throw after the switch.
            switch (depth)
            {
                case 4: //Colour depth
                    Bitmap bmp = new Bitmap(width, height);
                    // Seeks to the header length counted from the file start, skipping anything
                    // the header holds beyond the five numbers, so the next byte read is the first
                    // pixel.
                    br.Position = header;
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                        {
                            Color ini = Color.Black;
                            // The inner switch sees the same depth as the outer case, so only its
                            // case 4 branch runs here.
                            switch (depth)
                            {
                                case 1:
                                    int bw = 255 - br.ReadByte();
                                    ini = Color.FromArgb(255 - bw, bw, bw, bw);
                                    break;
                                case 4:
                                    // Bytes arrive in R, G, B, A order, and the fourth byte
                                    // becomes the alpha argument of FromArgb.
                                    int sR = br.ReadByte();
                                    int sG = br.ReadByte();
                                    int sB = br.ReadByte();
                                    ini = Color.FromArgb(br.ReadByte(), sR, sG, sB);
                                    break;
                            }
                            bmp.SetPixel(x, y, ini);
                        }
                    br.Close();
                    return bmp;
                // Pixels are read in rows top to bottom, left to right, one byte per pixel.
                case 1: // Greyscale/Bitmap depth
                    Bitmap bmp1 = new Bitmap(width, height);
                    br.Position = header;
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                        {
                            Color ini = Color.Black;
                            switch (depth)
                            {
                                case 1:
                                    // One byte sets both opacity and darkness. Byte 200 gives bw
                                    // 55, so the colour is alpha 200 with grey 55. Byte 0 gives
                                    // fully transparent white and byte 255 gives opaque black.
                                    int bw = 255 - br.ReadByte();
                                    ini = Color.FromArgb(255 - bw, bw, bw, bw);
                                    break;
                                case 4:
                                    int sR = br.ReadByte();
                                    int sG = br.ReadByte();
                                    int sB = br.ReadByte();
                                    ini = Color.FromArgb(br.ReadByte(), sR, sG, sB);
                                    break;
                            }
                            bmp1.SetPixel(x, y, ini);
                        }
                    br.Close();
                    return bmp1;
            }
            throw new Exception("Unknown colour depth.");
        }

    }
}
#endregion

#region Brush_List_Control
namespace CustomBrushesMini
{
    /// <summary>
    /// Owner-drawn list of brush thumbnails with a preview of the selected brush, filtered by
    /// category. Every scanned brush stays in loadedBrushes, and only those matching the combo box
    /// category are shown.
    /// </summary>
    public class BrushList : UserControl
    {
        private IContainer components;
        private SplitContainer splitContainer3;
        private SplitContainer splitContainer7;
        private ListBox brushListMain;
        private PictureBox brushPreview;
        private ComboBox comboBoxCat;
        private int brushId;
        /// <summary>
        /// Collects the names of files that failed during one Index pass, each prefixed with "; ",
        /// and is reset at the start of Index.
        /// </summary>
        private string ErrorBrushes;
        private List<BrushItem> loadedBrushes;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // Removes the handler added in the constructor so the shared static event no longer
            // references a disposed control.
            GlobalData.NeedsReindex -= new EventHandler(GlobalData_NeedsReindex);
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.comboBoxCat = new System.Windows.Forms.ComboBox();
            this.splitContainer7 = new System.Windows.Forms.SplitContainer();
            this.brushListMain = new System.Windows.Forms.ListBox();
            this.brushPreview = new System.Windows.Forms.PictureBox();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainer7.Panel1.SuspendLayout();
            this.splitContainer7.Panel2.SuspendLayout();
            this.splitContainer7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brushPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.comboBoxCat);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer7);
            this.splitContainer3.Size = new System.Drawing.Size(209, 358);
            this.splitContainer3.SplitterDistance = 25;
            this.splitContainer3.TabIndex = 3;
            // 
            // comboBoxCat
            // 
            this.comboBoxCat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxCat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCat.FormattingEnabled = true;
            this.comboBoxCat.Location = new System.Drawing.Point(0, 0);
            this.comboBoxCat.Name = "comboBoxCat";
            this.comboBoxCat.Size = new System.Drawing.Size(209, 21);
            this.comboBoxCat.TabIndex = 0;
            this.comboBoxCat.SelectedIndexChanged += new System.EventHandler(this.comboBoxCat_SelectedIndexChanged);
            // 
            // splitContainer7
            // 
            this.splitContainer7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer7.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer7.IsSplitterFixed = true;
            this.splitContainer7.Location = new System.Drawing.Point(0, 0);
            this.splitContainer7.Name = "splitContainer7";
            this.splitContainer7.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer7.Panel1
            // 
            this.splitContainer7.Panel1.Controls.Add(this.brushListMain);
            // 
            // splitContainer7.Panel2
            // 
            this.splitContainer7.Panel2.Controls.Add(this.brushPreview);
            this.splitContainer7.Size = new System.Drawing.Size(209, 329);
            this.splitContainer7.SplitterDistance = 215;
            this.splitContainer7.TabIndex = 1;
            // 
            // brushListMain
            // 
            this.brushListMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.brushListMain.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.brushListMain.FormattingEnabled = true;
            this.brushListMain.Location = new System.Drawing.Point(0, 0);
            this.brushListMain.Name = "brushListMain";
            this.brushListMain.Size = new System.Drawing.Size(209, 215);
            this.brushListMain.TabIndex = 0;
            this.brushListMain.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.brushListMain_DrawItem);
            this.brushListMain.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.brushListMain_MeasureItem);
            this.brushListMain.SelectedIndexChanged += new System.EventHandler(this.brushListMain_SelectedIndexChanged);
            // 
            // brushPreview
            // 
            this.brushPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.brushPreview.Location = new System.Drawing.Point(0, 0);
            this.brushPreview.Name = "brushPreview";
            this.brushPreview.Size = new System.Drawing.Size(209, 110);
            this.brushPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.brushPreview.TabIndex = 0;
            this.brushPreview.TabStop = false;
            // 
            // BrushList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer3);
            this.Name = "BrushList";
            this.Size = new System.Drawing.Size(209, 358);
            this.Load += new System.EventHandler(this.BrushList_Load);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer7.Panel1.ResumeLayout(false);
            this.splitContainer7.Panel2.ResumeLayout(false);
            this.splitContainer7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.brushPreview)).EndInit();
            this.ResumeLayout(false);

        }
        public BrushList()
        {
            this.DoubleBuffered = true;
            this.InitializeComponent();
            loadedBrushes = new List<BrushItem>();
            // This subscription lets AddBrush and other callers trigger a rescan through
            // GlobalData.OnNeedsReindex.
            GlobalData.NeedsReindex += new EventHandler(GlobalData_NeedsReindex);
        }

        private void BrushList_Load(object sender, EventArgs e)
        {
            // Setting SelectedIndex fires comboBoxCat_SelectedIndexChanged, which renders the
            // still-empty list once before Index fills it.
            comboBoxCat.Items.Add("All Categories");
            comboBoxCat.SelectedIndex = 0;
            Index();
            brushId = 0;
        }

        /// <summary>
        /// Picks a decoder by lowercased file extension and returns its decoded Bitmap. If several
        /// formats claim the same extension, the last one in FormatDirectory wins. An unmatched
        /// extension throws, and ScanDir records that as a load error.
        /// </summary>
        private Bitmap ReadBrush(string path)
        {
            string ext = new FileInfo(path).Extension.ToLower();
            int bformat = -1;
            for (int i = 0; i < FormatDirectory.GetFormats().Length; i++)
            {
                for (int j = 0; j < FormatDirectory.GetFormats()[i].GetExtension().Length; j++)
                {
                    if (FormatDirectory.GetFormats()[i].GetExtension()[j] == ext)
                    {
                        bformat = i;
                    }
                }
            }
            if (bformat == -1)
            {
                throw new Exception("Unknown format.");
            }
            else
            {
                return FormatDirectory.GetFormats()[bformat].ReadBrush(path);
            }
        }

        public void AddBrush(BrushItem brushItem)
        {
            loadedBrushes.Add(brushItem);
        }

        private void brushListMain_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (brushListMain.Items.Count != 0)
            {
                e.Graphics.FillRectangle(new SolidBrush(brushListMain.BackColor), e.Bounds);
                // Places an 80-pixel square at x = (width - 100) / 2, so with the 209-pixel list
                // width the image starts at x 54, 2 pixels below the item top.
                Rectangle bimgRect = new Rectangle((e.Bounds.Width - 100) / 2, e.Bounds.Top + 2, 80, 80);
                e.Graphics.DrawImage(((BrushItem)brushListMain.Items[e.Index]).BrushImage, bimgRect);
                
                // Selected items get a translucent highlight (alpha 64) over the thumbnail, plus a
                // solid highlight outline one pixel inside the bounds.
                if ((e.State & DrawItemState.Selected) != 0)
                {
                    Rectangle bRect = new Rectangle(e.Bounds.Left, e.Bounds.Top,
                        e.Bounds.Width - 1, e.Bounds.Height - 1);
                    e.Graphics.FillRectangle(
                        new SolidBrush(Color.FromArgb(64, SystemColors.Highlight)), bRect);
                    e.Graphics.DrawRectangle(SystemPens.Highlight, bRect);
                }
            }
        }

        private void brushListMain_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // A fixed 85-pixel row fits the 80-pixel thumbnail plus its 2-pixel top margin.
            e.ItemHeight = 85;
            return;
        }

        /// <summary>
        /// Loads the full-size brush for the selection. It stores the SizeBrush from the mode at
        /// index BrushType in ModeDirectory into the ModeBrushes slot of the same index, so
        /// BrushType must be a valid index into GetBrushModes.
        /// </summary>
        private void brushListMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            GlobalData.LogAction("Start selecting brush. " + brushListMain.SelectedIndex.ToString());
            brushPreview.Image = null;
            if (brushListMain.Items.Count > 0)
            {
                BrushItem currentItem = (BrushItem)brushListMain.SelectedItem;
                // Decodes the file from disk rather than reusing the 40-pixel thumbnail, so the
                // preview and the rendered sizes start from full resolution.
                GlobalData.CurrentBrush = ReadBrush(currentItem.BrushPath);

                // get the right mode
                GlobalData.ModeBrushes[GlobalData.BrushType] =
                    ModeDirectory.GetBrushModes()[GlobalData.BrushType].RenderBrush(
                        GlobalData.CurrentBrush
                    );

                brushPreview.Image = GlobalData.CurrentBrush;
            }
            else
            {
                // that was our last brush, so clear up
                GlobalData.ModeBrushes[GlobalData.BrushType] = null;
            }
            GlobalData.LogAction("Finished selecting brush.");
        }

        /// <summary>
        /// Re-renders only the mask slot from the current brush, finding the slot by the "MASK" id
        /// (index 1 in the current ModeDirectory order). Nothing changes while no brush is loaded.
        /// </summary>
        public void RenderMask()
        {
            if (GlobalData.CurrentBrush != null)
            {
                GlobalData.ModeBrushes[ModeDirectory.GetPosById("MASK")] =
                    ModeDirectory.GetBrushById("MASK").RenderBrush(GlobalData.CurrentBrush);
            }
        }

        public void ClearBrushes()
        {
            loadedBrushes.Clear();
        }

        private void comboBoxCat_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderItems();
        }

        private void GlobalData_NeedsReindex(object sender, EventArgs e)
        {
            Index();
        }

        /// <summary>
        /// Rebuilds loadedBrushes from CBInfo.BrushDirectory, then from a "Custom Brushes" folder
        /// under the process's current directory. It reports all failed files in one message box
        /// and then refreshes the visible list.
        /// </summary>
        public void Index()
        {
            ClearBrushes();
            ErrorBrushes = "";
            ScanDir(CBInfo.BrushDirectory, "");
            // Exceptions from the second folder are discarded, while an exception from the first
            // ScanDir call propagates out of Index.
            try
            {
                string brushDir = Path.Combine(
                    Environment.CurrentDirectory, "Custom Brushes");
                if (Directory.Exists(brushDir))
                {
                    ScanDir(brushDir, "");
                }
            }
            catch { }
            // ErrorBrushes was reset above, so a non-empty value means at least one file failed in
            // this pass.
            if (ErrorBrushes != "")
            {
                MessageBox.Show(
                    "There was a problem loading the following brushes: " + ErrorBrushes,
                    "Error Loading Brushes",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
            RenderItems();
        }

        /// <summary>
        /// Refills the list box from loadedBrushes. "All Categories" shows every brush; any other
        /// entry shows only brushes whose BrushCat equals it. Brushes found directly in a scanned
        /// root have an empty category, so they appear only under "All Categories".
        /// </summary>
        public void RenderItems()
        {
            brushListMain.Items.Clear();
            for (int i = 0; i < loadedBrushes.Count; i++)
            {
                string cat = loadedBrushes[i].BrushCat;
                string ccat = (string)comboBoxCat.Items[comboBoxCat.SelectedIndex];
                if (ccat == "All Categories" || ccat == cat)
                {
                    brushListMain.Items.Add(loadedBrushes[i]);
                }
            }
            if (brushListMain.Items.Count > 0)
            {
                // Selecting the first item fires brushListMain_SelectedIndexChanged, so each
                // refresh with visible items loads the first one into GlobalData.
                brushListMain.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Adds every file in dir as a brush of category diName. It recurses only into subfolders
        /// whose name starts with '_', and each such folder name becomes a combo box category.
        /// Folders without the prefix are skipped along with all their contents.
        /// </summary>
        void ScanDir(string dir, string diName)
        {
            DirectoryInfo BrushDir = new DirectoryInfo(dir);
            for (int i = 0; i < BrushDir.GetFiles().Length; i++)
            {
                try
                {
                    FileInfo BrushFile = BrushDir.GetFiles()[i];
                    // Thumbnails are cached as the file name plus ".png" in
                    // CBInfo.ThumbCacheDirectory. They are keyed by file name alone, so same-named
                    // brushes in different folders share one cached thumbnail.
                    string tcfile = Path.Combine(CBInfo.ThumbCacheDirectory, BrushFile.Name + ".png");
                    Bitmap thumb = null;
                    if (System.IO.File.Exists(tcfile))
                    {
                        thumb = new Bitmap(System.Drawing.Image.FromFile(tcfile));
                    }
                    else
                    {
                        // A missing thumbnail is made by decoding the whole brush and stretching
                        // it to 40 by 40. It is then saved so later scans skip the decode.
                        thumb = new Bitmap(ReadBrush(BrushFile.FullName), new Size(40, 40));
                        thumb.Save(tcfile);
                    }
                    this.AddBrush(new BrushItem(thumb, BrushFile.FullName, diName));
                    brushId++;
                }
                catch 
                {
                    // Any failure for this file, whether decoding, loading or saving the
                    // thumbnail, adds its name to ErrorBrushes, and scanning continues with the
                    // next file.
                    ErrorBrushes += "; " + BrushDir.GetFiles()[i].Name;
                }
            }
            for (int i = 0; i < BrushDir.GetDirectories().Length; i++)
            {
                DirectoryInfo Dir = BrushDir.GetDirectories()[i];
                // The underscore prefix marks a category folder. Files in nested category folders
                // take the innermost folder's name as their category.
                if (Dir.Name[0] == '_')
                {
                    // This check keeps one combo entry per folder name when a name repeats across
                    // folders or scanned roots.
                    if (!comboBoxCat.Items.Contains(Dir.Name))
                        comboBoxCat.Items.Add(Dir.Name);
                    ScanDir(Dir.FullName, Dir.Name);
                }
            }
        }

        public List<BrushItem> LoadedBrushes
        {
            get { return loadedBrushes; }
        }
    }
}
#endregion

#region SizeableControl
namespace CustomBrushesMini
{
    /// <summary>
    /// Wraps a NumericUpDown so it can sit on a ToolStrip, exposing its Value, Minimum and Maximum
    /// and re-raising its ValueChanged.
    /// </summary>
    public class ToolStripNumericUpDown : ToolStripControlHost
    {
        public ToolStripNumericUpDown() : base(new NumericUpDown())
        {
            NumericUpDownControl.ValueChanged += new EventHandler(NumericUpDownControl_ValueChanged);
        }

        public event EventHandler ValueChanged;
        private void NumericUpDownControl_ValueChanged(object sender, EventArgs e)
        {
            // Re-raises the event with this host as the sender, so subscribers see the ToolStrip
            // item rather than the inner NumericUpDown.
            if (ValueChanged != null) ValueChanged(this, new EventArgs());
        }

        public NumericUpDown NumericUpDownControl
        {
            get { return Control as NumericUpDown; }
        }

        public decimal Value
        {
            get { return this.NumericUpDownControl.Value; }
            set { this.NumericUpDownControl.Value = value; }
        }

        public decimal Maximum
        {
            get { return this.NumericUpDownControl.Maximum; }
            set { this.NumericUpDownControl.Maximum = value;  }
        }

        public decimal Minimum
        {
            get { return this.NumericUpDownControl.Minimum; }
            set { this.NumericUpDownControl.Minimum = value; }
        }
    }
}
#endregion

#region Original_Brush_Class
namespace CustomBrushesMini
{
    /// <summary>
    /// One list entry: its 40-pixel thumbnail, the full path that ReadBrush decodes on selection,
    /// and the category folder name ("" for root files).
    /// </summary>
    public class BrushItem
    {
        public Bitmap BrushImage;
        public string BrushPath;
        public string BrushCat;

        public BrushItem(Bitmap oImage, string oPath, string oCat)
        {
            BrushImage = oImage;
            BrushPath = oPath;
            BrushCat = oCat;
        }
    }
}
#endregion

#region Zoom_Magnifier
namespace CustomBrushesMini
{
    public class ZoomIn : PMenuItem
    {
        string PMenuItem.Text() { return "Zoom In"; }
        System.Drawing.Image PMenuItem.Icon()
        {
            return Properties.Resources.zoomin;
        }

        /// <summary>
        /// Raises the zoom stage by one up to a ceiling of 20. At 20 nothing changes and no zoom
        /// event is raised.
        /// </summary>
        void PMenuItem.Run()
        {
            if (GlobalData.ZoomStage < 20)
            {
                GlobalData.ZoomStage++;
                GlobalData.OnNeedsZoom();
            }
        }
    }
}
#endregion

#region Custom_Brushes
namespace CustomBrushesMini
{
    /// <summary>
    /// Uses the brush image with its own colours, changing it only by scaling.
    /// </summary>
    public class ColourMode : PBrushMode
    {
        string PBrushMode.GetName()
        {
            return "Colour";
        }

        string PBrushMode.GetId()
        {
            return "COLOUR";
        }

        SizeBrush PBrushMode.RenderBrush(System.Drawing.Image brush)
        {
            return new SizeBrush(brush);
        }

        /// <summary>
        /// Stretches the brush to the requested size and writes that copy into the scratch surface.
        /// The temporary Bitmap and Surface are disposed on exit.
        /// </summary>
        void PBrushMode.DrawBrush(Surface scratch, System.Drawing.Image brush,
            Size size, Point brushLoc)
        {
            using (Bitmap sized = new Bitmap(brush, size))
            using (Surface copy = Surface.CopyFromBitmap(sized))
            {
                scratch.CopySurface(copy);
            }
        }
    }

    /// <summary>
    /// Fixes the order of the brush modes. Positions returned by GetPosById index
    /// GlobalData.ModeBrushes, so Colour is slot 0 and Mask is slot 1.
    /// </summary>
    public static class ModeDirectory
    {
        public static PBrushMode[] GetBrushModes()
        {
            return new PBrushMode[]{new ColourMode(), new MaskMode() };
        }

        /// <summary>
        /// Linear search comparing each mode's id by exact, case-sensitive string equality; returns
        /// -1 when none match.
        /// </summary>
        public static int GetPosById(string id)
        {
            for (int i = 0; i < GetBrushModes().Length; i++)
            {
                if (GetBrushModes()[i].GetId() == id)
                {
                    return i;
                }
            }
            return -1;
        }

        public static PBrushMode GetBrushById(string id)
        {
            int i = GetPosById(id);
            if (i == -1) { return null; }
            return GetBrushModes()[i];
        }
    }
    /// <summary>
    /// Pre-scales a brush once into six square bitmaps, each twice its field's number in pixels
    /// (Brush20 is 40 by 40, Brush400 is 800 by 800), plus an unscaled copy. Non-square brushes are
    /// stretched to squares.
    /// </summary>
    public class SizeBrush
    {
        public Bitmap Brush20, Brush80, Brush100, Brush200, Brush300, Brush400, BrushOrig;
        public SizeBrush(System.Drawing.Image ibrush)
        {
            Bitmap brush = new Bitmap(ibrush);
            Brush20 = new Bitmap(brush, 40, 40);
            Brush80 = new Bitmap(brush, 160, 160);
            Brush100 = new Bitmap(brush, 200, 200);
            Brush200 = new Bitmap(brush, 400, 400);
            Brush300 = new Bitmap(brush, 600, 600);
            Brush400 = new Bitmap(brush, 800, 800);
            BrushOrig = brush;
        }

        /// <summary>
        /// Picks the smallest prepared bitmap whose threshold covers GlobalData.Size. For example,
        /// size 150 fails the 20, 80 and 100 tests and returns Brush200 (400 pixels). Sizes above
        /// 400 get BrushOrig.
        /// </summary>
        public Bitmap GetBrushForSize()
        {
            int gsize = GlobalData.Size;
            if (gsize <= 20)
            {
                return Brush20;
            }
            if (gsize <= 80)
            {
                return Brush80;
            }
            if (gsize <= 100)
            {
                return Brush100;
            }
            if (gsize <= 200)
            {
                return Brush200;
            }
            if (gsize <= 300)
            {
                return Brush300;
            }
            if (gsize <= 400)
            {
                return Brush400;
            }
            return BrushOrig;
        }
    }
}
#endregion

#region Brush_Directory
namespace CustomBrushesMini
{
    /// <summary>
    /// Menu item that opens Windows Explorer on the "Custom Brushes" folder under Paint.NET's user
    /// data path.
    /// </summary>
    public class ViewBrushes : PMenuItem
    {
        string PMenuItem.Text()
        {
            return "View Installed Brushes";
        }

        System.Drawing.Image PMenuItem.Icon()
        {
            return Properties.Resources.cog_go;

        }
        void PMenuItem.Run()
        {
            GlobalData.LogAction("Clicked 'view installed brushes.'");
            System.Diagnostics.Process.Start("explorer.exe", Path.Combine(PaintDotNet.PdnInfo.UserDataPath, "Custom Brushes"));
        }
    }
}
#endregion

#region Custom_Brushes_Mask
namespace CustomBrushesMini
{
    /// <summary>
    /// Recolours the brush to the primary colour while keeping each pixel's alpha, so the brush
    /// shape acts as a mask.
    /// </summary>
    public class MaskMode : PBrushMode
    {
        string PBrushMode.GetName()
        {
            return "Mask";
        }

        string PBrushMode.GetId()
        {
            return "MASK";
        }

        SizeBrush PBrushMode.RenderBrush(System.Drawing.Image brush)
        {
            // While the Colour slot (index 0) is empty, an empty 10 by 10 brush is returned
            // instead of recolouring.
            if (GlobalData.ModeBrushes[0] == null)
            {
                return new SizeBrush(new Bitmap(10, 10));
            }
            // primarycol is set in CreateConfigDialog, so the mask takes the colour that was
            // current when the dialog opened.
            ColorBgra drawingColour = ColorBgra.FromColor(GlobalData.primarycol);
            Surface brushSurface = Surface.CopyFromBitmap(new Bitmap(brush));
            // Each row's address is fetched separately, while within a row the pointer simply
            // advances one pixel at a time.
            unsafe
            {
                for (int y = 0; y < brushSurface.Height; y++)
                {
                    ColorBgra* src = brushSurface.GetRowAddressUnchecked(y);
                    for (int x = 0; x < brushSurface.Width; x++)
                    {
                        byte in_alpha = src->A;
                        // Overwrites all four channels with the drawing colour, then restores the
                        // alpha. For example, a pixel (10, 20, 30, alpha 128) with a red primary
                        // becomes red at alpha 128.
                        src->Bgra = drawingColour.Bgra;
                        src->A = in_alpha;
                        src++;
                    }
                }
            }
            return new SizeBrush(brushSurface.CreateAliasedBitmap());
        }

        void PBrushMode.DrawBrush(Surface scratch, System.Drawing.Image brush,
            Size size, Point brushLoc)
        {
            using (Bitmap sized = new Bitmap(brush, size))
            using (Surface copy = Surface.CopyFromBitmap(sized))
            {
                scratch.CopySurface(copy);
            }
        }
    }
}
#endregion

#region Undo_Method
namespace CustomBrushesMini
{
    /// <summary>
    /// Steps the history position back by one when it is above zero and loads that snapshot. The
    /// canvas-update event fires even when already at the oldest entry.
    /// </summary>
    public class Undo : PMenuItem
    {
        string PMenuItem.Text() { return "Undo"; }
        System.Drawing.Image PMenuItem.Icon() { 
            return Properties.Resources.arrow_undo; 
        }

        void PMenuItem.Run()
        {
            GlobalData.LogAction("Started Undo."); 
            if (GlobalData.HistoryPos > 0)
            {
                GlobalData.HistoryPos--;
                GlobalData.SetCanvasToHistory();
            }
            GlobalData.OnNeedsCanvasUpdate();
            GlobalData.LogAction("Finished Undo.");
        }
    }
}
#endregion

#region Add_Brush
namespace CustomBrushesMini
{
    public class AddBrush : PMenuItem
    {
        string PMenuItem.Text() { return "Add Brush"; }
        System.Drawing.Image PMenuItem.Icon()
        {
            return Properties.Resources.cog_add;
        }

        /// <summary>
        /// Copies each chosen file into CBInfo.BrushDirectory under its own name and requests a
        /// full reindex after every successful copy. If a file with that name already exists there,
        /// or the copy fails for any other reason, the error box appears and the loop continues.
        /// </summary>
        void PMenuItem.Run()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Draw with Custom Brushes...";
            ofd.FileName = "";
            ofd.Filter = CBInfo.SupportedImageFormats;
            ofd.Multiselect = true;
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                for (int i = 0; i < ofd.FileNames.Length; i++)
                {
                    FileInfo file = new FileInfo(ofd.FileNames[i]);
                    try
                    {
                        string newFile = Path.Combine(CBInfo.BrushDirectory, file.Name);
                        System.IO.File.Copy(file.FullName, newFile);
                        GlobalData.OnNeedsReindex();
                    }
                    catch
                    {
                        MessageBox.Show("The brush could not be loaded. The file may be corrupt, " +
                            "or simply not an image or brush file.", "Error:", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
    }
}
#endregion

#region Effect_Information
namespace CustomBrushesMini
{
	/// <summary>
	/// Paint.NET effect entry point. Render reads a CustomBrushesConfigToken and blends its
	/// TheImage surface over the source.
	/// </summary>
	public unsafe class CustomBrushesMiniEffect : Effect
	{
        public static string StaticName
        {
            get
            {
                return "Custom Brushes Mini";
            }
        }

        public static Bitmap StaticIcon
        {
            get
            {
                return Properties.Resources.ico;
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return null;
            }
        }

        public CustomBrushesMiniEffect()
            : base(StaticName, StaticIcon, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            CBDraw fxd = new CBDraw();
            // Captures the primary colour when the dialog is created, before any drawing, so
            // MaskMode has a colour to recolour with.
            GlobalData.primarycol = EnvironmentParameters.PrimaryColor.ToColor();
            return fxd;
        }

        public override void Render(EffectConfigToken parameters,
            RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois,
            int startIndex, int length)
        {
            CustomBrushesConfigToken token = parameters as CustomBrushesConfigToken;
            if (token.TheImage != null)
            {
                UserBlendOp op = new PaintDotNet.UserBlendOps.NormalBlendOp();
                // Handles only rois[startIndex] through rois[startIndex + length - 1], so the
                // rectangles can be split across several calls.
                for (int i = startIndex; i < startIndex + length; i++)
                {
                    Rectangle roi = rois[i];
                    // Rows and columns are clipped to the token image's bounds so the mask pointer
                    // stays inside its surface. For example, a ROI row ending at x 500 over a
                    // 400-wide image stops at x 400.
                    for (int y = roi.Top; y < Math.Min(roi.Bottom, token.TheImage.Bounds.Bottom); y++)
                    {
                        ColorBgra* src = srcArgs.Surface.GetPointAddress(roi.Left, y);
                        ColorBgra* dst = dstArgs.Surface.GetPointAddress(roi.Left, y);
                        ColorBgra* mask = token.TheImage.GetPointAddress(roi.Left, y);
                        for (int x = roi.Left; x < Math.Min(roi.Right, token.TheImage.Bounds.Right); x++)
                        {
                            // Applies a normal blend of the mask pixel over the source pixel into
                            // dst for a run of one pixel, then advances all three pointers
                            // together.
                            op.Apply(dst, src, mask, 1);
                            ++src;
                            ++mask;
                            ++dst;
                        }
                    }
                }
            }
        }
    }
}
#endregion
