/*
 * Hosts the WPF mixer control inside a Paint.NET WinForms config dialog through an ElementHost,
 * and moves the red, green and blue weights between that control and the effect token. The
 * constructor copies the token's weights into the control. On load, a source thumbnail that fits
 * 180x150 is handed to the control so it can build its previews. The control raises
 * OnFinishUpdate, which calls FinishTokenUpdate so the token takes the values that
 * InitTokenFromDialog reads back. OK pushes the values once more before closing; Cancel just
 * closes.
 */
using MyWPFControls;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using PaintDotNet;
using PaintDotNet.Effects;
using WF = System.Windows.Forms;
using WF_INTEGRATION = System.Windows.Forms.Integration;

namespace GreyscaleWPF
{
	public class EffectPluginConfigDialog : EffectConfigDialog
	{
		WF_INTEGRATION.ElementHost elementHost;
		WPFUserControl wpfUserControl;
 		private Surface originalThumbnail;
		
		public EffectPluginConfigDialog()
			:base()
		{
			InitializeComponent();
			wpfUserControl = new WPFUserControl();
			wpfUserControl.OkButton.Click += OkButtonClick; 
			wpfUserControl.CancelButton.Click += CancelButtonClick;
			wpfUserControl.OnFinishUpdate += OnRenderImage;
			wpfUserControl.Red = ((EffectPluginConfigToken)this.theEffectToken).AmountRed;
			wpfUserControl.Green = ((EffectPluginConfigToken)this.theEffectToken).AmountGreen;
			wpfUserControl.Blue = ((EffectPluginConfigToken)this.theEffectToken).AmountBlue;
			// UpdateSliders copies the checked thumbnail's weights onto the sliders, so one
			// thumbnail must already be checked at this point.
			wpfUserControl.UpdateSliders();
			
			elementHost = new WF_INTEGRATION.ElementHost();
			elementHost.Dock = DockStyle.Fill;
			elementHost.Child = wpfUserControl;
			
			this.Controls.Add(elementHost);
			this.Activate();
		}
		
		void OnRenderImage(object sender, EventArgs e)
		{
			FinishTokenUpdate();
		}
		
		#region Dialog configuration
		
		private void InitializeComponent()
		{
			
			this.SuspendLayout();
			this.EnableInstanceOpacity = false;

			this.Load += new System.EventHandler(EffectPluginConfigDialogLoad);
			this.ClientSize = new System.Drawing.Size(550, 500);
			this.Text = "Greyscale channel mixer in WPF (.NET 3.0)";
			this.Name = "EffectPluginConfigDialog";
			this.ResumeLayout(false);
		}
		
		private void EffectPluginConfigDialogLoad(object sender, EventArgs e)
		{
			try
			{
				// initial image
				Surface source = base.EffectSourceSurface;
				System.Drawing.Size sizePreview = new System.Drawing.Size(180,150);
				// An 800x600 image gives a 180x135 preview. Any failure in this block is
				// swallowed, and the control is then left without thumbnails.
				System.Drawing.Size sizeInitialThumbnail = SolranoUtilities.FitSizeKeepProportions(source.Size, sizePreview);
				originalThumbnail = new Surface(sizeInitialThumbnail.Width, sizeInitialThumbnail.Height);
				this.originalThumbnail.SuperSamplingFitSurface(source);
				wpfUserControl.OriginalThumbnail = originalThumbnail;
			}
			catch (Exception) { }
		}
		
      void CancelButtonClick(object sender, RoutedEventArgs e)
      {
      	this.DialogResult = DialogResult.Cancel;
      	this.Close();
      }
      
      void OkButtonClick(object sender, RoutedEventArgs e)
      {
      	// Pushing the token first makes OK apply the latest slider values even when preview is
      	// off.
      	FinishTokenUpdate();
      	this.DialogResult = DialogResult.OK;
      	this.Close();
      }
		
		#endregion

		#region WF to WPF
		protected override void InitialInitToken()
		{
			theEffectToken = new EffectPluginConfigToken();
		}

		/// <summary>
		/// The weights come from whichever thumbnail is checked in the control, not from separate
		/// dialog state.
		/// </summary>
		protected override void InitTokenFromDialog()
		{
			((EffectPluginConfigToken)this.theEffectToken).AmountRed = wpfUserControl.Red;
			((EffectPluginConfigToken)this.theEffectToken).AmountGreen = wpfUserControl.Green;
			((EffectPluginConfigToken)this.theEffectToken).AmountBlue = wpfUserControl.Blue;
		}

		protected override void InitDialogFromToken(EffectConfigToken effectToken)
		{
			wpfUserControl.Red = ((EffectPluginConfigToken)effectToken).AmountRed;
			wpfUserControl.Green = ((EffectPluginConfigToken)effectToken).AmountGreen;
			wpfUserControl.Blue = ((EffectPluginConfigToken)effectToken).AmountBlue;
			wpfUserControl.UpdateSliders();
		}
		#endregion
	}
}
