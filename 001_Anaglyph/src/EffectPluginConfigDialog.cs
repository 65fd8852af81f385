/*
 * Builds the anaglyph settings form in code and keeps it in step with an EffectPluginConfigToken.
 * InitTokenFromDialog copies the controls into the token, and InitDialogFromToken sets the
 * controls from a clone of a token. The numbers, the colour box and the glasses choice signal each
 * change as it happens. A file box signals only when it is left or a browse is confirmed, and a
 * changed file name drops that side's cached picture.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;

namespace Anaglyph
{
    /// <summary>
    /// Settings dialog: the left and right pictures, the offset of the left one, colour or grey
    /// output, the glasses (red/cyan or the green pairing), brightness and contrast. Every change
    /// goes to the token through FinishTokenUpdate.
    /// </summary>
    public class EffectPluginConfigDialog : EffectConfigDialog
    {
        /// <summary>
        /// Their text is compared with the token's file names, and only a difference clears the
        /// cached picture for that side.
        /// </summary>
        private TextBox tbLeftFile;
        private TextBox tbRightFile;
        private NumericUpDown nudX0;
        private NumericUpDown nudY0;
        private CheckBox cbIsColor;
        /// <summary>
        /// Only this radio button has a CheckedChanged handler. Both buttons share the Glasses
        /// group, so picking either one changes this one's state and still signals the change.
        /// </summary>
        private RadioButton rbRedCyan;
        private RadioButton rbGreenMagenta;
        private NumericUpDown nudBrightness;
        private NumericUpDown nudContrast;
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
            EffectPluginConfigToken token = (EffectPluginConfigToken)EffectToken;
            // The token keeps a loaded picture until it is cleared, so a new file is read afresh.
            if (token.LeftFile != tbLeftFile.Text)
            {
                token.LeftFile = tbLeftFile.Text;
                token.BmpLeft = null;
            }
            if (token.RightFile != tbRightFile.Text)
            {
                token.RightFile = tbRightFile.Text;
                token.BmpRight = null;
            }
            token.X0 = (int)nudX0.Value;
            token.Y0 = (int)nudY0.Value;
            token.IsColor = cbIsColor.Checked;
            // Green/magenta is held only as IsRedCyan being false.
            token.IsRedCyan = rbRedCyan.Checked;
            token.Brighthness = (int)nudBrightness.Value;
            token.Contrast = (int)nudContrast.Value;
        }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            // A copy, because each control set here writes the whole dialog back into the token.
            EffectPluginConfigToken token = (EffectPluginConfigToken)effectToken.Clone();
            // A null name shows as empty text. The next InitTokenFromDialog then sees the null
            // name differ from the empty box, so it stores the empty string and clears that side's
            // picture.
            tbLeftFile.Text = token.LeftFile ?? "";
            tbRightFile.Text = token.RightFile ?? "";
            // Each token value must lie within its box range (offsets -10000..10000, brightness
            // -255..255, contrast -100..100), because NumericUpDown refuses a Value outside
            // Minimum..Maximum.
            nudX0.Value = token.X0;
            nudY0.Value = token.Y0;
            cbIsColor.Checked = token.IsColor;
            rbRedCyan.Checked = token.IsRedCyan;
            rbGreenMagenta.Checked = !token.IsRedCyan;
            nudBrightness.Value = token.Brighthness;
            nudContrast.Value = token.Contrast;
        }

        private NumericUpDown AddNumber(string name, string caption, int y, int min, int max)
        {
            // The label and the box share one row at y; the label sits 2 pixels lower so its text
            // lines up with the box.
            Controls.Add(new Label { Text = caption, Location = new Point(12, y + 2), AutoSize = true });
            NumericUpDown nud = new NumericUpDown { Name = name, Location = new Point(110, y), Size = new Size(70, 20), Minimum = min, Maximum = max };
            nud.ValueChanged += (s, e) => FinishTokenUpdate();
            Controls.Add(nud);
            return nud;
        }

        private TextBox AddFile(string name, string caption, int y)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, y + 2), AutoSize = true });
            TextBox tb = new TextBox { Name = name, Location = new Point(110, y), Size = new Size(220, 20) };
            Button browse = new Button { Text = "...", Location = new Point(336, y - 1), Size = new Size(30, 22) };
            // A typed name is taken when the box is left, so no half-typed path is ever read.
            tb.Leave += (s, e) => FinishTokenUpdate();
            // A cancelled file dialog leaves the box and the token as they were.
            browse.Click += (s, e) =>
            {
                using (OpenFileDialog ofd = new OpenFileDialog { Filter = "Pictures|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|All files|*.*" })
                {
                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        tb.Text = ofd.FileName;
                        FinishTokenUpdate();
                    }
                }
            };
            Controls.Add(tb);
            Controls.Add(browse);
            return tb;
        }

        private void InitializeComponent()
        {
            tbLeftFile = AddFile("tbLeftFile", "Left picture", 12);
            tbRightFile = AddFile("tbRightFile", "Right picture", 40);
            nudX0 = AddNumber("nudX0", "Offset X", 72, -10000, 10000);
            nudY0 = AddNumber("nudY0", "Offset Y", 100, -10000, 10000);
            nudBrightness = AddNumber("nudBrightness", "Brightness", 128, -255, 255);
            nudContrast = AddNumber("nudContrast", "Contrast", 156, -100, 100);
            cbIsColor = new CheckBox { Name = "cbIsColor", Text = "Colour", Location = new Point(200, 72), AutoSize = true, Checked = true };
            GroupBox glasses = new GroupBox { Text = "Glasses", Location = new Point(200, 98), Size = new Size(166, 76) };
            rbRedCyan = new RadioButton { Name = "rbRedCyan", Text = "Red / cyan", Location = new Point(8, 20), AutoSize = true, Checked = true };
            rbGreenMagenta = new RadioButton { Name = "rbGreenMagenta", Text = "Green / magenta", Location = new Point(8, 46), AutoSize = true };
            glasses.Controls.Add(rbRedCyan);
            glasses.Controls.Add(rbGreenMagenta);
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(210, 188), Size = new Size(75, 23) };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(291, 188), Size = new Size(75, 23) };

            cbIsColor.CheckedChanged += (s, e) => FinishTokenUpdate();
            rbRedCyan.CheckedChanged += (s, e) => FinishTokenUpdate();
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Click += (s, e) => Close();

            Controls.AddRange(new Control[] { cbIsColor, glasses, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(378, 223);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Text = EffectPlugin.StaticName;
        }

        /// <summary>
        /// Enter triggers this through AcceptButton without taking focus from a file box, so that
        /// box's Leave may not have fired; this call takes the typed path.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            FinishTokenUpdate();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
