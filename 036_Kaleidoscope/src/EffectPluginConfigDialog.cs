/*
 * This is the settings dialog for a Paint.NET kaleidoscope effect, and it moves values between its
 * controls and an EffectPluginConfigToken. Each integer setting has a trackbar and a NumericUpDown
 * that mirror each other, and the angle has an angle chooser paired with an up-down box. Each
 * pair's handlers copy the value across only when the two differ, so the copy does not bounce back
 * and forth. Every edit ends in the base class's FinishTokenUpdate, which reads the controls back
 * through InitTokenFromDialog. InitDialogFromToken runs in the other direction, from a stored
 * token into the controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PaintDotNet.Effects;
using PaintDotNet;

namespace Kaleidoscope
{
    public class EffectPluginConfigDialog : EffectConfigDialog
    {
        private Button buttonOK;
        private Button buttonReset;
        private Button buttonCancel;
        private Button btReset1;
        private Button btReset2;
        private Button btReset3;
        private Button btReset4;
        private Button btReset5;
        private System.Windows.Forms.CheckBox cb_Helper;
        private TrackBar tb_NbPce;
        private TrackBar tb_RadAdj;
        private TrackBar tb_SelPce;
        private TrackBar tb_ColorAdj;
        private NumericUpDown nud_NbPce;
        private NumericUpDown nud_RadAdj;
        private NumericUpDown nud_SelPce;
        private NumericUpDown nud_ColorAdj;
        private GroupBox drawing_options;
        private RadioButton rb_RefAlt;
        private RadioButton rb_RefAll;
        private RadioButton rb_RefNo;
        private Label label6;
        private Label label7;
        private Label label8;
        /// <summary>
        /// Paired with angleUpDown, which allows -180 to 180 with two decimal places, so any angle
        /// copied between the two must stay inside that range.
        /// </summary>
        private PaintDotNet.AngleChooserControl angleChooserControl;
        private NumericUpDown angleUpDown;
        private GroupBox groupBox1;
        private Label label9;

        public EffectPluginConfigDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Supplies a fresh token that the dialog can fill before any stored settings are loaded.
        /// </summary>
        protected override void InitialInitToken()
        {
            theEffectToken = new EffectPluginConfigToken();
        }

        protected override void InitTokenFromDialog()
        {
            EffectPluginConfigToken token = (EffectPluginConfigToken)base.EffectToken;
            
            // Save the current settings in the token object.
            token.Helper = cb_Helper.Checked;
            // The decimal-to-int casts truncate, so a fractional Value set from code would lose
            // its fraction here.
            token.SelPce = (int)nud_SelPce.Value;  
            token.RadAdj = (int)nud_RadAdj.Value;  
            token.ColorAdj = (int)nud_ColorAdj.Value; 
            token.NbPce  = (int)nud_NbPce.Value;
            // The angle is read from the chooser rather than the up-down box; the sync handlers
            // keep the two equal.
            token.AngleRot = (float)angleChooserControl.ValueDouble;

            // Radio buttons map to codes as Normal=1, Alterned=2 and Reversed=3; if none is
            // checked, the token keeps its previous DisplayOption.
            if(rb_RefNo.Checked)
                token.DisplayOption = 1;
            else if (rb_RefAll.Checked)
                token.DisplayOption = 3;
            else if (rb_RefAlt.Checked)
                token.DisplayOption = 2;
        
        }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            EffectPluginConfigToken token = (EffectPluginConfigToken)effectToken;

            cb_Helper.Checked = token.Helper;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // stored values must fit: SelPce 0-100, RadAdj 1-200, ColorAdj 1-250, NbPce 1-100.
            // Each assignment also fires ValueChanged, which moves the matching trackbar.
            nud_SelPce.Value = token.SelPce; 
            nud_RadAdj.Value = token.RadAdj; 
            nud_ColorAdj.Value = token.ColorAdj; 
            nud_NbPce.Value = token.NbPce; 
            // The integer Value is set first and ValueDouble second, so the chooser keeps the
            // fractional angle, for example 12.5 rather than 12.
            angleChooserControl.Value = (int)token.AngleRot;
            angleChooserControl.ValueDouble = token.AngleRot;
            // Throws if AngleRot lies outside -180..180.
            angleUpDown.Value = (decimal)token.AngleRot;

            // A code other than 1, 2 or 3 leaves the radio selection as it was.
            if (token.DisplayOption == 1)
                rb_RefNo.Checked = true;
            else if (token.DisplayOption == 3)
                rb_RefAll.Checked = true;
            else if (token.DisplayOption == 2)
                rb_RefAlt.Checked = true;

        }

        /// <summary>
        /// The up-down ranges match their trackbars' ranges; the sync handlers assign across
        /// directly and depend on this match to avoid out-of-range exceptions.
        /// </summary>
        private void InitializeComponent()
        {
            this.cb_Helper = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.drawing_options = new System.Windows.Forms.GroupBox();
            this.rb_RefAlt = new System.Windows.Forms.RadioButton();
            this.rb_RefAll = new System.Windows.Forms.RadioButton();
            this.rb_RefNo = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.nud_ColorAdj = new System.Windows.Forms.NumericUpDown();
            this.nud_NbPce = new System.Windows.Forms.NumericUpDown();
            this.nud_RadAdj = new System.Windows.Forms.NumericUpDown();
            this.nud_SelPce = new System.Windows.Forms.NumericUpDown();
            this.tb_ColorAdj = new System.Windows.Forms.TrackBar();
            this.tb_NbPce = new System.Windows.Forms.TrackBar();
            this.tb_RadAdj = new System.Windows.Forms.TrackBar();
            this.tb_SelPce = new System.Windows.Forms.TrackBar();
            this.btReset1 = new System.Windows.Forms.Button();
            this.btReset2 = new System.Windows.Forms.Button();
            this.btReset3 = new System.Windows.Forms.Button();
            this.btReset4 = new System.Windows.Forms.Button();
            this.angleChooserControl = new PaintDotNet.AngleChooserControl();
            this.angleUpDown = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btReset5 = new System.Windows.Forms.Button();
            this.drawing_options.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ColorAdj)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_NbPce)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RadAdj)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_SelPce)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_ColorAdj)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_NbPce)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_RadAdj)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_SelPce)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.angleUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cb_Helper
            // 
            this.cb_Helper.AutoSize = true;
            this.cb_Helper.Location = new System.Drawing.Point(300, 215);
            this.cb_Helper.Name = "cb_Helper";
            this.cb_Helper.Size = new System.Drawing.Size(116, 17);
            this.cb_Helper.TabIndex = 8;
            this.cb_Helper.Text = "Colored helper only";
            this.cb_Helper.UseVisualStyleBackColor = true;
            this.cb_Helper.CheckedChanged += new System.EventHandler(this.cb_Helper_CheckedChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(360, 264);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(279, 264);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(71, 264);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 64;
            this.buttonReset.Text = "Reset All";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // drawing_options
            // 
            this.drawing_options.Controls.Add(this.rb_RefAlt);
            this.drawing_options.Controls.Add(this.rb_RefAll);
            this.drawing_options.Controls.Add(this.rb_RefNo);
            this.drawing_options.Location = new System.Drawing.Point(286, 117);
            this.drawing_options.Name = "drawing_options";
            this.drawing_options.Size = new System.Drawing.Size(148, 90);
            this.drawing_options.TabIndex = 60;
            this.drawing_options.TabStop = false;
            this.drawing_options.Text = "Reflective options";
            // 
            // rb_RefAlt
            // 
            this.rb_RefAlt.AutoSize = true;
            this.rb_RefAlt.Location = new System.Drawing.Point(7, 62);
            this.rb_RefAlt.Name = "rb_RefAlt";
            this.rb_RefAlt.Size = new System.Drawing.Size(64, 17);
            this.rb_RefAlt.TabIndex = 2;
            this.rb_RefAlt.Text = "Alterned";
            this.rb_RefAlt.UseVisualStyleBackColor = true;
            this.rb_RefAlt.CheckedChanged += new System.EventHandler(this.rb_RefAlt_CheckedChanged);
            // 
            // rb_RefAll
            // 
            this.rb_RefAll.AutoSize = true;
            this.rb_RefAll.Location = new System.Drawing.Point(7, 40);
            this.rb_RefAll.Name = "rb_RefAll";
            this.rb_RefAll.Size = new System.Drawing.Size(71, 17);
            this.rb_RefAll.TabIndex = 1;
            this.rb_RefAll.Text = "Reversed";
            this.rb_RefAll.UseVisualStyleBackColor = true;
            this.rb_RefAll.CheckedChanged += new System.EventHandler(this.rb_RefAll_CheckedChanged);
            // 
            // rb_RefNo
            // 
            this.rb_RefNo.AutoSize = true;
            this.rb_RefNo.Checked = true;
            this.rb_RefNo.Location = new System.Drawing.Point(7, 20);
            this.rb_RefNo.Name = "rb_RefNo";
            this.rb_RefNo.Size = new System.Drawing.Size(58, 17);
            this.rb_RefNo.TabIndex = 0;
            this.rb_RefNo.TabStop = true;
            this.rb_RefNo.Text = "Normal";
            this.rb_RefNo.UseVisualStyleBackColor = true;
            this.rb_RefNo.CheckedChanged += new System.EventHandler(this.rb_RefNo_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 198);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(86, 13);
            this.label6.TabIndex = 56;
            this.label6.Text = "Radius %amount";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 137);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(85, 13);
            this.label7.TabIndex = 57;
            this.label7.Text = "Color adjustment";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 72);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(117, 13);
            this.label8.TabIndex = 58;
            this.label8.Text = "Piece selector (modulo)";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 9);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(93, 13);
            this.label9.TabIndex = 61;
            this.label9.Text = "Pieces per quarter";
            // 
            // nud_ColorAdj
            // 
            this.nud_ColorAdj.Location = new System.Drawing.Point(205, 150);
            this.nud_ColorAdj.Maximum = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.nud_ColorAdj.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_ColorAdj.Name = "nud_ColorAdj";
            this.nud_ColorAdj.Size = new System.Drawing.Size(68, 20);
            this.nud_ColorAdj.TabIndex = 55;
            this.nud_ColorAdj.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_ColorAdj.ValueChanged += new System.EventHandler(this.nud_ColorAdj_ValueChanged);
            // 
            // nud_NbPce
            // 
            this.nud_NbPce.Location = new System.Drawing.Point(205, 24);
            this.nud_NbPce.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_NbPce.Name = "nud_NbPce";
            this.nud_NbPce.Size = new System.Drawing.Size(68, 20);
            this.nud_NbPce.TabIndex = 63;
            this.nud_NbPce.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nud_NbPce.ValueChanged += new System.EventHandler(this.nud_NbPce_ValueChanged);
            // 
            // nud_RadAdj
            // 
            this.nud_RadAdj.Location = new System.Drawing.Point(205, 213);
            this.nud_RadAdj.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.nud_RadAdj.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_RadAdj.Name = "nud_RadAdj";
            this.nud_RadAdj.Size = new System.Drawing.Size(68, 20);
            this.nud_RadAdj.TabIndex = 54;
            this.nud_RadAdj.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nud_RadAdj.ValueChanged += new System.EventHandler(this.nud_RadAdj_ValueChanged);
            // 
            // nud_SelPce
            // 
            this.nud_SelPce.Location = new System.Drawing.Point(205, 87);
            this.nud_SelPce.Name = "nud_SelPce";
            this.nud_SelPce.Size = new System.Drawing.Size(68, 20);
            this.nud_SelPce.TabIndex = 52;
            this.nud_SelPce.ValueChanged += new System.EventHandler(this.nud_SelPce_ValueChanged);
            // 
            // tb_ColorAdj
            // 
            this.tb_ColorAdj.Location = new System.Drawing.Point(12, 150);
            this.tb_ColorAdj.Maximum = 250;
            this.tb_ColorAdj.Minimum = 1;
            this.tb_ColorAdj.Name = "tb_ColorAdj";
            this.tb_ColorAdj.Size = new System.Drawing.Size(187, 42);
            this.tb_ColorAdj.TabIndex = 51;
            this.tb_ColorAdj.TickFrequency = 25;
            this.tb_ColorAdj.Value = 1;
            this.tb_ColorAdj.Scroll += new System.EventHandler(this.tb_ColorAdj_Scroll);
            // 
            // tb_NbPce
            // 
            this.tb_NbPce.LargeChange = 20;
            this.tb_NbPce.Location = new System.Drawing.Point(12, 24);
            this.tb_NbPce.Maximum = 100;
            this.tb_NbPce.Minimum = 1;
            this.tb_NbPce.Name = "tb_NbPce";
            this.tb_NbPce.Size = new System.Drawing.Size(187, 42);
            this.tb_NbPce.TabIndex = 62;
            this.tb_NbPce.TickFrequency = 10;
            this.tb_NbPce.Value = 4;
            this.tb_NbPce.Scroll += new System.EventHandler(this.tb_NbPce_Scroll);
            // 
            // tb_RadAdj
            // 
            this.tb_RadAdj.Location = new System.Drawing.Point(12, 213);
            this.tb_RadAdj.Maximum = 200;
            this.tb_RadAdj.Minimum = 1;
            this.tb_RadAdj.Name = "tb_RadAdj";
            this.tb_RadAdj.Size = new System.Drawing.Size(187, 42);
            this.tb_RadAdj.TabIndex = 59;
            this.tb_RadAdj.TickFrequency = 20;
            this.tb_RadAdj.Value = 100;
            this.tb_RadAdj.Scroll += new System.EventHandler(this.tb_RadAdj_Scroll);
            // 
            // tb_SelPce
            // 
            this.tb_SelPce.Location = new System.Drawing.Point(12, 87);
            this.tb_SelPce.Maximum = 100;
            this.tb_SelPce.Name = "tb_SelPce";
            this.tb_SelPce.Size = new System.Drawing.Size(187, 42);
            this.tb_SelPce.TabIndex = 53;
            this.tb_SelPce.TickFrequency = 10;
            this.tb_SelPce.Scroll += new System.EventHandler(this.tb_SelPce_Scroll);
            // 
            // btReset1
            // 
            this.btReset1.Location = new System.Drawing.Point(205, 46);
            this.btReset1.Name = "btReset1";
            this.btReset1.Size = new System.Drawing.Size(68, 20);
            this.btReset1.TabIndex = 65;
            this.btReset1.Text = "Reset";
            this.btReset1.UseVisualStyleBackColor = true;
            this.btReset1.Click += new System.EventHandler(this.btReset1_Click);
            // 
            // btReset2
            // 
            this.btReset2.Location = new System.Drawing.Point(205, 109);
            this.btReset2.Name = "btReset2";
            this.btReset2.Size = new System.Drawing.Size(68, 20);
            this.btReset2.TabIndex = 66;
            this.btReset2.Text = "Reset";
            this.btReset2.UseVisualStyleBackColor = true;
            this.btReset2.Click += new System.EventHandler(this.btReset2_Click);
            // 
            // btReset3
            // 
            this.btReset3.Location = new System.Drawing.Point(205, 172);
            this.btReset3.Name = "btReset3";
            this.btReset3.Size = new System.Drawing.Size(68, 20);
            this.btReset3.TabIndex = 67;
            this.btReset3.Text = "Reset";
            this.btReset3.UseVisualStyleBackColor = true;
            this.btReset3.Click += new System.EventHandler(this.btReset3_Click);
            // 
            // btReset4
            // 
            this.btReset4.Location = new System.Drawing.Point(205, 235);
            this.btReset4.Name = "btReset4";
            this.btReset4.Size = new System.Drawing.Size(68, 20);
            this.btReset4.TabIndex = 68;
            this.btReset4.Text = "Reset";
            this.btReset4.UseVisualStyleBackColor = true;
            this.btReset4.Click += new System.EventHandler(this.btReset4_Click);
            // 
            // angleChooserControl
            // 
            this.angleChooserControl.Location = new System.Drawing.Point(8, 21);
            this.angleChooserControl.Name = "angleChooserControl";
            this.angleChooserControl.Size = new System.Drawing.Size(56, 56);
            this.angleChooserControl.TabIndex = 69;
            this.angleChooserControl.TabStop = false;
            this.angleChooserControl.Value = 0;
            this.angleChooserControl.ValueDouble = 0;
            this.angleChooserControl.ValueChanged += new System.EventHandler(this.angleChooserControl_ValueChanged);
            // 
            // angleUpDown
            // 
            this.angleUpDown.DecimalPlaces = 2;
            this.angleUpDown.Location = new System.Drawing.Point(70, 23);
            this.angleUpDown.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.angleUpDown.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.angleUpDown.Name = "angleUpDown";
            this.angleUpDown.Size = new System.Drawing.Size(72, 20);
            this.angleUpDown.TabIndex = 70;
            this.angleUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.angleUpDown.Enter += new System.EventHandler(this.angleUpDown_Enter);
            this.angleUpDown.ValueChanged += new System.EventHandler(this.angleUpDown_ValueChanged);
            this.angleUpDown.Leave += new System.EventHandler(this.angleUpDown_Leave);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btReset5);
            this.groupBox1.Controls.Add(this.angleChooserControl);
            this.groupBox1.Controls.Add(this.angleUpDown);
            this.groupBox1.Location = new System.Drawing.Point(285, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(149, 95);
            this.groupBox1.TabIndex = 72;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Rotation angle";
            // 
            // btReset5
            // 
            this.btReset5.Location = new System.Drawing.Point(70, 60);
            this.btReset5.Name = "btReset5";
            this.btReset5.Size = new System.Drawing.Size(68, 20);
            this.btReset5.TabIndex = 71;
            this.btReset5.Text = "Reset";
            this.btReset5.UseVisualStyleBackColor = true;
            this.btReset5.Click += new System.EventHandler(this.btReset5_Click);
            // 
            // EffectPluginConfigDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(441, 292);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btReset4);
            this.Controls.Add(this.btReset3);
            this.Controls.Add(this.btReset2);
            this.Controls.Add(this.btReset1);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.tb_NbPce);
            this.Controls.Add(this.tb_RadAdj);
            this.Controls.Add(this.tb_SelPce);
            this.Controls.Add(this.tb_ColorAdj);
            this.Controls.Add(this.nud_NbPce);
            this.Controls.Add(this.nud_RadAdj);
            this.Controls.Add(this.nud_SelPce);
            this.Controls.Add(this.nud_ColorAdj);
            this.Controls.Add(this.drawing_options);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.cb_Helper);
            this.Controls.Add(this.buttonCancel);
            this.Name = "EffectPluginConfigDialog";
            this.Text = "Kaleidoscope";
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.cb_Helper, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.label9, 0);
            this.Controls.SetChildIndex(this.label8, 0);
            this.Controls.SetChildIndex(this.label7, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            this.Controls.SetChildIndex(this.drawing_options, 0);
            this.Controls.SetChildIndex(this.nud_ColorAdj, 0);
            this.Controls.SetChildIndex(this.nud_SelPce, 0);
            this.Controls.SetChildIndex(this.nud_RadAdj, 0);
            this.Controls.SetChildIndex(this.nud_NbPce, 0);
            this.Controls.SetChildIndex(this.tb_ColorAdj, 0);
            this.Controls.SetChildIndex(this.tb_SelPce, 0);
            this.Controls.SetChildIndex(this.tb_RadAdj, 0);
            this.Controls.SetChildIndex(this.tb_NbPce, 0);
            this.Controls.SetChildIndex(this.buttonReset, 0);
            this.Controls.SetChildIndex(this.btReset1, 0);
            this.Controls.SetChildIndex(this.btReset2, 0);
            this.Controls.SetChildIndex(this.btReset3, 0);
            this.Controls.SetChildIndex(this.btReset4, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.drawing_options.ResumeLayout(false);
            this.drawing_options.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ColorAdj)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_NbPce)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RadAdj)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_SelPce)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_ColorAdj)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_NbPce)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_RadAdj)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_SelPce)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.angleUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            FinishTokenUpdate();
            // Setting DialogResult to OK after the final token update is what signals the host to
            // apply the effect.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without setting DialogResult, so it does not report OK.
            Close();
        }

        #region TRACKBARS
        /// <summary>
        /// Dragging to 10 sets the up-down to 10. Its ValueChanged handler then sees 10 == 10 and
        /// returns, so the token is finished once, here.
        /// </summary>
        private void tb_NbPce_Scroll(object sender, EventArgs e)
        {
            if (tb_NbPce.Value != nud_NbPce.Value)
            {
                nud_NbPce.Value = tb_NbPce.Value;
                Update();
                FinishTokenUpdate();
            }
        }

        private void tb_SelPce_Scroll(object sender, EventArgs e)
        {
            if (tb_SelPce.Value != nud_SelPce.Value)
            {
                nud_SelPce.Value = tb_SelPce.Value;
                Update();
                FinishTokenUpdate();
            }
        }

        /// <summary>
        /// Mirrors the trackbar handler; the cast is safe because both controls span 1-100.
        /// </summary>
        private void nud_NbPce_ValueChanged(object sender, EventArgs e)
        {
            if (tb_NbPce.Value != nud_NbPce.Value)
            {
                tb_NbPce.Value = (int)nud_NbPce.Value;
                Update();
                FinishTokenUpdate();
                
            }
        }

        private void nud_SelPce_ValueChanged(object sender, EventArgs e)
        {
            if (tb_SelPce.Value != nud_SelPce.Value)
            {
                tb_SelPce.Value = (int)nud_SelPce.Value;
                Update();
                FinishTokenUpdate();
            }
        }

        private void tb_ColorAdj_Scroll(object sender, EventArgs e)
        {
            if (tb_ColorAdj.Value != nud_ColorAdj.Value)
            {
                nud_ColorAdj.Value = tb_ColorAdj.Value;
                Update();
                FinishTokenUpdate();
            }
        }

        private void nud_ColorAdj_ValueChanged(object sender, EventArgs e)
        {
            if (tb_ColorAdj.Value != nud_ColorAdj.Value)
            {
                tb_ColorAdj.Value = (int)nud_ColorAdj.Value;
                Update();
                FinishTokenUpdate();
            }
        }

        private void tb_RadAdj_Scroll(object sender, EventArgs e)
        {
            if (tb_RadAdj.Value != nud_RadAdj.Value)
            {
                nud_RadAdj.Value = tb_RadAdj.Value;
                Update();
                FinishTokenUpdate();
            }
        }

        private void nud_RadAdj_ValueChanged(object sender, EventArgs e)
        {
            if (tb_RadAdj.Value != nud_RadAdj.Value)
            {
                tb_RadAdj.Value = (int)nud_RadAdj.Value;
                Update();
                FinishTokenUpdate();
            }
        }

        #endregion TRACKBARS

        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Each up-down assignment fires its ValueChanged, which already moves the trackbar and
            // finishes the token. The trackbar lines that follow therefore usually find the values
            // already equal, and a full reset can trigger several preview updates.
            nud_SelPce.Value = 0;  
            nud_RadAdj.Value = 100;  
            nud_ColorAdj.Value = 1; 
            nud_NbPce.Value = 4;
            tb_SelPce.Value = 0;  
            tb_ColorAdj.Value = 1; 
            tb_RadAdj.Value = 100;  
            tb_NbPce.Value = 4;
            rb_RefNo.Checked = true;
            rb_RefAll.Checked = false;
            rb_RefAlt.Checked = false; 
            cb_Helper.Checked = false;
            angleChooserControl.Value = 0;
            angleChooserControl.ValueDouble = 0;
            angleUpDown.Value = 0;

            // Save the current settings in the token object.
            ((EffectPluginConfigToken)EffectToken).Helper = cb_Helper.Checked;
            ((EffectPluginConfigToken)EffectToken).SelPce = (int)nud_SelPce.Value;
            ((EffectPluginConfigToken)EffectToken).RadAdj = (int)nud_RadAdj.Value;
            ((EffectPluginConfigToken)EffectToken).ColorAdj = (int)nud_ColorAdj.Value;
            ((EffectPluginConfigToken)EffectToken).NbPce = (int)nud_NbPce.Value;
            ((EffectPluginConfigToken)EffectToken).DisplayOption = 1;
            ((EffectPluginConfigToken)EffectToken).AngleRot = (float)angleUpDown.Value;

            
            FinishTokenUpdate();
        }

        private void cb_Helper_CheckedChanged(object sender, EventArgs e)
        {
            FinishTokenUpdate();
        }

        /// <summary>
        /// CheckedChanged fires on both the button losing its check and the one gaining it, so one
        /// switch of option runs FinishTokenUpdate twice.
        /// </summary>
        private void rb_RefNo_CheckedChanged(object sender, EventArgs e)
        {
            FinishTokenUpdate();
        }

        private void rb_RefAll_CheckedChanged(object sender, EventArgs e)
        {
            FinishTokenUpdate();
        }

        private void rb_RefAlt_CheckedChanged(object sender, EventArgs e)
        {
            FinishTokenUpdate();
        }

        /// <summary>
        /// Sets the up-down before the trackbar; the up-down's handler has already synced the
        /// trackbar if the value changed, so the second line only matters when they were equal.
        /// </summary>
        private void btReset1_Click(object sender, EventArgs e)
        {
            nud_NbPce.Value = 4;
            tb_NbPce.Value = 4;
            ((EffectPluginConfigToken)EffectToken).NbPce = (int)nud_NbPce.Value;
            FinishTokenUpdate();
        }

        private void btReset2_Click(object sender, EventArgs e)
        {
            nud_SelPce.Value = 0;
            tb_SelPce.Value = 0;
            ((EffectPluginConfigToken)EffectToken).SelPce = (int)nud_SelPce.Value;
            FinishTokenUpdate();
        }

        private void btReset3_Click(object sender, EventArgs e)
        {
            nud_ColorAdj.Value = 1;
            tb_ColorAdj.Value = 1;
            ((EffectPluginConfigToken)EffectToken).ColorAdj = (int)nud_ColorAdj.Value;
            FinishTokenUpdate();
        }

        private void btReset4_Click(object sender, EventArgs e)
        {
            nud_RadAdj.Value = 100;
            tb_RadAdj.Value = 100;
            ((EffectPluginConfigToken)EffectToken).RadAdj = (int)nud_RadAdj.Value;
            FinishTokenUpdate();
        }

        #region ANGLE CHOOSER
        private void angleChooserControl_ValueChanged(object sender, EventArgs e)
        {
            // The double is converted to decimal for comparison, so a small floating-point
            // difference still counts as a change and is copied across.
            if (angleUpDown.Value != (decimal)angleChooserControl.ValueDouble)
            {
                angleUpDown.Value = (decimal)angleChooserControl.ValueDouble;
                Update();
                FinishTokenUpdate();
            }
        }

        private void angleUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (angleChooserControl.ValueDouble != (double)angleUpDown.Value)
            {
                angleChooserControl.ValueDouble = (double)angleUpDown.Value;
                Update();
                FinishTokenUpdate();
            }
        }

        /// <summary>
        /// On leaving the box, the typed text goes through Paint.NET's Utility helpers. When the
        /// check passes, the text is parsed into Value, so text that was typed but not yet
        /// committed reaches ValueChanged.
        /// </summary>
        private void angleUpDown_Leave(object sender, EventArgs e)
        {
            Utility.ClipNumericUpDown(angleUpDown);
            if (Utility.CheckNumericUpDown(angleUpDown))
            {
                angleUpDown.Value = decimal.Parse(angleUpDown.Text);
            }
        }

        private void angleUpDown_Enter(object sender, EventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)sender;
            // Selects the whole text on entry so that typing replaces the old angle instead of
            // adding to it.
            nud.Select(0, nud.Text.Length);
        }

        private void btReset5_Click(object sender, EventArgs e)
        {
            // Unlike the other reset buttons, this one does not call FinishTokenUpdate. The
            // preview update comes only from the angle change handlers, and none fires if the
            // angle was already zero.
            angleChooserControl.Value = 0;
            angleChooserControl.ValueDouble = 0;
            angleUpDown.Value = 0;
            ((EffectPluginConfigToken)EffectToken).AngleRot = (float)angleUpDown.Value;
        }

        #endregion ANGLE CHOOSER
    }
}
