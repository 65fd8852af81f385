using System;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet;

namespace jalbevio.effects.jitter
{
	partial class ConfigDialog : PaintDotNet.Effects.EffectConfigDialog
	{
		private System.ComponentModel.IContainer components;
		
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

		HeaderLabel hdr1;
		HeaderLabel hdr0;
		protected System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnResetWidth;
		private System.Windows.Forms.NumericUpDown udWidth;
		private System.Windows.Forms.TrackBar sldWidth;
		private System.Windows.Forms.Button btnResetDistance;
		private System.Windows.Forms.NumericUpDown udDistance;
		private System.Windows.Forms.TrackBar sldDistance;
		HeaderLabel hdr2;
		System.Windows.Forms.Label lblDegree;
		private PaintDotNet.AngleChooserControl angle;
		private System.Windows.Forms.NumericUpDown udAngle;
		HeaderLabel hdr3;
		private System.Windows.Forms.Button btnReseed;
		private System.Windows.Forms.NumericUpDown udSeed;
		private System.Windows.Forms.CheckBox chkWrap;
		private LinkLabel linkLabel1;
		private void InitializeComponent()
		{
			this.hdr1 = new PaintDotNet.HeaderLabel();
			this.hdr0 = new PaintDotNet.HeaderLabel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnResetWidth = new System.Windows.Forms.Button();
			this.udWidth = new System.Windows.Forms.NumericUpDown();
			this.sldWidth = new System.Windows.Forms.TrackBar();
			this.btnResetDistance = new System.Windows.Forms.Button();
			this.udDistance = new System.Windows.Forms.NumericUpDown();
			this.sldDistance = new System.Windows.Forms.TrackBar();
			this.hdr2 = new PaintDotNet.HeaderLabel();
			this.lblDegree = new System.Windows.Forms.Label();
			this.angle = new PaintDotNet.AngleChooserControl();
			this.udAngle = new System.Windows.Forms.NumericUpDown();
			this.hdr3 = new PaintDotNet.HeaderLabel();
			this.btnReseed = new System.Windows.Forms.Button();
			this.udSeed = new System.Windows.Forms.NumericUpDown();
			this.chkWrap = new System.Windows.Forms.CheckBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.udWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sldWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udDistance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sldDistance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udAngle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udSeed)).BeginInit();
			this.SuspendLayout();
			// 
			// hdr1
			// 
			this.hdr1.Location = new System.Drawing.Point(4, 77);
			this.hdr1.Name = "hdr1";
			this.hdr1.Size = new System.Drawing.Size(271, 14);
			this.hdr1.TabIndex = 20;
			this.hdr1.TabStop = false;
			this.hdr1.Text = "Width";
			// 
			// hdr0
			// 
			this.hdr0.Location = new System.Drawing.Point(4, 7);
			this.hdr0.Name = "hdr0";
			this.hdr0.Size = new System.Drawing.Size(271, 14);
			this.hdr0.TabIndex = 19;
			this.hdr0.TabStop = false;
			this.hdr0.Text = "Amount";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(186, 220);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(81, 23);
			this.btnCancel.TabIndex = 18;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOk.Location = new System.Drawing.Point(99, 220);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(81, 23);
			this.btnOk.TabIndex = 17;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnResetWidth
			// 
			this.btnResetWidth.Location = new System.Drawing.Point(186, 119);
			this.btnResetWidth.Name = "btnResetWidth";
			this.btnResetWidth.Size = new System.Drawing.Size(81, 20);
			this.btnResetWidth.TabIndex = 16;
			this.btnResetWidth.Text = "Reset";
			this.btnResetWidth.Click += new System.EventHandler(this.btnResetWidth_Click);
			// 
			// udWidth
			// 
			this.udWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.udWidth.Location = new System.Drawing.Point(186, 94);
			this.udWidth.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.udWidth.Name = "udWidth";
			this.udWidth.Size = new System.Drawing.Size(81, 20);
			this.udWidth.TabIndex = 15;
			this.udWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.udWidth.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.udWidth.ValueChanged += new System.EventHandler(this.udWidth_ValueChanged);
			// 
			// sldWidth
			// 
			this.sldWidth.LargeChange = 20;
			this.sldWidth.Location = new System.Drawing.Point(-1, 94);
			this.sldWidth.Maximum = 100;
			this.sldWidth.Minimum = 1;
			this.sldWidth.Name = "sldWidth";
			this.sldWidth.Size = new System.Drawing.Size(175, 45);
			this.sldWidth.TabIndex = 14;
			this.sldWidth.TickFrequency = 5;
			this.sldWidth.Value = 1;
			this.sldWidth.Scroll += new System.EventHandler(this.sldWidth_Scroll);
			// 
			// btnResetDistance
			// 
			this.btnResetDistance.Location = new System.Drawing.Point(186, 49);
			this.btnResetDistance.Name = "btnResetDistance";
			this.btnResetDistance.Size = new System.Drawing.Size(81, 20);
			this.btnResetDistance.TabIndex = 13;
			this.btnResetDistance.Text = "Reset";
			this.btnResetDistance.Click += new System.EventHandler(this.btnResetDistance_Click);
			// 
			// udDistance
			// 
			this.udDistance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.udDistance.Location = new System.Drawing.Point(186, 24);
			this.udDistance.Maximum = new decimal(new int[] {
			500,
			0,
			0,
			0});
			this.udDistance.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.udDistance.Name = "udDistance";
			this.udDistance.Size = new System.Drawing.Size(81, 20);
			this.udDistance.TabIndex = 12;
			this.udDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.udDistance.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.udDistance.ValueChanged += new System.EventHandler(this.udDistance_ValueChanged);
			// 
			// sldDistance
			// 
			this.sldDistance.LargeChange = 20;
			this.sldDistance.Location = new System.Drawing.Point(-1, 24);
			this.sldDistance.Maximum = 500;
			this.sldDistance.Minimum = 1;
			this.sldDistance.Name = "sldDistance";
			this.sldDistance.Size = new System.Drawing.Size(175, 45);
			this.sldDistance.TabIndex = 11;
			this.sldDistance.TickFrequency = 50;
			this.sldDistance.Value = 1;
			this.sldDistance.Scroll += new System.EventHandler(this.sldDistance_Scroll);
			// 
			// hdr2
			// 
			this.hdr2.Location = new System.Drawing.Point(4, 147);
			this.hdr2.Name = "hdr2";
			this.hdr2.Size = new System.Drawing.Size(176, 14);
			this.hdr2.TabIndex = 23;
			this.hdr2.TabStop = false;
			this.hdr2.Text = "Angle";
			// 
			// lblDegree
			// 
			this.lblDegree.Location = new System.Drawing.Point(157, 176);
			this.lblDegree.Name = "lblDegree";
			this.lblDegree.Size = new System.Drawing.Size(16, 23);
			this.lblDegree.TabIndex = 24;
			this.lblDegree.Text = "°";
			// 
			// angle
			// 
			this.angle.Location = new System.Drawing.Point(12, 168);
			this.angle.Name = "angle";
			this.angle.Size = new System.Drawing.Size(56, 56);
			this.angle.TabIndex = 21;
			this.angle.TabStop = false;
			this.angle.Value = 0;
			this.angle.ValueDouble = 0;
			this.angle.ValueChanged += new System.EventHandler(this.angle_ValueChanged);
			// 
			// udAngle
			// 
			this.udAngle.DecimalPlaces = 2;
			this.udAngle.Location = new System.Drawing.Point(84, 176);
			this.udAngle.Maximum = new decimal(new int[] {
			180,
			0,
			0,
			0});
			this.udAngle.Minimum = new decimal(new int[] {
			180,
			0,
			0,
			-2147483648});
			this.udAngle.Name = "udAngle";
			this.udAngle.Size = new System.Drawing.Size(72, 20);
			this.udAngle.TabIndex = 22;
			this.udAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.udAngle.ValueChanged += new System.EventHandler(this.udAngle_ValueChanged);
			// 
			// hdr3
			// 
			this.hdr3.Location = new System.Drawing.Point(186, 147);
			this.hdr3.Name = "hdr3";
			this.hdr3.Size = new System.Drawing.Size(89, 14);
			this.hdr3.TabIndex = 27;
			this.hdr3.TabStop = false;
			this.hdr3.Text = "Seed";
			// 
			// btnReseed
			// 
			this.btnReseed.Location = new System.Drawing.Point(186, 189);
			this.btnReseed.Name = "btnReseed";
			this.btnReseed.Size = new System.Drawing.Size(81, 20);
			this.btnReseed.TabIndex = 26;
			this.btnReseed.Text = "Reseed";
			this.btnReseed.Click += new System.EventHandler(this.btnReseed_Click);
			// 
			// udSeed
			// 
			this.udSeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.udSeed.Location = new System.Drawing.Point(186, 164);
			this.udSeed.Maximum = new decimal(new int[] {
			2147483647,
			0,
			0,
			0});
			this.udSeed.Name = "udSeed";
			this.udSeed.Size = new System.Drawing.Size(81, 20);
			this.udSeed.TabIndex = 25;
			this.udSeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.udSeed.ValueChanged += new System.EventHandler(this.udSeed_ValueChanged);
			// 
			// chkWrap
			// 
			this.chkWrap.AutoSize = true;
			this.chkWrap.Location = new System.Drawing.Point(128, 52);
			this.chkWrap.Name = "chkWrap";
			this.chkWrap.Size = new System.Drawing.Size(52, 17);
			this.chkWrap.TabIndex = 28;
			this.chkWrap.Text = "Wrap";
			this.chkWrap.UseVisualStyleBackColor = true;
			this.chkWrap.CheckedChanged += new System.EventHandler(this.chkWrap_CheckedChanged);
			// 
			// linkLabel1
			// 
			this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new System.Drawing.Point(1, 230);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(45, 13);
			this.linkLabel1.TabIndex = 29;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Donate!";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// ConfigDialog
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(275, 250);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.chkWrap);
			this.Controls.Add(this.hdr3);
			this.Controls.Add(this.btnReseed);
			this.Controls.Add(this.udSeed);
			this.Controls.Add(this.hdr2);
			this.Controls.Add(this.lblDegree);
			this.Controls.Add(this.angle);
			this.Controls.Add(this.udAngle);
			this.Controls.Add(this.hdr1);
			this.Controls.Add(this.hdr0);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnResetWidth);
			this.Controls.Add(this.udWidth);
			this.Controls.Add(this.sldWidth);
			this.Controls.Add(this.btnResetDistance);
			this.Controls.Add(this.udDistance);
			this.Controls.Add(this.sldDistance);
			this.Name = "ConfigDialog";
			this.Text = "Jitter";
			this.Controls.SetChildIndex(this.sldDistance, 0);
			this.Controls.SetChildIndex(this.udDistance, 0);
			this.Controls.SetChildIndex(this.btnResetDistance, 0);
			this.Controls.SetChildIndex(this.sldWidth, 0);
			this.Controls.SetChildIndex(this.udWidth, 0);
			this.Controls.SetChildIndex(this.btnResetWidth, 0);
			this.Controls.SetChildIndex(this.btnOk, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.hdr0, 0);
			this.Controls.SetChildIndex(this.hdr1, 0);
			this.Controls.SetChildIndex(this.udAngle, 0);
			this.Controls.SetChildIndex(this.angle, 0);
			this.Controls.SetChildIndex(this.lblDegree, 0);
			this.Controls.SetChildIndex(this.hdr2, 0);
			this.Controls.SetChildIndex(this.udSeed, 0);
			this.Controls.SetChildIndex(this.btnReseed, 0);
			this.Controls.SetChildIndex(this.hdr3, 0);
			this.Controls.SetChildIndex(this.chkWrap, 0);
			this.Controls.SetChildIndex(this.linkLabel1, 0);
			((System.ComponentModel.ISupportInitialize)(this.udWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sldWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udDistance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sldDistance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udAngle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udSeed)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
