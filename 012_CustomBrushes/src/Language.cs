/*
 * Loads translation text for Paint.NET's current culture and looks terms up in it.
 */
using System.Xml;
using System.IO;
using PaintDotNet;

namespace CustomBrushes
{
    class Language
    {
        #region Get Current Language
        /// <summary>
        /// Reads the culture's XML file from the Custom Brushes language folder in the user data
        /// path. Returns null when that file is missing.
        /// </summary>
        public static string GetCurrentLanguage()
        {
            string filepath = Path.Combine(PdnInfo.UserDataPath, @"Custom Brushes\language\" + PdnResources.Culture.Name + ".xml");
            if (!File.Exists(filepath))
            {
                return null;
            }

            string strlang;
            StreamReader str = new StreamReader(filepath);
            strlang = str.ReadToEnd();
            str.Close();

            return strlang;
        }
        #endregion

        #region Get Term
        /// <summary>
        /// Returns defaultvalue when langcode is null or no entry matches.
        /// </summary>
        public static string GetTerm(string langcode, string term, string defaultvalue)
        {
            if (langcode != null)
            {
                XmlDocument langdoc = new XmlDocument();
                // Leaves the XML resolver unset, so no external resources are fetched while
                // parsing.
                langdoc.XmlResolver = null;
                langdoc.LoadXml(langcode);
                // Reads the entries from the document's second child node, which follows the XML
                // declaration.
                XmlNodeList langlist = langdoc.ChildNodes[1].ChildNodes;
                foreach (XmlNode node in langlist)
                {
                    // Compares each entry's name attribute with term and returns that entry's
                    // inner text.
                    if (node.Attributes["name"].Value == term)
                    {
                        return node.InnerText;
                    }
                }
                return defaultvalue;
            }
            else
            {
                return defaultvalue;
            }
        }
        /// <summary>
        /// Ignores langcode. "cbdraw" maps to a fixed menu caption, and any other term gives an
        /// empty string.
        /// </summary>
        public static string GetTerm(string langcode, string term)
        {
            switch (term)
            {
                case "cbdraw":
                    return "Draw with Custom Brushes...";
                default:
                    return "";
            }
        }
        #endregion
    }
}
