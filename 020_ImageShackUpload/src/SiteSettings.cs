/*
 * Edits and stores the account values of one upload site. On load it reads the site's stored
 * '|'-joined string and adds one AccountSetting row per field the site declares. On OK it joins
 * the rows back the same way and writes them with StoreData. CurrentSite must be set before the
 * form is shown, since both steps use it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ImageShackUpload;

namespace ImageShackUpload
{
    /// <summary>
    /// One account field that a site declares: its caption, default value and an optional help URL.
    /// </summary>
    public class AccountSettingObj
    {
        public string Name;
        public string Value;
        public string Url;

        public AccountSettingObj(string name, string value, string url)
        {
            this.Name = name;
            this.Value = value;
            this.Url = url;
        }
    }

    public partial class SiteSettings : Form
    {
        public SiteSettings()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Stays empty when the account box is unchecked, which is how the next load knows to
            // leave it unchecked.
            string res = "";
            if (this.cbAccount.Checked)
            {
                for (int i = 0; i < settingLayout.Controls.Count; i++)
                {
                    if (i != 0)
                    {
                        res += "|";
                    }
                    // '|' is stripped from each value so the joined string splits back into the
                    // same fields, e.g. rows "a" and "b|c" are stored as "a|bc".
                    res += ((ImageShackUpload.Controls.AccountSetting)settingLayout.Controls[i]).SettingValue.Replace("|", "");
                }
            }

            StoreData.SetKey(CurrentSite.Name(), res);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        public ISite CurrentSite;

        private void SiteSettings_Load(object sender, EventArgs e)
        {
            var res = StoreData.GetKey(CurrentSite.Name());

            cbAccount.Checked = res != "";
            settingLayout.Enabled = cbAccount.Checked;

            // An empty stored string splits into one empty part, so the first field loads empty
            // rather than with its default, while the rest keep their defaults.
            var parts = res.Split('|');
            var accountSettings = CurrentSite.AccountSettings();
            for (int i = 0; i < accountSettings.Count; i++)
            {
                string loadValue = accountSettings[i].Value;
                // Stored parts win over defaults; fields beyond the stored ones fall back to the
                // site's default value.
                if (parts.Length - 1 >= i)
                {
                    loadValue = parts[i];
                }

                ImageShackUpload.Controls.AccountSetting acs = new ImageShackUpload.Controls.AccountSetting();
                acs.SettingName = accountSettings[i].Name;
                acs.SettingUrl = accountSettings[i].Url;
                acs.SettingValue = loadValue;
                acs.CurrentSite = CurrentSite;

                settingLayout.Controls.Add(acs);
            }
        }

        private void cbAccount_CheckedChanged(object sender, EventArgs e)
        {
            settingLayout.Enabled = cbAccount.Checked;
        }
    }
}
