/*
 * Persists one string per site name in a text file named after the site, inside a PDNUPLOAD folder
 * under the user's application data folder, and creates the folder on demand. A site without a
 * file reads as an empty string, which callers treat as no account.
 */
using System;
using System.IO;

namespace ImageShackUpload
{
    public static class StoreData
    {
        public static void SetKey(string name, string value)
        {
            EnsureKey();
            // Overwrites any earlier value for the site.
            File.WriteAllText(GetKeyPath(name), value);
        }

        public static string GetKey(string name)
        {
            EnsureKey();

            var hostingFile = GetKeyPath(name);

            if (!File.Exists(hostingFile))
            {
                return "";
            }

            return File.ReadAllText(hostingFile);
        }

        public static void EnsureKey()
        {
            string adPath = GetAdPath();
            if (!Directory.Exists(adPath))
            {
                Directory.CreateDirectory(adPath);
            }
        }

        public static string GetAdPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PDNUPLOAD");
        }

        public static string GetKeyPath(string name)
        {
            return Path.Combine(GetAdPath(), name) + ".txt";
        }
    }
}
