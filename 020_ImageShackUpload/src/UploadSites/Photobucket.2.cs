/*
 * Uploads images to Photobucket through the PhotobucketNet library. Whether the site is usable is
 * checked once per process by looking for that library's DLL in an Effects folder under the
 * current directory. Getting a token opens the web login, waits for the user's OK and packs the
 * token's five fields into one string. Uploading unpacks that string, writes the image to a temp
 * .png file and sends it to the user's base album. It returns the page link and direct link joined
 * by '|', which ParseResponse splits into an UploadedImage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using PhotobucketNet;

namespace ImageShackUpload.UploadSites
{
    public class Photobucket : ISite
    {
        /// <summary>
        /// Static, so every instance shares the one cached result of the file check.
        /// </summary>
        private static bool HasCalcEnabled= false;
        private static bool IsEnabled = false;

        private static PhotobucketNet.Photobucket GetPBN()
        {
            return new PhotobucketNet.Photobucket("YOUR_API_KEY", "YOUR_API_SECRET");
        }
        #region ISite Members

        string ISite.Name()
        {
            return "Photobucket";
        }

        bool ISite.AllowsGuests()
        {
            return false;
        }

        string ISite.SiteUrl()
        {
            return "http://www.photobucket.com/";
        }

        bool ISite.Enabled()
        {
            if (!HasCalcEnabled)
            {
                string dir = Path.Combine(Environment.CurrentDirectory, "Effects");
                string pbnPath = Path.Combine(dir, "PhotobucketNet.dll");
                HasCalcEnabled = true;
                IsEnabled = File.Exists(pbnPath);
            }
            return IsEnabled;
        }

        string ISite.GetTokenMethod()
        {
            PhotobucketNet.Photobucket pbn = GetPBN();
            pbn.LaunchUserLogin();
            DialogResult result = MessageBox.Show("Press the button the web page tells you to.", "", MessageBoxButtons.OKCancel);
            // Cancelling returns an empty string and no token is requested.
            if (result != DialogResult.OK)
                return "";

            UserToken token = pbn.RequestUserToken();
            // Fields are joined with spaces, which none of them holds; a username, subdomain or
            // home address may hold '-'.
            string data =
                token.Token + " "
                + token.TokenSecret + " "
                + token.Username + " "
                + token.Subdomain + " "
                + token.UserHomeUrl;
            return data;
        }

        List<AccountSettingObj> ISite.AccountSettings()
        {
            List<AccountSettingObj> toRet = new List<AccountSettingObj>();
            toRet.Add(new AccountSettingObj("Reg code:", "", "about:usemethod"));
            return toRet;
        }

        string ISite.UploadImage(Image image, string token)
        {
            PhotobucketNet.Photobucket pbn = GetPBN();
            // Only the text before the first '|' holds the token; one saved before its fields were
            // joined with spaces is split at '-'. Fewer than five parts throws
            // IndexOutOfRangeException.
            string tokText = token.Split('|')[0];
            string[] tokSpl = tokText.Split(tokText.Contains(" ") ? ' ' : '-');
            UserToken tok = new UserToken(tokSpl[0], tokSpl[1], tokSpl[2], tokSpl[3], tokSpl[4]);
            pbn.UserToken = tok;
            // The library uploads from a path, so the image is written to one fixed temp file name
            // that each upload overwrites.
            string tempFile = Path.Combine(Path.GetTempPath(), "yhsjjie.png");
            image.Save(tempFile);
            MediaItem item = pbn.UploadMediaItemToBaseAlbum(MediaItem.CreateFromFile(tok.Username, tempFile, MediaType.Image));
            // A failed delete is ignored so cleanup can't fail an upload that already succeeded.
            try { File.Delete(tempFile); } catch { }
            return item.BrowserUrl + "|" + item.Url;
        }

        UploadedImage ISite.ParseResponse(string response)
        {
            // For "a|b", Hyperlink is a and DirectLink is b; text without '|' throws
            // IndexOutOfRangeException.
            string[] spl = response.Split('|');
            UploadedImage toRet = new UploadedImage();
            toRet.Hyperlink = spl[0];
            toRet.DirectLink = spl[1];
            return toRet;
        }

        #endregion
    }
}
