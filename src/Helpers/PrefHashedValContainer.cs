using System;
using System.Collections.Generic;
using Branovia.FindCommon.Model.Data;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Branovia.FindCommon.Helpers
{
	public static class PrefHashedValContainer
	{
		private const string HashSuffix = "_hash";
		private const string DefaultValue = "0";

		private static readonly List<string> SavedNames = new List<string> { "last_question", "money" };
		private static readonly Dictionary<string, PrefHashedInt> Ints = new Dictionary<string, PrefHashedInt>();

		public static PrefHashedInt GetInt(string name)
		{
			PrefHashedInt prefHashedInt;
			if (!Ints.TryGetValue(name, out prefHashedInt))
			{
				prefHashedInt = LoadInt(name);
				Ints[name] = prefHashedInt;
			}

			return prefHashedInt;
		}

		private static PrefHashedInt LoadInt(string name)
		{
			int value = PlayerPrefs.GetInt(name, int.Parse(DefaultValue));
			string hash = PlayerPrefs.GetString(name + HashSuffix, string.Empty);
			PrefHashedInt prefHashedInt = new PrefHashedInt(value, hash, DefaultValue, name, SaveInt);
			try
			{
				int checkedValue = prefHashedInt.Value;
			}
			catch (SystemException e)
			{
				Debug.Log("[PrefHashedValContainer] " + name + " refused: " + e.Message);
			}

			return prefHashedInt;
		}

		private static void SaveInt(PrefHashedInt prefHashedInt)
		{
			PlayerPrefs.SetInt(prefHashedInt.PrefName, prefHashedInt.Value);
			PlayerPrefs.SetString(prefHashedInt.PrefName + HashSuffix, prefHashedInt.Hash);
		}

		public static string ToJsonString()
		{
			JObject root = new JObject();
			foreach (string name in SavedNames)
			{
				PrefHashedInt prefHashedInt = GetInt(name);
				JObject entry = new JObject();
				entry["value"] = prefHashedInt.Value;
				entry["hash"] = prefHashedInt.Hash;
				root[name] = entry;
			}

			return root.ToString();
		}

		public static void Reset()
		{
			foreach (string name in SavedNames)
			{
				PrefHashedInt prefHashedInt = GetInt(name);
				prefHashedInt.Value = prefHashedInt.GetDefaultVal();
			}
		}

		public static void LoadFromJsonString(string json)
		{
			JObject root = JObject.Parse(json);
			Dictionary<string, int> values = new Dictionary<string, int>();
			foreach (string name in SavedNames)
			{
				JObject entry = (JObject)root[name];
				if (entry == null)
				{
					throw new SystemException("No saved value for '" + name + "'.");
				}

				int value = (int)entry["value"];
				string hash = (string)entry["hash"];
				values[name] = new PrefHashedInt(value, hash, DefaultValue, name, delegate { }).Value;
			}

			foreach (string name in SavedNames)
			{
				GetInt(name).Value = values[name];
			}
		}
	}
}
