using System.Linq;
using Branovia.FindCommon.Dialogs;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Helpers.Data;
using Branovia.FindCommon.Model.Immutable;
using Branovia.FindCommon.Scenes.CommonViewItems;
using Branovia.FindCommon.Scenes.GameScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FindCommon.Tests
{
	public class JobTests : GameTest
	{
		/// <summary>
		/// Used as the saved index to mean that every question is done.
		/// </summary>
		private static int QuestionCount
		{
			get { return QuestionsContainer.GetQuestions().Count; }
		}

		private static int IndexOf(QuestionType type)
		{
			// Index of the first question of that type; -1 if there is none.
			return QuestionsContainer.GetQuestions().ToList().FindIndex(q => q.Type == type);
		}

		[Fact]
		public void StartShowsTheMainMenuWithAdsAndMusicAndKeepsTheContainer()
		{
			Start("MainMenu");
			// Captured before leaving the menu, to check that the same container object survives
			// the scene change and that no second copy appears.
			StaticContainer container = Object.FindObjectOfType<StaticContainer>();

			Assert.Contains("PlayButton: " + Text("Menu_play"), Screen);
			Assert.Contains("Title: <title_en>", Screen);
			Assert.Contains("[ad] banner", Output);
			Assert.Contains("[music] music", Output);

			Tap("PlayButton");
			Assert.Equal("GameScreenTheme", EngineHost.ActiveScene);
			Assert.Same(container, Object.FindObjectOfType<StaticContainer>());
			Assert.Single(EngineHost.Roots(), r => r.GetComponent<StaticContainer>() != null);

			// The locale switch is expected to survive a Restart, since it is stored in the same
			// prefs folder.
			LocaleHelper.SwitchToNextLocale();
			Restart();
			Start("MainMenu");
			Assert.Contains("PlayButton: Играть", Screen);
		}

		[Fact]
		public void PlayOpensTheSavedQuestionOrTheCompletedDialog()
		{
			Start("MainMenu", 2);
			Tap("PlayButton");
			Assert.Equal(Answer(QuestionsContainer.GetQuestions()[2]), SlotLetters());

			// Index equal to the count: Play is expected to stay in the menu and show the
			// completed dialog instead of loading a question.
			Start("MainMenu", QuestionCount);
			Tap("PlayButton");
			Assert.Equal("MainMenu", EngineHost.ActiveScene);
			Assert.Contains(Text("Dialog_game_completed_title"), Screen);
		}

		[Fact]
		public void QuestionScreenPlacesTheImageByTypeHasARowPerWordAHiddenSpaceSlotTwentyLettersAndFirstCoins()
		{
			// Expected position and scale of the question image differ by question type: 1.86 and
			// 0.92 for Logic, 1.96 and 1.006 for Face.
			Start("GameScreenTheme", IndexOf(QuestionType.Logic));
			Assert.Contains("Coins: 0", Screen);
			Assert.Equal(1.86f, Find("QuestionImage").transform.position.y, 3);
			Assert.Equal(0.92f, Find("QuestionImage").transform.localScale.x, 3);

			Start("GameScreenTheme", IndexOf(QuestionType.Face));
			// The first load shows 0 coins and later loads show 200. The third load below checks
			// that the 200 is not granted again.
			Assert.Contains("Coins: 200", Screen);
			// Two words give two slot rows. The 20 letters are laid out in two rows.
			Assert.Equal(2, Slots().Select(s => s.transform.position.y).Distinct().Count());
			Assert.Equal(20, Letters().Count);
			Assert.Equal(2, Letters().Select(l => l.transform.position.y).Distinct().Count());
			Assert.Equal(1.96f, Find("QuestionImage").transform.position.y, 3);
			Assert.Equal(1.006f, Find("QuestionImage").transform.localScale.x, 3);
			Assert.NotNull(Find("QuestionImage").GetComponent<SpriteRenderer>().sprite);

			Start("GameScreenTheme", IndexOf(QuestionType.Face));
			Assert.Equal(200, Money);

			int spaced = QuestionsContainer.GetQuestions().ToList().FindIndex(q => Text(q.Words).Contains(" "));
			Start("GameScreenTheme", spaced);
			// The space slot is expected to be hidden and already filled with ' ', so Fill passes
			// over it and the player never types a space.
			AnswerLetter space = Slots().Single(s => s.ReqLetter == ' ');
			Assert.False(space.gameObject.activeSelf);
			Assert.Equal(' ', space.Letter);
		}

		[Fact]
		public void TappedLetterFliesIntoTheNextSlotAndTappingTheSlotSendsItBack()
		{
			Start("GameScreenTheme");
			RandomLetter letter = Letters()[5];
			Tap(letter.gameObject);
			// The tapped letter goes into the first empty slot, which is slot 0 on a fresh
			// question.
			Assert.Equal(letter.Letter, Slots()[0].Letter);
			Assert.False(Free(letter));
			Assert.Contains("[sound] sound_put", Output);

			Tap(Slots()[0].gameObject);
			Assert.Equal('\0', Slots()[0].Letter);
			Assert.True(Free(letter));
			Assert.Contains("[sound] sound_clean", Output);

			bool placed = false;
			Moving moving = letter.GetComponentInChildren<Moving>();
			// The callback records whether the object sits exactly at the target when the move
			// ends. 0.1 seconds is expected to be enough for it to run.
			moving.MoveTo(1f, 2f, 0f, () => placed = moving.transform.position.x == 1f && moving.transform.position.y == 2f);
			EngineHost.RunFor(0.1f);
			Assert.True(placed);

			// Tapping a slot that a hint opened is expected to leave its letter there, unlike the
			// player-placed letter cleared above.
			Get<HintController>().TryUseHint(HintType.FirstAndLast);
			EngineHost.RunFor(0.5f);
			Tap(Slots()[0].gameObject);
			Assert.Equal(Slots()[0].ReqLetter, Slots()[0].Letter);
		}

		[Fact]
		public void RightAnswerPaysALetterEachAndNextGoesOn()
		{
			Start("GameScreenTheme");
			// Counted before answering: a right answer is expected to pay one coin per visible
			// slot, for example 200 + 7 for a seven-letter answer.
			int letters = Slots().Count(s => s.gameObject.activeSelf);
			Texture2D firstImage = Find("QuestionImage").GetComponent<SpriteRenderer>().sprite.texture;
			Fill();

			Assert.NotNull(Get<RightResultDialog>());
			Assert.Equal(200 + letters, Money);
			Assert.All(Slots().Where(s => s.gameObject.activeSelf), s => Assert.Equal(AnswerLetter.State.Right, s.LetterState));
			// The counter text animates up to the new total, so three seconds pass before its
			// final value is read.
			EngineHost.RunFor(3f);
			Assert.Equal((200 + letters).ToString(), Get<RightResultDialog>().GetComponentInChildren<CounterText>().GetComponent<Text>().text);

			Tap("NextButton");
			Assert.Null(Get<RightResultDialog>());
			Assert.Equal(1, PrefHashedValContainer.GetInt("last_question").Value);
			Assert.Equal(Answer(CurrentQuestion()), SlotLetters());
			// The == comparison uses Unity-style null checks, so it is true once the first
			// question's texture has been destroyed on moving to the next question.
			Assert.True(firstImage == null, "the first question's texture is still alive");
		}

		[Fact]
		public void OneWrongLetterIsNormWithThatSlotCrossedAndMoreIsWrongWithNoPay()
		{
			Start("GameScreenTheme");
			int letters = Slots().Count(s => s.gameObject.activeSelf);
			// With one wrong letter the last visible slot is the wrong one. It is expected to show
			// its third child, the cross, and to pay one coin less than a right answer. Progress
			// still moves on to question 1.
			Fill(1);
			AnswerLetter last = Slots().Last(s => s.gameObject.activeSelf);
			Assert.NotNull(Get<NormResultDialog>());
			Assert.Equal(AnswerLetter.State.NormWrong, last.LetterState);
			Assert.True(last.transform.GetChild(2).gameObject.activeSelf);
			Assert.Equal(AnswerLetter.State.NormRight, Slots()[0].LetterState);
			Assert.Equal(200 + letters - 1, Money);
			Assert.Equal(1, PrefHashedValContainer.GetInt("last_question").Value);

			Start("GameScreenTheme", 1);
			int money = Money;
			// Two wrong letters give the wrong result: no coins are paid and progress stays at
			// question 1.
			Fill(2);
			Assert.NotNull(Get<WrongResultDialog>());
			Assert.Equal(money, Money);
			Assert.All(Slots().Where(s => s.gameObject.activeSelf), s => Assert.Equal(AnswerLetter.State.Wrong, s.LetterState));
			Assert.Equal(1, PrefHashedValContainer.GetInt("last_question").Value);
		}

		[Fact]
		public void RightAnswerToTheLastQuestionLeadsToTheCompletedDialogAndTheMainMenu()
		{
			Start("GameScreenTheme", QuestionCount - 1);
			Fill();
			Tap("NextButton");
			Assert.Contains(Text("Dialog_game_completed_body"), Screen);

			Tap("OkButton");
			Assert.Equal("MainMenu", EngineHost.ActiveScene);
		}

		[Fact]
		public void WrongAnswerRestartsOrIsSkippedByAVideoThatBlocksSkippingForAnHour()
		{
			Start("GameScreenTheme");
			// After a restart every slot is expected to be empty and back to the Default state, so
			// Fill can play the same question again.
			Fill(2);
			Tap("RestartButton");
			Assert.Null(Get<WrongResultDialog>());
			Assert.All(Slots().Where(s => s.gameObject.activeSelf), s => Assert.Equal('\0', s.Letter));
			Assert.All(Slots(), s => Assert.Equal(AnswerLetter.State.Default, s.LetterState));

			Fill(2);
			Tap("SkipButton");
			Assert.Contains(Text("Dialog_watch_video_skip_title"), Screen);
			// Skipping by video is expected to advance progress and remove the restart button. The
			// skip button is left disabled with a timer of under an hour; the regex accepts 59:50
			// to 59:59 to allow for game time passed in the test.
			Tap("YesButton");
			Assert.Contains("[ad] rewarded video", Output);
			Assert.Equal(1, PrefHashedValContainer.GetInt("last_question").Value);
			Assert.Null(Find("RestartButton"));
			Assert.Contains("SkipButton: " + Text("Result_skip") + " (off)", Screen);
			Assert.Matches("SkipTimer: 59:5\\d", Screen);

			Tap("NextButton");
			Assert.Equal(Answer(CurrentQuestion()), SlotLetters());
		}

		[Fact]
		public void HintsAskWithTheirPriceTakeTheCoinsAndWorkOncePerQuestion()
		{
			Start("GameScreenTheme");
			Tap("RandomLetterHint");
			// The confirmation text is the description with the hint's price filled in.
			Assert.Contains(string.Format(Text("Hint_random_letter_description"), HintContainer.GetHint(HintType.RandomLetter).Price), Screen);
			Tap("YesButton");
			Assert.Equal(200 - HintContainer.GetHint(HintType.RandomLetter).Price, Money);
			// Exactly one slot is expected to be opened and blocked, and never slot 0.
			AnswerLetter opened = Slots().Single(s => s.Blocked);
			Assert.Equal(opened.ReqLetter, opened.Letter);
			Assert.NotEqual(Slots()[0], opened);
			Assert.Contains("RandomLetterHint: " + Text("Hint_random_letter_title") + " (off)", Screen);

			Tap("FirstAndLastHint");
			Tap("YesButton");
			Assert.True(Slots()[0].Blocked && Slots().Last().Blocked);

			Tap("RemoveRedundantHint");
			Tap("YesButton");
			string answer = Answer(CurrentQuestion()).Replace(" ", string.Empty);
			// After removing redundant letters, only as many letters stay usable as the answer has
			// non-space characters. Emptied and blocked letters are not counted.
			Assert.Equal(answer.Length, Letters().Count(l => l.Letter != '\0' && !l.Blocked));
			// The three hints together are expected to cost 120 coins.
			Assert.Equal(200 - 120, Money);

			Get<HintController>().TryUseHint(HintType.RandomLetter);
			// A second use of the same hint on one question is refused with a toast. Both toasts
			// are expected to have "20" filled into "{0}".
			Assert.Contains(Text("Toast_game_hint_cant_be_applied").Replace("{0}", "20"), Screen);

			MoneyHelper.AddMoney(-Money);
			Get<HintController>().TryUseHint(HintType.RandomLetter);
			Assert.Contains(Text("Toast_game_no_money_for_hint").Replace("{0}", "20"), Screen);
		}

		[Fact]
		public void OpenAllLettersAnswersTheQuestionAndOpenStaticIndexLettersOpensThatMany()
		{
			Start("GameScreenTheme");
			Get<HintController>().TryUseHint(HintType.RandomLetter);
			Get<HintController>().OpenStaticIndexLetters(2);
			// One random opening plus two by index gives three blocked slots.
			Assert.Equal(3, Slots().Count(s => s.Blocked));

			Get<HintController>().OpenAllLetters();
			EngineHost.RunFor(0.5f);
			Assert.NotNull(Get<RightResultDialog>());
			Tap("NextButton");
			// The line ends right after the title, with no " (off)", so the hint is available
			// again on the next question.
			Assert.Contains("RandomLetterHint: " + Text("Hint_random_letter_title") + "\n", Screen);
		}

		[Fact]
		public void ShareSendsTheQuestionTypeAndTheStoreLinkWithAScreenshot()
		{
			Start("GameScreenTheme");
			Tap("ShareButton");
			Assert.Contains("[share] ", Output);
			Assert.Contains(Text(CurrentQuestion().Type.GetNameTextKey()), Output);
			// The shared text is expected to carry the question type's name and the store link,
			// with a screenshot attached.
			Assert.Contains("https://play.google.com/store/apps/details?id=net.branoviamind.logic", Output);
			Assert.Contains("(with a screenshot)", Output);
		}

		[Fact]
		public void SettingsToggleSoundAndMusicSwitchLanguageSaveLoadAndReset()
		{
			Start("MainMenu");
			Tap("SettingsButton");
			Assert.Contains("Version: v1.0", Screen);
			Tap("SoundToggle");
			Assert.False(StaticContainer.SoundPlayer.IsEnabled());
			Assert.Contains("SoundToggle: " + Text("Settings_sound_off"), Screen);
			Tap("MusicToggle");
			Assert.Contains("[music] stopped", Output);
			Assert.False(StaticContainer.MusicPlayer.IsEnabled());

			string play = Text("Menu_play");
			Tap("LanguageButton");
			Assert.Equal("ru", LocaleHelper.GetCurrentLocale());
			Assert.Contains("PlayButton: " + Text("Menu_play"), Screen);
			Assert.NotEqual(play, Text("Menu_play"));
			Assert.Contains("Title: <title_ru>", Screen);

			// Save stores 30 coins. The 5 added afterwards are dropped by Load, which restores 30.
			MoneyHelper.AddMoney(30);
			Tap("SaveButton");
			Assert.Contains(Text("Toast_save_completed"), Screen);
			MoneyHelper.AddMoney(5);
			Tap("LoadButton");
			Assert.Contains(Text("Toast_load_completed"), Screen);
			Assert.Equal(30, Money);

			Tap("ResetButton");
			// Reset needs confirming and then leaves 0 coins.
			Tap("YesButton");
			Assert.Equal(0, Money);
			Assert.Contains(Text("Toast_progress_reset"), Screen);
			Tap("CloseButton");
			Assert.Null(Get<Branovia.FindCommon.Dialogs.Settings.SettingsDialog>());
		}

		[Fact]
		public void RateDialogOpensTheStorePageAndAsksOnlyOnceAfterPlaying()
		{
			Start("MainMenu");
			// At question 0 the rate dialog does not open by itself; with index 1 it does, once.
			// After Rate now it stays closed on the next start but still opens from the Rate
			// button.
			Assert.Null(Get<Branovia.FindCommon.Dialogs.Rate.RateDialog>());
			Tap("FacebookButton");
			Tap("VkButton");
			Assert.Contains("[url] https://www.facebook.com/", Output);
			Assert.Contains("[url] https://vk.com/", Output);

			Start("MainMenu", 1);
			Assert.Contains(Text("Rate_message"), Screen);
			Tap("RateNowButton");
			Assert.Contains("[url] market://details?id=net.branoviamind.logic", Output);
			Assert.Null(Get<Branovia.FindCommon.Dialogs.Rate.RateDialog>());

			Start("MainMenu", 1);
			Assert.Null(Get<Branovia.FindCommon.Dialogs.Rate.RateDialog>());
			Tap("RateButton");
			Assert.Contains(Text("Rate_message"), Screen);
		}

		[Fact]
		public void BackClosesTheTopDialogThenLeavesTheGameThenQuits()
		{
			Start("GameScreenTheme");
			Fill(2);
			Tap("SkipButton");
			// Back is expected to close only the topmost dialog, here the skip confirmation,
			// leaving the wrong-result dialog open.
			EngineHost.PressBack();
			EngineHost.RunFor(0.5f);
			Assert.DoesNotContain(Text("Dialog_watch_video_skip_title"), Screen);
			Assert.NotNull(Get<WrongResultDialog>());
			EngineHost.PressBack();
			EngineHost.RunFor(0.5f);
			Assert.Null(Get<WrongResultDialog>());
			// Back on the wrong result is expected to restart the question, so Fill can answer it
			// right straight away.
			Fill();
			Assert.NotNull(Get<RightResultDialog>());
			// Back on the right result is expected to act like Next and open question 1.
			EngineHost.PressBack();
			EngineHost.RunFor(0.5f);
			Assert.Equal(Answer(QuestionsContainer.GetQuestions()[1]), SlotLetters());

			Tap("MenuButton");
			Assert.Equal("MainMenu", EngineHost.ActiveScene);
			Tap("PlayButton");

			// Back inside a question returns to the menu. In the menu it first closes Settings,
			// and only a further press quits.
			EngineHost.PressBack();
			EngineHost.RunFor(0.5f);
			Assert.Equal("MainMenu", EngineHost.ActiveScene);
			Tap("SettingsButton");
			EngineHost.PressBack();
			EngineHost.RunFor(0.5f);
			Assert.Null(Get<Branovia.FindCommon.Dialogs.Settings.SettingsDialog>());
			Assert.DoesNotContain("[quit]", Output);
			EngineHost.PressBack();
			EngineHost.RunFor(0.5f);
			Assert.Contains("[quit]", Output);
		}

		[Fact]
		public void ToastReplacesTheLastAndHidesAndDialogCountHandlersAreTold()
		{
			Start("MainMenu");
			DialogContainer dialogs = Get<DialogContainer>();
			int count = -1;
			bool no = false;
			// The handler is told the number of open dialogs after each change: 1 once the dialog
			// opens, 0 after No.
			dialogs.AddActiveDialogsCountChangeHandler(c => count = c);
			dialogs.OpenTwoButtonsDialog("Dialog_reset_progress_title", "Dialog_reset_progress_body", null, () => no = true);
			Assert.Equal(1, count);
			Tap("NoButton");
			Assert.Equal(0, count);
			Assert.True(no);

			// The second toast replaces the first at once. It is expected to have disappeared 2.6
			// seconds later.
			dialogs.ShowToast("Toast_save_error");
			dialogs.ShowToast("Toast_load_error");
			EngineHost.RunFor(0.1f);
			Assert.DoesNotContain(Text("Toast_save_error"), Screen);
			Assert.Contains(Text("Toast_load_error"), Screen);
			EngineHost.RunFor(2.5f);
			Assert.DoesNotContain(Text("Toast_load_error"), Screen);
		}

		[Fact]
		public void ButtonsShrinkWhilePressedAndClick()
		{
			Start("MainMenu");
			GameObject play = Find("PlayButton");
			// Null event data is passed because the test only needs the scale change: 0.9 while
			// pressed and 1 after release.
			play.GetComponent<ScaleButton>().OnPointerDown(null);
			Assert.Equal(0.9f, play.transform.localScale.x, 3);
			play.GetComponent<ScaleButton>().OnPointerUp(null);
			Assert.Equal(1f, play.transform.localScale.x, 3);
			// The alpha threshold of 0.4 is checked on the same button.
			Assert.Equal(0.4f, play.GetComponent<Image>().alphaHitTestMinimumThreshold, 3);

			Tap("SettingsButton");
			Assert.Contains("[sound] sound_click", Output);
			Assert.Contains("[sound] sound_dialog", Output);
		}
	}
}
