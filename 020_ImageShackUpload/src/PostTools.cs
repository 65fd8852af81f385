/*
 * Thin HTTP helpers for the upload sites: a form-encoded POST that returns the response body, and
 * GETs that return either bytes or UTF-8 text.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

namespace ImageShackUpload
{
    public static class PostTools
    {
        public static string DoPost(string url, string parameters)
        {
            // Create web request.
            WebRequest req = WebRequest.Create(url);
            req.ContentType = "application/x-www-form-urlencoded";
            req.Method = "POST";
            // The body is UTF-8, and ContentLength is its byte count rather than its character
            // count, so non-ASCII parameters still match.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(parameters);
            req.ContentLength = bytes.Length;
            using (Stream os = req.GetRequestStream())
            {
                os.Write(bytes, 0, bytes.Length);
            }

            // Get response and stream.
            WebResponse resp = req.GetResponse();
            if (resp == null)
            {
                throw new Exception("Bad response from server.");
            }

            // Disposes the response and the reader once the whole body has been read.
            using (resp)
            using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
            {
                return sr.ReadToEnd();
            }
        }

        public static string DoGet(string url)
        {
            // Decodes the downloaded bytes as UTF-8, whatever charset the server declares.
            return System.Text.Encoding.UTF8.GetString(PostTools.DoGetBytes(url));
        }

        public static byte[] DoGetBytes(string url)
        {
            return new WebClient().DownloadData(url);
        }
    }
}
