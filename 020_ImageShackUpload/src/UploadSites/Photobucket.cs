/*
 * Uploads to the account's default Photobucket album through the PhotobucketNet library, logging
 * in with the stored email and password on each upload. The returned viewer URL is used for both
 * links. Unlike the other sites, its members implement ISite implicitly as public methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using PhotobucketNet;
using PhotobucketNet.Responses;

namespace ImageShackUpload.UploadSites
{
    public class Photobucket : ISite
    {
        /// <summary>
        /// Built once from the API key string and shared by every instance.
        /// </summary>
        static PhotobucketCredentials credentials = new PhotobucketCredentials("YOUR_PHOTOBUCKET_API_KEY");

        public string Name()
        {
            return "Photobucket";
        }

        public bool AllowsGuests()
        {
            return false;
        }

        public string SiteUrl()
        {
            return "http://www.photobucket.com/";
        }

        public string GetTokenMethod()
        {
            return "";
        }

        public bool Enabled()
        {
            return true;
        }

        public List<AccountSettingObj> AccountSettings()
        {
            List<AccountSettingObj> r = new List<AccountSettingObj>();
            r.Add(new AccountSettingObj("Email:", "", ""));
            r.Add(new AccountSettingObj("Password:", "", ""));
            return r;
        }

        public string UploadImage(Image image, string token)
        {
            // The token is "email|password", in the order of AccountSettings.
            var pswd = token.Split('|')[1];
            var username = token.Split('|')[0];

            var account = PhotobucketClient.GetAccountInfo(credentials);
            var login = account.Login(username, pswd);
            var client = login.GetClient();
            
            // A clone of the image is uploaded as "PaintDotNet_<ticks>-<n>.png", where n runs from
            // 1000 to 9998, and the result's ViewerUrl becomes the raw response.
            var u = client
                .Album(client.User.DefaultAlbum.ID)
                .UploadPhoto(
                    (Image)image.Clone(), 
                    "PaintDotNet_" + 
                    DateTime.Now.Ticks.ToString() + 
                    "-" + 
                    new Random().Next(1000, 9999).ToString() + 
                    ".png");

            return u.ViewerUrl;
        }

        public UploadedImage ParseResponse(string response)
        {
            var res = new UploadedImage();
            res.DirectLink = response;
            res.Hyperlink = response;

            return res;
        }
    }
}
