/*
 * Edits a four- or eight-vertex polygon over a thumbnail of the source, for an effect that either
 * mattes the image to that region or reshapes it into it. Load builds a thumbnail whose longer
 * side is 256 pixels, and RenderImg repaints the preview by testing each thumbnail pixel against
 * the polygon the token builds. Mouse down, move and up drag vertex handles, whose positions the
 * token stores as fractions of the thumbnail size. Each control handler writes straight into the
 * token, re-renders where the preview depends on it, and then calls FinishTokenUpdate.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Text;
using PaintDotNet;
using PaintDotNet.Effects;

namespace PaintDotNet.Effects
{
    public class PDNOctagonalConfigDialog : EffectConfigDialog
    {
        /// <summary>
        /// Null until Load runs; RenderImg returns early while it is null, but the mouse and paint
        /// handlers read its size directly.
        /// </summary>
        private Bitmap thumbBM;
        /// <summary>
        /// Hit radius in thumbnail pixels within which a click grabs a vertex.
        /// </summary>
        private const float ControlPtRad = 8;

        /// <summary>
        /// Index of the vertex being dragged, or -1 when none; MouseDown sets it and MouseUp clears
        /// it.
        /// </summary>
        private int vi;
        /// <summary>
        /// Must match token.verts.Length, because PicBox_Paint loops to this count while indexing
        /// the token's vertices.
        /// </summary>
        private int ControlPointCount = 4;

        public PDNOctagonalConfigDialog()
        {
            InitializeComponent();

            thumbBM = null;
            vi = -1;
        }

        /// <summary>
        /// Runs with ControlPointCount still at its initial value of 4.
        /// </summary>
        protected override void InitialInitToken()
        {
            theEffectToken = new PDNOctagonalConfigToken(ControlPointCount);
        }

        /// <summary>
        /// Left empty because the event handlers already write each change into the token as it
        /// happens.
        /// </summary>
        protected override void InitTokenFromDialog()
        {
        }

        /// <summary>
        /// Setting these radio buttons can raise ModeCheckChanged and NumControlPts_CheckChanged,
        /// which write the values back into the same token.
        /// </summary>
        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            PDNOctagonalConfigToken token = (PDNOctagonalConfigToken)effectToken;
            this.MatteRBtn.Checked = token.Matte;
            this.ReshapeRBtn.Checked = !token.Matte;
            this.FourRBtn.Checked = (token.verts.Length == 4);
            this.EightRBtn.Checked = (token.verts.Length == 8);

            FeatherUpDown.Value = Convert.ToDecimal(token.FeatherRadius);
            FeatherCB.Checked = token.Feather;
        }

        /// <summary>
        /// Each pixel is mapped to normalised coordinates (x/W, y/H) and tested against the
        /// polygon. Inside it, Matte copies the same pixel, while reshape reads the source at the
        /// texture coordinate returned in surfv. Outside, the pixel is set to 0, which is fully
        /// transparent in 32bpp ARGB.
        /// </summary>
        private unsafe void RenderImg()
        {
            if ((this.EffectSourceSurface == null) || (thumbBM == null)) return;
            int x; int y;
            PDNOctagonalConfigToken token = (PDNOctagonalConfigToken)theEffectToken;
            EOPolyRgn2D.Vertex surfv = new EOPolyRgn2D.Vertex();
            EOVector2D v = new EOVector2D();
            Bitmap ImageBitmap = thumbBM;
            int imgW = ImageBitmap.Width;
            int imgH = ImageBitmap.Height;
            float fImgW = imgW;
            float fImgH = imgH;
            Rectangle r = new Rectangle(0, 0, imgW, imgH);
            BitmapData bm = ImageBitmap.LockBits(r, System.Drawing.Imaging.ImageLockMode.ReadOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            uint* imgPtX = (uint*)bm.Scan0.ToPointer();

            // A new bitmap is built each time so the old preview can be disposed once it is
            // replaced.
            Bitmap projectBM = new Bitmap(imgW, imgH, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            BitmapData projectBmData = projectBM.LockBits(r, System.Drawing.Imaging.ImageLockMode.ReadWrite,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            uint* projectPtX = (uint*)projectBmData.Scan0.ToPointer();
            EOPolyRgn2D poly = token.BuildRegion();
            // Scaling by W-1 keeps the index in range: with W = 256 and texc.x = 1, imgX is 255
            // rather than 256.
            float wLast = fImgW - 1;
            float hLast = fImgH - 1;

            for (y = 0; y < imgH; ++y)
                for (x = 0; x < imgW; ++x)
                {
                    v.x = x / fImgW;
                    v.y = y / fImgH;
                    if (poly.IsPointIn(v, ref surfv))
                    {
                        if (MatteRBtn.Checked) projectPtX[y * imgW + x] = imgPtX[y * imgW + x]; // take it straight from the source
                        else
                        {   // take it from the tex uv map
                            int imgX = (int)(surfv.texc.x * wLast);
                            int imgY = (int)(surfv.texc.y * hLast);
                            projectPtX[y * imgW + x] = imgPtX[imgY * imgW + imgX];
                        }
                    }
                    else
                    {
                        projectPtX[y * imgW + x] = 0;
                    }
                }

            projectBM.UnlockBits(projectBmData);

            ImageBitmap.UnlockBits(bm);
            // Disposes the previous preview before swapping in the new one, so bitmaps are not
            // left waiting for the finaliser.
            if (PicBox.Image != null) PicBox.Image.Dispose();
            PicBox.Image = projectBM;
        }

        /// <summary>
        /// Multiplies before dividing to keep integer precision: 1000x500 gives 256x128. A square
        /// image takes the else branch and becomes 256x256.
        /// </summary>
        private Size GetThumbnailSize(int imgW, int imgH)
        {
            Size size = new Size();

            if (imgW > imgH)
            {
                size.Width = 256;
                size.Height = (256 * imgH) / imgW;
            }
            else
            {
                size.Height = 256;
                size.Width = (256 * imgW) / imgH;
            }

            return size;
        }

        /// <summary>
        /// Must run before any mouse or paint handling that reads thumbBM.
        /// </summary>
        private void PDNOctagonalConfigDialog_Load(object sender, EventArgs e)
        {
            Surface sThumb;
            Surface s;

            s = this.EffectSourceSurface;
            Size tsize = GetThumbnailSize(s.Width, s.Height);
            sThumb = new Surface(tsize.Width, tsize.Height);
            sThumb.SuperSamplingFitSurface(s);
            thumbBM = new Bitmap(sThumb.CreateAliasedBitmap());
            RenderImg();
        }

        /// <summary>
        /// Converts each normalised vertex to thumbnail pixels and returns the first one within
        /// ControlPtRad of the point, or -1 if none is. When handles overlap, the lower index wins.
        /// </summary>
        private int PointIndexFromCursor(EOVector2D mpt)
        {
            PDNOctagonalConfigToken token = (PDNOctagonalConfigToken)theEffectToken;

            for (int i = 0; i < token.verts.Length; ++i)
            {
                EOVector2D iv = new EOVector2D(token.verts[i].x * thumbBM.Width,
                    token.verts[i].y * thumbBM.Height);
                if ((mpt - iv).Length() <= ControlPtRad) return i;
            }

            return -1;
        }

        private void PicBox_MouseMove(object sender, MouseEventArgs e)
        {
            // PicBox centres its image, so this is the thumbnail's offset inside the box; a 260
            // box and a 256 thumbnail give 2.
            int px = (PicBox.Width - thumbBM.Width) / 2;
            int py = (PicBox.Height - thumbBM.Height) / 2;

            int ccx = e.X - px;
            int ccy = e.Y - py;

            float imgW = thumbBM.Width;
            float imgH = thumbBM.Height;

            PDNOctagonalConfigToken token = (PDNOctagonalConfigToken)theEffectToken;
            EOVector2D cpt = new EOVector2D(ccx, ccy);

            if (vi >= 0)
            {
                // Clamps to 0..Width inclusive, so a vertex can sit exactly at 1.0 on either axis.
                int nccx = (ccx < 0) ? 0 : ((ccx >= thumbBM.Width) ? thumbBM.Width : ccx);
                int nccy = (ccy < 0) ? 0 : ((ccy >= thumbBM.Height) ? thumbBM.Height : ccy);

                token.verts[vi].x = nccx / imgW;
                token.verts[vi].y = nccy / imgH;

                // did the user right click to make a rectangle out of the four control points?
                if ((token.verts.Length == 4) && (e.Button == MouseButtons.Right))
                {
                    // The vertices run 0 left-top, 1 right-top, 2 right-bottom, 3 left-bottom.
                    // Each case makes the two neighbours of the moved corner share its x or y,
                    // then places the opposite corner from those neighbours. The result is an
                    // axis-aligned rectangle.
                    switch (vi)
                    {
                        case 0: // left-top
                            token.verts[3].x = (float)nccx / thumbBM.Width;
                            token.verts[1].y = (float)nccy / thumbBM.Height;
                            token.verts[2].Set(token.verts[1].x, token.verts[3].y);
                            break;
                        case 1: // right-top
                            token.verts[2].x = (float)nccx / thumbBM.Width;
                            token.verts[0].y = (float)nccy / thumbBM.Height;
                            token.verts[3].Set(token.verts[0].x, token.verts[2].y);
                            break;
                        case 2: // right-bottom
                            token.verts[1].x = (float)nccx / thumbBM.Width;
                            token.verts[3].y = (float)nccy / thumbBM.Height;
                            token.verts[0].Set(token.verts[3].x, token.verts[1].y);
                            break;
                        case 3: // left-bottom
                            token.verts[0].x = (float)nccx / thumbBM.Width;
                            token.verts[2].y = (float)nccy / thumbBM.Height;
                            token.verts[1].Set(token.verts[2].x, token.verts[0].y);
                            break;
                    }
                }

                RenderImg();
                PicBox.Refresh();
            }
            else
            {
                // When not dragging, only updates the cursor, showing a hand over a grabbable
                // vertex.
                this.Cursor = Cursors.Default;

                if (PointIndexFromCursor(cpt) >= 0)
                    this.Cursor = Cursors.Hand;
            }

        }

        private void PicBox_Paint(object sender, PaintEventArgs e)
        {
            int px = (PicBox.Width - thumbBM.Width) / 2;
            int py = (PicBox.Height - thumbBM.Height) / 2;
            // Frames the thumbnail with a 1-pixel black border just outside its bounds.
            Rectangle picBounds = new Rectangle(px - 1, py - 1, thumbBM.Width + 1, thumbBM.Height + 1);

            using (Pen p = new Pen(Color.Black))
            {
                e.Graphics.DrawRectangle(p, picBounds);
            }

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Pen cpPen = new Pen(Color.Black, 2);
            PDNOctagonalConfigToken token = (PDNOctagonalConfigToken)theEffectToken;
            float imgWidth = thumbBM.Width;
            float imgHeight = thumbBM.Height;

            // Relies on ControlPointCount equalling token.verts.Length; NumControlPts_CheckChanged
            // sets both to the checked button's count.
            for (int i = 0; i < this.ControlPointCount; ++i)
            {
                cpPen.Width = 2;
                cpPen.Color = Color.White;
                // Draws a white ring 6 pixels across with a black ring 4 pixels across inside it,
                // both centred on the vertex.
                e.Graphics.DrawEllipse(cpPen, (token.verts[i].x * imgWidth) - 3 + px,
                  (token.verts[i].y * imgHeight) - 3 + py, 6, 6);
                cpPen.Color = Color.Black;
                cpPen.Width = 1.5f;
                e.Graphics.DrawEllipse(cpPen, (token.verts[i].x * imgWidth) - 2 + px,
                    (token.verts[i].y * imgHeight) - 2 + py, 4, 4);
            }

            cpPen.Dispose();
        }

        private void PicBox_MouseDown(object sender, MouseEventArgs e)
        {
            int px = (PicBox.Width - thumbBM.Width) / 2;
            int py = (PicBox.Height - thumbBM.Height) / 2;

            int ccx = e.X - px;
            int ccy = e.Y - py;

            PDNOctagonalConfigToken token = (PDNOctagonalConfigToken)theEffectToken;
            EOVector2D cpt = new EOVector2D(ccx, ccy);

            // Any mouse button starts a drag; -1 here makes MouseMove only update the cursor.
            this.vi = PointIndexFromCursor(cpt);
        }

        private void PicBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Commits the token only if a vertex was actually dragged.
            if (vi != -1)
                FinishTokenUpdate();

            vi = -1;
        }

        /// <summary>
        /// Both mode radio buttons share this handler, so one switch raises it twice; both calls
        /// read MatteRBtn and store the same value.
        /// </summary>
        private void ModeCheckChanged(object sender, EventArgs e)
        {
            PDNOctagonalConfigToken token = (PDNOctagonalConfigToken)theEffectToken;
            token.Matte = MatteRBtn.Checked;
            RenderImg();

            FinishTokenUpdate();
        }

        /// <summary>
        /// Also raised twice per switch, and each call passes the same count. The token is
        /// reinitialised only when its count differs, so loading a saved token keeps its vertices.
        /// </summary>
        private void NumControlPts_CheckChanged(object sender, EventArgs e)
        {
            if (FourRBtn.Checked) ControlPointCount = 4;
            else ControlPointCount = 8;

            if (((PDNOctagonalConfigToken)theEffectToken).verts.Length != ControlPointCount)
                ((PDNOctagonalConfigToken)theEffectToken).Reinit(ControlPointCount);
            // RenderImg also redraws the preview for the new vertex layout.
            RenderImg();

            FinishTokenUpdate();
        }

        private void FeatherCB_CheckedChanged(object sender, EventArgs e)
        {
            PDNOctagonalConfigToken token = (PDNOctagonalConfigToken)theEffectToken;
            token.Feather = FeatherCB.Checked;
            RenderImg();

            FinishTokenUpdate();
        }

        /// <summary>
        /// Skips RenderImg because the preview does not read the feather settings.
        /// </summary>
        private void FeatherUpDown_ValueChanged(object sender, EventArgs e)
        {
            PDNOctagonalConfigToken token = (PDNOctagonalConfigToken)theEffectToken;
            token.FeatherRadius = (float)FeatherUpDown.Value;
            FinishTokenUpdate();
        }

        private void PDNOctagonalConfigDialog_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MessageBox.Show("Drag the vertex handles with the left or right mouse button.\n" +
                "The mouse cursor will change to a hand when you are in a position from which you can drag a vertex.\n" +
                "When working with a quad (4 control points) right click to constrain to a rectangle.",
                "Quick Help", MessageBoxButtons.OK);
            // Cancelling keeps the form from entering its default help-cursor mode after the
            // message box closes.
            e.Cancel = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds the tooltip and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton MatteRBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.RadioButton ReshapeRBtn;
        private System.Windows.Forms.TextBox EggBox;
        private System.Windows.Forms.PictureBox PicBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton FourRBtn;
        private System.Windows.Forms.RadioButton EightRBtn;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown FeatherUpDown;
        private System.Windows.Forms.CheckBox FeatherCB;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDNOctagonalConfigDialog));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ReshapeRBtn = new System.Windows.Forms.RadioButton();
            this.MatteRBtn = new System.Windows.Forms.RadioButton();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.EggBox = new System.Windows.Forms.TextBox();
            this.PicBox = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.FourRBtn = new System.Windows.Forms.RadioButton();
            this.EightRBtn = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.FeatherUpDown = new System.Windows.Forms.NumericUpDown();
            this.FeatherCB = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FeatherUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ReshapeRBtn);
            this.groupBox1.Controls.Add(this.MatteRBtn);
            this.groupBox1.Location = new System.Drawing.Point(268, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(231, 50);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Mode";
            // 
            // ReshapeRBtn
            // 
            this.ReshapeRBtn.AutoSize = true;
            this.ReshapeRBtn.Location = new System.Drawing.Point(109, 19);
            this.ReshapeRBtn.Name = "ReshapeRBtn";
            this.ReshapeRBtn.Size = new System.Drawing.Size(68, 17);
            this.ReshapeRBtn.TabIndex = 2;
            this.ReshapeRBtn.TabStop = true;
            this.ReshapeRBtn.Text = "Reshape";
            this.toolTip1.SetToolTip(this.ReshapeRBtn, "Stretches the image to fit within the region.");
            this.ReshapeRBtn.UseVisualStyleBackColor = true;
            this.ReshapeRBtn.CheckedChanged += new System.EventHandler(this.ModeCheckChanged);
            // 
            // MatteRBtn
            // 
            this.MatteRBtn.AutoSize = true;
            this.MatteRBtn.Checked = true;
            this.MatteRBtn.Location = new System.Drawing.Point(11, 19);
            this.MatteRBtn.Name = "MatteRBtn";
            this.MatteRBtn.Size = new System.Drawing.Size(52, 17);
            this.MatteRBtn.TabIndex = 0;
            this.MatteRBtn.TabStop = true;
            this.MatteRBtn.Text = "Matte";
            this.toolTip1.SetToolTip(this.MatteRBtn, "Creates transparent regions for areas outside of the polygonal region without defo" +
                    "rming the image.");
            this.MatteRBtn.UseVisualStyleBackColor = true;
            this.MatteRBtn.CheckedChanged += new System.EventHandler(this.ModeCheckChanged);
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(423, 238);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // OKBtn
            // 
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.Location = new System.Drawing.Point(339, 238);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 0;
            this.OKBtn.Text = "OK";
            this.OKBtn.UseVisualStyleBackColor = true;
            // 
            // EggBox
            // 
            this.EggBox.Location = new System.Drawing.Point(54, 402);
            this.EggBox.Multiline = true;
            this.EggBox.Name = "EggBox";
            this.EggBox.ReadOnly = true;
            this.EggBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.EggBox.Size = new System.Drawing.Size(369, 120);
            this.EggBox.TabIndex = 5;
            this.EggBox.Text = resources.GetString("EggBox.Text");
            // 
            // PicBox
            // 
            this.PicBox.Location = new System.Drawing.Point(2, 2);
            this.PicBox.Name = "PicBox";
            this.PicBox.Size = new System.Drawing.Size(260, 260);
            this.PicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.PicBox.TabIndex = 7;
            this.PicBox.TabStop = false;
            this.PicBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PicBox_MouseDown);
            this.PicBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PicBox_MouseMove);
            this.PicBox.Paint += new System.Windows.Forms.PaintEventHandler(this.PicBox_Paint);
            this.PicBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PicBox_MouseUp);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.FourRBtn);
            this.groupBox2.Controls.Add(this.EightRBtn);
            this.groupBox2.Location = new System.Drawing.Point(268, 64);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(231, 71);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Control Points";
            // 
            // FourRBtn
            // 
            this.FourRBtn.AutoSize = true;
            this.FourRBtn.Checked = true;
            this.FourRBtn.Location = new System.Drawing.Point(11, 19);
            this.FourRBtn.Name = "FourRBtn";
            this.FourRBtn.Size = new System.Drawing.Size(166, 17);
            this.FourRBtn.TabIndex = 0;
            this.FourRBtn.TabStop = true;
            this.FourRBtn.Text = "4 - For matte or reshape mode";
            this.FourRBtn.UseVisualStyleBackColor = true;
            this.FourRBtn.CheckedChanged += new System.EventHandler(this.NumControlPts_CheckChanged);
            // 
            // EightRBtn
            // 
            this.EightRBtn.AutoSize = true;
            this.EightRBtn.Location = new System.Drawing.Point(11, 42);
            this.EightRBtn.Name = "EightRBtn";
            this.EightRBtn.Size = new System.Drawing.Size(135, 17);
            this.EightRBtn.TabIndex = 1;
            this.EightRBtn.Text = "8 - For matte mode only";
            this.EightRBtn.UseVisualStyleBackColor = true;
            this.EightRBtn.CheckedChanged += new System.EventHandler(this.NumControlPts_CheckChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.FeatherUpDown);
            this.groupBox3.Controls.Add(this.FeatherCB);
            this.groupBox3.Location = new System.Drawing.Point(268, 141);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(231, 46);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Edge Feathering";
            // 
            // FeatherUpDown
            // 
            this.FeatherUpDown.DecimalPlaces = 2;
            this.FeatherUpDown.Location = new System.Drawing.Point(156, 20);
            this.FeatherUpDown.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.FeatherUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.FeatherUpDown.Name = "FeatherUpDown";
            this.FeatherUpDown.Size = new System.Drawing.Size(69, 20);
            this.FeatherUpDown.TabIndex = 1;
            this.FeatherUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            65536});
            this.FeatherUpDown.ValueChanged += new System.EventHandler(this.FeatherUpDown_ValueChanged);
            // 
            // FeatherCB
            // 
            this.FeatherCB.AutoSize = true;
            this.FeatherCB.Location = new System.Drawing.Point(11, 19);
            this.FeatherCB.Name = "FeatherCB";
            this.FeatherCB.Size = new System.Drawing.Size(118, 17);
            this.FeatherCB.TabIndex = 0;
            this.FeatherCB.Text = "Feather with radius:";
            this.FeatherCB.UseVisualStyleBackColor = true;
            this.FeatherCB.CheckedChanged += new System.EventHandler(this.FeatherCB_CheckedChanged);
            // 
            // PDNOctagonalConfigDialog
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(510, 273);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.PicBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.EggBox);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OKBtn);
            this.HelpButton = true;
            this.KeyPreview = true;
            this.Name = "PDNOctagonalConfigDialog";
            this.Text = "Octagonal/quad reshape/matte";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.PDNOctagonalConfigDialog_HelpButtonClicked);
            this.Load += new System.EventHandler(this.PDNOctagonalConfigDialog_Load);
            this.Controls.SetChildIndex(this.OKBtn, 0);
            this.Controls.SetChildIndex(this.CancelBtn, 0);
            this.Controls.SetChildIndex(this.EggBox, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.PicBox, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FeatherUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
