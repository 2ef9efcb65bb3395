using System;
using UnityEngine;

namespace Branovia.FindCommon.Helpers
{
	public static class LocaleHelper
	{
		private const string LocaleKey = "locale";
		private const string DefaultLocale = "en";

		private static readonly string[] Locales = { "en", "ru" };

		public static string GetCurrentLocale()
		{
			return PlayerPrefs.GetString(LocaleKey, DefaultLocale);
		}

		public static void SwitchToNextLocale()
		{
			int index = Array.IndexOf(Locales, GetCurrentLocale());
			string newLocale = Locales[(index + 1) % Locales.Length];
			PlayerPrefs.SetString(LocaleKey, newLocale);
			TextHelper.OnLanguageChanged(newLocale);
		}
	}
}
