/*
 * Shows one labelled account field in the site settings dialog, with an optional link beside the
 * text box. The link either opens the setting's URL or, for the special "about:usemethod" value,
 * fills the field from the current site.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ImageShackUpload;

namespace ImageShackUpload.Controls
{
    public partial class AccountSetting : UserControl
    {
        public AccountSetting()
        {
            InitializeComponent();
        }
        public string SettingUrl
        {
            set
            {
                // The link shows only for a non-empty URL. Its text is the URL itself, which the
                // click handler reads back.
                this.llTitle.Visible = (value != null) && (value != "");
                this.llTitle.Text = value;
            }
        }

        public string SettingName
        {
            set
            {
                this.lblSettingName.Text = value;
            }
        }

        public string SettingValue
        {
            get
            {
                return this.tbSetting.Text;
            }
            set
            {
                this.tbSetting.Text = value;
            }
        }

        public ISite CurrentSite;

        private void llTitle_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // This marker value asks CurrentSite for a value instead of opening a page, so
            // CurrentSite must be set first, as SiteSettings_Load does.
            if (this.llTitle.Text == "about:usemethod")
            {
                this.SettingValue = CurrentSite.GetTokenMethod();
                return;
            }
            System.Diagnostics.Process.Start(this.llTitle.Text);
        }
    }
}
