using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Drawing.Imaging;

namespace ImageShackUpload.UploadSites
{
    public class FTP : ISite
    {
        string ISite.Name()
        {
            return "FTP";
        }

        bool ISite.AllowsGuests()
        {
            return false;
        }

        string ISite.SiteUrl()
        {
            return "http://tinypaste.com/e8bc474";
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
            r.Add(new AccountSettingObj("Server:", "ftp://", ""));
            r.Add(new AccountSettingObj("Username:", "", ""));
            r.Add(new AccountSettingObj("Password:", "", ""));
            r.Add(new AccountSettingObj("Server path:", "", ""));
            r.Add(new AccountSettingObj("Http path (file dir):", "", ""));
            return r;
        }

        string ISite.UploadImage(Image image, string token)
        {
            var parts = token.Split('|');
            string s = parts[0];
            string u = parts[1];
            string p = parts[2];
            string dp = parts[3];
            string httpPath = parts[4];

            // Fix those url backslash issues
            s = s.Replace("\\", "/");
            dp = dp.Replace("\\", "/");
            httpPath = httpPath.Replace("\\", "/");

            if (!s.StartsWith("ftp://"))
            {
                s = "ftp://" + s;
            }

            if (!httpPath.StartsWith("http://"))
            {
                httpPath = "http://" + httpPath;
            }

            if (dp.Length > 0 && dp[0] == '/')
            {
                dp = dp.Substring(1);
            }

            if (s[s.Length - 1] != '/')
            {
                s += "/";
            }

            if (dp.Length > 0 && dp[dp.Length - 1] != '/')
            {
                dp += "/";
            }

            if (httpPath[httpPath.Length - 1] != '/')
            {
                httpPath += "/";
            }

            FTPLib lib = new FTPLib();

            lib.ServerUrl = s;
            lib.Username = u;
            lib.Password = p;
            lib.Path = dp;

            // Convert the image to a MemoryStream
            MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Close();

            var rand = new Random();
            var picName = DateTime.Now.Ticks.ToString() + "-" + rand.Next(1000, 9999).ToString() + ".png";

            lib.Upload(picName, stream.ToArray());

            return httpPath + picName;
        }

        UploadedImage ISite.ParseResponse(string response)
        {
            UploadedImage result = new UploadedImage();
            result.Hyperlink = response;
            result.DirectLink = response;
            return result;
        }
    }
}
