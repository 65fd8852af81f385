/*
 * Builds the LightRays form in code and mirrors it into a LightRaysConfigToken.
 * InitTokenFromDialog copies the six amounts and seven switches into the token's fields, and
 * InitDialogFromToken sets the controls from a clone of a token. AddAmount and AddSwitch each add
 * one control that signals FinishTokenUpdate. The position buttons write only the two offset
 * boxes, whose own handlers then pass the change on. OK signals once more and closes with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Settings dialog for LightRays: ray count, centre offset (50 puts the centre on the edge; the
    /// nine position buttons set it to a corner, an edge middle or the middle), length, rotation,
    /// gradient extension and the seven switches. Every change goes to the token through
    /// FinishTokenUpdate.
    /// </summary>
    public class LightRaysConfigDialog : EffectConfigDialog
    {
        /// <summary>
        /// The six boxes map in order onto token.amount1..amount6: rays, centre X, centre Y,
        /// length, rotation and gradient extension.
        /// </summary>
        private NumericUpDown nudAmount1;
        private NumericUpDown nudAmount2;
        private NumericUpDown nudAmount3;
        private NumericUpDown nudAmount4;
        private NumericUpDown nudAmount5;
        private NumericUpDown nudAmount6;
        /// <summary>
        /// Each switch maps to the bool token field spelt like its name without the cb prefix, in
        /// lower case.
        /// </summary>
        private CheckBox cbAntiA;
        private CheckBox cbFilld;
        private CheckBox cbAlpGrd;
        private CheckBox cbColGrd;
        private CheckBox cbColSwp;
        private CheckBox cbGrdSwp;
        private CheckBox cbGrdRay;
        private Button buttonOK;
        private Button buttonCancel;

        public LightRaysConfigDialog()
        {
            InitializeComponent();
        }

        protected override void InitialInitToken()
        {
            theEffectToken = new LightRaysConfigToken();
        }

        protected override void InitTokenFromDialog()
        {
            LightRaysConfigToken token = (LightRaysConfigToken)EffectToken;
            token.amount1 = (int)nudAmount1.Value;
            token.amount2 = (int)nudAmount2.Value;
            token.amount3 = (int)nudAmount3.Value;
            token.amount4 = (int)nudAmount4.Value;
            token.amount5 = (int)nudAmount5.Value;
            token.amount6 = (int)nudAmount6.Value;
            token.antia = cbAntiA.Checked;
            token.filld = cbFilld.Checked;
            token.alpgrd = cbAlpGrd.Checked;
            token.colgrd = cbColGrd.Checked;
            token.colswp = cbColSwp.Checked;
            token.grdswp = cbGrdSwp.Checked;
            token.grdray = cbGrdRay.Checked;
        }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            // A copy, because each control set here writes the whole dialog back into the token.
            LightRaysConfigToken token = (LightRaysConfigToken)effectToken.Clone();
            // Each value must lie in its box range (amount1 0..1000, amount4 0..400, amount6
            // 0..200, the rest -100..100), because NumericUpDown refuses a Value outside
            // Minimum..Maximum.
            nudAmount1.Value = token.amount1;
            nudAmount2.Value = token.amount2;
            nudAmount3.Value = token.amount3;
            nudAmount4.Value = token.amount4;
            nudAmount5.Value = token.amount5;
            nudAmount6.Value = token.amount6;
            cbAntiA.Checked = token.antia;
            cbFilld.Checked = token.filld;
            cbAlpGrd.Checked = token.alpgrd;
            cbColGrd.Checked = token.colgrd;
            cbColSwp.Checked = token.colswp;
            cbGrdSwp.Checked = token.grdswp;
            cbGrdRay.Checked = token.grdray;
        }

        private NumericUpDown AddAmount(string name, string caption, int y, int min, int max, int value)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, y + 2), AutoSize = true });
            // Value is set in the initializer before the ValueChanged handler is attached, so the
            // starting value does not signal FinishTokenUpdate while the form is still being
            // built.
            NumericUpDown nud = new NumericUpDown { Name = name, Location = new Point(130, y), Size = new Size(60, 20), Minimum = min, Maximum = max, Value = value };
            nud.ValueChanged += (s, e) => FinishTokenUpdate();
            Controls.Add(nud);
            return nud;
        }

        private CheckBox AddSwitch(string name, string caption, int x, int y, bool value)
        {
            // Checked is set before the handler is attached, so the default does not signal a
            // change during construction.
            CheckBox cb = new CheckBox { Name = name, Text = caption, Location = new Point(x, y), AutoSize = true, Checked = value };
            cb.CheckedChanged += (s, e) => FinishTokenUpdate();
            Controls.Add(cb);
            return cb;
        }

        /// <summary>
        /// One of the nine buttons that put the centre on a corner, an edge middle or the middle.
        /// </summary>
        private void AddPosition(string name, Bitmap image, int column, int row)
        {
            // The buttons are 28 pixels wide on a 30-pixel grid from (250, 12); column 0..2 runs
            // left to right and row 0..2 top to bottom.
            Button button = new Button { Name = name, Image = image, Location = new Point(250 + column * 30, 12 + row * 30), Size = new Size(28, 28) };
            button.Click += (s, e) =>
            {
                // Column or row 0, 1, 2 gives -50, 0, 50; for example buttonBR (2, 2) sets X 50
                // and Y 50. Each box whose Value actually changes fires its own handler, so one
                // click can signal up to twice.
                nudAmount2.Value = (column - 1) * 50;
                nudAmount3.Value = (row - 1) * 50;
            };
            Controls.Add(button);
        }

        /// <summary>
        /// Amount rows step 28 pixels down from y 12; the switches form a left column and a right
        /// column below the position grid.
        /// </summary>
        private void InitializeComponent()
        {
            nudAmount1 = AddAmount("nudAmount1", "Rays", 12, 0, 1000, 50);
            nudAmount2 = AddAmount("nudAmount2", "Centre offset X", 40, -100, 100, 0);
            nudAmount3 = AddAmount("nudAmount3", "Centre offset Y", 68, -100, 100, 0);
            nudAmount4 = AddAmount("nudAmount4", "Length (%)", 96, 0, 400, 100);
            nudAmount5 = AddAmount("nudAmount5", "Rotation", 124, -100, 100, 0);
            nudAmount6 = AddAmount("nudAmount6", "Gradient extension", 152, 0, 200, 0);
            AddPosition("buttonTL", LightRaysResource.tl, 0, 0);
            AddPosition("buttonTC", LightRaysResource.tc, 1, 0);
            AddPosition("buttonTR", LightRaysResource.tr, 2, 0);
            AddPosition("buttonCL", LightRaysResource.cl, 0, 1);
            AddPosition("buttonCC", LightRaysResource.cc, 1, 1);
            AddPosition("buttonCR", LightRaysResource.cr, 2, 1);
            AddPosition("buttonBL", LightRaysResource.bl, 0, 2);
            AddPosition("buttonBC", LightRaysResource.bc, 1, 2);
            AddPosition("buttonBR", LightRaysResource.br, 2, 2);
            cbAntiA = AddSwitch("cbAntiA", "Antialiasing", 12, 184, true);
            cbFilld = AddSwitch("cbFilld", "Filled rays", 12, 208, true);
            cbColSwp = AddSwitch("cbColSwp", "Swap colours", 12, 232, false);
            cbAlpGrd = AddSwitch("cbAlpGrd", "Alpha gradient", 210, 110, false);
            cbColGrd = AddSwitch("cbColGrd", "Colour gradient", 210, 134, false);
            cbGrdSwp = AddSwitch("cbGrdSwp", "Reverse gradient", 210, 158, false);
            cbGrdRay = AddSwitch("cbGrdRay", "Gradient across rays", 210, 182, false);
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(192, 264), Size = new Size(75, 23) };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(273, 264), Size = new Size(75, 23) };
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Click += (s, e) => Close();

            Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(360, 299);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Text = LightRays.LightRays.StaticName;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            FinishTokenUpdate();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
