namespace SelriRio.Effects.RoundedRectangle
{
    partial class RoundedRectangleConfigDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.comboBoxFillLinearGradientMode = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.comboBoxOutlineLinearGradientMode = new System.Windows.Forms.ComboBox();
            this.checkBoxTopLeft = new System.Windows.Forms.CheckBox();
            this.checkBoxTopRight = new System.Windows.Forms.CheckBox();
            this.checkBoxBottomRight = new System.Windows.Forms.CheckBox();
            this.checkBoxBottomLeft = new System.Windows.Forms.CheckBox();
            this.textBoxOutlineBrushAngle = new FilteredTextBox();
            this.textBoxFillBrushAngle = new FilteredTextBox();
            this.checkBoxAntialias = new System.Windows.Forms.CheckBox();
            this.checkBoxFill = new System.Windows.Forms.CheckBox();
            this.checkBoxOutline = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButtonFillPrimaryColour = new System.Windows.Forms.RadioButton();
            this.radioButtonFillSecondaryColour = new System.Windows.Forms.RadioButton();
            this.radioButtonFillLinearGradient = new System.Windows.Forms.RadioButton();
            this.radioButtonOutlineLinearGradient = new System.Windows.Forms.RadioButton();
            this.radioButtonOutlineSecondaryColour = new System.Windows.Forms.RadioButton();
            this.radioButtonOutlinePrimaryColour = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.trackBarTop = new System.Windows.Forms.TrackBar();
            this.trackBarLeft = new System.Windows.Forms.TrackBar();
            this.trackBarBottom = new System.Windows.Forms.TrackBar();
            this.trackBarRight = new System.Windows.Forms.TrackBar();
            this.panelScalingTop = new System.Windows.Forms.Panel();
            this.panelScalingLeft = new System.Windows.Forms.Panel();
            this.panelScalingBottom = new System.Windows.Forms.Panel();
            this.panelScalingRight = new System.Windows.Forms.Panel();
            this.panelScalingKey = new System.Windows.Forms.Panel();
            this.labelScalingKey = new System.Windows.Forms.Label();
            this.checkBoxIndependentRadii = new System.Windows.Forms.CheckBox();
            this.buttonResetDefaults = new System.Windows.Forms.Button();
            this.trackBarFillBrushAngle = new System.Windows.Forms.TrackBar();
            this.trackBarOutlineBrushAngle = new System.Windows.Forms.TrackBar();
            this.textBoxBottomRightY = new FilteredTextBox();
            this.textBoxBottomRightX = new FilteredTextBox();
            this.textBoxBottomLeftX = new FilteredTextBox();
            this.textBoxBottomLeftY = new FilteredTextBox();
            this.textBoxTopRightY = new FilteredTextBox();
            this.textBoxTopRightX = new FilteredTextBox();
            this.textBoxTopLeftY = new FilteredTextBox();
            this.textBoxTopLeftX = new FilteredTextBox();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarFillBrushAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOutlineBrushAngle)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(628, 171);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 31;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(547, 171);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 30;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // comboBoxFillLinearGradientMode
            // 
            this.comboBoxFillLinearGradientMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFillLinearGradientMode.FormattingEnabled = true;
            this.comboBoxFillLinearGradientMode.Items.AddRange(new object[] {
            "Horizontal",
            "Vertical",
            "Forward Diagonal",
            "Backward Diagonal",
            "Angle"});
            this.comboBoxFillLinearGradientMode.Location = new System.Drawing.Point(527, 12);
            this.comboBoxFillLinearGradientMode.Name = "comboBoxFillLinearGradientMode";
            this.comboBoxFillLinearGradientMode.Size = new System.Drawing.Size(121, 21);
            this.comboBoxFillLinearGradientMode.TabIndex = 21;
            this.toolTip1.SetToolTip(this.comboBoxFillLinearGradientMode, "Gradient mode");
            this.comboBoxFillLinearGradientMode.SelectedIndexChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // comboBoxOutlineLinearGradientMode
            // 
            this.comboBoxOutlineLinearGradientMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOutlineLinearGradientMode.FormattingEnabled = true;
            this.comboBoxOutlineLinearGradientMode.Items.AddRange(new object[] {
            "Horizontal",
            "Vertical",
            "Forward Diagonal",
            "Backward Diagonal",
            "Angle"});
            this.comboBoxOutlineLinearGradientMode.Location = new System.Drawing.Point(527, 65);
            this.comboBoxOutlineLinearGradientMode.Name = "comboBoxOutlineLinearGradientMode";
            this.comboBoxOutlineLinearGradientMode.Size = new System.Drawing.Size(121, 21);
            this.comboBoxOutlineLinearGradientMode.TabIndex = 25;
            this.toolTip1.SetToolTip(this.comboBoxOutlineLinearGradientMode, "Gradient mode");
            this.comboBoxOutlineLinearGradientMode.SelectedIndexChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // checkBoxTopLeft
            // 
            this.checkBoxTopLeft.AutoSize = true;
            this.checkBoxTopLeft.Location = new System.Drawing.Point(52, 51);
            this.checkBoxTopLeft.Name = "checkBoxTopLeft";
            this.checkBoxTopLeft.Size = new System.Drawing.Size(15, 14);
            this.checkBoxTopLeft.TabIndex = 4;
            this.toolTip1.SetToolTip(this.checkBoxTopLeft, "Synchronise corner radii");
            this.checkBoxTopLeft.UseVisualStyleBackColor = true;
            this.checkBoxTopLeft.CheckedChanged += new System.EventHandler(this.checkBoxesRadiiSync_CheckedChanged);
            // 
            // checkBoxTopRight
            // 
            this.checkBoxTopRight.AutoSize = true;
            this.checkBoxTopRight.Location = new System.Drawing.Point(161, 51);
            this.checkBoxTopRight.Name = "checkBoxTopRight";
            this.checkBoxTopRight.Size = new System.Drawing.Size(15, 14);
            this.checkBoxTopRight.TabIndex = 6;
            this.toolTip1.SetToolTip(this.checkBoxTopRight, "Synchronise corner radii");
            this.checkBoxTopRight.UseVisualStyleBackColor = true;
            this.checkBoxTopRight.CheckedChanged += new System.EventHandler(this.checkBoxesRadiiSync_CheckedChanged);
            // 
            // checkBoxBottomRight
            // 
            this.checkBoxBottomRight.AutoSize = true;
            this.checkBoxBottomRight.Location = new System.Drawing.Point(161, 159);
            this.checkBoxBottomRight.Name = "checkBoxBottomRight";
            this.checkBoxBottomRight.Size = new System.Drawing.Size(15, 14);
            this.checkBoxBottomRight.TabIndex = 16;
            this.toolTip1.SetToolTip(this.checkBoxBottomRight, "Synchronise corner radii");
            this.checkBoxBottomRight.UseVisualStyleBackColor = true;
            this.checkBoxBottomRight.CheckedChanged += new System.EventHandler(this.checkBoxesRadiiSync_CheckedChanged);
            // 
            // checkBoxBottomLeft
            // 
            this.checkBoxBottomLeft.AutoSize = true;
            this.checkBoxBottomLeft.Location = new System.Drawing.Point(52, 159);
            this.checkBoxBottomLeft.Name = "checkBoxBottomLeft";
            this.checkBoxBottomLeft.Size = new System.Drawing.Size(15, 14);
            this.checkBoxBottomLeft.TabIndex = 14;
            this.toolTip1.SetToolTip(this.checkBoxBottomLeft, "Synchronise corner radii");
            this.checkBoxBottomLeft.UseVisualStyleBackColor = true;
            this.checkBoxBottomLeft.CheckedChanged += new System.EventHandler(this.checkBoxesRadiiSync_CheckedChanged);
            // 
            // textBoxOutlineBrushAngle
            // 
            this.textBoxOutlineBrushAngle.FilterType = FilterType.FLOAT;
            this.textBoxOutlineBrushAngle.Location = new System.Drawing.Point(654, 65);
            this.textBoxOutlineBrushAngle.MaxLength = 5;
            this.textBoxOutlineBrushAngle.Name = "textBoxOutlineBrushAngle";
            this.textBoxOutlineBrushAngle.Size = new System.Drawing.Size(49, 20);
            this.textBoxOutlineBrushAngle.TabIndex = 26;
            this.toolTip1.SetToolTip(this.textBoxOutlineBrushAngle, "Gradient angle");
            this.textBoxOutlineBrushAngle.TextChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // textBoxFillBrushAngle
            // 
            this.textBoxFillBrushAngle.FilterType = FilterType.FLOAT;
            this.textBoxFillBrushAngle.Location = new System.Drawing.Point(654, 12);
            this.textBoxFillBrushAngle.MaxLength = 5;
            this.textBoxFillBrushAngle.Name = "textBoxFillBrushAngle";
            this.textBoxFillBrushAngle.Size = new System.Drawing.Size(49, 20);
            this.textBoxFillBrushAngle.TabIndex = 22;
            this.toolTip1.SetToolTip(this.textBoxFillBrushAngle, "Gradient angle");
            this.textBoxFillBrushAngle.TextChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // checkBoxAntialias
            // 
            this.checkBoxAntialias.AutoSize = true;
            this.checkBoxAntialias.Location = new System.Drawing.Point(246, 117);
            this.checkBoxAntialias.Name = "checkBoxAntialias";
            this.checkBoxAntialias.Size = new System.Drawing.Size(65, 17);
            this.checkBoxAntialias.TabIndex = 28;
            this.checkBoxAntialias.Text = "Antialias";
            this.checkBoxAntialias.UseVisualStyleBackColor = true;
            this.checkBoxAntialias.CheckedChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // checkBoxFill
            // 
            this.checkBoxFill.AutoSize = true;
            this.checkBoxFill.Location = new System.Drawing.Point(246, 14);
            this.checkBoxFill.Name = "checkBoxFill";
            this.checkBoxFill.Size = new System.Drawing.Size(38, 17);
            this.checkBoxFill.TabIndex = 19;
            this.checkBoxFill.Text = "Fill";
            this.checkBoxFill.UseVisualStyleBackColor = true;
            this.checkBoxFill.CheckedChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // checkBoxOutline
            // 
            this.checkBoxOutline.AutoSize = true;
            this.checkBoxOutline.Location = new System.Drawing.Point(246, 67);
            this.checkBoxOutline.Name = "checkBoxOutline";
            this.checkBoxOutline.Size = new System.Drawing.Size(59, 17);
            this.checkBoxOutline.TabIndex = 23;
            this.checkBoxOutline.Text = "Outline";
            this.checkBoxOutline.UseVisualStyleBackColor = true;
            this.checkBoxOutline.CheckedChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(73, 71);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(82, 82);
            this.panel1.TabIndex = 9;
            // 
            // radioButtonFillPrimaryColour
            // 
            this.radioButtonFillPrimaryColour.AutoSize = true;
            this.radioButtonFillPrimaryColour.Location = new System.Drawing.Point(0, 4);
            this.radioButtonFillPrimaryColour.Name = "radioButtonFillPrimaryColour";
            this.radioButtonFillPrimaryColour.Size = new System.Drawing.Size(59, 17);
            this.radioButtonFillPrimaryColour.TabIndex = 0;
            this.radioButtonFillPrimaryColour.TabStop = true;
            this.radioButtonFillPrimaryColour.Text = "Primary";
            this.radioButtonFillPrimaryColour.UseVisualStyleBackColor = true;
            this.radioButtonFillPrimaryColour.CheckedChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // radioButtonFillSecondaryColour
            // 
            this.radioButtonFillSecondaryColour.AutoSize = true;
            this.radioButtonFillSecondaryColour.Location = new System.Drawing.Point(65, 4);
            this.radioButtonFillSecondaryColour.Name = "radioButtonFillSecondaryColour";
            this.radioButtonFillSecondaryColour.Size = new System.Drawing.Size(76, 17);
            this.radioButtonFillSecondaryColour.TabIndex = 1;
            this.radioButtonFillSecondaryColour.TabStop = true;
            this.radioButtonFillSecondaryColour.Text = "Secondary";
            this.radioButtonFillSecondaryColour.UseVisualStyleBackColor = true;
            this.radioButtonFillSecondaryColour.CheckedChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // radioButtonFillLinearGradient
            // 
            this.radioButtonFillLinearGradient.AutoSize = true;
            this.radioButtonFillLinearGradient.Location = new System.Drawing.Point(147, 4);
            this.radioButtonFillLinearGradient.Name = "radioButtonFillLinearGradient";
            this.radioButtonFillLinearGradient.Size = new System.Drawing.Size(65, 17);
            this.radioButtonFillLinearGradient.TabIndex = 2;
            this.radioButtonFillLinearGradient.TabStop = true;
            this.radioButtonFillLinearGradient.Text = "Gradient";
            this.radioButtonFillLinearGradient.UseVisualStyleBackColor = true;
            this.radioButtonFillLinearGradient.CheckedChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // radioButtonOutlineLinearGradient
            // 
            this.radioButtonOutlineLinearGradient.AutoSize = true;
            this.radioButtonOutlineLinearGradient.Location = new System.Drawing.Point(147, 3);
            this.radioButtonOutlineLinearGradient.Name = "radioButtonOutlineLinearGradient";
            this.radioButtonOutlineLinearGradient.Size = new System.Drawing.Size(65, 17);
            this.radioButtonOutlineLinearGradient.TabIndex = 2;
            this.radioButtonOutlineLinearGradient.TabStop = true;
            this.radioButtonOutlineLinearGradient.Text = "Gradient";
            this.radioButtonOutlineLinearGradient.UseVisualStyleBackColor = true;
            this.radioButtonOutlineLinearGradient.CheckedChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // radioButtonOutlineSecondaryColour
            // 
            this.radioButtonOutlineSecondaryColour.AutoSize = true;
            this.radioButtonOutlineSecondaryColour.Location = new System.Drawing.Point(65, 3);
            this.radioButtonOutlineSecondaryColour.Name = "radioButtonOutlineSecondaryColour";
            this.radioButtonOutlineSecondaryColour.Size = new System.Drawing.Size(76, 17);
            this.radioButtonOutlineSecondaryColour.TabIndex = 1;
            this.radioButtonOutlineSecondaryColour.TabStop = true;
            this.radioButtonOutlineSecondaryColour.Text = "Secondary";
            this.radioButtonOutlineSecondaryColour.UseVisualStyleBackColor = true;
            this.radioButtonOutlineSecondaryColour.CheckedChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // radioButtonOutlinePrimaryColour
            // 
            this.radioButtonOutlinePrimaryColour.AutoSize = true;
            this.radioButtonOutlinePrimaryColour.Location = new System.Drawing.Point(0, 3);
            this.radioButtonOutlinePrimaryColour.Name = "radioButtonOutlinePrimaryColour";
            this.radioButtonOutlinePrimaryColour.Size = new System.Drawing.Size(59, 17);
            this.radioButtonOutlinePrimaryColour.TabIndex = 0;
            this.radioButtonOutlinePrimaryColour.TabStop = true;
            this.radioButtonOutlinePrimaryColour.Text = "Primary";
            this.radioButtonOutlinePrimaryColour.UseVisualStyleBackColor = true;
            this.radioButtonOutlinePrimaryColour.CheckedChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButtonFillPrimaryColour);
            this.panel2.Controls.Add(this.radioButtonFillSecondaryColour);
            this.panel2.Controls.Add(this.radioButtonFillLinearGradient);
            this.panel2.Location = new System.Drawing.Point(308, 9);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(213, 33);
            this.panel2.TabIndex = 20;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.radioButtonOutlinePrimaryColour);
            this.panel3.Controls.Add(this.radioButtonOutlineSecondaryColour);
            this.panel3.Controls.Add(this.radioButtonOutlineLinearGradient);
            this.panel3.Location = new System.Drawing.Point(308, 63);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(213, 34);
            this.panel3.TabIndex = 24;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Corner Radii:";
            // 
            // trackBarTop
            // 
            this.trackBarTop.AutoSize = false;
            this.trackBarTop.Location = new System.Drawing.Point(73, 52);
            this.trackBarTop.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.trackBarTop.Maximum = int.MaxValue;
            this.trackBarTop.Name = "trackBarTop";
            this.trackBarTop.Size = new System.Drawing.Size(82, 20);
            this.trackBarTop.TabIndex = 5;
            this.trackBarTop.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarTop.Scroll += new System.EventHandler(this.trackBarTop_Scroll);
            // 
            // trackBarLeft
            // 
            this.trackBarLeft.AutoSize = false;
            this.trackBarLeft.Location = new System.Drawing.Point(53, 71);
            this.trackBarLeft.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.trackBarLeft.Maximum = int.MaxValue;
            this.trackBarLeft.Name = "trackBarLeft";
            this.trackBarLeft.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.trackBarLeft.Size = new System.Drawing.Size(20, 82);
            this.trackBarLeft.TabIndex = 8;
            this.trackBarLeft.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarLeft.Scroll += new System.EventHandler(this.trackBarLeft_Scroll);
            // 
            // trackBarBottom
            // 
            this.trackBarBottom.AutoSize = false;
            this.trackBarBottom.Location = new System.Drawing.Point(73, 153);
            this.trackBarBottom.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.trackBarBottom.Maximum = int.MaxValue;
            this.trackBarBottom.Name = "trackBarBottom";
            this.trackBarBottom.Size = new System.Drawing.Size(82, 20);
            this.trackBarBottom.TabIndex = 15;
            this.trackBarBottom.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarBottom.Scroll += new System.EventHandler(this.trackBarBottom_Scroll);
            // 
            // trackBarRight
            // 
            this.trackBarRight.AutoSize = false;
            this.trackBarRight.Location = new System.Drawing.Point(155, 71);
            this.trackBarRight.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.trackBarRight.Maximum = int.MaxValue;
            this.trackBarRight.Name = "trackBarRight";
            this.trackBarRight.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.trackBarRight.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.trackBarRight.RightToLeftLayout = true;
            this.trackBarRight.Size = new System.Drawing.Size(20, 82);
            this.trackBarRight.TabIndex = 10;
            this.trackBarRight.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarRight.Scroll += new System.EventHandler(this.trackBarRight_Scroll);
            // 
            // panelScalingTop
            // 
            this.panelScalingTop.BackColor = System.Drawing.Color.Lime;
            this.panelScalingTop.Location = new System.Drawing.Point(111, 36);
            this.panelScalingTop.Name = "panelScalingTop";
            this.panelScalingTop.Size = new System.Drawing.Size(6, 10);
            this.panelScalingTop.TabIndex = 24;
            this.panelScalingTop.Visible = false;
            // 
            // panelScalingLeft
            // 
            this.panelScalingLeft.BackColor = System.Drawing.Color.Lime;
            this.panelScalingLeft.Location = new System.Drawing.Point(25, 90);
            this.panelScalingLeft.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.panelScalingLeft.Name = "panelScalingLeft";
            this.panelScalingLeft.Size = new System.Drawing.Size(10, 44);
            this.panelScalingLeft.TabIndex = 25;
            this.panelScalingLeft.Visible = false;
            // 
            // panelScalingBottom
            // 
            this.panelScalingBottom.BackColor = System.Drawing.Color.Lime;
            this.panelScalingBottom.Location = new System.Drawing.Point(111, 179);
            this.panelScalingBottom.Name = "panelScalingBottom";
            this.panelScalingBottom.Size = new System.Drawing.Size(6, 10);
            this.panelScalingBottom.TabIndex = 25;
            this.panelScalingBottom.Visible = false;
            // 
            // panelScalingRight
            // 
            this.panelScalingRight.BackColor = System.Drawing.Color.Lime;
            this.panelScalingRight.Location = new System.Drawing.Point(194, 90);
            this.panelScalingRight.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.panelScalingRight.Name = "panelScalingRight";
            this.panelScalingRight.Size = new System.Drawing.Size(10, 44);
            this.panelScalingRight.TabIndex = 26;
            this.panelScalingRight.Visible = false;
            // 
            // panelScalingKey
            // 
            this.panelScalingKey.BackColor = System.Drawing.Color.Lime;
            this.panelScalingKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelScalingKey.Location = new System.Drawing.Point(180, 179);
            this.panelScalingKey.Name = "panelScalingKey";
            this.panelScalingKey.Size = new System.Drawing.Size(10, 10);
            this.panelScalingKey.TabIndex = 27;
            // 
            // labelScalingKey
            // 
            this.labelScalingKey.AutoSize = true;
            this.labelScalingKey.Location = new System.Drawing.Point(196, 177);
            this.labelScalingKey.Name = "labelScalingKey";
            this.labelScalingKey.Size = new System.Drawing.Size(224, 13);
            this.labelScalingKey.TabIndex = 28;
            this.labelScalingKey.Text = "=  Scaling radii when sum exceeds side length";
            // 
            // checkBoxIndependentRadii
            // 
            this.checkBoxIndependentRadii.AutoSize = true;
            this.checkBoxIndependentRadii.Location = new System.Drawing.Point(86, 8);
            this.checkBoxIndependentRadii.Name = "checkBoxIndependentRadii";
            this.checkBoxIndependentRadii.Size = new System.Drawing.Size(113, 17);
            this.checkBoxIndependentRadii.TabIndex = 27;
            this.checkBoxIndependentRadii.Text = "Independent Radii";
            this.checkBoxIndependentRadii.UseVisualStyleBackColor = true;
            this.checkBoxIndependentRadii.CheckedChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // buttonResetDefaults
            // 
            this.buttonResetDefaults.Location = new System.Drawing.Point(455, 171);
            this.buttonResetDefaults.Name = "buttonResetDefaults";
            this.buttonResetDefaults.Size = new System.Drawing.Size(75, 23);
            this.buttonResetDefaults.TabIndex = 29;
            this.buttonResetDefaults.Text = "Reset";
            this.buttonResetDefaults.UseVisualStyleBackColor = true;
            this.buttonResetDefaults.Click += new System.EventHandler(this.buttonResetDefaults_Click);
            // 
            // trackBarFillBrushAngle
            // 
            this.trackBarFillBrushAngle.AutoSize = false;
            this.trackBarFillBrushAngle.LargeChange = 10;
            this.trackBarFillBrushAngle.Location = new System.Drawing.Point(527, 39);
            this.trackBarFillBrushAngle.Maximum = 180;
            this.trackBarFillBrushAngle.Minimum = -180;
            this.trackBarFillBrushAngle.Name = "trackBarFillBrushAngle";
            this.trackBarFillBrushAngle.Size = new System.Drawing.Size(176, 20);
            this.trackBarFillBrushAngle.TabIndex = 32;
            this.trackBarFillBrushAngle.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarFillBrushAngle.Scroll += new System.EventHandler(this.trackBarFillBrushAngle_Scroll);
            // 
            // trackBarOutlineBrushAngle
            // 
            this.trackBarOutlineBrushAngle.AutoSize = false;
            this.trackBarOutlineBrushAngle.LargeChange = 10;
            this.trackBarOutlineBrushAngle.Location = new System.Drawing.Point(527, 92);
            this.trackBarOutlineBrushAngle.Maximum = 180;
            this.trackBarOutlineBrushAngle.Minimum = -180;
            this.trackBarOutlineBrushAngle.Name = "trackBarOutlineBrushAngle";
            this.trackBarOutlineBrushAngle.Size = new System.Drawing.Size(176, 20);
            this.trackBarOutlineBrushAngle.TabIndex = 33;
            this.trackBarOutlineBrushAngle.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarOutlineBrushAngle.Scroll += new System.EventHandler(this.trackBarOutlineBrushAngle_Scroll);
            // 
            // textBoxBottomRightY
            // 
            this.textBoxBottomRightY.FilterType = FilterType.INT;
            this.textBoxBottomRightY.Location = new System.Drawing.Point(180, 133);
            this.textBoxBottomRightY.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.textBoxBottomRightY.MaxLength = 5;
            this.textBoxBottomRightY.Name = "textBoxBottomRightY";
            this.textBoxBottomRightY.Size = new System.Drawing.Size(38, 20);
            this.textBoxBottomRightY.TabIndex = 13;
            this.textBoxBottomRightY.TextChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // textBoxBottomRightX
            // 
            this.textBoxBottomRightX.FilterType = FilterType.INT;
            this.textBoxBottomRightX.Location = new System.Drawing.Point(117, 174);
            this.textBoxBottomRightX.MaxLength = 5;
            this.textBoxBottomRightX.Name = "textBoxBottomRightX";
            this.textBoxBottomRightX.Size = new System.Drawing.Size(38, 20);
            this.textBoxBottomRightX.TabIndex = 18;
            this.textBoxBottomRightX.TextChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // textBoxBottomLeftX
            // 
            this.textBoxBottomLeftX.FilterType = FilterType.INT;
            this.textBoxBottomLeftX.Location = new System.Drawing.Point(73, 174);
            this.textBoxBottomLeftX.MaxLength = 5;
            this.textBoxBottomLeftX.Name = "textBoxBottomLeftX";
            this.textBoxBottomLeftX.Size = new System.Drawing.Size(38, 20);
            this.textBoxBottomLeftX.TabIndex = 17;
            this.textBoxBottomLeftX.TextChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // textBoxBottomLeftY
            // 
            this.textBoxBottomLeftY.FilterType = FilterType.INT;
            this.textBoxBottomLeftY.Location = new System.Drawing.Point(12, 133);
            this.textBoxBottomLeftY.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.textBoxBottomLeftY.MaxLength = 5;
            this.textBoxBottomLeftY.Name = "textBoxBottomLeftY";
            this.textBoxBottomLeftY.Size = new System.Drawing.Size(38, 20);
            this.textBoxBottomLeftY.TabIndex = 12;
            this.textBoxBottomLeftY.TextChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // textBoxTopRightY
            // 
            this.textBoxTopRightY.FilterType = FilterType.INT;
            this.textBoxTopRightY.Location = new System.Drawing.Point(180, 71);
            this.textBoxTopRightY.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.textBoxTopRightY.MaxLength = 5;
            this.textBoxTopRightY.Name = "textBoxTopRightY";
            this.textBoxTopRightY.Size = new System.Drawing.Size(38, 20);
            this.textBoxTopRightY.TabIndex = 11;
            this.textBoxTopRightY.TextChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // textBoxTopRightX
            // 
            this.textBoxTopRightX.FilterType = FilterType.INT;
            this.textBoxTopRightX.Location = new System.Drawing.Point(117, 31);
            this.textBoxTopRightX.MaxLength = 5;
            this.textBoxTopRightX.Name = "textBoxTopRightX";
            this.textBoxTopRightX.Size = new System.Drawing.Size(38, 20);
            this.textBoxTopRightX.TabIndex = 3;
            this.textBoxTopRightX.TextChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // textBoxTopLeftY
            // 
            this.textBoxTopLeftY.FilterType = FilterType.INT;
            this.textBoxTopLeftY.Location = new System.Drawing.Point(12, 71);
            this.textBoxTopLeftY.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.textBoxTopLeftY.MaxLength = 5;
            this.textBoxTopLeftY.Name = "textBoxTopLeftY";
            this.textBoxTopLeftY.Size = new System.Drawing.Size(38, 20);
            this.textBoxTopLeftY.TabIndex = 7;
            this.textBoxTopLeftY.TextChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // textBoxTopLeftX
            // 
            this.textBoxTopLeftX.FilterType = FilterType.UINT;
            this.textBoxTopLeftX.Location = new System.Drawing.Point(73, 31);
            this.textBoxTopLeftX.MaxLength = 5;
            this.textBoxTopLeftX.Name = "textBoxTopLeftX";
            this.textBoxTopLeftX.Size = new System.Drawing.Size(38, 20);
            this.textBoxTopLeftX.TabIndex = 2;
            this.textBoxTopLeftX.TextChanged += new System.EventHandler(this.TokenControlsChanged);
            // 
            // RoundedRectangleConfigDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(715, 207);
            this.Controls.Add(this.trackBarOutlineBrushAngle);
            this.Controls.Add(this.trackBarFillBrushAngle);
            this.Controls.Add(this.buttonResetDefaults);
            this.Controls.Add(this.checkBoxBottomLeft);
            this.Controls.Add(this.checkBoxBottomRight);
            this.Controls.Add(this.checkBoxTopRight);
            this.Controls.Add(this.checkBoxTopLeft);
            this.Controls.Add(this.checkBoxIndependentRadii);
            this.Controls.Add(this.labelScalingKey);
            this.Controls.Add(this.panelScalingKey);
            this.Controls.Add(this.trackBarRight);
            this.Controls.Add(this.trackBarBottom);
            this.Controls.Add(this.trackBarLeft);
            this.Controls.Add(this.trackBarTop);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.textBoxOutlineBrushAngle);
            this.Controls.Add(this.comboBoxOutlineLinearGradientMode);
            this.Controls.Add(this.textBoxBottomRightY);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.textBoxBottomRightX);
            this.Controls.Add(this.textBoxBottomLeftX);
            this.Controls.Add(this.textBoxBottomLeftY);
            this.Controls.Add(this.textBoxTopRightY);
            this.Controls.Add(this.checkBoxOutline);
            this.Controls.Add(this.textBoxTopRightX);
            this.Controls.Add(this.checkBoxFill);
            this.Controls.Add(this.checkBoxAntialias);
            this.Controls.Add(this.textBoxFillBrushAngle);
            this.Controls.Add(this.textBoxTopLeftY);
            this.Controls.Add(this.comboBoxFillLinearGradientMode);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxTopLeftX);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.panelScalingRight);
            this.Controls.Add(this.panelScalingBottom);
            this.Controls.Add(this.panelScalingLeft);
            this.Controls.Add(this.panelScalingTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RoundedRectangleConfigDialog";
            this.Text = "Rounded Rectangle";
            this.Load += new System.EventHandler(this.RoundedRectangleConfigDialog_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RoundedRectangleConfigDialog_FormClosing);
            this.Controls.SetChildIndex(this.panelScalingTop, 0);
            this.Controls.SetChildIndex(this.panelScalingLeft, 0);
            this.Controls.SetChildIndex(this.panelScalingBottom, 0);
            this.Controls.SetChildIndex(this.panelScalingRight, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.textBoxTopLeftX, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.comboBoxFillLinearGradientMode, 0);
            this.Controls.SetChildIndex(this.textBoxTopLeftY, 0);
            this.Controls.SetChildIndex(this.textBoxFillBrushAngle, 0);
            this.Controls.SetChildIndex(this.checkBoxAntialias, 0);
            this.Controls.SetChildIndex(this.checkBoxFill, 0);
            this.Controls.SetChildIndex(this.textBoxTopRightX, 0);
            this.Controls.SetChildIndex(this.checkBoxOutline, 0);
            this.Controls.SetChildIndex(this.textBoxTopRightY, 0);
            this.Controls.SetChildIndex(this.textBoxBottomLeftY, 0);
            this.Controls.SetChildIndex(this.textBoxBottomLeftX, 0);
            this.Controls.SetChildIndex(this.textBoxBottomRightX, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.textBoxBottomRightY, 0);
            this.Controls.SetChildIndex(this.comboBoxOutlineLinearGradientMode, 0);
            this.Controls.SetChildIndex(this.textBoxOutlineBrushAngle, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.panel3, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.trackBarTop, 0);
            this.Controls.SetChildIndex(this.trackBarLeft, 0);
            this.Controls.SetChildIndex(this.trackBarBottom, 0);
            this.Controls.SetChildIndex(this.trackBarRight, 0);
            this.Controls.SetChildIndex(this.panelScalingKey, 0);
            this.Controls.SetChildIndex(this.labelScalingKey, 0);
            this.Controls.SetChildIndex(this.checkBoxIndependentRadii, 0);
            this.Controls.SetChildIndex(this.checkBoxTopLeft, 0);
            this.Controls.SetChildIndex(this.checkBoxTopRight, 0);
            this.Controls.SetChildIndex(this.checkBoxBottomRight, 0);
            this.Controls.SetChildIndex(this.checkBoxBottomLeft, 0);
            this.Controls.SetChildIndex(this.buttonResetDefaults, 0);
            this.Controls.SetChildIndex(this.trackBarFillBrushAngle, 0);
            this.Controls.SetChildIndex(this.trackBarOutlineBrushAngle, 0);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarFillBrushAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOutlineBrushAngle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonOK;
        private FilteredTextBox textBoxTopLeftX;
        private System.Windows.Forms.ComboBox comboBoxFillLinearGradientMode;
        private FilteredTextBox textBoxFillBrushAngle;
        private System.Windows.Forms.ToolTip toolTip1;
        private FilteredTextBox textBoxTopLeftY;
        private System.Windows.Forms.CheckBox checkBoxAntialias;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBoxFill;
        private System.Windows.Forms.CheckBox checkBoxOutline;
        private FilteredTextBox textBoxTopRightX;
        private FilteredTextBox textBoxTopRightY;
        private FilteredTextBox textBoxBottomLeftY;
        private FilteredTextBox textBoxBottomLeftX;
        private FilteredTextBox textBoxBottomRightX;
        private FilteredTextBox textBoxBottomRightY;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButtonFillPrimaryColour;
        private System.Windows.Forms.RadioButton radioButtonFillSecondaryColour;
        private System.Windows.Forms.RadioButton radioButtonFillLinearGradient;
        private System.Windows.Forms.RadioButton radioButtonOutlineLinearGradient;
        private System.Windows.Forms.RadioButton radioButtonOutlineSecondaryColour;
        private System.Windows.Forms.RadioButton radioButtonOutlinePrimaryColour;
        private FilteredTextBox textBoxOutlineBrushAngle;
        private System.Windows.Forms.ComboBox comboBoxOutlineLinearGradientMode;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TrackBar trackBarTop;
        private System.Windows.Forms.TrackBar trackBarLeft;
        private System.Windows.Forms.TrackBar trackBarBottom;
        private System.Windows.Forms.TrackBar trackBarRight;
        private System.Windows.Forms.Panel panelScalingTop;
        private System.Windows.Forms.Panel panelScalingLeft;
        private System.Windows.Forms.Panel panelScalingBottom;
        private System.Windows.Forms.Panel panelScalingRight;
        private System.Windows.Forms.Panel panelScalingKey;
        private System.Windows.Forms.Label labelScalingKey;
        private System.Windows.Forms.CheckBox checkBoxIndependentRadii;
        private System.Windows.Forms.CheckBox checkBoxTopLeft;
        private System.Windows.Forms.CheckBox checkBoxTopRight;
        private System.Windows.Forms.CheckBox checkBoxBottomRight;
        private System.Windows.Forms.CheckBox checkBoxBottomLeft;
        private System.Windows.Forms.Button buttonResetDefaults;
        private System.Windows.Forms.TrackBar trackBarFillBrushAngle;
        private System.Windows.Forms.TrackBar trackBarOutlineBrushAngle;
    }
}
