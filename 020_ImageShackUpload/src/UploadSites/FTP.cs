/*
 * Uploads to the user's own FTP server. The five stored account fields give the server,
 * credentials, remote folder and public HTTP folder. The image is sent as a PNG with a generated
 * name through FTPLib, and the returned URL is the HTTP folder plus that name, used for both
 * links.
 */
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

        /// <summary>
        /// Expects a token of at least five '|'-separated fields, which is what SiteSettings writes
        /// for FTP's five account settings.
        /// </summary>
        string ISite.UploadImage(Image image, string token)
        {
            var parts = token.Split('|');
            string server = parts[0];
            string username = parts[1];
            string password = parts[2];
            string serverPath = parts[3];
            string httpPath = parts[4];

            // Fix those url backslash issues
            server = server.Replace("\\", "/");
            serverPath = serverPath.Replace("\\", "/");
            httpPath = httpPath.Replace("\\", "/");

            if (!server.StartsWith("ftp://"))
            {
                server = "ftp://" + server;
            }

            if (!httpPath.StartsWith("http://"))
            {
                httpPath = "http://" + httpPath;
            }

            if (serverPath.Length > 0 && serverPath[0] == '/')
            {
                serverPath = serverPath.Substring(1);
            }

            // The prefixes above guarantee that server and httpPath have a last character to
            // check. An empty serverPath stays empty, so the file goes to the server URL itself.
            if (server[server.Length - 1] != '/')
            {
                server += "/";
            }

            if (serverPath.Length > 0 && serverPath[serverPath.Length - 1] != '/')
            {
                serverPath += "/";
            }

            if (httpPath[httpPath.Length - 1] != '/')
            {
                httpPath += "/";
            }

            FTPLib lib = new FTPLib();

            lib.ServerUrl = server;
            lib.Username = username;
            lib.Password = password;
            lib.Path = serverPath;

            // Convert the image to a MemoryStream
            MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            // MemoryStream.ToArray still works after Close, so the PNG bytes are read out below.
            stream.Close();

            var rand = new Random();
            // The name is the current tick count plus a random number from 1000 to 9998, such as
            // "<ticks>-4521.png".
            var picName = DateTime.Now.Ticks.ToString() + "-" + rand.Next(1000, 9999).ToString() + ".png";

            lib.Upload(picName, stream.ToArray());

            // The raw response is just the public URL.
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
