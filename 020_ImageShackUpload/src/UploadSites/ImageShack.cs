/*
 * Uploads to ImageShack through ImageDataUploader as a PNG form field and reads the page and image
 * links from the XML reply. A stored registration code, if any, is sent as a cookie value to tie
 * the upload to an account.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Web;
using System.Xml;
using ImageShackUpload;

namespace ImageShackUpload.UploadSites
{
    public class ImageShack : ISite
    {
        string ISite.Name()
        {
            return "ImageShack";
        }

        bool ISite.AllowsGuests()
        {
            return true;
        }

        string ISite.SiteUrl()
        {
            return "http://www.imageshack.us/";
        }

        string ISite.GetTokenMethod()
        {
            return "";
        }

        bool ISite.Enabled()
        {
            return true;
        }

        List<AccountSettingObj> ISite.AccountSettings()
        {
            List<AccountSettingObj> r = new List<AccountSettingObj>();
            r.Add(new AccountSettingObj("Reg code:", "", "http://profile.imageshack.us/registration/"));
            return r;
        }


        string ISite.UploadImage(Image image, string token)
        {
            // With no stored account the token is "", which splits into one empty part, so no
            // cookie is added and the upload goes as a guest.
            var parts = token.Split('|');
            // With a code C the query becomes "xml=yes&cookie=C".
            string data = "xml=yes";
            if (!string.IsNullOrEmpty(parts[0]))
            {
                data += "&cookie=" + parts[0];
            }

            ImageDataUploader imageManager = new ImageDataUploader();

            imageManager.UploadImage = image;
            imageManager.Url = "http://www.imageshack.us/index.php";
            imageManager.FormElementName = "fileupload";
            imageManager.ContentType = "image/png";
            imageManager.QueryString = data;
            imageManager.Cookies = new CookieContainer();

            // The uploader is driven in a fixed order: prepare, start, send StreamLength bytes one
            // at a time, then end, whose result is the server reply.
            imageManager.PrepareUpload();
            imageManager.StartUpload();

            for (int current = 0; current < imageManager.StreamLength; current++)
            {
                imageManager.UploadByte();
                // Same percentage as FTPLib: current divided by one hundredth of the length, so
                // the last byte reports 99.
                decimal oneProcent = imageManager.StreamLength / (decimal)100;
                GlobalData.UploadProgress = (int)(current / oneProcent);
            }

            return imageManager.EndUpload();
        }

        UploadedImage ISite.ParseResponse(string response)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(response);
            // Uses the first <links> element; ad_link becomes the hyperlink and image_link the
            // direct link.
            XmlNode links = xDoc.GetElementsByTagName("links")[0];

            UploadedImage result = new UploadedImage();
            result.Hyperlink = Helpers.FindChild(links, "ad_link").InnerText;
            result.DirectLink = Helpers.FindChild(links, "image_link").InnerText;

            return result;
        }
    }
}
