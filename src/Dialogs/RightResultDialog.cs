/*
 * Result dialog that shows the question number minus one and offers Next. Next advances the
 * ThemeGameSceneController and then hides the dialog.
 */
using System.Collections.Generic;
using Branovia.FindCommon.Model.Mutable;
using Branovia.FindCommon.Scenes.GameScene;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Dialogs
{
    public class RightResultDialog : ResultDialog
    {
        [SerializeField]
        private Button _nextButton;

        protected override void Start()
        {
            base.Start();
            _nextButton.onClick.AddListener(Next);
        }

        public override void Setup(IGame game, int prevMoney, int updatedMoney, List<AnswerLetter> letters)
        {
            base.Setup(game, prevMoney, updatedMoney, letters);
            _questionNumber.text = (game.GetQuestionNumber() - 1).ToString();
        }

        private void Next()
        {
            // Next runs before Hide, while the dialog is still active under the controller, which
            // GetComponentInParent needs in order to find it.
            GetComponentInParent<ThemeGameSceneController>().Next();
            Hide();
        }
    }
}
