/*
 * Lets the user place a mirror line on a thumbnail and pick which side is copied over the other.
 * The ends are kept as fractions of the thumbnail's width and height, from 0 to 1, so the token
 * does not depend on the thumbnail size. The mouse handler turns pixels into fractions, and Paint
 * turns them back. Each edit goes to the token through FinishTokenUpdate. The picture reacts and
 * draws only after SetThumbnailImage has been called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Shows a thumbnail on which the line's ends are set, left button for the first end and right
    /// button for the second, and which side is mirrored over the other. Side A is where
    /// PointDistance is negative, side B where it is positive.
    /// </summary>
    internal class MirrorOverLineConfigDialog : EffectConfigDialog
    {
        /// <summary>
        /// Null until SetThumbnailImage; the mouse and paint handlers return at once while it is
        /// null.
        /// </summary>
        private Bitmap thumbBM;
        /// <summary>
        /// Line ends as fractions of the thumbnail, each coordinate clamped to 0..1 by the mouse
        /// handler.
        /// </summary>
        private PointF point1;
        private PointF point2;

        private PictureBox PicBox;
        private GroupBox SideGBox;
        private RadioButton AOverBRBtn;
        private RadioButton BOverARBtn;
        private Label HintLbl;
        private Button OKBtn;
        private Button CancelBtn;

        public MirrorOverLineConfigDialog()
        {
            InitializeComponent();
        }

        public void SetThumbnailImage(Bitmap thumb)
        {
            thumbBM = thumb;
            PicBox.Image = thumb;
        }

        protected override void InitialInitToken()
        {
            // A vertical line through the middle; the right half goes over the left.
            theEffectToken = new MirrorOverLineConfigToken(new PointF(0.5f, 0f), new PointF(0.5f, 1f), false);
        }

        protected override void InitTokenFromDialog()
        {
            // Builds a new token each time instead of editing the old one; BOverA true means side
            // B is mirrored over side A.
            theEffectToken = new MirrorOverLineConfigToken(point1, point2, BOverARBtn.Checked);
        }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            // The points are loaded before the radio buttons because checking a radio raises
            // SideCheckedChanged, which writes the dialog back to the token; with the points
            // already in place, that writeback keeps the token's line.
            MirrorOverLineConfigToken token = (MirrorOverLineConfigToken)effectToken;
            point1 = token.Point1;
            point2 = token.Point2;
            BOverARBtn.Checked = token.BOverA;
            AOverBRBtn.Checked = !token.BOverA;
            PicBox.Invalidate();
        }

        /// <summary>
        /// The PictureBox centres the thumbnail, so the offset is half the spare space.
        /// </summary>
        private Point ThumbOffset()
        {
            // Needs thumbBM to be set. Example: a 200 by 150 thumbnail in the 260 by 260 box gives
            // an offset of (30, 55).
            return new Point((PicBox.Width - thumbBM.Width) / 2, (PicBox.Height - thumbBM.Height) / 2);
        }

        /// <summary>
        /// Wired to both MouseDown and MouseMove, so a click sets an end and a drag keeps moving
        /// it; no button or any other button is ignored.
        /// </summary>
        private void PicBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (thumbBM == null || (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right))
                return;

            Point off = ThumbOffset();
            // Converts pixels to a fraction, clamped so dragging outside the thumbnail pins the
            // end to its edge; with offset 30 and width 200, x 130 gives 0.5, and x 10 gives -0.1,
            // clamped to 0.
            float fx = Math.Min(Math.Max((float)(e.X - off.X) / thumbBM.Width, 0f), 1f);
            float fy = Math.Min(Math.Max((float)(e.Y - off.Y) / thumbBM.Height, 0f), 1f);

            if (e.Button == MouseButtons.Left) point1 = new PointF(fx, fy);
            else point2 = new PointF(fx, fy);

            PicBox.Invalidate();
            FinishTokenUpdate();
        }

        private void PicBox_Paint(object sender, PaintEventArgs e)
        {
            // Equal ends give no direction to draw the line or place the labels from.
            if (thumbBM == null || point1 == point2)
                return;

            Point off = ThumbOffset();
            // Converts fractions back to box pixels, the inverse of the mouse handler.
            EOVector2D p1 = new EOVector2D(off.X + point1.X * thumbBM.Width, off.Y + point1.Y * thumbBM.Height);
            EOVector2D p2 = new EOVector2D(off.X + point2.X * thumbBM.Width, off.Y + point2.Y * thumbBM.Height);
            EOVector2D dir = (p2 - p1).Normalize();
            EOVector2D mid = (p1 + p2) * 0.5f;
            // The +90 degree normal points to side B.
            EOVector2D nrm = new EOVector2D(-dir.y, dir.x) * 14f;

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(Color.Red, 2))
                e.Graphics.DrawLine(pen, p1.x, p1.y, p2.x, p2.y);
            // The labels sit 14 pixels on either side of the midpoint, A on the negative side of
            // the normal.
            DrawSideLabel(e.Graphics, "A", mid - nrm);
            DrawSideLabel(e.Graphics, "B", mid + nrm);
        }

        private void DrawSideLabel(Graphics g, string text, EOVector2D at)
        {
            SizeF size = g.MeasureString(text, Font);
            float x = at.x - size.Width / 2;
            float y = at.y - size.Height / 2;
            // The white box keeps the letter readable over the picture and the line.
            g.FillRectangle(Brushes.White, x, y, size.Width, size.Height);
            g.DrawString(text, Font, Brushes.Black, x, y);
        }

        private void SideCheckedChanged(object sender, EventArgs e)
        {
            FinishTokenUpdate();
        }

        private void InitializeComponent()
        {
            this.PicBox = new System.Windows.Forms.PictureBox();
            this.SideGBox = new System.Windows.Forms.GroupBox();
            this.AOverBRBtn = new System.Windows.Forms.RadioButton();
            this.BOverARBtn = new System.Windows.Forms.RadioButton();
            this.HintLbl = new System.Windows.Forms.Label();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.SideGBox.SuspendLayout();
            this.SuspendLayout();

            this.PicBox.Location = new System.Drawing.Point(2, 2);
            this.PicBox.Name = "PicBox";
            this.PicBox.Size = new System.Drawing.Size(260, 260);
            this.PicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.PicBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PicBox_MouseMove);
            this.PicBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PicBox_MouseMove);
            this.PicBox.Paint += new System.Windows.Forms.PaintEventHandler(this.PicBox_Paint);

            this.AOverBRBtn.AutoSize = true;
            this.AOverBRBtn.Location = new System.Drawing.Point(11, 19);
            this.AOverBRBtn.Name = "AOverBRBtn";
            this.AOverBRBtn.Text = "Mirror A over B";
            this.AOverBRBtn.CheckedChanged += new System.EventHandler(this.SideCheckedChanged);

            this.BOverARBtn.AutoSize = true;
            this.BOverARBtn.Location = new System.Drawing.Point(11, 42);
            this.BOverARBtn.Name = "BOverARBtn";
            this.BOverARBtn.Text = "Mirror B over A";
            this.BOverARBtn.CheckedChanged += new System.EventHandler(this.SideCheckedChanged);

            this.SideGBox.Controls.Add(this.AOverBRBtn);
            this.SideGBox.Controls.Add(this.BOverARBtn);
            this.SideGBox.Location = new System.Drawing.Point(268, 8);
            this.SideGBox.Name = "SideGBox";
            this.SideGBox.Size = new System.Drawing.Size(180, 70);
            this.SideGBox.Text = "Side";

            this.HintLbl.Location = new System.Drawing.Point(268, 86);
            this.HintLbl.Name = "HintLbl";
            this.HintLbl.Size = new System.Drawing.Size(180, 60);
            this.HintLbl.Text = "Left click or drag on the picture to set the line's first end, right click or drag to set its second end.";

            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.Location = new System.Drawing.Point(292, 238);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.Text = "OK";

            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(373, 238);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.Text = "Cancel";

            this.AcceptButton = this.OKBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(456, 268);
            this.Controls.Add(this.PicBox);
            this.Controls.Add(this.SideGBox);
            this.Controls.Add(this.HintLbl);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MirrorOverLineConfigDialog";
            this.Text = "Mirror over line";
            this.SideGBox.ResumeLayout(false);
            this.SideGBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
