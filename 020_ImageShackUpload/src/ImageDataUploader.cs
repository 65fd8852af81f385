using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace ImageShackUpload
{
    /// <summary>
    /// Posts an image as multipart/form-data: the query's pairs as form fields and the image in the
    /// field FormElementName, written one byte at a time so that callers can report progress.
    /// </summary>
    public class ImageDataUploader
    {
        public Image UploadImage;
        public string Url;
        public string FormElementName;
        public string ContentType;
        public string QueryString;
        public CookieContainer Cookies;

        /// <summary>
        /// Filled by PrepareUpload, which must run before StartUpload, StreamLength and UploadByte.
        /// </summary>
        private byte[] body;
        private string boundary;
        private HttpWebRequest request;
        private Stream requestStream;
        private int position;

        public int StreamLength
        {
            get
            {
                return body.Length;
            }
        }

        public void PrepareUpload()
        {
            // Tick count in hex, so each upload gets its own boundary.
            boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            StringBuilder head = new StringBuilder();

            // A null query sends no fields; empty pairs from "&&" or a trailing "&" are skipped.
            // "a=1&&b" gives fields a = "1" and b = "".
            foreach (string pair in (QueryString ?? "").Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                head.Append("--" + boundary + "\r\n");
                // Query pairs are URL-encoded, while multipart fields carry the plain text.
                head.Append("Content-Disposition: form-data; name=\"" + HttpUtility.UrlDecode(name) + "\"\r\n\r\n");
                head.Append(HttpUtility.UrlDecode(value) + "\r\n");
            }

            head.Append("--" + boundary + "\r\n");
            head.Append("Content-Disposition: form-data; name=\"" + FormElementName + "\"; filename=\"image.png\"\r\n");
            head.Append("Content-Type: " + ContentType + "\r\n\r\n");

            MemoryStream ms = new MemoryStream();
            byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
            ms.Write(headBytes, 0, headBytes.Length);
            // Always PNG, whatever ContentType says.
            UploadImage.Save(ms, ImageFormat.Png);
            byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            ms.Write(tail, 0, tail.Length);
            body = ms.ToArray();
            position = 0;
        }

        public void StartUpload()
        {
            request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            // Exactly StreamLength bytes must be written before EndUpload closes the stream.
            request.ContentLength = body.Length;
            request.CookieContainer = Cookies;
            requestStream = request.GetRequestStream();
        }

        public void UploadByte()
        {
            // Call once per byte, StreamLength times in all, after StartUpload.
            requestStream.WriteByte(body[position++]);
        }

        public string EndUpload()
        {
            // Closing completes the body; only then is the response read.
            requestStream.Close();
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
