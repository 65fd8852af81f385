/*
 * Minimal FTP client over FtpWebRequest. Each operation builds a fresh request to ServerUrl + Path
 * + file name with the stored credentials. Upload writes the bytes one at a time and publishes a
 * percentage in GlobalData.UploadProgress as it goes.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.IO;

namespace ImageShackUpload.UploadSites
{
    public class FTPLib
    {
        public string ServerUrl;
        public string Username;
        public string Password;
        public string Path;

        private FtpWebRequest getRequest(string reqMethod, string fileName)
        {
            // Plain concatenation, so ServerUrl must end with '/' and Path must be empty or end
            // with '/', as FTP.UploadImage arranges.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ServerUrl + Path + fileName);
            request.Credentials = new NetworkCredential(Username, Password);
            // Every request uses a non-persistent, binary-mode, passive connection.
            request.KeepAlive = false;
            request.UseBinary = true;
            request.UsePassive = true;
            request.Method = reqMethod;
            return request;
        }

        public List<string> ListFiles()
        {
            var request = this.getRequest(WebRequestMethods.Ftp.ListDirectory, "");

            FtpWebResponse response = (FtpWebResponse)request.GetResponse();

            StreamReader sr = new StreamReader(response.GetResponseStream());
            string data = sr.ReadToEnd();

            sr.Close();
            response.Close();

            // Returns one entry per '\n'-separated line of the listing.
            return new List<string>(data.Split('\n'));
        }

        public FtpStatusCode Upload(string name, byte[] data)
        {
            var request = this.getRequest(WebRequestMethods.Ftp.UploadFile, name);

            // Get the request stream.
            using (Stream stream = request.GetRequestStream())
            {
                // Write bytes of image to the ftp stream.
                for (int current = 0; current < data.Length; current++)
                {
                    stream.WriteByte(data[current]);
                    // Progress is current / (length / 100): with 2000 bytes each percent is 20
                    // bytes, so byte 1999 reports 99, and the loop never reports 100.
                    decimal oneProcent = data.Length / (decimal)100;
                    GlobalData.UploadProgress = (int)(current / oneProcent);
                }

                // Close all streams.
                stream.Close();
            }

            // Get the response and report success or failure.
            using (FtpWebResponse ftpWebResponse = (FtpWebResponse)request.GetResponse())
            {
                // Getting the response completes the transfer and yields the server's final status
                // code.
                return ftpWebResponse.StatusCode;
            }
        }
    }
}
