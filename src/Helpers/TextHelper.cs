/*
 * Looks up localized strings by key from property files loaded out of Resources under the
 * languages folder for a locale. The table is filled lazily on the first GetText call, using
 * LocaleHelper's current locale, and LoadLanguage reloads only when the requested folder differs
 * from the one already loaded. OnLanguageChanged empties the table before loading. A null or
 * unknown key comes back unchanged.
 */
using System.Collections.Generic;
using System.IO;
using Branovia.FindCommon.Utils;
using UnityEngine;

namespace Branovia.FindCommon.Helpers
{
	public static class TextHelper
	{
		private const string DefaultLocaleFolder = "en";
		private const string Folder = "languages/";
		private static Dictionary<string, string> _textTable;
		private static string _loadedLocaleFolder;

		private static void LoadLanguage(string localeFolder)
		{
			// A null locale falls back to the "en" folder.
			if (localeFolder == null)
			{
				localeFolder = DefaultLocaleFolder;
			}

			if (_loadedLocaleFolder == localeFolder) return;
			Debug.Log("[TextHelper] load: " + localeFolder);

			if (_textTable == null)
			{
				_textTable = new Dictionary<string, string>();
			}
			else
			{
				_textTable.Clear();
			}

			// All text assets in the locale folder feed the same table.
			foreach (TextAsset textAsset in Resources.LoadAll(Folder + localeFolder))
			{
				PropertiesUtils.Load(_textTable, new MemoryStream(textAsset.bytes));
			}

			_loadedLocaleFolder = localeFolder;
		}

		public static void OnLanguageChanged(string localeFolder)
		{
			_textTable.Clear();
			LoadLanguage(localeFolder);
		}

		private static void CheckAndLoadIfNeeded()
		{
			// An empty table counts as not loaded, the same as a missing one.
			if (_textTable == null || _textTable.Count == 0)
			{
				LoadLanguage(LocaleHelper.GetCurrentLocale());
			}
		}

		public static string GetText(string key)
		{
			CheckAndLoadIfNeeded();
			if (key != null && _textTable.ContainsKey(key))
			{
				return _textTable[key];
			}

			// Fallback for null or unknown keys, e.g. GetText("Missing_key") returns
			// "Missing_key".
			return key;
		}

		public static List<string> GetText(IEnumerable<string> keys)
		{
			CheckAndLoadIfNeeded();
			List<string> textList = new List<string>();
			foreach (string key in keys)
			{
				if (key != null && _textTable.ContainsKey(key))
				{
					textList.Add(_textTable[key]);
				}
				else
				{
					textList.Add(key);
				}
			}

			return textList;
		}
	}
}
