using System;
using System.IO;
using UnityEngine;

namespace Branovia.FindCommon.Helpers
{
	public class SavingHelper : MonoBehaviour
	{
		private const string SaveFileName = "save.json";

		private static string GetSaveFilePath()
		{
			return Path.Combine(Application.persistentDataPath, SaveFileName);
		}

		public void SaveGame(Action<bool> callback)
		{
			bool success;
			try
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(GetSaveFilePath(), PrefHashedValContainer.ToJsonString());
				success = true;
			}
			catch (Exception e)
			{
				Debug.Log("[SavingHelper] SaveGame failed: " + e);
				success = false;
			}

			callback(success);
		}

		public void LoadGame(Action<bool> callback)
		{
			bool success;
			try
			{
				string json = File.ReadAllText(GetSaveFilePath());
				PrefHashedValContainer.LoadFromJsonString(json);
				success = true;
			}
			catch (Exception e)
			{
				Debug.Log("[SavingHelper] LoadGame failed: " + e);
				success = false;
			}

			callback(success);
		}
	}
}
