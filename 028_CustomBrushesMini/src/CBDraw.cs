/*
 * Provides the painting dialog for the effect: the user stamps brush images onto a working surface
 * laid over a copy of the source image, and OK hands that surface back through the effect token.
 * The constructor prepares GlobalData and the brush-mode list. Load allocates GlobalData.image
 * with a Graphics that draws into it, sizes the canvas and adds plugin toolbar buttons. Mouse down
 * and move feed PaintDraw, which stamps along the pointer path at the chosen spacing, and mouse up
 * saves an undo step. Menu plugins request repaints or resizes through GlobalData events, and
 * closing deletes the history folder's files.
 */
#region UICode
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using CustomBrushesMini.Controls;
using PaintDotNet;
using PaintDotNet.Data;
using PaintDotNet.Effects;
using CustomBrushes;
using Size = System.Drawing.Size;

#endregion

namespace CustomBrushesMini
{
    public class CBDraw : EffectConfigDialog
    {
        #region Windows Form Designer generated code

        private ToolStrip mainToolbar;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private ToolStripNumericUpDown sizePicker;
        private ToolStripSeparator toolStripSeparator1;
        private Button btnOk;
        private PictureBox pictureBoxCanvas;
        private SplitContainer sidePanelSplit;
        private Panel panel1;
        private ToolStripSeparator toolStripSeparator2;
        private Button btnCancel;
        private ColorDialog colourDialog;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusbarText;
        private ToolStripLabel toolStripLabel2;
        private ToolStripNumericUpDown comboBoxSpacing;
        private ToolStripSeparator toolStripSeparator4;
        private SplitContainer splitContainer4;
        private TextBox textBox2;
        private ListBoxBuffered listBoxBuffered1;
        private SplitContainer splitContainer5;
        private TextBox textBox3;
        private ListBoxBuffered listBoxBuffered2;
        private OpenFileDialog loadBGDialog;
        private BrushList brushList1;
        private ToolStripComboBox comboBoxBrushType;

