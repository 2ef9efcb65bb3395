/*
 * Runs one question of a letter-guessing scene: it builds the image, the answer slots, the random
 * letter tiles and the hints for the game's current question, then tracks which random letter
 * fills which answer slot. Clicking a random letter moves it into the first free visible slot, and
 * clicking a filled slot that is not blocked sends its letter back. _boundedLetters is the one
 * record of these pairings, and HintController reaches it through IGameController, so every change
 * goes through AddAnswerLetter and RemoveAnswerLetter. Start must run first because it creates the
 * game and the controllers that SetupQuestion uses, and Next and TryAgain later run SetupQuestion
 * again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Branovia.FindCommon.Common;
using Branovia.FindCommon.Dialogs;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Helpers.Data;
using Branovia.FindCommon.Model.Immutable;
using Branovia.FindCommon.Model.Mutable;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Question = Branovia.FindCommon.Model.Immutable.Question;

namespace Branovia.FindCommon.Scenes.GameScene {
    /// <summary>
    /// Both components are fetched with GetComponent in Start, so requiring them makes Unity add
    /// them to the same object.
    /// </summary>
    [RequireComponent(typeof(QuestionImageController))]
    [RequireComponent(typeof(HintController))]
    public abstract class GameSceneController : MonoBehaviour, IGameController {

        // Context keys
        public const string KeyGame = "GAME";

        [SerializeField] private Button _menuButton;
        [SerializeField] private GameObject _answerLetter;
        [SerializeField] private GameObject _randomLetter1;
        [SerializeField] private GameObject _randomLetter2;

        protected IGame _game;
        protected Question _question;
        protected ReadOnlyCollection<string> _localizedWords;

        protected QuestionImageController _questionImageController;
        protected AnswerLettersController _answerLettersController;
        protected RandomLettersController _randomLettersController;
        protected HintController _hintController;

        /// <summary>
        /// Maps each filled answer slot to the random letter placed in it. AddAnswerLetter checks
        /// both the key and the value, so each slot and each random letter appears at most once.
        /// </summary>
        private readonly Dictionary<AnswerLetter, RandomLetter> _boundedLetters = new Dictionary<AnswerLetter, RandomLetter>();

        protected virtual void Start() {
            _menuButton.onClick.AddListener(() => {
                GetComponent<CommonScene>().GoBack();
            });

            _game = new ThemeGame();

            // The 200 coin grant happens only when the balance is exactly zero on question number
            // 1.
            if (MoneyHelper.GetMoney() == 0 && _game.GetQuestionNumber() == 1) {
                MoneyHelper.AddMoney(200);
            }

            _answerLettersController = new AnswerLettersController();
            _randomLettersController = new RandomLettersController();
            _questionImageController = GetComponent<QuestionImageController>();
            _hintController = GetComponent<HintController>();

            // The controllers must exist before this call. OnGameStarted then tells the game that
            // the question has begun.
            SetupQuestion(_game.GetCurrentQuestion());
            OnGameStarted();
        }

        protected void SetupQuestion(Question question) {
            // Getting the same instance means a retry. Every filled slot is emptied through the
            // click handler, which skips blocked slots, so letters opened by hints stay in place.
            // The keys are copied first because the handler removes entries while the loop runs.
            if (ReferenceEquals(_question, question)) {
                // same question again
                List<AnswerLetter> letters = new List<AnswerLetter>(_boundedLetters.Keys);
                foreach (AnswerLetter answerLetter in letters) {
                    OnAnswerLetterClicked(answerLetter.gameObject);
                }
                OnQuestionChanged(false);
            } else {
                // new question
                _question = question;
                // The question's words are localized as a single text and split into separate
                // words, which then drive the slots, the tiles and the hints.
                _localizedWords = TextHelper.GetText(_question.Words).Split(Constants.WordSplitChars).ToList().AsReadOnly();

                _questionImageController.Setup(_question);
                _answerLettersController.Setup(_localizedWords, _answerLetter, OnAnswerLetterClicked);
                _randomLettersController.Setup(_localizedWords, _randomLetter1, _randomLetter2, OnRandomLetterClicked);
                // Hints are set up after both letter controllers because HintController reads
                // their Letters.
                _hintController.Setup(_game, _localizedWords, _randomLettersController, _answerLettersController, this);

                // The previous question's pairings no longer apply to the newly built letters, so
                // they are dropped.
                _boundedLetters.Clear();
                OnQuestionChanged(true);
            }

            // This runs for both branches and resets every slot, including inactive ones, to the
            // Default state.
            foreach (AnswerLetter answerLetter in _answerLettersController.Letters) {
                answerLetter.LetterState = AnswerLetter.State.Default;
            }
        }

        protected virtual void OnQuestionChanged(bool newQuestion) {
            // if newQuestion - image, hintController, letters and randoms are reinited
            // if old question is displaying - only letters and randoms are reinited
        }

        protected virtual void OnGameStarted() {
            _game.OnCurrentQuestionStarted();
        }

        #region basic actions

        /// <summary>
        /// Returns a copy on every access, so callers can look up and iterate pairings but cannot
        /// change them directly.
        /// </summary>
        public Dictionary<AnswerLetter, RandomLetter> BoundedLetters => new Dictionary<AnswerLetter, RandomLetter>(_boundedLetters);

        protected AnswerLetter GetNextAnswerLetter() {
            // Gives the first slot, in controller order, that is both unfilled and active. It
            // returns null when no such slot is left.
            return _answerLettersController.Letters.FirstOrDefault(letter => !_boundedLetters.ContainsKey(letter) && letter.gameObject.activeSelf);
        }

        private void OnAnswerLetterClicked(GameObject gameObject) {
            AnswerLetter answerLetter = gameObject.GetComponent<AnswerLetter>();
            // Slots with Blocked set, which hints set, ignore player clicks.
            if (_boundedLetters.ContainsKey(answerLetter) && !answerLetter.Blocked) {
                RemoveAnswerLetter(answerLetter);
                StaticContainer.SoundPlayer.PlaySound("sound_clean", 0.1f);
            }
        }

        /// <summary>
        /// Sends the paired random letter back to its tile and clears the slot text, then drops the
        /// pairing. It throws if the slot holds no letter.
        /// </summary>
        public void RemoveAnswerLetter(AnswerLetter answerLetter) {
            if (_boundedLetters.ContainsKey(answerLetter)) {
                _boundedLetters[answerLetter].RemoveLetterFromAnswer(answerLetter);
                _boundedLetters.Remove(answerLetter);
            } else {
                throw new SystemException("Answer letter not bounded!");
            }
        }

        private void OnRandomLetterClicked(GameObject gameObject) {
            RandomLetter randomLetter = gameObject.GetComponent<RandomLetter>();
            // A tile that is already placed or blocked is ignored. When every slot is full,
            // GetNextAnswerLetter returns null and the click does nothing.
            if (!_boundedLetters.ContainsValue(randomLetter) && !randomLetter.Blocked) {
                AnswerLetter answerLetter = GetNextAnswerLetter();
                if (answerLetter != null) {
                    AddAnswerLetter(answerLetter, randomLetter);
                    StaticContainer.SoundPlayer.PlaySound("sound_put", 0.1f);
                }
            }
        }

        public void AddAnswerLetter(AnswerLetter answerLetter, RandomLetter randomLetter) {
            if (!_boundedLetters.ContainsKey(answerLetter) && !_boundedLetters.ContainsValue(randomLetter)) {
                // The random letter's text flies to the position of the slot's text. The pairing
                // is recorded right away, before the animation ends.
                Vector3 answerLetterPosition = answerLetter.Text.GetComponent<RectTransform>().position;
                randomLetter.AddLetterToAnswer(answerLetterPosition.x, answerLetterPosition.y, answerLetter);
                _boundedLetters.Add(answerLetter, randomLetter);
            } else {
                throw new SystemException("Answer letter or random letter already bounded!");
            }
        }

        #endregion

        #region game logic

        /// <summary>
        /// While the game is not completed, this shows whatever question the game now reports as
        /// current. Once it is completed, a dialog opens, and confirming it runs the scene's
        /// back-key handling.
        /// </summary>
        public virtual void Next() {
            if (!_game.IsCompleted()) {
                SetupQuestion(_game.GetCurrentQuestion());
            } else {
                Object.FindObjectOfType<DialogContainer>().OpenOneButtonDialog("Dialog_game_completed_title", "Dialog_game_completed_body", () => {
                    GetComponent<CommonScene>().OnBackKey();
                });
            }
        }

        public void TryAgain() {
            // Passing the same instance makes SetupQuestion take its retry branch, which keeps the
            // hint-opened letters.
            SetupQuestion(_question);
        }

        #endregion

    }
}
