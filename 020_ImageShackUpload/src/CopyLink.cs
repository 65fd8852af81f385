/*
 * Pairs a caption with a read-only text box of generated link code and a Copy link that puts that
 * code on the clipboard.
 */
using System.Windows.Forms;

namespace ImageShackUpload
{
    public partial class CopyLink : UserControl
    {
        public CopyLink()
        {
            InitializeComponent();
        }

        public string Label
        {
            get
            {
                return this.ll.Text;
            }
            set
            {
                this.ll.Text = value;
            }
        }

        public string Code
        {
            get
            {
                return this.lt.Text;
            }
            set
            {
                this.lt.Text = value;
            }
        }

        private void lc_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Clipboard.SetText rejects an empty string, so nothing is copied until DoUpload has
            // filled the box.
            if (this.Code != "")
            {
                Clipboard.SetText(this.Code);
            }
        }
    }
}
