using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ExtendBorder
{
	/// <summary>
	/// Class for translations of the plugin.
	/// </summary>
	public class PluginTrans
	{
		#region Fields
		private Hashtable transTable;
		private string plgLang;
		#endregion // Fields

		#region Constructor
		/// <summary>
		/// Initialize the translations for the plugin.
		/// </summary>
		public PluginTrans()
		{
			plgLang =
				CultureInfo.CurrentUICulture.Name.ToLower();

			// Path to the languages directory
			string langDir =
				Path.Combine(Environment.CurrentDirectory, "Effects");

			// Without an Effects folder under the current directory the table stays null, and
			// every lookup falls back to the default text.
			if (!Directory.Exists(langDir))
			{
				return;
			}

			transTable = new Hashtable();
			DirectoryInfo dir = new DirectoryInfo(langDir);
			FileInfo[] files = dir.GetFiles();

			for (int n = 0; n < files.Length; n++)
			{
				// A file is loaded when its name contains the UI culture name, such as "de-de",
				// and it has the .fxlang extension. Entries from later matching files overwrite
				// earlier ones with the same key.
				if (FileIsLanguage(files[n], plgLang))
				{
					using (StreamReader sr = new
						StreamReader(files[n].FullName))
					{
						while (!sr.EndOfStream)
						{
							string line = sr.ReadLine();
							KeyValuePair<string, string> pair = ReadTransLine(line);
							// Lines that ReadTransLine rejects come back with a null key and are
							// skipped.
							if (!String.IsNullOrEmpty(pair.Key))
							{
								transTable[pair.Key] = pair.Value;
							}
						}
					}
				}
			}
		}
		#endregion // Constructor

		#region Methods
		/// <summary>
		/// Controls if file is the right language file
		/// </summary>
		/// <param name="input">FileInfo</param>
		/// <param name="locale">String of the iso code local</param>
		/// <returns>True if language and file type is right</returns>
		private static bool FileIsLanguage(FileInfo input, string locale)
		{
			return input.Name.ToLower().Contains(locale.ToLower()) &&
				input.Extension.ToLower() == ".fxlang";
		}

		/// <summary>
		/// Reading the translations lines of the language files to strings
		/// </summary>
		/// <param name="input">Text line in fxlang - file</param>
		/// <returns>Translation: Original string and the translation string.</returns>
		public static KeyValuePair<string, string> ReadTransLine(string input)
		{
			// left:Setting=Companies
			// path:Original=Translation
			int colonPos = input.IndexOf(":");		// left:....
			int equalPos = input.IndexOf("=");		// ....=Companies
			// The colon only has to appear somewhere, and the text after '=' must be at least two
			// characters long. For "left:Setting=Co" equalPos is 12 and the length is 15, so the
			// line is accepted.
			if (colonPos != -1 && equalPos != -1 &&
				input.Length > equalPos + 2)
			{
				// The key is lower-cased and keeps its "culture:" prefix, so it matches the key
				// that GetTrans builds.
				string fxBase = input.Substring(0, equalPos).ToLower();
				string trans = input.Substring(equalPos + 1);
				return new KeyValuePair<string, string>(fxBase, trans);
			}
			return new KeyValuePair<string, string>(null, null);
		}

		/// <summary>
		/// Get the translation of an original text.
		/// </summary>
		/// <param name="keyTerm">The path and original text</param>
		/// <param name="defaultTerm">Default value</param>
		/// <returns>The translated text of the default text
		/// </returns>
		public string GetTrans(string keyTerm, string defaultTerm)
		{
			// The lookup key is the lower-case culture name, a colon, then the lower-case term,
			// e.g. "de-de:left".
			string transKey = string.Format(
				"{0}:{1}",
				plgLang,	// ISO language code
				keyTerm.ToLower());
			if (transTable != null && transTable.ContainsKey(transKey))
			{
				return (string)transTable[transKey];
			}

			return defaultTerm;
		}

		/// <summary>
		/// Get the translation of an original text.
		/// </summary>
		/// <param name="keyTerm">The original text</param>
		/// <returns>The translated text of the default text</returns>
		public string GetTrans(string keyTerm)
		{
			return GetTrans(keyTerm, keyTerm);
		}
		#endregion // Methods
	}
}
