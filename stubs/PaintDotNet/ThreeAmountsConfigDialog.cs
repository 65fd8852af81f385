// Stand-in for the Paint.NET host's API (see README): the host's dialog with three labelled sliders and its tokens.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    public class TwoAmountsConfigToken : EffectConfigToken
    {
        public TwoAmountsConfigToken(int amount1, int amount2)
        {
            Amount1 = amount1;
            Amount2 = amount2;
        }

        protected TwoAmountsConfigToken(TwoAmountsConfigToken copyMe) : base(copyMe)
        {
            Amount1 = copyMe.Amount1;
            Amount2 = copyMe.Amount2;
        }

        public int Amount1 { get; set; }
        public int Amount2 { get; set; }

        public override object Clone() => new TwoAmountsConfigToken(this);
    }

    public class ThreeAmountsConfigToken : TwoAmountsConfigToken
    {
        public ThreeAmountsConfigToken(int amount1, int amount2, int amount3) : base(amount1, amount2)
        {
            Amount3 = amount3;
        }

        protected ThreeAmountsConfigToken(ThreeAmountsConfigToken copyMe) : base(copyMe)
        {
            Amount3 = copyMe.Amount3;
        }

        public int Amount3 { get; set; }

        public override object Clone() => new ThreeAmountsConfigToken(this);
    }

    /// <summary>
    /// Three captioned sliders (named amount1Slider..amount3Slider) with OK and Cancel. Ranges and defaults may be
    /// set in any order; values are kept within the range, and a default set later also goes into the token.
    /// </summary>
    public class ThreeAmountsConfigDialog : EffectConfigDialog
    {
        private readonly Label[] captions = new Label[3];
        private readonly TrackBar[] sliders = new TrackBar[3];
        private readonly Label[] values = new Label[3];
        private readonly int[] defaults = new int[3];
        private bool updating;

        public ThreeAmountsConfigDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(400, 3 * 75 + 45);
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                captions[i] = new Label { Location = new Point(10, 10 + 75 * i), Size = new Size(380, 18), UseMnemonic = false };
                sliders[i] = new TrackBar { Name = "amount" + (i + 1) + "Slider", Location = new Point(10, 30 + 75 * i), Size = new Size(310, 45), Minimum = 0, Maximum = 100 };
                values[i] = new Label { Location = new Point(330, 35 + 75 * i), Size = new Size(60, 18), Text = "0" };
                sliders[i].ValueChanged += (s, e) => OnSliderChanged(n);
                Controls.AddRange(new Control[] { captions[i], sliders[i], values[i] });
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(230, 3 * 75 + 10), Size = new Size(75, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(315, 3 * 75 + 10), Size = new Size(75, 25) };
            ok.Click += (s, e) => FinishTokenUpdate();
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Amount1Label { set => captions[0].Text = value; }
        public string Amount2Label { set => captions[1].Text = value; }
        public string Amount3Label { set => captions[2].Text = value; }

        public int Amount1Minimum { set => SetRange(0, value, Math.Max(value, sliders[0].Maximum)); }
        public int Amount2Minimum { set => SetRange(1, value, Math.Max(value, sliders[1].Maximum)); }
        public int Amount3Minimum { set => SetRange(2, value, Math.Max(value, sliders[2].Maximum)); }

        public int Amount1Maximum { set => SetRange(0, Math.Min(value, sliders[0].Minimum), value); }
        public int Amount2Maximum { set => SetRange(1, Math.Min(value, sliders[1].Minimum), value); }
        public int Amount3Maximum { set => SetRange(2, Math.Min(value, sliders[2].Minimum), value); }

        public int Amount1Default { set => SetDefault(0, value); }
        public int Amount2Default { set => SetDefault(1, value); }
        public int Amount3Default { set => SetDefault(2, value); }

        protected override void InitialInitToken()
        {
            theEffectToken = new ThreeAmountsConfigToken(0, 0, 0);
        }

        protected override void InitTokenFromDialog()
        {
            ThreeAmountsConfigToken token = (ThreeAmountsConfigToken)theEffectToken;
            token.Amount1 = sliders[0].Value;
            token.Amount2 = sliders[1].Value;
            token.Amount3 = sliders[2].Value;
        }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            ThreeAmountsConfigToken token = (ThreeAmountsConfigToken)effectToken;
            updating = true;
            SetSlider(0, token.Amount1);
            SetSlider(1, token.Amount2);
            SetSlider(2, token.Amount3);
            updating = false;
        }

        private void SetRange(int i, int minimum, int maximum)
        {
            updating = true;
            sliders[i].Minimum = Math.Min(minimum, sliders[i].Maximum);
            sliders[i].Maximum = maximum;
            sliders[i].Minimum = minimum;
            sliders[i].TickFrequency = Math.Max(1, (maximum - minimum) / 10);
            updating = false;
            SetDefault(i, defaults[i]);
        }

        private void SetDefault(int i, int value)
        {
            defaults[i] = value;
            updating = true;
            SetSlider(i, value);
            updating = false;
            ThreeAmountsConfigToken token = (ThreeAmountsConfigToken)theEffectToken;
            int v = sliders[i].Value;
            if (i == 0) token.Amount1 = v;
            else if (i == 1) token.Amount2 = v;
            else token.Amount3 = v;
        }

        private void SetSlider(int i, int value)
        {
            sliders[i].Value = Math.Max(sliders[i].Minimum, Math.Min(sliders[i].Maximum, value));
            values[i].Text = sliders[i].Value.ToString();
        }

        private void OnSliderChanged(int i)
        {
            values[i].Text = sliders[i].Value.ToString();
            if (!updating)
                FinishTokenUpdate();
        }
    }
}
