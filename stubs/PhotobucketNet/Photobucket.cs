// Stand-in for the PhotobucketNet library (see README): the members 020's Photobucket site calls, talking
// to the upload sites' stand-in server (stubs/UploadServer) through the machine's http_proxy.
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Xml;

namespace PhotobucketNet
{
    public class Photobucket
    {
        private const string ApiUrl = "http://api.photobucket.com/";
        private const string LoginUrl = "http://photobucket.com/apilogin/login";

        private readonly string apiKey;
        private readonly string apiSecret;
        private string requestToken;

        public Photobucket(string apiKey, string apiSecret)
        {
            this.apiKey = apiKey;
            this.apiSecret = apiSecret;
        }

        public UserToken UserToken { get; set; }

        /// <summary>
        /// Asks for a login request token and signs in on the login page with it. The page is fetched
        /// here in place of the user's browser: the stand-in server's sign-in approves it at once.
        /// </summary>
        public void LaunchUserLogin()
        {
            XmlNode content = Post("login/request", new NameValueCollection { { "oauth_consumer_key", apiKey } });
            requestToken = content["oauth_token"].InnerText;
            using (WebClient client = new WebClient())
            {
                client.DownloadString(LoginUrl + "?oauth_token=" + Uri.EscapeDataString(requestToken));
            }
        }

        /// <summary>Trades the approved request token for the user's access token.</summary>
        public UserToken RequestUserToken()
        {
            XmlNode c = Post("login/access", new NameValueCollection { { "oauth_consumer_key", apiKey }, { "oauth_token", requestToken } });
            UserToken = new UserToken(c["oauth_token"].InnerText, c["oauth_token_secret"].InnerText,
                c["username"].InnerText, c["subdomain"].InnerText, c["homeurl"].InnerText);
            return UserToken;
        }

        /// <summary>Uploads the item to the user's base album; the result holds its page and direct URLs.</summary>
        public MediaItem UploadMediaItemToBaseAlbum(MediaItem item)
        {
            string url = "http://" + UserToken.Subdomain + "/album/" + Uri.EscapeDataString(item.Username) + "/upload"
                + "?oauth_consumer_key=" + Uri.EscapeDataString(apiKey)
                + "&oauth_token=" + Uri.EscapeDataString(UserToken.Token)
                + "&type=" + item.Type.ToString().ToLowerInvariant();
            using (WebClient client = new WebClient())
            {
                XmlNode content = Content(client.UploadFile(url, "POST", item.FileName));
                item.Url = content["url"].InnerText;
                item.BrowserUrl = content["browseurl"].InnerText;
            }
            return item;
        }

        private static XmlNode Post(string method, NameValueCollection values)
        {
            using (WebClient client = new WebClient())
            {
                return Content(client.UploadValues(ApiUrl + method, "POST", values));
            }
        }

        private static XmlNode Content(byte[] response)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Encoding.UTF8.GetString(response));
            if (doc.SelectSingleNode("/response/status").InnerText != "OK")
            {
                throw new WebException("Photobucket: " + doc.SelectSingleNode("/response/message").InnerText);
            }
            return doc.SelectSingleNode("/response/content");
        }
    }

    public class UserToken
    {
        public UserToken(string token, string tokenSecret, string username, string subdomain, string userHomeUrl)
        {
            Token = token;
            TokenSecret = tokenSecret;
            Username = username;
            Subdomain = subdomain;
            UserHomeUrl = userHomeUrl;
        }

        public string Token { get; private set; }
        public string TokenSecret { get; private set; }
        public string Username { get; private set; }
        public string Subdomain { get; private set; }
        public string UserHomeUrl { get; private set; }
    }

    public enum MediaType { Image }

    public class MediaItem
    {
        public string Username { get; private set; }
        public string FileName { get; private set; }
        public MediaType Type { get; private set; }
        public string Url { get; set; }
        public string BrowserUrl { get; set; }

        public static MediaItem CreateFromFile(string username, string fileName, MediaType type)
        {
            return new MediaItem { Username = username, FileName = fileName, Type = type };
        }
    }
}
