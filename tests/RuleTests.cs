using System.Collections.Generic;
using System.IO;
using System.Text;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Helpers.Data;
using Branovia.FindCommon.Model.Data;
using Branovia.FindCommon.Utils;
using UnityEngine;
using Xunit;

namespace FindCommon.Tests
{
	public class RuleTests : GameTest
	{
		[Fact]
		public void ProgressAndCoinsAreKeptInPrefsWithTheirHash()
		{
			PrefHashedValContainer.GetInt("last_question").Value = 3;
			MoneyHelper.AddMoney(57);
			EngineHost.Reset(DataPath);

			PrefHashedInt money = new PrefHashedInt(PlayerPrefs.GetInt("money"), PlayerPrefs.GetString("money_hash"), "0", "money", p => { });
			PrefHashedInt question = new PrefHashedInt(PlayerPrefs.GetInt("last_question"), PlayerPrefs.GetString("last_question_hash"), "0", "last_question", p => { });
			Assert.Equal(57, money.Value);
			Assert.Equal(3, question.Value);
		}

		[Fact]
		public void TamperedSavedValueIsRefusedAndFallsBackToItsDefault()
		{
			PrefHashedValContainer.GetInt("tamper_check").Value = 12;
			string hash = PlayerPrefs.GetString("tamper_check_hash");
			PrefHashedInt copy = new PrefHashedInt(999, hash, "0", "tamper_check", p => { });
			Assert.Throws<System.SystemException>(() => copy.Value);
			Assert.Equal(0, copy.Value);

			PlayerPrefs.SetInt("tampered_on_disk", 500);
			PlayerPrefs.SetString("tampered_on_disk_hash", hash);
			Assert.Equal(0, PrefHashedValContainer.GetInt("tampered_on_disk").Value);
		}

		[Fact]
		public void PropertiesSkipCommentsAndBlankLinesAndSplitAtTheFirstEquals()
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			PropertiesUtils.Load(table, new MemoryStream(Encoding.UTF8.GetBytes("# a comment\n\nkey = a=b {0}\r\nother=Привет\n")));
			Assert.Equal(2, table.Count);
			Assert.Equal(" a=b {0}", table["key"]);
			Assert.Equal("Привет", table["other"]);
		}

		[Fact]
		public void SwitchingTheLocaleChangesTheTextsAndIsKept()
		{
			string english = TextHelper.GetText("Menu_play");
			LocaleHelper.SwitchToNextLocale();
			Assert.Equal("ru", LocaleHelper.GetCurrentLocale());
			Assert.NotEqual(english, TextHelper.GetText("Menu_play"));
			Assert.Equal("ru", PlayerPrefs.GetString("locale"));

			LocaleHelper.SwitchToNextLocale();
			Assert.Equal(english, TextHelper.GetText("Menu_play"));
		}

		[Fact]
		public void SoundOffPlaysNothingAndStaysOffAfterAReload()
		{
			Start("MainMenu");
			StaticContainer.SoundPlayer.SetEnabled(false);
			StaticContainer.SoundPlayer.PlaySound("sound_click", 1f);
			Assert.DoesNotContain("[sound]", Output);

			EngineHost.Reset(DataPath);
			Start("MainMenu");
			Assert.False(StaticContainer.SoundPlayer.IsEnabled());
			Assert.True(StaticContainer.MusicPlayer.IsEnabled());
		}

		[Fact]
		public void LoadRestoresTheSavedValuesAndFailsWithoutASave()
		{
			Start("MainMenu");
			bool? loaded = null;
			StaticContainer.SavingHelper.LoadGame(success => loaded = success);
			Assert.False(loaded);

			HashedInt question = PrefHashedValContainer.GetInt("last_question");
			question.Value = 4;
			bool? saved = null;
			StaticContainer.SavingHelper.SaveGame(success => saved = success);
			Assert.True(saved);
			question.Value = 6;
			StaticContainer.SavingHelper.LoadGame(success => loaded = success);
			Assert.True(loaded);
			Assert.Equal(4, question.Value);

			File.WriteAllText(Path.Combine(DataPath, "save.json"), "{\"money\":{\"value\":900,\"hash\":\"0\"},\"last_question\":{\"value\":1,\"hash\":\"0\"}}");
			StaticContainer.SavingHelper.LoadGame(success => loaded = success);
			Assert.False(loaded);
			Assert.Equal(4, question.Value);
		}
	}
}
