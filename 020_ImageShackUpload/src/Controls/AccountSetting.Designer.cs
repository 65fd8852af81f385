namespace ImageShackUpload.Controls
{
    partial class AccountSetting
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbSetting = new System.Windows.Forms.TextBox();
            this.lblSettingName = new System.Windows.Forms.Label();
            this.llTitle = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // tbSetting
            // 
            this.tbSetting.Location = new System.Drawing.Point(100, 0);
            this.tbSetting.Name = "tbSetting";
            this.tbSetting.Size = new System.Drawing.Size(193, 20);
            this.tbSetting.TabIndex = 4;
            // 
            // lblSettingName
            // 
            this.lblSettingName.AutoSize = true;
            this.lblSettingName.Location = new System.Drawing.Point(0, 3);
            this.lblSettingName.Name = "lblSettingName";
            this.lblSettingName.Size = new System.Drawing.Size(76, 13);
            this.lblSettingName.TabIndex = 5;
            this.lblSettingName.Text = "Setting name:";
            // 
            // llTitle
            // 
            this.llTitle.AutoSize = true;
            this.llTitle.Location = new System.Drawing.Point(299, 3);
            this.llTitle.Name = "llTitle";
            this.llTitle.Size = new System.Drawing.Size(86, 13);
            this.llTitle.TabIndex = 29;
            this.llTitle.TabStop = true;
            this.llTitle.Text = "Get account info";
            this.llTitle.Visible = false;
            this.llTitle.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llTitle_LinkClicked);
            // 
            // AccountSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.llTitle);
            this.Controls.Add(this.lblSettingName);
            this.Controls.Add(this.tbSetting);
            this.Name = "AccountSetting";
            this.Size = new System.Drawing.Size(400, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.TextBox tbSetting;
        public System.Windows.Forms.Label lblSettingName;
        public System.Windows.Forms.LinkLabel llTitle;
    }
}
