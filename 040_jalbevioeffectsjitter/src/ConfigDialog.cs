/*
 * Copies jitter settings between a ConfigToken and the dialog's controls in both directions,
 * keeping each slider and its number box in step. Every setting change ends in FinishTokenUpdate,
 * so edits go to the base dialog as they happen.
 */
using System;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;

namespace jalbevio.effects.jitter
{
	public partial class ConfigDialog : PaintDotNet.Effects.EffectConfigDialog
	{
		/// <summary>
		/// Holds the default settings; the reset buttons read it, so it must never be edited.
		/// </summary>
		ConfigToken freshToken=new ConfigToken();
		
		public ConfigDialog()
		{
			InitializeComponent();
		}
		
		protected override void InitDialogFromToken(EffectConfigToken effectToken)
		{
			ConfigToken token=(ConfigToken)effectToken;
			
			udAngle.Value=token.Angle;
			udWidth.Value=token.Width;
			udDistance.Value=token.Distance;
			udSeed.Value=token.Seed;
			chkWrap.Checked=token.Wrap;
		}
		
		protected override void InitialInitToken()
		{
			// Cloned so that later edits to the working token leave freshToken's defaults intact.
			theEffectToken=(EffectConfigToken)freshToken.Clone();
		}

		protected override void InitTokenFromDialog()
		{
			ConfigToken token=(ConfigToken)theEffectToken;
			
			token.Wrap=chkWrap.Checked;
			token.Seed=(int)udSeed.Value;
			token.Angle=udAngle.Value;
			
			token.Distance=(int)udDistance.Value;
			token.Width=(int)udWidth.Value;
		}

		void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		
		void btnOk_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		void sldDistance_Scroll(object sender, System.EventArgs e)
		{
			// Only the number box is set; its ValueChanged handler then moves the slider and
			// finishes the update, so the slider and box ranges (1 to 500) must match.
			udDistance.Value=sldDistance.Value;
		}
		
		void sldWidth_Scroll(object sender, System.EventArgs e)
		{
			udWidth.Value=sldWidth.Value;
		}
		
		void udDistance_ValueChanged(object sender, System.EventArgs e)
		{
			sldDistance.Value=(int)udDistance.Value;
			FinishTokenUpdate();
		}

		void udWidth_ValueChanged(object sender, System.EventArgs e)
		{
			sldWidth.Value=(int)udWidth.Value;
			FinishTokenUpdate();
		}

		void udSeed_ValueChanged(object sender, System.EventArgs e)
		{
			FinishTokenUpdate();
		}
		
		void udAngle_ValueChanged(object sender, System.EventArgs e)
		{
			angle.ValueDouble=(double)udAngle.Value;
			FinishTokenUpdate();
		}
		
		void btnResetDistance_Click(object sender, System.EventArgs e)
		{
			// Flows through udDistance_ValueChanged, which updates the slider and the token.
			udDistance.Value=freshToken.Distance;
		}
		
		void btnResetWidth_Click(object sender, System.EventArgs e)
		{
			udWidth.Value=freshToken.Width;
		}
		
		Random rand=new Random();
		void btnReseed_Click(object sender, System.EventArgs e)
		{
			// Next() returns 0 up to int.MaxValue minus one, inside udSeed's range of 0 to
			// int.MaxValue.
			udSeed.Value=rand.Next();
		}
		void angle_ValueChanged(object sender, System.EventArgs e)
		{
			// Routing through udAngle sends chooser edits through the same update path as typed
			// angles.
			udAngle.Value=(decimal)angle.ValueDouble;
		}

		void chkWrap_CheckedChanged(object sender, System.EventArgs e)
		{
			FinishTokenUpdate();
		}
		
		void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			PdnInfo.OpenUrl(this, "http://plugins.example/donate.html");
		}
	}
}
