using System.Collections.Generic;
using System.Linq;
using Branovia.FindCommon.Dialogs;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Helpers.Data;
using Branovia.FindCommon.Model.Immutable;
using Branovia.FindCommon.Scenes.CommonViewItems;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.GameScene {
    public class ThemeGameSceneController : GameSceneController {

        [SerializeField] private Button _shareButton;
        [SerializeField] private CounterText _moneyCounter;

        private DialogContainer _dialogContainer;
        private bool _answerJudged;
        private bool _movedOn;

        protected override void Start() {
            base.Start();
            _shareButton.onClick.AddListener(() => {
                GetComponent<CommonScene>().ShareScreenshot(_question);
            });
            Messenger.AddListener("DataUpdated", OnDataUpdated);
            _moneyCounter.SetRealValue(MoneyHelper.GetMoney(), false);
            _dialogContainer = FindObjectOfType<DialogContainer>();
            _dialogContainer.AddActiveDialogsCountChangeHandler(OnActiveDialogsCountChanged);
        }

        private void OnDestroy() {
            Messenger.RemoveListener("DataUpdated", OnDataUpdated);
            _dialogContainer.RemoveActiveDialogsCountChangeHandler(OnActiveDialogsCountChanged);
        }

        public override void Next() {
            _movedOn = true;
            base.Next();
        }

        private void OnActiveDialogsCountChanged(int count) {
            // a result dialog closed by the back key goes on as its Next / Try again would
            if (count == 0 && _answerJudged && !_movedOn) {
                Next();
            }
        }

        private void OnDataUpdated() {
            _moneyCounter.SetRealValue(MoneyHelper.GetMoney(), true);
        }

        protected override void OnQuestionChanged(bool newQuestion) {
            _answerJudged = false;
            _movedOn = false;
            if (newQuestion) {
                _hintController.ResetUsages();
                _game.OnCurrentQuestionStarted();
            }
        }

        private void Update() {
            // a letter lands in its slot when its flight ends, so the answer is judged once every slot holds one
            if (_answerJudged || _answerLettersController.Letters.Any(letter => letter.gameObject.activeSelf && letter.Letter == '\0')) {
                return;
            }

            _answerJudged = true;
            GameResult result = JudgeAnswer();
            int prevMoney = MoneyHelper.GetMoney();
            List<AnswerLetter> paidLetters = new List<AnswerLetter>();
            if (result.Type != QuestionResultType.Wrong) {
                paidLetters.AddRange(_answerLettersController.Letters.Where(letter => letter.gameObject.activeSelf
                    && letter.LetterState != AnswerLetter.State.NormWrong));
                MoneyHelper.AddMoney(paidLetters.Count);
                _game.OnCurrentQuestionCompleted();
                Messenger.Broadcast("DataUpdated");
            }

            switch (result.Type) {
                case QuestionResultType.Right:
                    _dialogContainer.OpenRightAnswerDialog(_game, prevMoney, MoneyHelper.GetMoney(), paidLetters);
                    break;
                case QuestionResultType.Norm:
                    _dialogContainer.OpenNormAnswerDialog(_game, prevMoney, MoneyHelper.GetMoney(), paidLetters);
                    break;
                default:
                    _dialogContainer.OpenWrongAnswerDialog(_game, prevMoney, prevMoney, paidLetters);
                    break;
            }
        }

        private GameResult JudgeAnswer() {
            string[] inputWords = _answerLettersController.GetInputWords().ToArray();
            string input = string.Concat(inputWords);
            string answer = string.Concat(_localizedWords);
            int wrongCount = input.Where((letter, i) => letter != answer[i]).Count();
            QuestionResultType type = wrongCount == 0 ? QuestionResultType.Right
                : wrongCount == 1 ? QuestionResultType.Norm : QuestionResultType.Wrong;

            for (int i = 0; i < input.Length; i++) {
                AnswerLetter answerLetter = _answerLettersController.Letters[i];
                switch (type) {
                    case QuestionResultType.Right:
                        answerLetter.LetterState = AnswerLetter.State.Right;
                        break;
                    case QuestionResultType.Norm:
                        answerLetter.LetterState = input[i] == answer[i] ? AnswerLetter.State.NormRight : AnswerLetter.State.NormWrong;
                        break;
                    default:
                        answerLetter.LetterState = AnswerLetter.State.Wrong;
                        break;
                }
            }

            return new GameResult(_game, _question, type, inputWords);
        }
    }
}
