/*
 * Uploads to TinyPic's XML API in up to three requests: get an upload key, optionally exchange the
 * stored username and password for a user key, then post the image with those keys. Each API call
 * is signed with the MD5 of the action name, API id and API key concatenated. The final reply is
 * parsed for the page link and the full-size image link.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;
using System.Web;
using System.Drawing;
using System.Security.Cryptography;
using ImageShackUpload;

namespace ImageShackUpload.UploadSites
{
    public class TinyPic : ISite
    {
        string ISite.Name()
        {
            return "TinyPic";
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
            r.Add(new AccountSettingObj("Username:", "", ""));
            r.Add(new AccountSettingObj("Password:", "", ""));
            return r;
        }

        string ISite.UploadImage(Image image, string token)
        {
            string apiId = "YOUR_TINYPIC_API_ID";
            string apiKey = "YOUR_TINYPIC_API_KEY";
            string apiUrl = "http://api.tinypic.com/api.php";

            // Signed request for an upload key; sig is md5("getuploadkey" + apiId + apiKey).
            string response = PostTools.DoGet(apiUrl + "?action=getuploadkey&tpid=" + apiId + "&responsetype=xml&sig=" + Helpers.md5("getuploadkey" + apiId + apiKey));

            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(response);
            // The key sits at response/result/uploadkey; FindChild on the document finds the root
            // element by name.
            XmlNode rsp = Helpers.FindChild(xDoc, "response");
            XmlNode result = Helpers.FindChild(rsp, "result");
            XmlNode uploadkeynode = Helpers.FindChild(result, "uploadkey");
            string uploadKey = uploadkeynode.InnerText;

            string uploadMode = "upload";
            string userKey = "";

            // A stored account switches to "userupload" and adds a user key; an empty token keeps
            // the plain "upload" mode.
            if (!String.IsNullOrEmpty(token))
            {
                uploadMode = "userupload";

                // Everything after the first '|' is the password, so the token must contain at
                // least one '|'.
                var separator = token.IndexOf("|");
                var username = token.Substring(0, separator);
                var password = token.Substring(separator + 1);

                // The email and password are URL-encoded, and the reply's response/result/shuk
                // holds the user key, trimmed of whitespace.
                string userAuthResponse = PostTools.DoGet(apiUrl + "?action=userauth&tpid=" + apiId + "&sig=" + Helpers.md5("userauth" + apiId + apiKey) + "&responsetype=xml&email=" + Helpers.UrlEncode(username) + "&pass=" + Helpers.UrlEncode(password));

                XmlDocument uathXml = new XmlDocument();
                uathXml.LoadXml(userAuthResponse);
                XmlNode rootNode = Helpers.FindChild(uathXml, "response");
                XmlNode resultNode = Helpers.FindChild(rootNode, "result");
                XmlNode shuk = Helpers.FindChild(resultNode, "shuk");
                userKey = shuk.InnerText.Trim();
            }

            string postData = "action=" + uploadMode;
            postData += "&tpid=" + apiId;
            // The signature covers the chosen mode, so it differs between upload and userupload.
            postData += "&sig=" + Helpers.md5(uploadMode + apiId + apiKey);
            postData += "&upk=" + uploadKey;
            postData += "&type=image";
            postData += "&tags=paintdotnet";
            postData += "&responsetype=xml";
            if (!String.IsNullOrEmpty(token))
            {
                // The user key is sent only for account uploads, matching the mode chosen above.
                postData += "&shuk=" + userKey;
            }

            ImageDataUploader imageManager = new ImageDataUploader();

            imageManager.UploadImage = image;
            imageManager.Url = apiUrl;
            // The image goes as form field "uploadfile", with postData passed as the uploader's
            // QueryString.
            imageManager.FormElementName = "uploadfile";
            imageManager.ContentType = "image/png";
            imageManager.QueryString = postData;
            imageManager.Cookies = new CookieContainer();

            imageManager.PrepareUpload();
            imageManager.StartUpload();

            for (int current = 0; current < imageManager.StreamLength; current++)
            {
                imageManager.UploadByte();
                decimal oneProcent = imageManager.StreamLength / (decimal)100;
                // Same percentage reporting as the other uploaders, so the last byte reports 99.
                GlobalData.UploadProgress = (int)(current / oneProcent);
            }

            return imageManager.EndUpload();
        }

        UploadedImage ISite.ParseResponse(string response)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(response);
            XmlNode rsp = Helpers.FindChild(xDoc, "response");
            XmlNode result = Helpers.FindChild(rsp, "result");
            // Links come from response/result/image: emailimcode becomes the hyperlink and
            // fullsize the direct link.
            XmlNode links = Helpers.FindChild(result, "image");

            UploadedImage uploaded = new UploadedImage();
            uploaded.Hyperlink = Helpers.FindChild(links, "emailimcode").InnerText;
            uploaded.DirectLink = Helpers.FindChild(links, "fullsize").InnerText;

            return uploaded;
        }
    }
}
