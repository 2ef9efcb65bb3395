using System;
using UnityEngine;

namespace Branovia.FindCommon.Helpers
{
	public static class PrefsHelper
	{
		public static bool GetBool(string key, bool defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}

		public static DateTime GetTime(string key)
		{
			return new DateTime(long.Parse(PlayerPrefs.GetString(key, "0")));
		}

		public static void SetTime(string key, DateTime time)
		{
			PlayerPrefs.SetString(key, time.Ticks.ToString());
		}
	}
}
