using System.Collections.Specialized;
using System.Text;
using System.Xml;
using System.Security.Cryptography;

namespace ImageShackUpload
{
    public static class Helpers
    {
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
            return md5(Encoding.UTF8.GetBytes(text));
        }

        public static string md5(byte[] data)
        {
            var hasher = new MD5CryptoServiceProvider();
            byte[] aBytes;

            aBytes = hasher.ComputeHash(data);

            string md5Hash = "";

            for (int i = 0; i < aBytes.Length; i++)
            {
                md5Hash += aBytes[i].ToString("x2").ToLower();
            }
            return md5Hash;
        }
    }
}
