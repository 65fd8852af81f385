/*
 * Edits the two Transparency settings in a fixed dialog whose slider and number box mirror each
 * other over -100 to 100. The number box and checkbox commit each change through
 * FinishTokenUpdate. The slider commits only by moving the number box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;

namespace Transparency
{
    /// <summary>
    /// Settings dialog: the amount (-100 takes alpha to 0, 100 takes it to 255) and whether fully
    /// transparent pixels are left as they are. Every change goes to the token through
    /// FinishTokenUpdate.
    /// </summary>
    public class EffectPluginConfigDialog : EffectConfigDialog
    {
        private TrackBar tbAmount;
        private NumericUpDown nudAmount;
        private CheckBox cbIgnore;
        private Button buttonOK;
        private Button buttonCancel;

        public EffectPluginConfigDialog()
        {
            InitializeComponent();
        }

        protected override void InitialInitToken()
        {
            theEffectToken = new EffectPluginConfigToken();
        }

        /// <summary>
        /// Writes into the current token in place; the cast expects the token type that
        /// InitialInitToken creates.
        /// </summary>
        protected override void InitTokenFromDialog()
        {
            EffectPluginConfigToken token = (EffectPluginConfigToken)EffectToken;
            token.amount = (int)nudAmount.Value;
            token.IgnoreTransparentPixels = cbIgnore.Checked;
        }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            // A copy, because each control set here writes the whole dialog back into the token.
            EffectPluginConfigToken token = (EffectPluginConfigToken)effectToken.Clone();
            nudAmount.Value = token.amount;
            cbIgnore.Checked = token.IgnoreTransparentPixels;
        }

        private void InitializeComponent()
        {
            Label label = new Label { Text = "Amount", Location = new Point(12, 12), AutoSize = true };
            tbAmount = new TrackBar { Name = "tbAmount", Location = new Point(12, 32), Size = new Size(200, 45), Minimum = -100, Maximum = 100, TickFrequency = 10 };
            nudAmount = new NumericUpDown { Name = "nudAmount", Location = new Point(220, 32), Size = new Size(60, 20), Minimum = -100, Maximum = 100 };
            cbIgnore = new CheckBox { Name = "cbIgnore", Text = "Ignore transparent pixels", Location = new Point(12, 84), AutoSize = true, Checked = true };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(124, 116), Size = new Size(75, 23) };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(205, 116), Size = new Size(75, 23) };

            tbAmount.Scroll += (s, e) => nudAmount.Value = tbAmount.Value;
            nudAmount.ValueChanged += (s, e) => { tbAmount.Value = (int)nudAmount.Value; FinishTokenUpdate(); };
            cbIgnore.CheckedChanged += (s, e) => FinishTokenUpdate();
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Click += (s, e) => Close();

            Controls.AddRange(new Control[] { label, tbAmount, nudAmount, cbIgnore, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(292, 151);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Text = EffectPlugin.StaticName;
        }

        /// <summary>
        /// Commits once more so the token matches the controls before the dialog reports OK.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            FinishTokenUpdate();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
