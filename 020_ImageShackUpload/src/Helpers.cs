/*
 * Small helpers shared by the upload code: sorting a NameValueCollection by key, URL encoding, a
 * case-insensitive XML child lookup, MD5 hex digests for API signatures, and image resizing.
 */
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Xml;
using System.Security.Cryptography;

namespace ImageShackUpload
{
    public static class Helpers
    {
        /// <summary>
        /// Keys are sorted with the default string comparison. A key with several values is copied
        /// as the single comma-joined string that the indexer returns.
        /// </summary>
        public static NameValueCollection SortNvc(NameValueCollection oldNvc)
        {
            NameValueCollection newNvc = new NameValueCollection();
            string[] keys = oldNvc.AllKeys;
            System.Array.Sort(keys);
            for (var i = 0; i < keys.Length; i++)
            {
                newNvc.Add(keys[i], oldNvc[keys[i]]);
            }
            return newNvc;
        }

        public static string UrlEncode(string text)
        {
            return System.Web.HttpUtility.UrlEncode(text);
        }

        /// <summary>
        /// Matches names case-insensitively and returns the first direct child only, with no deeper
        /// search, or null when none matches. Callers read InnerText straight off the result.
        /// </summary>
        public static XmlNode FindChild(XmlNode baseNode, string search)
        {
            for (int i = 0; i < baseNode.ChildNodes.Count; i++)
            {
                if (baseNode.ChildNodes[i].Name.ToLower() == search.ToLower())
                {
                    return baseNode.ChildNodes[i];
                }
            }
            return null;
        }

        public static string md5(string text)
        {
            // Hashes the UTF-8 bytes of the text.
            return md5(Encoding.UTF8.GetBytes(text));
        }

        public static string md5(byte[] data)
        {
            var hasher = new MD5CryptoServiceProvider();
            byte[] hashBytes;

            hashBytes = hasher.ComputeHash(data);

            string md5Hash = "";

            // Each hash byte becomes two lowercase hex digits, so the result is always 32
            // characters.
            for (int i = 0; i < hashBytes.Length; i++)
            {
                md5Hash += hashBytes[i].ToString("x2").ToLower();
            }
            return md5Hash;
        }

        /// <summary>
        /// Resizes an image of the given original size to newSize (a zero width means never resize),
        /// stretching it unless preserveAspectRatio asks to fit it inside newSize.
        /// </summary>
        public static Image ResizeImage(this Size originalSize, Image image, Size newSize, bool preserveAspectRatio)
        {
            // A zero width or height is the "Never resize" entry; the same image object is
            // returned, not a copy.
            if (newSize.Width == 0 || newSize.Height == 0)
            {
                return image;
            }

            if (preserveAspectRatio)
            {
                // Fits inside newSize by the smaller scale: 1000x500 into 640x480 gives min(0.64,
                // 0.96) = 0.64 and a 640x320 result.
                float scale = System.Math.Min(newSize.Width / (float)originalSize.Width, newSize.Height / (float)originalSize.Height);
                newSize = new Size((int)(originalSize.Width * scale), (int)(originalSize.Height * scale));
            }

            // Without preserveAspectRatio the image is stretched to exactly newSize with bicubic
            // interpolation.
            Bitmap result = new Bitmap(newSize.Width, newSize.Height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, new Rectangle(Point.Empty, newSize));
            }
            return result;
        }
    }
}
