/*
 * Checks rules that outlive a single screen: progress, coins and sound settings are read back
 * after a Restart from the same prefs folder. A saved value whose stored hash does not match is
 * refused and gives its default. Loading or saving a progress file reports failure with a toast.
 */
using System.IO;
using System.Text.RegularExpressions;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Helpers.Data;
using Branovia.FindCommon.Model.Data;
using UnityEngine;
using Xunit;

namespace FindCommon.Tests
{
	public class RuleTests : GameTest
	{
		[Fact]
		public void ProgressAndCoinsAreKeptAcrossARestart()
		{
			// Written with no scene loaded. After Restart empties the caches, the game screen must
			// read them back from the prefs folder.
			PrefHashedValContainer.GetInt("last_question").Value = 3;
			MoneyHelper.AddMoney(57);
			Restart();
			EngineHost.LoadScene("GameScreenTheme");
			EngineHost.RunFor(0.2f);

			Assert.Contains("Coins: 57", Screen);
			Assert.Equal(Answer(QuestionsContainer.GetQuestions()[3]), SlotLetters());
		}

		[Fact]
		public void TamperedSavedValueIsRefusedAndFallsBackToItsDefault()
		{
			PrefHashedValContainer.GetInt("tamper_check").Value = 12;
			string hash = PlayerPrefs.GetString("tamper_check_hash");
			// Holds 999 but carries the hash saved for 12, so the first read is expected to throw
			// and the next one to return 0.
			PrefHashedInt copy = new PrefHashedInt(999, hash, "0", "tamper_check", p => { });
			Assert.Throws<System.SystemException>(() => copy.Value);
			Assert.Equal(0, copy.Value);

			// The same mismatch written straight into prefs also reads back as 0.
			PlayerPrefs.SetInt("tampered_on_disk", 500);
			PlayerPrefs.SetString("tampered_on_disk_hash", hash);
			Assert.Equal(0, PrefHashedValContainer.GetInt("tampered_on_disk").Value);
		}

		[Fact]
		public void SoundAndMusicSettingsAreKeptAcrossARestart()
		{
			Start("MainMenu");
			StaticContainer.SoundPlayer.SetEnabled(false);
			StaticContainer.SoundPlayer.PlaySound("sound_click", 1f);
			Assert.DoesNotContain("[sound]", Output);

			Restart();
			Start("MainMenu");
			Assert.False(StaticContainer.SoundPlayer.IsEnabled());
			Assert.True(StaticContainer.MusicPlayer.IsEnabled());
			StaticContainer.MusicPlayer.SetEnabled(false);

			Restart();
			Start("MainMenu");
			Assert.False(StaticContainer.MusicPlayer.IsEnabled());
			// Music is expected to start on the first two launches but not on the third, where it
			// was turned off before the Restart.
			Assert.Equal(2, Regex.Matches(Output, "\\[music\\] music").Count);
		}

		[Fact]
		public void LoadWithoutASaveOrWithABadHashAndAFailedSaveShowErrorToasts()
		{
			Start("MainMenu");
			Tap("SettingsButton");
			Tap("LoadButton");
			Assert.Contains(Text("Toast_load_error"), Screen);
			EngineHost.RunFor(3f);

			string save = Path.Combine(DataPath, "save.json");
			// A save file whose hashes do not match its values is refused, and coins stay at 0.
			File.WriteAllText(save, "{\"money\":{\"value\":900,\"hash\":\"0\"},\"last_question\":{\"value\":1,\"hash\":\"0\"}}");
			Tap("LoadButton");
			Assert.Contains(Text("Toast_load_error"), Screen);
			Assert.Equal(0, Money);
			EngineHost.RunFor(3f);

			File.Delete(save);
			// A directory standing where save.json should be makes the save fail, which must show
			// the save error toast.
			Directory.CreateDirectory(save);
			Tap("SaveButton");
			Assert.Contains(Text("Toast_save_error"), Screen);
		}
	}
}
