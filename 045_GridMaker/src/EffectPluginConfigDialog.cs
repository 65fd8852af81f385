/*
 * Builds a fixed-size settings dialog for the GridMaker effect from three small helpers, each
 * placing a label and a control at a given height. The two step boxes can be linked, so changing
 * either copies its value to the other. The combo boxes' selected indices and the checkbox states
 * are copied field by field into the token. Each control commits through FinishTokenUpdate, and OK
 * commits once more before closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Effects;
using PaintDotNet;

namespace GridMaker
{
    /// <summary>
    /// Settings dialog: the steps (linked or not), grid, checkerboard or dots, where the pattern
    /// starts, and the colour switches. Every change goes to the token through FinishTokenUpdate.
    /// </summary>
    public class EffectPluginConfigDialog : EffectConfigDialog
    {
        private NumericUpDown nudStepX;
        private NumericUpDown nudStepY;
        /// <summary>
        /// When checked, a change to either step box copies its value to the other; the copy back
        /// stops because the first box already holds that value and raises no further change. For
        /// example, X going from 10 to 12 sets Y to 12, and each box commits once.
        /// </summary>
        private CheckBox cbLinked;
        /// <summary>
        /// Selected indices are stored as the token's numbers, so the item order given in
        /// InitializeComponent fixes what each number means.
        /// </summary>
        private ComboBox cmbType;
        private ComboBox cmbDrawMode;
        private CheckBox cbAlpha;
        private CheckBox cbKeepBG;
        private CheckBox cbInvert;
        private CheckBox cbUseBrushWidth;
        private CheckBox cbUseVariation;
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

        protected override void InitTokenFromDialog()
        {
            // Edits the current token in place; the cast expects the type InitialInitToken
            // creates.
            EffectPluginConfigToken token = (EffectPluginConfigToken)EffectToken;
            token.GridStepX = (int)nudStepX.Value;
            token.GridStepY = (int)nudStepY.Value;
            token.Linked = cbLinked.Checked;
            token.Type = cmbType.SelectedIndex;
            token.DrawMode = cmbDrawMode.SelectedIndex;
            token.Alpha = cbAlpha.Checked;
            token.KeepBG = cbKeepBG.Checked;
            token.Invert = cbInvert.Checked;
            token.UseBrushWidth = cbUseBrushWidth.Checked;
            token.UseVariation = cbUseVariation.Checked;
        }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            // A copy, because each control set here writes the whole dialog back into the token.
            EffectPluginConfigToken token = (EffectPluginConfigToken)effectToken.Clone();
            // Unlinked while both steps are set, so neither overwrites the other.
            cbLinked.Checked = false;
            nudStepX.Value = token.GridStepX;
            nudStepY.Value = token.GridStepY;
            cbLinked.Checked = token.Linked;
            // The stored index must lie within the combo's items, 0 to 2 for Type and 0 to 3 for
            // DrawMode, or the assignment throws.
            cmbType.SelectedIndex = token.Type;
            cmbDrawMode.SelectedIndex = token.DrawMode;
            cbAlpha.Checked = token.Alpha;
            cbKeepBG.Checked = token.KeepBG;
            cbInvert.Checked = token.Invert;
            cbUseBrushWidth.Checked = token.UseBrushWidth;
            cbUseVariation.Checked = token.UseVariation;
        }

        /// <summary>
        /// Gives each step box a range of 1 to 1000 starting at 10; its ValueChanged handler is
        /// attached later, so this default commits nothing.
        /// </summary>
        private NumericUpDown AddStep(string name, string caption, int y)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, y + 2), AutoSize = true });
            // A step of 0 would divide by zero in the render, so 1 is the least.
            NumericUpDown nud = new NumericUpDown { Name = name, Location = new Point(90, y), Size = new Size(60, 20), Minimum = 1, Maximum = 1000, Value = 10 };
            Controls.Add(nud);
            return nud;
        }

        private ComboBox AddChoice(string name, string caption, int y, params string[] items)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, y + 3), AutoSize = true });
            ComboBox cmb = new ComboBox { Name = name, Location = new Point(90, y), Size = new Size(170, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            cmb.Items.AddRange(items);
            // Set before the handler is attached, so the first item is chosen without a token
            // update.
            cmb.SelectedIndex = 0;
            cmb.SelectedIndexChanged += (s, e) => FinishTokenUpdate();
            Controls.Add(cmb);
            return cmb;
        }

        private CheckBox AddSwitch(string name, string caption, int y)
        {
            CheckBox cb = new CheckBox { Name = name, Text = caption, Location = new Point(12, y), AutoSize = true };
            // Attached at once; the box starts unchecked and is not changed here, so building the
            // dialog raises no update.
            cb.CheckedChanged += (s, e) => FinishTokenUpdate();
            Controls.Add(cb);
            return cb;
        }

        /// <summary>
        /// The helpers add their own controls, and cbLinked and the buttons are added at the end;
        /// checking Linked makes Y take X's value.
        /// </summary>
        private void InitializeComponent()
        {
            nudStepX = AddStep("nudStepX", "Step X", 12);
            nudStepY = AddStep("nudStepY", "Step Y", 40);
            cbLinked = new CheckBox { Name = "cbLinked", Text = "Linked", Location = new Point(165, 26), AutoSize = true, Checked = true };
            cmbType = AddChoice("cmbType", "Type", 72, "Grid", "Checkerboard", "Dots");
            cmbDrawMode = AddChoice("cmbDrawMode", "Start", 100, "From bottom right", "Line at the centre", "Cell at the centre", "From top left");
            cbAlpha = AddSwitch("cbAlpha", "Alpha only (keep the picture's colours)", 132);
            cbKeepBG = AddSwitch("cbKeepBG", "Keep the background", 156);
            cbInvert = AddSwitch("cbInvert", "Swap primary and secondary colours", 180);
            cbUseBrushWidth = AddSwitch("cbUseBrushWidth", "Use the brush width for lines", 204);
            cbUseVariation = AddSwitch("cbUseVariation", "Dot size follows the picture's brightness", 228);
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(104, 260), Size = new Size(75, 23) };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(185, 260), Size = new Size(75, 23) };

            nudStepX.ValueChanged += (s, e) => { if (cbLinked.Checked) nudStepY.Value = nudStepX.Value; FinishTokenUpdate(); };
            nudStepY.ValueChanged += (s, e) => { if (cbLinked.Checked) nudStepX.Value = nudStepY.Value; FinishTokenUpdate(); };
            cbLinked.CheckedChanged += (s, e) => { if (cbLinked.Checked) nudStepY.Value = nudStepX.Value; FinishTokenUpdate(); };
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Click += (s, e) => Close();

            Controls.AddRange(new Control[] { cbLinked, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(272, 295);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Text = EffectPlugin.StaticName;
        }

        /// <summary>
        /// Commits once more so the token matches the controls before OK is reported.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            FinishTokenUpdate();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
