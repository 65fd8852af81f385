/*
 * Loads an XML configuration document, keeps the first child of configuration/userSettings as the
 * root for lookups, and reads and writes named values as the text of the value element inside each
 * matching setting element. LoadUserSettings tries the per-user file under local application data
 * first and falls back to the executable's .config and then to a user.config beside the
 * executable. SaveUserSettings writes the whole in-memory document to the per-user path. Every
 * read or write needs a successful load first, because xmlDoc and userSettings are set only in
 * LoadFromFile. Points are stored as two integer settings, name.X and name.Y.
 */
using System;
using System.Xml;

namespace IxriVia.ApplicationSettings
{
    using IxriVia.Utilities.XML;
    using System.Windows.Forms;
    using System.IO;

    /// <summary>
    /// Provides a simple interface to the xml application settings that are
    /// stored at [Application_Path].config and have the user defined values on user.config
    /// at %APPDATE%/%AppName%
    /// </summary>
    public class XMLApplicationSettings
    {
        public static XMLApplicationSettings Setup;

        private XmlDocument xmlDoc;

        private XmlNode userSettings;

        /// <summary>
        /// Returns the setting's first child, which is its value element, or null when no setting
        /// has that name or the setting has no children.
        /// </summary>
        private XmlNode findValue(string name)
        {
            XmlNode res = userSettings.FindNodeWithAttr("setting", "name", name);
            if (res == null)
                return null;
            return res.FirstChild;
        }

        private XmlNode findOrCreateValue(string name)
        {
            XmlNode res = findValue(name);

            if (res == null)
            {
                // create if not present; a setting without a value element gets one

                XmlNode newsetting = userSettings.FindNodeWithAttr("setting", "name", name) ?? userSettings.AppendChild(xmlDoc.CreateElement("setting"));
                // The name attribute is set again even on an existing setting; SetNamedItem
                // replaces it with the same value.
                XmlAttribute nameAttr = xmlDoc.CreateAttribute("name");
                nameAttr.Value = name;
                newsetting.Attributes.SetNamedItem(nameAttr);
                // findValue returned null, so the setting has no first child and this new value
                // element becomes the one that later lookups find.
                res = newsetting.AppendChild(xmlDoc.CreateElement("value"));
            }

            return res;
        }

        private void LoadFromFile(string fileName)
        {
            xmlDoc=new XmlDocument();
            // A null resolver stops Load from fetching external resources such as DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(fileName);
            // A missing configuration or userSettings element throws NullReferenceException here,
            // and the callers' catch blocks use that to move on to the next file.
            userSettings=xmlDoc.SelectSingleNode("configuration").SelectSingleNode("userSettings").FirstChild;
        }

        private void SaveToFile(string fileName)
        {
            xmlDoc.Save(fileName);
        }

        private void LoadDefault()
        {
            // For Tool.exe this tries Tool.exe.config and then user.config in the same folder; a
            // failure of the second load leaves the catch block and reaches the caller of
            // LoadUserSettings.
            try
            {
                LoadFromFile(Application.ExecutablePath + ".config");
            }
            catch
            {
                LoadFromFile(Path.GetDirectoryName(Application.ExecutablePath) + "\\user.config");
            }

        }

        private static string GetUserSettingsPath()
        {
            // For Tool.exe this yields the local application data folder plus IxriVia\Tool\, with
            // a trailing backslash so a file name can be appended.
            string res = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)+"\\";
            res += "IxriVia\\";
            res += Path.GetFileNameWithoutExtension(Application.ExecutablePath) + "\\";
            return res;
        }

        private static string GetUserConfigFileName()
        {
            return GetUserSettingsPath() + "user.config";
        }

        public void LoadUserSettings()
        {
            try
            {
                LoadFromFile(GetUserConfigFileName());
            }
            catch
            {
                LoadDefault();
            }
        }

        public void SaveUserSettings()
        {

            // CreateDirectory does nothing when the folder exists, so saving works on first run
            // and later runs alike.
            Directory.CreateDirectory(GetUserSettingsPath());
            SaveToFile(GetUserConfigFileName());
        }

        public void WriteString(string name, string value)
        {
            // Only the in-memory document changes; nothing reaches disk until SaveUserSettings.
            findOrCreateValue(name).InnerText = value;
        }

        public void WriteInteger(string name, int value)
        {
            WriteString(name, value.ToString());
        }

        public void WriteDouble(string name, double value)
        {
            // ToString and the double.Parse in GetDouble both use the current culture, so 1.5 may
            // be stored as 1,5 and still reads back under that same culture.
            WriteString(name, value.ToString());
        }

        public void WritePoint(string name, System.Drawing.Point pt)
        {
            WriteString(name + ".X", pt.X.ToString());
            WriteString(name + ".Y", pt.Y.ToString());
        }

        public bool ReadString(string name, out string value)
        {
            XmlNode res = findValue(name);
            if (res == null)
            {
                // A missing setting gives false with an empty string, never null.
                value = "";
                return false;
            }
            else
            {
                value = res.InnerText;
                return true;
            }
        }

        public string GetString(string name)
        {
            string res;

            if (!ReadString(name, out res))
            {
                // Missing values throw a plain Exception; parse failures in GetInteger and
                // GetDouble come from int.Parse and double.Parse.
                throw new Exception("Value not found");
            }
            return res;
        }

        public int GetInteger(string name)
        {
            return int.Parse(GetString(name));
        }

        public double GetDouble(string name)
        {
            return double.Parse(GetString(name));
        }

        public string GetString(string name, string defaultValue)
        {
            string res;
            if (ReadString(name, out res))
                return res;
            else
                return defaultValue;
        }

        public int GetInteger(string name, int defaultValue)
        {
            // Catches both a missing setting and a FormatException or OverflowException from
            // parsing, returning the default for either.
            try
            {
                return GetInteger(name);
            }
            catch
            {
                return defaultValue;
            }
        }

        public double GetDouble(string name, double defaultValue)
        {
            try
            {
                return double.Parse(GetString(name));
            }
            catch
            {
                return defaultValue;
            }
        }

        public System.Drawing.Point GetPoint(string name, System.Drawing.Point defaultValue)
        {
            try
            {
                // If either coordinate is missing or invalid, the whole default point is returned,
                // not a mix.
                return new System.Drawing.Point(GetInteger(name + ".X"), GetInteger(name + ".Y"));
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
