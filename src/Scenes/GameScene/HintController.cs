/*
 * Sells three paid hints for the current question: open one random inner slot, open the first and
 * last free slots, and hide random letters the answer does not need. Each hint has a usage counter
 * capped at one. Setup takes the game, the words and both letter controllers from the scene
 * controller and builds a flat char list of the answer, and UpdateHintsState then enables each
 * button only when its CanBeApplied check passes. A button opens a confirm dialog whose yes
 * callback calls TryUseHint, which checks money, applies the hint, charges the price and
 * broadcasts "DataUpdated". Letters are opened by pairing through IGameController and then setting
 * Blocked on the slot, so player clicks leave it alone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Branovia.FindCommon.Dialogs;
using Branovia.FindCommon.Dialogs.Common;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Helpers.Data;
using Branovia.FindCommon.Model.Immutable;
using Branovia.FindCommon.Model.Mutable;
using Branovia.FindCommon.Utils;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Branovia.FindCommon.Scenes.GameScene {
    public class HintController : MonoBehaviour {

        /// <summary>
        /// These caps are compared with the usage counters. Setup does not reset the counters; only
        /// ResetUsages does.
        /// </summary>
        private const int MaxRandomLetterUsages = 1;
        private const int MaxFirstAndLastUsages = 1;
        private const int MaxRemoveRedundantUsages = 1;

        /// <summary>
        /// Text colours for slots opened by each hint source.
        /// </summary>
        private static readonly Color RandomLetterHintColor = new Color32(125, 217, 26, 255);
        private static readonly Color FirstAndLastHintColor = new Color32(95, 73, 191, 255);
        private static readonly Color UpgradeHintColor = new Color32(255, 217, 0, 255);
        private static readonly Color OpenWordHintColor = new Color32(248, 175, 4, 255);

        [SerializeField] private Button _randomLetterItem;
        [SerializeField] private Button _firstAndLastItem;
        [SerializeField] private Button _removeRedundantItem;

        private IGame _game;
        private ReadOnlyCollection<string> _localizedWords;
        private ReadOnlyCollection<char> _localizedChars;
        private RandomLettersController _randomLettersController;
        private AnswerLettersController _answerLettersController;
        private IGameController _gameController;

        private int _randomLetterUsages;
        private int _firstAndLastUsages;
        private int _removeRedundantUsages;

        private void Start() {
            _randomLetterItem.onClick.AddListener(OnRandomLetterHintClicked);
            _firstAndLastItem.onClick.AddListener(OnFirstAndLastHintClicked);
            _removeRedundantItem.onClick.AddListener(OnRemoveRedundantHintClicked);
        }

        public void Setup(IGame game, ReadOnlyCollection<string> localizedWords, RandomLettersController randomLettersController, AnswerLettersController answerLettersController, IGameController gameController) {
            _game = game;
            _localizedWords = localizedWords;
            _randomLettersController = randomLettersController;
            _answerLettersController = answerLettersController;
            _gameController = gameController;
            // All words are joined with no separator into one char list.
            // GetUnblockedRedundantRandomLetters uses it to count how many copies of each char the
            // answer needs.
            _localizedChars = new List<char>(StringUtils.Join(string.Empty, _localizedWords).ToCharArray()).AsReadOnly();

            // This runs after all fields are assigned, because the checks read the controllers.
            UpdateHintsState();
        }

        public void ResetUsages() {
            _randomLetterUsages = 0;
            _firstAndLastUsages = 0;
            _removeRedundantUsages = 0;
            UpdateHintsState();
        }

        public void UpdateHintsState() {
            _randomLetterItem.interactable = RandomLetterHintCanBeApplied();
            _firstAndLastItem.interactable = FirstAndLastHintCanBeApplied();
            _removeRedundantItem.interactable = RemoveRedundantHintCanBeApplied();
        }

        public void TryUseHint(HintType hintType) {
            Debug.Log("[HintController] TryUseHint : ");
            // The price is read first so that both toasts can show it.
            int hintPrice = HintContainer.GetHint(hintType).Price;
            if (MoneyHelper.GetMoney() >= hintPrice) {
                bool success = false;
                switch (hintType) {
                    case HintType.RandomLetter:
                        // Each case checks again, because the board may have changed since the
                        // buttons were last enabled.
                        if (RandomLetterHintCanBeApplied()) {
                            ApplyRandomLetterHint();
                            success = true;
                        }
                        break;
                    case HintType.FirstAndLast:
                        if (FirstAndLastHintCanBeApplied()) {
                            ApplyFirstAndLastLetterHint();
                            success = true;
                        }
                        break;
                    case HintType.RemoveRedundant:
                        if (RemoveRedundantHintCanBeApplied()) {
                            // Passing the total tile count hides every redundant unblocked tile,
                            // since the loop also stops when the list runs out. For example, with
                            // 20 tiles and 7 redundant ones, 7 are hidden.
                            ApplyRemoveRedundantHint(_randomLettersController.Letters.Count);
                            success = true;
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("hintType", hintType, null);
                }

                // Money is taken only on success, as a negative AddMoney, and the button states
                // are refreshed first so the used hint turns off.
                if (success) {
                    _game.OnHintUsed(hintType);
                    UpdateHintsState();
                    MoneyHelper.AddMoney(-hintPrice);
                    Messenger.Broadcast("DataUpdated");
                } else {
                    Object.FindObjectOfType<DialogContainer>().ShowToast("Toast_game_hint_cant_be_applied", hintPrice);
                }
            } else {
                Object.FindObjectOfType<DialogContainer>().ShowToast("Toast_game_no_money_for_hint", hintPrice);
            }
        }

        /// <summary>
        /// Opens every remaining active unblocked slot. It does not touch the usage counters and
        /// charges nothing here.
        /// </summary>
        public void OpenAllLetters() {
            Debug.Log("[HintController] OpenAllLetters : ");
            List<AnswerLetter> unblockedAnswerLetters = GetUnblockedAnswerLetters();
            foreach (AnswerLetter unblockedLetter in unblockedAnswerLetters)
                OpenAnswerLetter(unblockedLetter, OpenWordHintColor);
            UpdateHintsState();
        }

        /// <summary>
        /// Opens up to count slots chosen by fixed positions in the unblocked list.
        /// </summary>
        public void OpenStaticIndexLetters(int count) {
            List<AnswerLetter> unblockedAnswerLetters = GetUnblockedAnswerLetters();
            int[] staticIndexes;
            // With more than 4 unblocked slots the picks are 1, 3 and the last. With exactly 4
            // they are 1, 2 and 3, and with fewer they are 0, 1 and 2, cut short by the loop's
            // range check.
            if (unblockedAnswerLetters.Count > 4) {
                staticIndexes = new[] {
                    1, 3, unblockedAnswerLetters.Count - 1
                };
            } else if (unblockedAnswerLetters.Count > 3) {
                staticIndexes = new[] {
                    1, 2, 3
                };
            } else {
                staticIndexes = new[] {
                    0, 1, 2
                };
            }
            // Each picked slot is removed from the list, so index staticIndexes[i] - i makes up
            // for the i removals before it. For example, with 6 slots and picks {1,3,5}: list[1]
            // is original 1, then list[2] is original 3, then list[3] is original 5.
            for (int i = 0; unblockedAnswerLetters.Count > 0 && count > 0 && i < staticIndexes.Length && staticIndexes[i] - i < unblockedAnswerLetters.Count; count--, i++) {
                AnswerLetter answerLetter = unblockedAnswerLetters[staticIndexes[i] - i];
                OpenAnswerLetter(answerLetter, UpgradeHintColor);
                unblockedAnswerLetters.Remove(answerLetter);
            }
        }

        private void ApplyRandomLetterHint() {
            Debug.Log("[HintController] ApplyRandomLetterHint : ");
            List<AnswerLetter> unblockedAnswerLetters = GetUnblockedAnswerLetters();
            // The overall first and last slots are left out of the pool. Remove does nothing if
            // they are already blocked or inactive.
            unblockedAnswerLetters.Remove(_answerLettersController.Letters[0]);
            unblockedAnswerLetters.Remove(_answerLettersController.Letters[_answerLettersController.Letters.Count - 1]);

            // Random.Range with ints excludes the upper bound. The pool is non-empty because
            // TryUseHint checked RandomLetterHintCanBeApplied first.
            AnswerLetter answerLetter = unblockedAnswerLetters[Random.Range(0, unblockedAnswerLetters.Count)];
            OpenAnswerLetter(answerLetter, RandomLetterHintColor);
            _randomLetterUsages++;
        }

        private bool RandomLetterHintCanBeApplied() {
            List<AnswerLetter> unblockedAnswerLetters = GetUnblockedAnswerLetters();
            unblockedAnswerLetters.Remove(_answerLettersController.Letters[0]);
            unblockedAnswerLetters.Remove(_answerLettersController.Letters[_answerLettersController.Letters.Count - 1]);
            // Uses the same exclusion as ApplyRandomLetterHint, so the button state matches what
            // the hint can do.
            return _randomLetterUsages < MaxRandomLetterUsages && unblockedAnswerLetters.Count > 0;
        }

        private void ApplyFirstAndLastLetterHint() {
            Debug.Log("[HintController] ApplyFirstAndLastLetterHint : ");
            List<AnswerLetter> unblockedAnswerLetters = GetUnblockedAnswerLetters();
            // These are the first and last unblocked active slots. When only one is left, both
            // calls target it.
            OpenAnswerLetter(unblockedAnswerLetters[0], FirstAndLastHintColor);
            OpenAnswerLetter(unblockedAnswerLetters[unblockedAnswerLetters.Count - 1], FirstAndLastHintColor);
            _firstAndLastUsages++;
        }

        private bool FirstAndLastHintCanBeApplied() {
            List<AnswerLetter> unblockedAnswerLetters = GetUnblockedAnswerLetters();
            return _firstAndLastUsages < MaxFirstAndLastUsages && unblockedAnswerLetters.Count > 0;
        }

        private void OpenAnswerLetter(AnswerLetter answerLetter, Color color) {
            // A filled slot is emptied first so the correct letter can go in. If its tile is
            // blocked, the slot is left as it is.
            if (_gameController.BoundedLetters.ContainsKey(answerLetter)) {
                if (!_gameController.BoundedLetters[answerLetter].Blocked)
                    _gameController.RemoveAnswerLetter(answerLetter);
                else
                    return;
            }

            bool success = false;

            // First pass: take a free, unblocked tile with the required char, then lock and colour
            // the slot.
            foreach (RandomLetter randomLetter in _randomLettersController.Letters) {
                if (randomLetter.Letter == answerLetter.ReqLetter && !_gameController.BoundedLetters.ContainsValue(randomLetter) && !randomLetter.Blocked) {
                    _gameController.AddAnswerLetter(answerLetter, randomLetter);
                    answerLetter.Blocked = true;
                    answerLetter.Text.color = color;
                    success = true;
                    break;
                }
            }

            if (!success) {
                // Second pass: if no free tile matches, take a matching tile from another slot,
                // which is emptied. If this pass finds nothing either, the slot stays empty and
                // unblocked.
                foreach (RandomLetter randomLetter in _randomLettersController.Letters) {
                    if (randomLetter.Letter.Equals(answerLetter.ReqLetter) && _gameController.BoundedLetters.ContainsValue(randomLetter) && !randomLetter.Blocked) {
                        _gameController.RemoveAnswerLetter(_gameController.BoundedLetters.GetKeyByValue(randomLetter));
                        _gameController.AddAnswerLetter(answerLetter, randomLetter);
                        answerLetter.Blocked = true;
                        answerLetter.Text.color = color;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only active slots count, listed in the controller's order.
        /// </summary>
        private List<AnswerLetter> GetUnblockedAnswerLetters() {
            List<AnswerLetter> unblockedAnswers = new List<AnswerLetter>();
            foreach (AnswerLetter answerLetter in _answerLettersController.Letters) {
                if (!answerLetter.Blocked && answerLetter.gameObject.activeSelf)
                    unblockedAnswers.Add(answerLetter);
            }
            return unblockedAnswers;
        }

        public void ApplyRemoveRedundantHint(int count) {
            Debug.Log("[HintController] HideRedundantLetters : ");
            // A redundant tile is one whose char is not needed by any remaining answer position.
            List<RandomLetter> unblockedRedundantRandomLetters = GetUnblockedRedundantRandomLetters();
            if (unblockedRedundantRandomLetters.Count == 0)
                return;

            // Shuffling makes the choice of which redundant tiles to hide random when count is
            // below the list size.
            unblockedRedundantRandomLetters.Shuffle();

            for (; unblockedRedundantRandomLetters.Count > 0 && count > 0; count--) {
                RandomLetter redundantRandomLetter = unblockedRedundantRandomLetters[0];
                // A placed tile is returned before it is blocked, which frees the slot it was in.
                if (_gameController.BoundedLetters.ContainsValue(redundantRandomLetter))
                    _gameController.RemoveAnswerLetter(_gameController.BoundedLetters.GetKeyByValue(redundantRandomLetter));

                redundantRandomLetter.Blocked = true;
                unblockedRedundantRandomLetters.Remove(redundantRandomLetter);
            }

            // The counter goes up once per use, however many tiles were hidden.
            _removeRedundantUsages++;
        }

        private bool RemoveRedundantHintCanBeApplied() {
            return _removeRedundantUsages < MaxRemoveRedundantUsages && GetUnblockedRedundantRandomLetters().Count > 0;
        }

        /// <summary>
        /// Matches tiles against the answer's chars like a multiset, in tile order. For answer
        /// "ABA" with tiles A,B,A,A,C, the first A, B and A consume the answer, and the fourth A
        /// and the C are redundant if unblocked. An extra tile that is blocked but placed records
        /// its char, and the second loop then lists an unblocked tile with that char instead.
        /// </summary>
        private List<RandomLetter> GetUnblockedRedundantRandomLetters() {
            List<RandomLetter> unblockedRedundantRandomLetters = new List<RandomLetter>();

            List<char> chars = new List<char>(_localizedChars);
            List<char> boundBlockedRedundantChars = new List<char>();
            foreach (RandomLetter randomLetter in _randomLettersController.Letters) {
                if (chars.Contains(randomLetter.Letter)) {
                    chars.Remove(randomLetter.Letter);
                } else if (!randomLetter.Blocked) {
                    unblockedRedundantRandomLetters.Add(randomLetter);
                } else if (_gameController.BoundedLetters.ContainsValue(randomLetter)) {
                    boundBlockedRedundantChars.Add(randomLetter.Letter);
                }
            }

            foreach (RandomLetter randomLetter in _randomLettersController.Letters) {
                if (boundBlockedRedundantChars.Contains(randomLetter.Letter) && !randomLetter.Blocked) {
                    boundBlockedRedundantChars.Remove(randomLetter.Letter);
                    unblockedRedundantRandomLetters.Add(randomLetter);
                }
            }

            return unblockedRedundantRandomLetters;
        }
        
        public void OnRandomLetterHintClicked() {
            Debug.Log("[HintController] OnRandomLetterHintClicked : ");
            // The price is passed as a format argument for the description. Yes calls TryUseHint,
            // and the null second callback means no does nothing.
            Object.FindObjectOfType<DialogContainer>().OpenTwoButtonsDialog("Hint_random_letter_title", new object[0], "Hint_random_letter_description", new object[] {
                HintContainer.GetHint(HintType.RandomLetter).Price
            }, () => { //yes
                TryUseHint(HintType.RandomLetter);
            }, null);
        }

        public void OnFirstAndLastHintClicked() {
            Debug.Log("[HintController] OnFirstAndLastHintClicked : ");
            Object.FindObjectOfType<DialogContainer>().OpenTwoButtonsDialog("Hint_first_and_last_title", new object[0], "Hint_first_and_last_description", new object[] {
                HintContainer.GetHint(HintType.FirstAndLast).Price
            }, () => { //yes
                TryUseHint(HintType.FirstAndLast);
            }, null);
        }

        public void OnRemoveRedundantHintClicked() {
            Debug.Log("[HintController] OnRemoveRedundantHintClicked : ");

            Object.FindObjectOfType<DialogContainer>().OpenTwoButtonsDialog("Hint_remove_redundant_title", new object[0], "Hint_remove_redundant_description", new object[] {
                HintContainer.GetHint(HintType.RemoveRedundant).Price
            }, () => { //yes
                TryUseHint(HintType.RemoveRedundant);
            }, null);
        }

    }
}