        /// <summary>
        /// List box with double buffering turned on, so redraws don't flicker.
        /// </summary>
        private class ListBoxBuffered : ListBox
        {
            public ListBoxBuffered()
            {
                DoubleBuffered = true;
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            mainToolbar = new ToolStrip();
            sizePicker = new ToolStripNumericUpDown();
            toolStripSeparator1 = new ToolStripSeparator();
            comboBoxBrushType = new ToolStripComboBox();
            toolStripSeparator2 = new ToolStripSeparator();
            toolStripLabel2 = new ToolStripLabel();
            comboBoxSpacing = new ToolStripNumericUpDown();
            toolStripSeparator4 = new ToolStripSeparator();
            btnOk = new Button();
            sidePanelSplit = new SplitContainer();
            brushList1 = new BrushList();
            panel1 = new Panel();
            pictureBoxCanvas = new PictureBox();
            btnCancel = new Button();
            colourDialog = new ColorDialog();
            statusStrip1 = new StatusStrip();
            statusbarText = new ToolStripStatusLabel();
            splitContainer4 = new SplitContainer();
            textBox2 = new TextBox();
            listBoxBuffered1 = new ListBoxBuffered();
            splitContainer5 = new SplitContainer();
            textBox3 = new TextBox();
            listBoxBuffered2 = new ListBoxBuffered();
            loadBGDialog = new OpenFileDialog();
            colourPicker1 = new ColourPicker();
            mainToolbar.SuspendLayout();
            sidePanelSplit.Panel1.SuspendLayout();
            sidePanelSplit.Panel2.SuspendLayout();
            sidePanelSplit.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)(pictureBoxCanvas)).BeginInit();
            statusStrip1.SuspendLayout();
            splitContainer4.Panel1.SuspendLayout();
            splitContainer4.Panel2.SuspendLayout();
            splitContainer4.SuspendLayout();
            splitContainer5.Panel1.SuspendLayout();
            splitContainer5.Panel2.SuspendLayout();
            splitContainer5.SuspendLayout();
            SuspendLayout();
            // 
            // mainToolbar
            // 
            mainToolbar.Items.AddRange(new ToolStripItem[] {
            sizePicker,
            toolStripSeparator1,
            comboBoxBrushType,
            toolStripSeparator2,
            toolStripLabel2,
            comboBoxSpacing,
            toolStripSeparator4});
            mainToolbar.Location = new Point(0, 0);
            mainToolbar.Name = "mainToolbar";
            mainToolbar.Size = new Size(828, 26);
            mainToolbar.TabIndex = 0;
            mainToolbar.Text = "toolStrip1";
            // 
            // sizePicker
            // 
            sizePicker.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            sizePicker.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            sizePicker.Name = "sizePicker";
            sizePicker.Size = new Size(47, 23);
            sizePicker.Text = "100";
            sizePicker.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            sizePicker.ValueChanged += new EventHandler(sizePicker_ValueChanged);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 26);
            // 
            // comboBoxBrushType
            // 
            comboBoxBrushType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxBrushType.Name = "comboBoxBrushType";
            comboBoxBrushType.Size = new Size(80, 26);
            comboBoxBrushType.SelectedIndexChanged += new EventHandler(comboBoxBrushType_SelectedIndexChanged);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 26);
            // 
            // toolStripLabel2
            // 
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Size = new Size(39, 23);
            toolStripLabel2.Text = "Speed";
            // 
            // comboBoxSpacing
            // 
            comboBoxSpacing.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            comboBoxSpacing.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            comboBoxSpacing.Name = "comboBoxSpacing";
            comboBoxSpacing.Size = new Size(41, 23);
            comboBoxSpacing.Text = "50";
            comboBoxSpacing.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            comboBoxSpacing.ValueChanged += new EventHandler(comboBoxSpacing_ValueChanged);
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(6, 26);
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnOk.Location = new Point(12, 609);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 1;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(buttonOk_Click);
            // 
            // sidePanelSplit
            // 
            sidePanelSplit.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right;
            sidePanelSplit.FixedPanel = FixedPanel.Panel1;
            sidePanelSplit.Location = new Point(12, 29);
            sidePanelSplit.Name = "sidePanelSplit";
            // 
            // sidePanelSplit.Panel1
            // 
            sidePanelSplit.Panel1.Controls.Add(this.brushList1);
            // 
            // sidePanelSplit.Panel2
            // 
            sidePanelSplit.Panel2.Controls.Add(panel1);
            sidePanelSplit.Size = new Size(589, 578);
            sidePanelSplit.SplitterDistance = 174;
            sidePanelSplit.TabIndex = 4;
            // 
            // brushList1
            // 
            this.brushList1.Dock = DockStyle.Fill;
            this.brushList1.Location = new Point(0, 0);
            this.brushList1.Name = "brushList1";
            this.brushList1.Size = new Size(174, 578);
            this.brushList1.TabIndex = 0;
            // 
            // panel1
            // 
            panel1.AutoScroll = true;
            panel1.BackColor = SystemColors.Control;
            panel1.Controls.Add(pictureBoxCanvas);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(411, 578);
            panel1.TabIndex = 4;
            // 
            // pictureBoxCanvas
            // 
            pictureBoxCanvas.BackgroundImage = Properties.Resources.transtile;
            pictureBoxCanvas.Location = new Point(2, 3);
            pictureBoxCanvas.Name = "pictureBoxCanvas";
            pictureBoxCanvas.Size = new Size(448, 438);
            pictureBoxCanvas.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxCanvas.TabIndex = 3;
            pictureBoxCanvas.TabStop = false;
            pictureBoxCanvas.MouseMove += new MouseEventHandler(pictureBox1_MouseMove);
            pictureBoxCanvas.MouseDown += new MouseEventHandler(pictureBox1_MouseDown);
            pictureBoxCanvas.Paint += new PaintEventHandler(pictureBox1_Paint);
            pictureBoxCanvas.MouseUp += new MouseEventHandler(pictureBoxCanvas_MouseUp);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(89, 609);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnClose_Click);
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] {
            statusbarText});
            statusStrip1.Location = new Point(0, 641);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(828, 22);
            statusStrip1.TabIndex = 6;
            statusStrip1.Text = "statusStrip1";
            // 
            // statusbarText
            // 
            statusbarText.Name = "statusbarText";
            statusbarText.Size = new Size(22, 17);
            statusbarText.Text = "0,0";
            // 
            // splitContainer4
            // 
            splitContainer4.Dock = DockStyle.Fill;
            splitContainer4.FixedPanel = FixedPanel.Panel1;
            splitContainer4.Location = new Point(3, 3);
            splitContainer4.Name = "splitContainer4";
            splitContainer4.Orientation = Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            splitContainer4.Panel1.Controls.Add(textBox2);
            // 
            // splitContainer4.Panel2
            // 
            splitContainer4.Panel2.Controls.Add(listBoxBuffered1);
            splitContainer4.Size = new Size(138, 517);
            splitContainer4.SplitterDistance = 25;
            splitContainer4.TabIndex = 3;
            // 
            // textBox2
            // 
            textBox2.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right);
            textBox2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            textBox2.Location = new Point(3, 3);
            textBox2.Name = "textBox2";
            textBox2.Size = new Size(132, 20);
            textBox2.TabIndex = 2;
            textBox2.Text = "Search Brushes...";
            // 
            // listBoxBuffered1
            // 
            listBoxBuffered1.Dock = DockStyle.Fill;
            listBoxBuffered1.FormattingEnabled = true;
            listBoxBuffered1.Location = new Point(0, 0);
            listBoxBuffered1.Name = "listBoxBuffered1";
            listBoxBuffered1.Size = new Size(138, 485);
            listBoxBuffered1.TabIndex = 0;
            // 
            // splitContainer5
            // 
            splitContainer5.Dock = DockStyle.Fill;
            splitContainer5.FixedPanel = FixedPanel.Panel1;
            splitContainer5.Location = new Point(3, 3);
            splitContainer5.Name = "splitContainer5";
            splitContainer5.Orientation = Orientation.Horizontal;
            // 
            // splitContainer5.Panel1
            // 
            splitContainer5.Panel1.Controls.Add(textBox3);
            // 
            // splitContainer5.Panel2
            // 
            splitContainer5.Panel2.Controls.Add(listBoxBuffered2);
            splitContainer5.Size = new Size(138, 517);
            splitContainer5.SplitterDistance = 25;
            splitContainer5.TabIndex = 3;
            // 
            // textBox3
            // 
            textBox3.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right);
            textBox3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            textBox3.Location = new Point(3, 3);
            textBox3.Name = "textBox3";
            textBox3.Size = new Size(132, 20);
            textBox3.TabIndex = 2;
            textBox3.Text = "Search Brushes...";
            // 
            // listBoxBuffered2
            // 
            listBoxBuffered2.Dock = DockStyle.Fill;
            listBoxBuffered2.FormattingEnabled = true;
            listBoxBuffered2.Location = new Point(0, 0);
            listBoxBuffered2.Name = "listBoxBuffered2";
            listBoxBuffered2.Size = new Size(138, 485);
            listBoxBuffered2.TabIndex = 0;
            // 
            // loadBGDialog
            // 
            loadBGDialog.Filter = "Images|*.bmp;*.png;*.gif;*.tif;*.jpg;*.jpeg;*.emf;*.wmf";
            loadBGDialog.Title = "Load Background";
            // 
            // colourPicker1
            // 
            colourPicker1.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            colourPicker1.Location = new Point(607, 32);
            colourPicker1.Name = "colourPicker1";
            colourPicker1.SelectedColour = Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            colourPicker1.Size = new Size(209, 197);
            colourPicker1.TabIndex = 7;
            colourPicker1.ColourChanged += new EventHandler(colourPicker1_ColourChanged);
            // 
            // CBDraw
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(828, 663);
            Controls.Add(colourPicker1);
            Controls.Add(statusStrip1);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            Controls.Add(sidePanelSplit);
            Controls.Add(mainToolbar);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;
            Name = "CBDraw";
            StartPosition = FormStartPosition.CenterScreen;
            Text = " Draw with Custom Brushes Mini...";
            WindowState = FormWindowState.Maximized;
            Load += new EventHandler(CBDraw_Load);
            FormClosing += new FormClosingEventHandler(CBDraw_FormClosing);
            Controls.SetChildIndex(mainToolbar, 0);
            Controls.SetChildIndex(sidePanelSplit, 0);
            Controls.SetChildIndex(btnCancel, 0);
            Controls.SetChildIndex(btnOk, 0);
            Controls.SetChildIndex(statusStrip1, 0);
            Controls.SetChildIndex(colourPicker1, 0);
            mainToolbar.ResumeLayout(false);
            mainToolbar.PerformLayout();
            sidePanelSplit.Panel1.ResumeLayout(false);
            sidePanelSplit.Panel2.ResumeLayout(false);
            sidePanelSplit.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ((ISupportInitialize)(pictureBoxCanvas)).EndInit();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            splitContainer4.Panel1.ResumeLayout(false);
            splitContainer4.Panel1.PerformLayout();
            splitContainer4.Panel2.ResumeLayout(false);
            splitContainer4.ResumeLayout(false);
            splitContainer5.Panel1.ResumeLayout(false);
            splitContainer5.Panel1.PerformLayout();
            splitContainer5.Panel2.ResumeLayout(false);
            splitContainer5.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        public CBDraw()
        {
            CBInfo.CreateFileStructure();
            GlobalData.InitVars();
            InitializeComponent();
            // GlobalData.Size is seeded from the picker, so it starts at the designer value of 100
            // rather than waiting for a ValueChanged.
            GlobalData.Size = (int) sizePicker.Value;
            foreach (PBrushMode m in ModeDirectory.GetBrushModes())
            {
                comboBoxBrushType.Items.Add(m.GetName());
            }
            // Selecting index 0 raises SelectedIndexChanged, which sets GlobalData.BrushType to 0.
            // If GetBrushModes returns no modes, this assignment throws.
            comboBoxBrushType.SelectedIndex = 0;
        }

        private Bitmap brushimg = new Bitmap(10, 10);
        private Bitmap maskimg = new Bitmap(10, 10);

        /// <summary>
        /// EffectSourceSurface is only read here, in Load, to build the shared surfaces and the
        /// Graphics that PaintDraw later draws through.
        /// </summary>
        private void CBDraw_Load(object sender, EventArgs e)
        {
            GlobalData.LogAction("Window loaded; canvas: " + EffectSourceSurface.Size);
            GlobalData.SourceSurface = new Surface(EffectSourceSurface.Size);
            GlobalData.SourceSurface.CopySurface(EffectSourceSurface);
            // The working layer starts as a new surface the size of the source. Strokes land here,
            // not on the source copy.
            GlobalData.image = new Surface(EffectSourceSurface.Size);
            GlobalData.g = Graphics.FromImage(GlobalData.image.CreateAliasedBitmap());
            // The PictureBox shows its own Bitmap copy of the source. The Paint handler then draws
            // the working layer over it.
            pictureBoxCanvas.Image = new Bitmap(EffectSourceSurface.CreateAliasedBitmap());
            pictureBoxCanvas.Width = GlobalData.image.Width;
            pictureBoxCanvas.Height = GlobalData.image.Height;
            Zoom();
            colourPicker1.SelectedColour = GlobalData.primarycol;
            GlobalData.g.SmoothingMode = SmoothingMode.AntiAlias;
            base.Opacity = 1;
            PopulateMenu();
            // Toolbar plugins such as Redo reach the dialog only through these GlobalData events.
            GlobalData.NeedsCanvasUpdate += GlobalData_NeedsCanvasUpdate;
            GlobalData.NeedsZoom += GlobalData_NeedsZoom;
            GlobalData.LogAction("Finished window load event.");
            GlobalData.ResetSave();
        }

        private void GlobalData_NeedsZoom(object sender, EventArgs e)
        {
            Zoom();
        }

        private void GlobalData_NeedsCanvasUpdate(object sender, EventArgs e)
        {
            pictureBoxCanvas.Invalidate();
        }

        /// <summary>
        /// Adds one toolbar button per plugin item. The label text is shown only when the item has
        /// no icon, but the tooltip always holds Text(), because MenuClick finds the item again by
        /// that string.
        /// </summary>
        private void PopulateMenu()
        {
            foreach (PMenuItem p in ItemDirectory.GetItems())
            {
                ToolStripItem m = new ToolStripButton();
                m.Image = p.Icon();
                if (m.Image == null)
                {
                    m.Text = p.Text();
                }
                m.ToolTipText = p.Text();
                m.ImageTransparentColor = Color.White;
                m.Click += MenuClick;
                mainToolbar.Items.Add(m);
            }
        }

        /// <summary>
        /// Finds the plugin whose Text() equals the clicked button's tooltip. If several items
        /// share a text, the last one wins; if none match, nothing runs.
        /// </summary>
        private void MenuClick(object sender, EventArgs e)
        {
            string s = ((ToolStripItem) sender).ToolTipText;
            PMenuItem item = null;
            for (int i = 0; i < ItemDirectory.GetItems().Length; i++)
            {
                if (ItemDirectory.GetItems()[i].Text() == s)
                {
                    item = ItemDirectory.GetItems()[i];
                }
            }
            if (item == null)
            {
                return;
            }
            item.Run();
        }

        /// <summary>
        /// Copies the working layer into a temporary Bitmap and stretches it to the box's current
        /// size, so strokes scale with the zoom just as the stretched source image does.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if (GlobalData.image == null)
            {
                return;
            }
            using (Bitmap alias = GlobalData.image.CreateAliasedBitmap(), canvas = new Bitmap(alias))
            {
                e.Graphics.DrawImage(canvas, 0, 0, pictureBoxCanvas.Width,
                                     pictureBoxCanvas.Height);
            }
        }

        protected override void InitialInitToken()
        {
            theEffectToken = new CustomBrushesConfigToken();
        }

        /// <summary>
        /// Stores a reference to GlobalData.image in the token. FinishTokenUpdate in the OK handler
        /// brings this about.
        /// </summary>
        protected override void InitTokenFromDialog()
        {
            CustomBrushesConfigToken et = (CustomBrushesConfigToken) theEffectToken;
            et.TheImage = GlobalData.image;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            FinishTokenUpdate();
            Close();
        }

        /// <summary>
        /// Paints only while a button is held. lastmouse is updated after PaintDraw, so the next
        /// event's segment starts where this one ended. The status text shows picture-box pixels,
        /// not image pixels.
        /// </summary>
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.None)
            {
                PaintDraw(e, true);
            }
            lastmouse = e.Location;
            statusbarText.Text = e.X + "," + e.Y;
        }

        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            // Setting distdelta to MaxValue makes the first step of PaintDraw pass the spacing
            // test, so every click stamps at once.
            distdelta = float.MaxValue;
            PaintDraw(e, false);
        }

        private void pictureBoxCanvas_MouseUp(object sender, MouseEventArgs e)
        {
            // Each finished stroke becomes one undo entry.
            GlobalData.UndoSave();
        }

        /// <summary>
        /// ZoomStage counts tenths of full size. A 1000×800 image at stage 5 gives a 500×400 box.
        /// Integer division truncates, so a 1005-wide image at stage 10 gives 1000.
        /// </summary>
        private void Zoom()
        {
            GlobalData.LogAction("Started updating zoom.");
            int cntnt_width = GlobalData.image.Width/10;
            int cntnt_height = GlobalData.image.Height/10;
            pictureBoxCanvas.Width = cntnt_width*GlobalData.ZoomStage;
            pictureBoxCanvas.Height = cntnt_height*GlobalData.ZoomStage;
            GlobalData.LogAction("Finished updating zoom.");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void comboBoxSpacing_ValueChanged(object sender, EventArgs e)
        {
            GlobalData.rcspacing = (int) comboBoxSpacing.Value;
        }

        /// <summary>
        /// Removes history snapshots when the dialog closes. A file or folder that can't be deleted
        /// is silently left behind.
        /// </summary>
        private void CBDraw_FormClosing(object sender, FormClosingEventArgs e)
        {
            string[] files = Directory.GetFiles(CBInfo.HistoryDirectory);
            foreach (string s in files)
            {
                try
                {
                    File.Delete(s);
                }
                catch
                {
                }
            }
            try
            {
                Directory.Delete(CBInfo.HistoryDirectory);
            }
            catch
            {
            }
        }

        private void sizePicker_ValueChanged(object sender, EventArgs e)
        {
            GlobalData.Size = (int) sizePicker.Value;
        }

        private void comboBoxBrushType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // If we clicked the mask type, we need to render the mask.   
            if (comboBoxBrushType.SelectedIndex == 1)
            {
                brushList1.RenderMask();
            }
            GlobalData.BrushType = comboBoxBrushType.SelectedIndex;
            GlobalData.LogAction("Selected new brush mode.");
        }

        #region Colour

        /// <summary>
        /// Forcing index 1 can itself trigger RenderMask before primarycol changes, so the mask is
        /// rendered again afterwards with the new colour.
        /// </summary>
        private void colourPicker1_ColourChanged(object sender, EventArgs e)
        {
            comboBoxBrushType.SelectedIndex = 1;
            GlobalData.primarycol = colourPicker1.SelectedColour;
            brushList1.RenderMask();
        }

        #endregion

        #region Drawing

        private ColourPicker colourPicker1;


        public sealed class BrushDrawArgs
        {
            public PointF Mouse;
            public MouseButtons MouseButtons;
            public bool IsDrag;
            public Color Colour;
            public int BrushSize;
            public object[] Settings;
        }

        /// <summary>
        /// Distance walked since the last stamp, in 1-px steps of picture-box space. It persists
        /// across mouse events, so spacing carries over from one MouseMove to the next.
        /// </summary>
        private float distdelta = 0;
        private Point lastmouse;

        /// <summary>
        /// Maps picture-box coordinates back to image coordinates, the inverse of Zoom. At stage 5,
        /// box x 250 becomes image x 500.
        /// </summary>
        private float Translate(float thevalue)
        {
            float val = thevalue*10;
            val = val/GlobalData.ZoomStage;
            return val;
        }

        private int DoPCent(float maxnum)
        {
            float percent = maxnum/100;
            float cmp = GlobalData.ZoomStage*percent;
            return (int) cmp;
        }

        /// <summary>
        /// Left drag uses 100 minus the Speed value, so Speed 50 gives 50 and Speed 100 gives 0,
        /// which stamps every step. Middle and right use fixed gaps. Any other button, or a
        /// combination of buttons, returns -1 so PaintDraw exits.
        /// </summary>
        private float GetSpacing(MouseEventArgs e)
        {
            float spacing;
            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        spacing = 100 - GlobalData.rcspacing;
                    }
                    break;
                case MouseButtons.Middle:
                    {
                        spacing = 90;
                    }
                    break;
                case MouseButtons.Right:
                    {
                        spacing = 5;
                    }
                    break;
                default:
                    {
                        return -1;
                    }
            }
            return spacing;
        }

        /// <summary>
        /// Scales bsize so its longer side equals size while keeping the aspect ratio. For example,
        /// 200×100 at size 50 gives a factor of 0.25 and a result of 50×25. Truncation can drop a
        /// pixel.
        /// </summary>
        public static Size GetSize2d(Size bsize, int size)
        {
            double longerSide = Math.Max(bsize.Width, bsize.Height);
            double scaleFactor = size/longerSide;
            double width = bsize.Width*scaleFactor;
            double height = bsize.Height*scaleFactor;
            return new Size((int) width, (int) height);
        }

        /// <summary>
        /// Walks the segment from lastmouse to the pointer in 1-px steps and stamps whenever
        /// distdelta reaches spacing. With spacing 50 and a 120-px move starting at 0, stamps fall
        /// at steps 49 and 99, and 20 carries over.
        /// </summary>
        private void PaintDraw(MouseEventArgs e, bool IsDrag)
        {
            GlobalData.LogAction("Started PaintDraw.");
            float spacing = GetSpacing(e);
            if (spacing == -1)
            {
                return;
            }
            if (GlobalData.ModeBrushes[0] == null)
            {
                return;
            }
            // A length of at least 1 guarantees one iteration, so a click without movement still
            // gets its stamp.
            float len = Math.Max(1, Utility.Distance(e.Location, lastmouse));
            float step = 1;
            for (float i = 0; i < len; i += step)
            {
                distdelta += step;
                if (distdelta >= spacing)
                {
                    PointF l = Utility.Lerp(lastmouse, e.Location, i/len);
                    distdelta = 0;
                    // The lerped point is converted to image space, then shifted by half the brush
                    // size so the stamp is centred on the pointer.
                    PointF newpnt = new PointF(Translate(l.X) - (((int) sizePicker.Value)/2f),
                                               Translate(l.Y) - (((int) sizePicker.Value)/2f));
                    Surface t = new Surface((int) sizePicker.Value, (int) sizePicker.Value);
                    Bitmap bb = GlobalData.ModeBrushes[GlobalData.BrushType].GetBrushForSize();
                    Size bbsz = GetSize2d(bb.Size, (int) sizePicker.Value);
                    ModeDirectory.GetBrushModes()[GlobalData.BrushType].DrawBrush(t, bb, bbsz,
                                                                                  new Point((int) newpnt.X,
                                                                                            (int) newpnt.Y));
                    // The aliased bitmap is copied before drawing, and both are disposed along
                    // with the temporary surface after each stamp.
                    using (Bitmap alias = t.CreateAliasedBitmap(), stamp = new Bitmap(alias))
                    {
                        GlobalData.g.DrawImage(stamp, newpnt);
                    }
                    t.Dispose();
                }
            }
            pictureBoxCanvas.Invalidate();
            GlobalData.LogAction("Finished PaintDraw.");
        }

        #endregion
    }
}
