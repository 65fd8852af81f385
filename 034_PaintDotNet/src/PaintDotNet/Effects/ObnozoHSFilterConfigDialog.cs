/*
 * Edits a conditional hue/saturation effect through a WinForms dialog, keeping all settings in the
 * CondHSConfigToken held in theEffectToken. InitDialogFromToken copies the token into the sliders,
 * radio buttons and labels. Most control handlers then write their value back into the token and
 * call FinishTokenUpdate. The conditions panel limits the effect to a hue angle range and a
 * saturation range, set either by trackbars or by clicking the wheel image. The wheel's Paint
 * handler redraws that sector from the token. InitializeComponent must run before anything reads
 * control sizes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using PaintDotNet;
using PaintDotNet.Effects;
using MelreRa.Properties;

namespace PaintDotNet.Effects
{
	public class ObnozoHSFilterConfigDialog : EffectConfigDialog
	{
		private Button okButton;
		private Button cancelButton;
		private GroupBox groupBox2;
		private RadioButton AddHueRBtn;
		private TrackBar HueSlider;
		private Label TBarValLbl;
		private Label UpperHueLbl;
		private Label LowerHueLbl;
        private GroupBox ConditionsGBox;
        private RadioButton HueHRBtn;
        private RadioButton HueVRBtn;
        private EOVector2D WheelCenter;
        private HeaderLabel SatRangeHdr;
        private PictureBox SatWarnImg;
        private TrackBar Sat2TrackBar;
        private TrackBar Sat1TrackBar;
        private HeaderLabel HueRangeHdr;
        private TrackBar Hue2TrackBar;
        private TrackBar Hue1TrackBar;
        private Label label1;
        private RadioButton SetHueRBtn;
        private GroupBox groupBox1;
        private TrackBar SatSlider;
        private Label LowerSatLbl;
        private Label UpperSatLbl;
        private RadioButton NoHueRBtn;
        private PictureBox WheelImg;
        private GroupBox groupBox3;
        private TrackBar LSlider;
        private RadioButton AddLRBtn;
        private RadioButton NoLRBtn;
        private RadioButton SetLRBtn;
        private Label SatValueLbl;
        private Label LValueLbl;
        private Label UpperLLbl;
        private Label LowerLLbl;
        private Button HelpBtn;
        private Button ShowHideBtn;
        /// <summary>
        /// Last cursor position over the wheel, in picture box pixels rather than relative to the
        /// centre.
        /// </summary>
        private EOVector2D MousePt;

        public ColorBgra PrimaryColor;
        public ColorBgra SecondaryColor;

        public ObnozoHSFilterConfigDialog(ColorBgra pclr, ColorBgra sclr)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			PrimaryColor = pclr;
			SecondaryColor = sclr;
            // Reads WheelImg after InitializeComponent has sized it, so this call order must stay.
            float cx = WheelImg.Width / 2f;
            float cy = WheelImg.Height / 2f;
            this.WheelCenter = new EOVector2D(cx,cy);
            MousePt = new EOVector2D();
        }

		protected override void InitialInitToken()
		{
			theEffectToken = new CondHSConfigToken(0, 90, 90);
		}

		protected override void InitDialogFromToken(EffectConfigToken effectToken)
		{
			CondHSConfigToken token = (CondHSConfigToken) effectToken;

			// Hue angles are whole degrees here; a TrackBar throws if given a value outside its
			// 0..360 range.
			Hue1TrackBar.Value = (int)token.LHueRange;
			Hue2TrackBar.Value = (int)token.UHueRange;
			// Saturations 0.01..1 are track bar values 1..100.
			Sat1TrackBar.Value = (int)Math.Round(token.LSatRange * 100);
			Sat2TrackBar.Value = (int)Math.Round(token.USatRange * 100);

			// The header shows the token's exact doubles, not the rounded trackbar positions.
			this.HueRangeHdr.Text = "Hue Range (" + Convert.ToString(token.LHueRange) + " to " + Convert.ToString(token.UHueRange) + ")";
            this.SatRangeHdr.Text = "Saturation Range (" + Convert.ToString(token.LSatRange) + " to " + Convert.ToString(token.USatRange) + ")";
			
			// Codes match GetHueActionIndex, and unknown codes fall back to None. Setting Checked
			// raises CheckedChanged, which writes the same code back into the token.
			switch (token.HueAction) 
			{
				case 0: NoHueRBtn.Checked = true; break;
				case 1: AddHueRBtn.Checked = true; break;
				case 2: SetHueRBtn.Checked = true; break;
				case 3: HueVRBtn.Checked = true; break;
				case 4: HueHRBtn.Checked = true; break;
				default: NoHueRBtn.Checked = true; break;
			}

            SatSlider.Value = token.SatParam;
            SatValueLbl.Text = Convert.ToString(SatSlider.Value);

			// The slider stores HueParam shifted by 180, so HueParam 90 becomes slider 270 and
			// -180 becomes 0.
			HueSlider.Value = (int)(token.HueParam + 180);
			TBarValLbl.Text = Convert.ToString(token.HueParam);

			// In Add mode LParam runs from -1 to 1 and maps to -100..100, so 0.25 becomes 25.
			LSlider.Value = (int)(token.LParam * 100);
			LValueLbl.Text = Convert.ToString(LSlider.Value);

			// Set mode stores LParam as 0..1 and overrides the Add mapping above. For example,
			// 0.75 gives slider (0.25*200)=50 and label (50+100)/2=75.
			if (token.LAction == 2)
			{
                LSlider.Value = (int)((token.LParam - 0.5) * 200);
                LValueLbl.Text = Convert.ToString((LSlider.Value + 100) / 2);
			}

			// The radio button is set after the slider because LOpt_CheckChanged calls
			// LSlider_Scroll, which recomputes LParam from the slider position. If the button were
			// set first, the slider would still be at its old position.
			switch (token.LAction)
			{
				case 0: NoLRBtn.Checked = true; break;
				case 1: AddLRBtn.Checked = true; break;
				case 2: SetLRBtn.Checked = true; break;
				default: NoLRBtn.Checked = true; break;
			}
		}

		/// <summary>
		/// Builds and lays out every control and wires each event handler used below.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObnozoHSFilterConfigDialog));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.NoHueRBtn = new System.Windows.Forms.RadioButton();
            this.UpperHueLbl = new System.Windows.Forms.Label();
            this.LowerHueLbl = new System.Windows.Forms.Label();
            this.HueHRBtn = new System.Windows.Forms.RadioButton();
            this.HueVRBtn = new System.Windows.Forms.RadioButton();
            this.SetHueRBtn = new System.Windows.Forms.RadioButton();
            this.TBarValLbl = new System.Windows.Forms.Label();
            this.HueSlider = new System.Windows.Forms.TrackBar();
            this.AddHueRBtn = new System.Windows.Forms.RadioButton();
            this.ConditionsGBox = new System.Windows.Forms.GroupBox();
            this.HueRangeHdr = new PaintDotNet.HeaderLabel();
            this.Hue2TrackBar = new System.Windows.Forms.TrackBar();
            this.Hue1TrackBar = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.SatRangeHdr = new PaintDotNet.HeaderLabel();
            this.Sat1TrackBar = new System.Windows.Forms.TrackBar();
            this.Sat2TrackBar = new System.Windows.Forms.TrackBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SatValueLbl = new System.Windows.Forms.Label();
            this.LowerSatLbl = new System.Windows.Forms.Label();
            this.UpperSatLbl = new System.Windows.Forms.Label();
            this.SatSlider = new System.Windows.Forms.TrackBar();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.LValueLbl = new System.Windows.Forms.Label();
            this.UpperLLbl = new System.Windows.Forms.Label();
            this.LowerLLbl = new System.Windows.Forms.Label();
            this.LSlider = new System.Windows.Forms.TrackBar();
            this.AddLRBtn = new System.Windows.Forms.RadioButton();
            this.NoLRBtn = new System.Windows.Forms.RadioButton();
            this.SetLRBtn = new System.Windows.Forms.RadioButton();
            this.HelpBtn = new System.Windows.Forms.Button();
            this.ShowHideBtn = new System.Windows.Forms.Button();
            this.WheelImg = new System.Windows.Forms.PictureBox();
            this.SatWarnImg = new System.Windows.Forms.PictureBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HueSlider)).BeginInit();
            this.ConditionsGBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Hue2TrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hue1TrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Sat1TrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Sat2TrackBar)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SatSlider)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LSlider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WheelImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SatWarnImg)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(376, 376);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(457, 376);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.NoHueRBtn);
            this.groupBox2.Controls.Add(this.UpperHueLbl);
            this.groupBox2.Controls.Add(this.LowerHueLbl);
            this.groupBox2.Controls.Add(this.HueHRBtn);
            this.groupBox2.Controls.Add(this.HueVRBtn);
            this.groupBox2.Controls.Add(this.SetHueRBtn);
            this.groupBox2.Controls.Add(this.TBarValLbl);
            this.groupBox2.Controls.Add(this.HueSlider);
            this.groupBox2.Controls.Add(this.AddHueRBtn);
            this.groupBox2.Location = new System.Drawing.Point(12, 41);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(264, 121);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Hue Action";
            // 
            // NoHueRBtn
            // 
            this.NoHueRBtn.AutoSize = true;
            this.NoHueRBtn.Location = new System.Drawing.Point(8, 96);
            this.NoHueRBtn.Name = "NoHueRBtn";
            this.NoHueRBtn.Size = new System.Drawing.Size(51, 17);
            this.NoHueRBtn.TabIndex = 4;
            this.NoHueRBtn.TabStop = true;
            this.NoHueRBtn.Text = "None";
            this.NoHueRBtn.UseVisualStyleBackColor = true;
            // 
            // UpperHueLbl
            // 
            this.UpperHueLbl.AutoSize = true;
            this.UpperHueLbl.Location = new System.Drawing.Point(223, 75);
            this.UpperHueLbl.Name = "UpperHueLbl";
            this.UpperHueLbl.Size = new System.Drawing.Size(31, 13);
            this.UpperHueLbl.TabIndex = 8;
            this.UpperHueLbl.Text = "+180";
            // 
            // LowerHueLbl
            // 
            this.LowerHueLbl.AutoSize = true;
            this.LowerHueLbl.Location = new System.Drawing.Point(120, 76);
            this.LowerHueLbl.Name = "LowerHueLbl";
            this.LowerHueLbl.Size = new System.Drawing.Size(28, 13);
            this.LowerHueLbl.TabIndex = 7;
            this.LowerHueLbl.Text = "-180";
            // 
            // HueHRBtn
            // 
            this.HueHRBtn.AutoSize = true;
            this.HueHRBtn.Location = new System.Drawing.Point(8, 76);
            this.HueHRBtn.Name = "HueHRBtn";
            this.HueHRBtn.Size = new System.Drawing.Size(103, 17);
            this.HueHRBtn.TabIndex = 3;
            this.HueHRBtn.Text = "Fade (horizontal)";
            this.HueHRBtn.CheckedChanged += new System.EventHandler(this.HueOptionBtn_CheckedChanged);
            // 
            // HueVRBtn
            // 
            this.HueVRBtn.AutoSize = true;
            this.HueVRBtn.Location = new System.Drawing.Point(8, 56);
            this.HueVRBtn.Name = "HueVRBtn";
            this.HueVRBtn.Size = new System.Drawing.Size(92, 17);
            this.HueVRBtn.TabIndex = 2;
            this.HueVRBtn.Text = "Fade (verticle)";
            this.HueVRBtn.CheckedChanged += new System.EventHandler(this.HueOptionBtn_CheckedChanged);
            // 
            // SetHueRBtn
            // 
            this.SetHueRBtn.AutoSize = true;
            this.SetHueRBtn.Location = new System.Drawing.Point(8, 36);
            this.SetHueRBtn.Name = "SetHueRBtn";
            this.SetHueRBtn.Size = new System.Drawing.Size(41, 17);
            this.SetHueRBtn.TabIndex = 1;
            this.SetHueRBtn.TabStop = true;
            this.SetHueRBtn.Text = "Set";
            this.SetHueRBtn.UseVisualStyleBackColor = true;
            this.SetHueRBtn.CheckedChanged += new System.EventHandler(this.HueOptionBtn_CheckedChanged);
            // 
            // TBarValLbl
            // 
            this.TBarValLbl.Location = new System.Drawing.Point(123, 16);
            this.TBarValLbl.Name = "TBarValLbl";
            this.TBarValLbl.Size = new System.Drawing.Size(131, 16);
            this.TBarValLbl.TabIndex = 5;
            this.TBarValLbl.Text = "90.0";
            this.TBarValLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // HueSlider
            // 
            this.HueSlider.Location = new System.Drawing.Point(118, 32);
            this.HueSlider.Maximum = 360;
            this.HueSlider.Name = "HueSlider";
            this.HueSlider.Size = new System.Drawing.Size(136, 45);
            this.HueSlider.TabIndex = 6;
            this.HueSlider.TickFrequency = 30;
            this.HueSlider.Value = 270;
            this.HueSlider.Scroll += new System.EventHandler(this.HueSlider_Scroll);
            // 
            // AddHueRBtn
            // 
            this.AddHueRBtn.AutoSize = true;
            this.AddHueRBtn.Checked = true;
            this.AddHueRBtn.Location = new System.Drawing.Point(8, 16);
            this.AddHueRBtn.Name = "AddHueRBtn";
            this.AddHueRBtn.Size = new System.Drawing.Size(44, 17);
            this.AddHueRBtn.TabIndex = 0;
            this.AddHueRBtn.TabStop = true;
            this.AddHueRBtn.Text = "Add";
            this.AddHueRBtn.CheckedChanged += new System.EventHandler(this.HueOptionBtn_CheckedChanged);
            // 
            // ConditionsGBox
            // 
            this.ConditionsGBox.Controls.Add(this.WheelImg);
            this.ConditionsGBox.Controls.Add(this.HueRangeHdr);
            this.ConditionsGBox.Controls.Add(this.Hue2TrackBar);
            this.ConditionsGBox.Controls.Add(this.Hue1TrackBar);
            this.ConditionsGBox.Controls.Add(this.label1);
            this.ConditionsGBox.Controls.Add(this.SatRangeHdr);
            this.ConditionsGBox.Controls.Add(this.SatWarnImg);
            this.ConditionsGBox.Controls.Add(this.Sat1TrackBar);
            this.ConditionsGBox.Controls.Add(this.Sat2TrackBar);
            this.ConditionsGBox.Location = new System.Drawing.Point(300, 12);
            this.ConditionsGBox.Name = "ConditionsGBox";
            this.ConditionsGBox.Size = new System.Drawing.Size(230, 357);
            this.ConditionsGBox.TabIndex = 7;
            this.ConditionsGBox.TabStop = false;
            this.ConditionsGBox.Text = "Conditions";
            // 
            // HueRangeHdr
            // 
            this.HueRangeHdr.Location = new System.Drawing.Point(14, 225);
            this.HueRangeHdr.Name = "HueRangeHdr";
            this.HueRangeHdr.Size = new System.Drawing.Size(204, 14);
            this.HueRangeHdr.TabIndex = 0;
            this.HueRangeHdr.TabStop = false;
            this.HueRangeHdr.Text = "Hue Range                      ";
            // 
            // Hue2TrackBar
            // 
            this.Hue2TrackBar.Location = new System.Drawing.Point(130, 247);
            this.Hue2TrackBar.Maximum = 360;
            this.Hue2TrackBar.Name = "Hue2TrackBar";
            this.Hue2TrackBar.Size = new System.Drawing.Size(88, 45);
            this.Hue2TrackBar.TabIndex = 3;
            this.Hue2TrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.Hue2TrackBar.Value = 90;
            this.Hue2TrackBar.Scroll += new System.EventHandler(this.Hue2TrackBar_Scroll);
            // 
            // Hue1TrackBar
            // 
            this.Hue1TrackBar.LargeChange = 20;
            this.Hue1TrackBar.Location = new System.Drawing.Point(14, 245);
            this.Hue1TrackBar.Maximum = 360;
            this.Hue1TrackBar.Name = "Hue1TrackBar";
            this.Hue1TrackBar.Size = new System.Drawing.Size(88, 45);
            this.Hue1TrackBar.TabIndex = 1;
            this.Hue1TrackBar.TickFrequency = 20;
            this.Hue1TrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.Hue1TrackBar.Scroll += new System.EventHandler(this.Hue1TrackBar_Scroll);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(108, 245);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "to";
            // 
            // SatRangeHdr
            // 
            this.SatRangeHdr.Location = new System.Drawing.Point(14, 290);
            this.SatRangeHdr.Name = "SatRangeHdr";
            this.SatRangeHdr.Size = new System.Drawing.Size(204, 14);
            this.SatRangeHdr.TabIndex = 4;
            this.SatRangeHdr.TabStop = false;
            this.SatRangeHdr.Text = "Saturation Range                       ";
            // 
            // Sat1TrackBar
            // 
            this.Sat1TrackBar.Location = new System.Drawing.Point(14, 310);
            this.Sat1TrackBar.Maximum = 100;
            this.Sat1TrackBar.Minimum = 1;
            this.Sat1TrackBar.Name = "Sat1TrackBar";
            this.Sat1TrackBar.Size = new System.Drawing.Size(88, 45);
            this.Sat1TrackBar.TabIndex = 5;
            this.Sat1TrackBar.TickFrequency = 10;
            this.Sat1TrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.Sat1TrackBar.Value = 1;
            this.Sat1TrackBar.Scroll += new System.EventHandler(this.Sat1TrackBar_Scroll);
            // 
            // Sat2TrackBar
            // 
            this.Sat2TrackBar.Location = new System.Drawing.Point(130, 310);
            this.Sat2TrackBar.Maximum = 100;
            this.Sat2TrackBar.Minimum = 1;
            this.Sat2TrackBar.Name = "Sat2TrackBar";
            this.Sat2TrackBar.Size = new System.Drawing.Size(88, 45);
            this.Sat2TrackBar.TabIndex = 6;
            this.Sat2TrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.Sat2TrackBar.Value = 100;
            this.Sat2TrackBar.Scroll += new System.EventHandler(this.Sat2TrackBar_Scroll);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.SatValueLbl);
            this.groupBox1.Controls.Add(this.LowerSatLbl);
            this.groupBox1.Controls.Add(this.UpperSatLbl);
            this.groupBox1.Controls.Add(this.SatSlider);
            this.groupBox1.Location = new System.Drawing.Point(12, 176);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(264, 87);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Saturation Adjustment";
            // 
            // SatValueLbl
            // 
            this.SatValueLbl.Location = new System.Drawing.Point(107, 54);
            this.SatValueLbl.Name = "SatValueLbl";
            this.SatValueLbl.Size = new System.Drawing.Size(36, 23);
            this.SatValueLbl.TabIndex = 5;
            this.SatValueLbl.Text = "100";
            this.SatValueLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LowerSatLbl
            // 
            this.LowerSatLbl.Location = new System.Drawing.Point(5, 25);
            this.LowerSatLbl.Name = "LowerSatLbl";
            this.LowerSatLbl.Size = new System.Drawing.Size(19, 13);
            this.LowerSatLbl.TabIndex = 4;
            this.LowerSatLbl.Text = "0";
            this.LowerSatLbl.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // UpperSatLbl
            // 
            this.UpperSatLbl.AutoSize = true;
            this.UpperSatLbl.Location = new System.Drawing.Point(231, 25);
            this.UpperSatLbl.Name = "UpperSatLbl";
            this.UpperSatLbl.Size = new System.Drawing.Size(25, 13);
            this.UpperSatLbl.TabIndex = 6;
            this.UpperSatLbl.Text = "200";
            // 
            // SatSlider
            // 
            this.SatSlider.Location = new System.Drawing.Point(26, 22);
            this.SatSlider.Maximum = 200;
            this.SatSlider.Name = "SatSlider";
            this.SatSlider.Size = new System.Drawing.Size(199, 45);
            this.SatSlider.TabIndex = 3;
            this.SatSlider.TickFrequency = 10;
            this.SatSlider.Value = 100;
            this.SatSlider.Scroll += new System.EventHandler(this.SatSlider_Scroll);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.LValueLbl);
            this.groupBox3.Controls.Add(this.UpperLLbl);
            this.groupBox3.Controls.Add(this.LowerLLbl);
            this.groupBox3.Controls.Add(this.LSlider);
            this.groupBox3.Controls.Add(this.AddLRBtn);
            this.groupBox3.Controls.Add(this.NoLRBtn);
            this.groupBox3.Controls.Add(this.SetLRBtn);
            this.groupBox3.Location = new System.Drawing.Point(12, 277);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(264, 90);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Lightness Action";
            // 
            // LValueLbl
            // 
            this.LValueLbl.Location = new System.Drawing.Point(161, 57);
            this.LValueLbl.Name = "LValueLbl";
            this.LValueLbl.Size = new System.Drawing.Size(33, 23);
            this.LValueLbl.TabIndex = 6;
            this.LValueLbl.Text = "0";
            this.LValueLbl.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // UpperLLbl
            // 
            this.UpperLLbl.AutoSize = true;
            this.UpperLLbl.Location = new System.Drawing.Point(223, 57);
            this.UpperLLbl.Name = "UpperLLbl";
            this.UpperLLbl.Size = new System.Drawing.Size(31, 13);
            this.UpperLLbl.TabIndex = 5;
            this.UpperLLbl.Text = "+100";
            // 
            // LowerLLbl
            // 
            this.LowerLLbl.AutoSize = true;
            this.LowerLLbl.Location = new System.Drawing.Point(89, 57);
            this.LowerLLbl.Name = "LowerLLbl";
            this.LowerLLbl.Size = new System.Drawing.Size(28, 13);
            this.LowerLLbl.TabIndex = 4;
            this.LowerLLbl.Text = "-100";
            // 
            // LSlider
            // 
            this.LSlider.Location = new System.Drawing.Point(96, 17);
            this.LSlider.Maximum = 100;
            this.LSlider.Minimum = -100;
            this.LSlider.Name = "LSlider";
            this.LSlider.Size = new System.Drawing.Size(162, 45);
            this.LSlider.TabIndex = 3;
            this.LSlider.TickFrequency = 10;
            this.LSlider.Scroll += new System.EventHandler(this.LSlider_Scroll);
            // 
            // AddLRBtn
            // 
            this.AddLRBtn.AutoSize = true;
            this.AddLRBtn.Location = new System.Drawing.Point(15, 19);
            this.AddLRBtn.Name = "AddLRBtn";
            this.AddLRBtn.Size = new System.Drawing.Size(44, 17);
            this.AddLRBtn.TabIndex = 0;
            this.AddLRBtn.Text = "Add";
            this.AddLRBtn.UseVisualStyleBackColor = true;
            this.AddLRBtn.CheckedChanged += new System.EventHandler(this.LOpt_CheckChanged);
            // 
            // NoLRBtn
            // 
            this.NoLRBtn.AutoSize = true;
            this.NoLRBtn.Checked = true;
            this.NoLRBtn.Location = new System.Drawing.Point(15, 65);
            this.NoLRBtn.Name = "NoLRBtn";
            this.NoLRBtn.Size = new System.Drawing.Size(51, 17);
            this.NoLRBtn.TabIndex = 2;
            this.NoLRBtn.TabStop = true;
            this.NoLRBtn.Text = "None";
            this.NoLRBtn.UseVisualStyleBackColor = true;
            this.NoLRBtn.CheckedChanged += new System.EventHandler(this.LOpt_CheckChanged);
            // 
            // SetLRBtn
            // 
            this.SetLRBtn.AutoSize = true;
            this.SetLRBtn.Location = new System.Drawing.Point(15, 42);
            this.SetLRBtn.Name = "SetLRBtn";
            this.SetLRBtn.Size = new System.Drawing.Size(41, 17);
            this.SetLRBtn.TabIndex = 1;
            this.SetLRBtn.Text = "Set";
            this.SetLRBtn.UseVisualStyleBackColor = true;
            this.SetLRBtn.CheckedChanged += new System.EventHandler(this.LOpt_CheckChanged);
            // 
            // HelpBtn
            // 
            this.HelpBtn.Location = new System.Drawing.Point(12, 12);
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.Size = new System.Drawing.Size(75, 23);
            this.HelpBtn.TabIndex = 2;
            this.HelpBtn.Text = "Quick Help";
            this.HelpBtn.UseVisualStyleBackColor = true;
            this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click_1);
            // 
            // ShowHideBtn
            // 
            this.ShowHideBtn.Location = new System.Drawing.Point(158, 12);
            this.ShowHideBtn.Name = "ShowHideBtn";
            this.ShowHideBtn.Size = new System.Drawing.Size(118, 23);
            this.ShowHideBtn.TabIndex = 3;
            this.ShowHideBtn.Text = "Hide Conditions <<";
            this.ShowHideBtn.UseVisualStyleBackColor = true;
            this.ShowHideBtn.Click += new System.EventHandler(this.ShowHideBtn_Click);
            // 
            // WheelImg
            // 
            this.WheelImg.Image = ((System.Drawing.Image)(resources.GetObject("WheelImg.Image")));
            this.WheelImg.Location = new System.Drawing.Point(14, 19);
            this.WheelImg.Name = "WheelImg";
            this.WheelImg.Size = new System.Drawing.Size(200, 200);
            this.WheelImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.WheelImg.TabIndex = 12;
            this.WheelImg.TabStop = false;
            this.WheelImg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.WheelImg_MouseDown);
            this.WheelImg.MouseMove += new System.Windows.Forms.MouseEventHandler(this.WheelImg_MouseMove);
            this.WheelImg.Paint += new System.Windows.Forms.PaintEventHandler(this.WheelImg_Paint);
            this.WheelImg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WheelImg_MouseUp);
            // 
            // SatWarnImg
            // 
            this.SatWarnImg.Image = ((System.Drawing.Image)(resources.GetObject("SatWarnImg.Image")));
            this.SatWarnImg.Location = new System.Drawing.Point(109, 310);
            this.SatWarnImg.Name = "SatWarnImg";
            this.SatWarnImg.Size = new System.Drawing.Size(16, 16);
            this.SatWarnImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.SatWarnImg.TabIndex = 8;
            this.SatWarnImg.TabStop = false;
            this.SatWarnImg.Visible = false;
            this.SatWarnImg.Click += new System.EventHandler(this.SatWarnImg_Click);
            // 
            // ObnozoHSFilterConfigDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(544, 411);
            this.ControlBox = false;
            this.Controls.Add(this.ShowHideBtn);
            this.Controls.Add(this.HelpBtn);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ConditionsGBox);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ObnozoHSFilterConfigDialog";
            this.Text = "Conditional Hue/Saturation";
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.ConditionsGBox, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.HelpBtn, 0);
            this.Controls.SetChildIndex(this.ShowHideBtn, 0);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HueSlider)).EndInit();
            this.ConditionsGBox.ResumeLayout(false);
            this.ConditionsGBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Hue2TrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hue1TrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Sat1TrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Sat2TrackBar)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SatSlider)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LSlider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WheelImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SatWarnImg)).EndInit();
            this.ResumeLayout(false);

		}

		/// <summary>
		/// The token is finalised before DialogResult is set and the dialog closes.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			FinishTokenUpdate();
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		/// <summary>
		/// The designer gives this button DialogResult.Cancel, so closing here reports Cancel
		/// without a final token update.
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	  
		/// <summary>
		/// Draws the chosen region as two radial lines at the hue bounds, joined by arcs at radii
		/// LSatRange*radius and USatRange*radius.
		/// </summary>
		private void WheelImg_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
           
			Pen drawPen = new Pen(Color.Black, 2);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			CondHSConfigToken token = (CondHSConfigToken) theEffectToken;
            if (drawPen == null || g == null ||token == null) { return; }

			
			// The radius comes from the width alone. A 200-pixel width with USatRange 1 puts the
			// outer arc 100 pixels from the centre.
			float radius = WheelImg.Width / 2f;
            float usat = radius * (float)(token.USatRange);
            float lsat = radius * (float)(token.LSatRange);
            float cx = WheelImg.Width / 2f;
			float cy = WheelImg.Height / 2f;



            double ang1rad = token.LHueRange * Math.PI/180;
            double ang2rad = token.UHueRange * Math.PI / 180;
			float ang1deg = (float)token.LHueRange;
			float sweep = (float)token.UHueRange - ang1deg;

            // "cy - r * -1 * sin" equals cy + r*sin. Because screen y grows downward, angles run
            // clockwise, which matches how DrawArc measures its start angle. So 90 degrees lies
            // straight below the centre.
            g.DrawLine(drawPen, cx + lsat * (float)Math.Cos(ang1rad), cy - lsat * -1 * (float)Math.Sin(ang1rad), cx + usat * (float)Math.Cos(ang1rad), cy - usat * -1 * (float)Math.Sin(ang1rad));
            g.DrawLine(drawPen, cx + lsat * (float)Math.Cos(ang2rad), cy - lsat * -1 * (float)Math.Sin(ang2rad), cx + usat * (float)Math.Cos(ang2rad), cy - usat * -1 * (float)Math.Sin(ang2rad));
            // With equal bounds only a single radial line is drawn; the pen is disposed before the
            // early return.
            if (token.LHueRange == token.UHueRange) { drawPen.Dispose(); return; }
            // An OutOfMemoryException from the drawing calls below is caught and ignored, so those
            // arcs are simply missing for that paint.
            try
            {
                // Non-wrapping range: one arc, for example 30 to 120 gives start 30 and sweep 90.
                if (token.LHueRange < token.UHueRange)
                {
                    g.DrawArc(drawPen, cx - usat, cy - usat, usat * 2.0f, usat * 2.0f, ang1deg, sweep);
                    // A zero lower saturation makes the inner radius zero, so the inner arc is
                    // skipped.
                    if (token.LSatRange != 0)
                    {
                        g.DrawArc(drawPen, cx - lsat, cy - lsat, lsat * 2.0f, lsat * 2.0f, ang1deg, sweep);
                    }
                }
                else
                {
                    // Wrapping range (lower > upper) is drawn as two arcs, lower→360 and 0→upper.
                    // For example, 300 to 60 gives two 60-degree sweeps.
                    if (token.USatRange != 0)
                    {
                        g.DrawArc(drawPen, cx - usat, cy - usat, usat * 2.0f, usat * 2.0f, ang1deg, 360f - ang1deg);
                        g.DrawArc(drawPen, cx - usat, cy - usat, usat * 2.0f, usat * 2.0f, 0.0F, (float)token.UHueRange);
                        if (token.LSatRange != 0)
                        {

                            g.DrawArc(drawPen, cx - lsat, cy - lsat, lsat * 2.0f, lsat * 2.0f, ang1deg, 360 - ang1deg);
                            g.DrawArc(drawPen, cx - lsat, cy - lsat, lsat * 2.0f, lsat * 2.0f, 0.0F, (float)token.UHueRange);

                        }
                    }
                }
            }
            catch (OutOfMemoryException) { } 

			
			drawPen.Dispose();
			e.Dispose();
		}

		/// <summary>
		/// Converts radians to degrees, so π becomes 180.
		/// </summary>
		private double ObnozoRadToDeg(double angleRads)
		{
			return (angleRads * 180 / Math.PI);
		}

		/// <summary>
		/// Turns the cursor position into a whole-degree angle around the wheel centre, measured
		/// clockwise from the right. Distance from the centre is ignored, so dragging outside the
		/// wheel still sets an angle.
		/// </summary>
		private void WheelImg_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			CondHSConfigToken token = (CondHSConfigToken)theEffectToken;

			float radius = WheelImg.Width / 2f;
			float cx = WheelImg.Width / 2f;
			float cy = WheelImg.Height / 2f;

			float x = e.X - cx;
			float y = e.Y - cy;

			MousePt.Set(e.X, e.Y);

			double AngRads;
			// When x is 0, the float division gives infinity or NaN rather than throwing, and the
			// branch below replaces that result.
			double tempTanVal = Math.Atan(y / x);
			double AngDeg;
			// Straight below the centre gives 90. Straight above, or exactly at the centre, gives
			// 270.
			if (x == 0)
			{
				if (y > 0)
				{
					AngDeg = 90;
				}
				else
				{
					AngDeg = 270;
				}
			}
			else if ((x >= 0) && (y >= 0))
			{
				AngDeg = ObnozoRadToDeg(tempTanVal);
			}
			else if ((x > 0) && (y < 0))
			{
				AngDeg = 360 + ObnozoRadToDeg(tempTanVal);
			}
			else
			{
				AngDeg = 180 + ObnozoRadToDeg(tempTanVal);
			}
			AngDeg = Math.Floor(AngDeg);

			switch (e.Button)
			{
				case MouseButtons.Left:
					token.LHueRange = AngDeg;
					// Invalidate followed by Update repaints at once during a drag. The token is
					// committed only on mouse up.
					Hue1TrackBar.Value = (int)AngDeg;
					WheelImg.Invalidate();
					WheelImg.Update();
					break;

				case MouseButtons.Right:
					token.UHueRange = AngDeg;
					Hue2TrackBar.Value = (int)AngDeg;
					WheelImg.Invalidate();
					WheelImg.Update();
					break;

				case MouseButtons.None:
					break;
			}
		}

		/// <summary>
		/// Dragging leaves the header stale, so it is refreshed here before the token is committed.
		/// </summary>
		private void WheelImg_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			CondHSConfigToken token = (CondHSConfigToken)theEffectToken;
			this.HueRangeHdr.Text = "Hue Range (" + Convert.ToString(token.LHueRange) + " to " + Convert.ToString(token.UHueRange) + ")";
			FinishTokenUpdate();
		}

		private void HueSlider_Scroll(object sender, System.EventArgs e)
		{
			CondHSConfigToken token = (CondHSConfigToken) theEffectToken;

			// While None is checked the slider can move, but HueParam and its label keep their old
			// values.
			if (!NoHueRBtn.Checked)
			{
                token.HueParam = HueSlider.Value - 180;
                TBarValLbl.Text = System.Convert.ToString(token.HueParam);
			}

			FinishTokenUpdate();
		}

        private void Sat1TrackBar_Scroll(object sender, System.EventArgs e)
        {
            CondHSConfigToken token = (CondHSConfigToken)theEffectToken;


            // Trackbar 1..100 maps to saturation 0.01..1. If lower passes upper, upper is pushed
            // up to match and the warning icon appears: lower 60 with upper 40 leaves both at 0.6.
            token.LSatRange = (double)Sat1TrackBar.Value / 100;
            if (Sat1TrackBar.Value > Sat2TrackBar.Value)
            {
                Sat2TrackBar.Value = Sat1TrackBar.Value;
                token.USatRange = (double)Sat2TrackBar.Value / 100;
                SatWarnImg.Visible = true;
            }

            this.SatRangeHdr.Text = "Saturation Range (" + Convert.ToString(token.LSatRange) + " to " + Convert.ToString(token.USatRange) + ")";
            WheelImg.Invalidate();
            FinishTokenUpdate();
        }

        private void Sat2TrackBar_Scroll(object sender, System.EventArgs e)
        {
		    CondHSConfigToken token = (CondHSConfigToken)theEffectToken;

            token.USatRange = (double)Sat2TrackBar.Value / 100;
            // Mirror of Sat1TrackBar_Scroll: dragging upper below lower pulls lower down to it.
            if (Sat2TrackBar.Value < Sat1TrackBar.Value)
            {
                Sat1TrackBar.Value = Sat2TrackBar.Value;
                token.LSatRange = (double)Sat1TrackBar.Value / 100;
                SatWarnImg.Visible = true;
            }

            SatRangeHdr.Text = "Saturation Range (" + Convert.ToString(token.LSatRange) + " to " + Convert.ToString(token.USatRange) + ")";
            WheelImg.Invalidate();
		    FinishTokenUpdate();
        }

		/// <summary>
		/// Reusing the move logic makes a single click, without a drag, set the angle.
		/// </summary>
		private void WheelImg_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			WheelImg_MouseMove(sender, e);
		}

        /// <summary>
        /// Clicking the warning icon hides it and explains the automatic adjustment.
        /// </summary>
        private void SatWarnImg_Click(object sender, System.EventArgs e)
        {
            SatWarnImg.Visible = false;
            MessageBox.Show("The upper saturation range must be greater than or equal to the lower saturation range.\r\nThe values have been automatically adjusted.","Saturation Range",MessageBoxButtons.OK,MessageBoxIcon.Information);
        }

        /// <summary>
        /// These codes must stay in step with the HueAction switch in InitDialogFromToken.
        /// </summary>
        private int GetHueActionIndex()
        {
            if (AddHueRBtn.Checked) { return 1; }
            if (SetHueRBtn.Checked) { return 2; }
            if (HueVRBtn.Checked) { return 3; }
            if (HueHRBtn.Checked) { return 4; }
            return 0; //None
        }

        private int GetLActionIndex()
        {
            if (AddLRBtn.Checked) {return 1;}
            if (SetLRBtn.Checked) { return 2; }
            return 0; //None
        }

        /// <summary>
        /// No lower ≤ upper rule applies to hue, because the range may wrap around 360.
        /// </summary>
        private void Hue1TrackBar_Scroll(object sender, System.EventArgs e)
        {
            CondHSConfigToken token = (CondHSConfigToken)theEffectToken;

            token.LHueRange = Hue1TrackBar.Value;
            this.HueRangeHdr.Text = "Hue Range (" + Convert.ToString(token.LHueRange) + " to " + Convert.ToString(token.UHueRange) + ")";
            WheelImg.Invalidate();
            FinishTokenUpdate();
        }

        private void Hue2TrackBar_Scroll(object sender, System.EventArgs e)
        {
            CondHSConfigToken token = (CondHSConfigToken)theEffectToken;

            token.UHueRange = Hue2TrackBar.Value;
            this.HueRangeHdr.Text = "Hue Range (" + Convert.ToString(token.LHueRange) + " to " + Convert.ToString(token.UHueRange) + ")";
            WheelImg.Invalidate();
            FinishTokenUpdate();
        }

        private void HelpBtn_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("Left click on the hue/saturation wheel to adjust lower angle; right click to adjust the upper angle. The hue angle range is a wrap-around range, so the lower angle can be greater than the upper angle.", "Quick Help",MessageBoxButtons.OK,MessageBoxIcon.Information);
        }

        /// <summary>
        /// The code is recomputed from all the buttons rather than from sender, so it reflects
        /// whichever button is checked when this runs.
        /// </summary>
        private void HueOptionBtn_CheckedChanged(object sender, System.EventArgs e)
        {
            CondHSConfigToken token = (CondHSConfigToken)theEffectToken;

            token.HueAction = GetHueActionIndex();
            FinishTokenUpdate();
        }

        /// <summary>
        /// SatParam is the raw slider value from 0 to 200, and the label shows it unchanged.
        /// </summary>
        private void SatSlider_Scroll(object sender, System.EventArgs e)
        {
            CondHSConfigToken token = (CondHSConfigToken)theEffectToken;

            token.SatParam = SatSlider.Value;
            SatValueLbl.Text = System.Convert.ToString(SatSlider.Value);

            FinishTokenUpdate();
        }

        /// <summary>
        /// Switches the end labels for the new mode, then reinterprets the current slider position
        /// through LSlider_Scroll. Slider 50 gives LParam 0.5 in Add mode and 0.75 in Set mode.
        /// None leaves the labels as they were.
        /// </summary>
        private void LOpt_CheckChanged(object sender, System.EventArgs e)
        {
            CondHSConfigToken token = (CondHSConfigToken)theEffectToken;

            token.LAction = GetLActionIndex();
            if (token.LAction == 1)
            {
                LowerLLbl.Text = "-100";
                UpperLLbl.Text = "+100";
            }
            else if (token.LAction == 2)
            {
                LowerLLbl.Text = "0";
                UpperLLbl.Text = "100";
            }
            if (AddLRBtn.Checked)
            {
                LValueLbl.Text = Convert.ToString(LSlider.Value);
            }
            else if (SetLRBtn.Checked)
            {
                LValueLbl.Text = Convert.ToString((LSlider.Value + 100) / 2);
            }
            LSlider_Scroll(LSlider, null);
        }

        /// <summary>
        /// Add maps -100..100 to LParam -1..1. Set maps the same range to 0..1 through
        /// value/200+0.5, so -100→0, 0→0.5 and 100→1. None leaves LParam untouched.
        /// </summary>
        private void LSlider_Scroll(object sender, System.EventArgs e)
        {
            CondHSConfigToken token = (CondHSConfigToken)theEffectToken;

            if (!NoLRBtn.Checked)
            {
                token.LParam = (double)LSlider.Value / 100;
                LValueLbl.Text = Convert.ToString(LSlider.Value);
                if (SetLRBtn.Checked)
                {
                    token.LParam = (double)LSlider.Value / 200 + .5;
                    LValueLbl.Text = Convert.ToString((LSlider.Value + 100) / 2);
                }
            }
            FinishTokenUpdate();
        }

        private void HelpBtn_Click_1(object sender, System.EventArgs e)
        {

            // The help text comes from the project's resource strings.
            MessageBox.Show(Resources.ResourceManager.GetString("HelpTextString"), "Quick Help", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Any width over 500 counts as expanded. Collapsing keeps only the left column:
        /// groupBox2's width, its left margin on both sides, and the window border, so 264+24 plus
        /// the border. Expanding restores a fixed 550.
        /// </summary>
        private void ShowHideBtn_Click(object sender, EventArgs e)
        {
            int borderWidth = this.Width - this.ClientRectangle.Width;
            if (this.Width > 500)
            {
                this.Width = groupBox2.Width + 2 * groupBox2.Left + borderWidth;
                
                ShowHideBtn.Text = "Show Conditions >>";
            }
            else
            {
                this.Width = 550;

                ShowHideBtn.Text = "Hide Conditions <<";
            }
        }
    }
}
