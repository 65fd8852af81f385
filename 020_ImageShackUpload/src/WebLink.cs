/*
 * A LinkLabel that opens its Url with Process.Start when clicked, whatever text it displays.
 */
using System.Windows.Forms;
using System.Diagnostics;

namespace ImageShackUpload
{
    public class WebLink : LinkLabel
    {
        private string url;
        public WebLink()
        {
            // Subscribed once at construction, so each click opens whatever Url holds at that
            // moment.
            this.LinkClicked += new LinkLabelLinkClickedEventHandler(WebLink_LinkClicked);
        }


        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }

        private void WebLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(url);
        }
    }
}
