// Stand-in for the Paint.NET host's API (see README): the host's one-slider dialog and its token.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    public class AmountEffectConfigToken : EffectConfigToken
    {
        public AmountEffectConfigToken(int amount)
        {
            Amount = amount;
        }

        public int Amount { get; set; }

        public override object Clone() => new AmountEffectConfigToken(Amount);
    }

    public class AmountEffectConfigDialog : EffectConfigDialog
    {
        private readonly Label label = new Label { Location = new Point(10, 10), AutoSize = true };
        private readonly TrackBar slider = new TrackBar { Location = new Point(10, 35), Width = 220, TickStyle = TickStyle.None };
        private readonly NumericUpDown number = new NumericUpDown { Location = new Point(235, 35), Width = 60 };
        private readonly Label units = new Label { Location = new Point(300, 37), AutoSize = true };

        public AmountEffectConfigDialog()
        {
            ClientSize = new Size(360, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(190, 75) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 75) };
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { label, slider, number, units, ok, cancel });
            slider.ValueChanged += (s, e) => { number.Value = slider.Value; FinishTokenUpdate(); };
            number.ValueChanged += (s, e) => slider.Value = (int)number.Value;
            SetRange(slider.Minimum, slider.Maximum);
        }

        public int SliderMinimum
        {
            get => slider.Minimum;
            set => SetRange(value, Math.Max(value, slider.Maximum));
        }

        public int SliderMaximum
        {
            get => slider.Maximum;
            set => SetRange(Math.Min(value, slider.Minimum), value);
        }

        public string SliderLabel
        {
            get => label.Text;
            set => label.Text = value;
        }

        public string SliderUnitsName
        {
            get => units.Text;
            set => units.Text = value;
        }

        /// <summary>The token's amount is kept within the slider's range.</summary>
        private void SetRange(int min, int max)
        {
            number.Minimum = slider.Minimum = min;
            number.Maximum = slider.Maximum = max;
            AmountEffectConfigToken token = (AmountEffectConfigToken)theEffectToken;
            token.Amount = Math.Max(min, Math.Min(max, token.Amount));
            slider.Value = token.Amount;
        }

        protected override void InitialInitToken() => theEffectToken = new AmountEffectConfigToken(10);

        protected override void InitTokenFromDialog() => ((AmountEffectConfigToken)theEffectToken).Amount = slider.Value;

        protected override void InitDialogFromToken(EffectConfigToken effectToken) =>
            slider.Value = Math.Max(slider.Minimum, Math.Min(slider.Maximum, ((AmountEffectConfigToken)effectToken).Amount));
    }
}
