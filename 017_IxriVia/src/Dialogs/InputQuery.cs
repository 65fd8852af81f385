/*
 * A modal text-input dialog with a label, a text box and OK and Cancel buttons, plus static Show
 * overloads that return whether the user confirmed. The caller's value fills the box, and the
 * edited text is written back only on OK. A validator runs on the OK click, and a throw from it
 * stops the dialog from closing. The numeric overloads format the value as text, check that it
 * parses and is in range, and parse it back after OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxriVia.Mathematics;

namespace IxriVia.Dialogs
{
    public class InputQuery : Form
    {
        const string floatFormat = "0.####";

        private IContainer components;
        private Button cancelButton;
        private Button okButton;
        protected Label label;
        protected TextBox textBox;
        /// <summary>
        /// Set by Show before ShowDialog; the OK handler calls it with no null check, so a dialog
        /// shown without Show needs it assigned first.
        /// </summary>
        ValidateString validateString;

        public delegate void ValidateString(string str);

        public InputQuery()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // If the validator throws, the next line is skipped, so this click does not close the
            // dialog with OK.
            validateString(textBox.Text);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK; Cancel, Escape (via CancelButton) or
        /// closing the window leave strValue untouched.
        /// </summary>
        public static bool Show(String text, String caption, ref String strValue, ValidateString validateString, int width)
        {
            using InputQuery dlg = new InputQuery();
            
            dlg.Width = width;
            dlg.Text = caption; 
            dlg.label.Text = text;
            dlg.textBox.Text = strValue;
            dlg.validateString = validateString;
            
            dlg.ShowInTaskbar = false;
           
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                strValue = dlg.textBox.Text;
                return true;
            }
            return false;
        }

        public static bool Show(String text, String caption, ref String strValue)
        {
            // The empty lambda accepts any text.
            return Show(text, caption, ref strValue, (str) => {}, 300);
        }

        public static bool Show(String text, String caption, ref double doubleValue, double min, double max)
        {
            // "0.####" keeps at most four decimals, so 3.14159 shows as "3.1416" and 2.0 as "2".
            String strValue = doubleValue.ToString(floatFormat);
            bool result = Show(text, caption, ref strValue, (str) => 
                  {
                      // Text that is not a number makes double.Parse throw, which also keeps the
                      // dialog open.
                      if (!double.Parse(str).InRange(min, max))
                          throw new Exception(String.Format("Value is not in the allowed range {0:0.####} to {1:0.####}.", min, max));
                  }, 250);

            if (result)
                doubleValue = double.Parse(strValue);
            return result;
        }

        public static bool Show(String text, String caption, ref int intValue, int min, int max)
        {
            String strValue = intValue.ToString();
            bool result = Show(text, caption, ref strValue, (str) =>
                  {
                      if (!int.Parse(str).InRange(min, max))
                          throw new Exception(String.Format("Value is not in the allowed range {0} to {1}.", min, max));
                  }, 250);

            if (result)
                intValue = int.Parse(strValue);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton makes Enter click OK and run the validator; CancelButton makes Escape
        /// return Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.label = new System.Windows.Forms.Label();
            this.textBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(392, 59);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(311, 59);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(12, 9);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(29, 13);
            this.label.TabIndex = 2;
            this.label.Text = "label";
            // 
            // textBox
            // 
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.Location = new System.Drawing.Point(15, 25);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(452, 20);
            this.textBox.TabIndex = 0;
            // 
            // InputQuery
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(479, 94);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.label);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputQuery";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
