/*
 * Result dialog that offers Restart and a Skip. Skip is gated by a one-hour cooldown stored in
 * preferences and by a used flag that lasts for this dialog. Skip asks for confirmation, then
 * requests a rewarded video through CommonScene. When the video finishes, the current question is
 * marked completed, the cooldown restarts from now, and Next replaces Restart.
 */
using System.Collections.Generic;
using Branovia.FindCommon.Dialogs.Common;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Model.Mutable;
using Branovia.FindCommon.Scenes;
using Branovia.FindCommon.Scenes.CommonViewItems;
using Branovia.FindCommon.Scenes.GameScene;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Dialogs
{
    public class WrongResultDialog : ResultDialog
    {
        [SerializeField]
        private Button _restartButton;

        [SerializeField]
        private Button _nextButton;

        [SerializeField]
        private Button _skipButton;

        [SerializeField]
        private CountdownTimer _skipTimer;

        private const string SkipTimePref = "question_skip_time";
        /// <summary>
        /// One hour expressed in ticks, which is 36,000,000,000.
        /// </summary>
        private const long SkipBlockDurationTicks = System.TimeSpan.TicksPerHour;
        private bool _skipUsed;

        protected override void Start()
        {
            base.Start();
            _restartButton.onClick.AddListener(Restart);
            _nextButton.onClick.AddListener(Next);
            _skipButton.onClick.AddListener(Skip);

            // Each time the timer raises CountDownEvent, the block is re-evaluated, so the button
            // state follows the countdown.
            _skipTimer.CountDownEvent += UpdateSkipState;
            UpdateSkipState();
        }

        public override void Setup(IGame game, int prevMoney, int updatedMoney, List<AnswerLetter> letters)
        {
            base.Setup(game, prevMoney, updatedMoney, letters);
            // The number is shown without subtracting one, unlike the other two result dialogs.
            _questionNumber.text = game.GetQuestionNumber().ToString();
        }

        private void Restart()
        {
            GetComponentInParent<GameSceneController>().TryAgain();
            Hide();
        }

        private void Next()
        {
            GetComponentInParent<GameSceneController>().Next();
            Hide();
        }

        private void Skip()
        {
            // Once a skip has been used in this dialog, further clicks do nothing, even after the
            // cooldown ends.
            if (!_skipUsed)
            {
                FindObjectOfType<DialogContainer>().OpenTwoButtonsDialog("Dialog_watch_video_skip_title",
                    "Dialog_watch_video_skip_body", () =>
                    {
                        GetComponentInParent<CommonScene>().OpenVideoAd(OnRewardedVideoFinished);
                    });
            }
        }

        private void UpdateSkipState()
        {
            long time = PrefsHelper.GetTime(SkipTimePref).Ticks;
            // Skip is unblocked once at least an hour of ticks has passed since the stored UTC
            // time. For example, if the time was stored 30 minutes ago, the button stays disabled
            // and _skipTimer is given the start time and the one-hour span.
            bool skipUnblocked = SkipBlockDurationTicks <= System.DateTime.UtcNow.Ticks - time;
            Debug.Log("[LRSC] UpdateSkipButtonState : " + skipUnblocked);
            if (skipUnblocked)
            {
                _skipButton.interactable = !_skipUsed;
                _skipTimer.GetComponent<Text>().text = string.Empty;
            }
            else
            {
                _skipButton.interactable = false;
                _skipTimer.Setup(time, SkipBlockDurationTicks);
            }

            // Restart is offered until a skip is used, and Next replaces it afterwards.
            _restartButton.gameObject.SetActive(!_skipUsed);
            _nextButton.gameObject.SetActive(_skipUsed);
        }

        public void OnRewardedVideoFinished()
        {
            Debug.Log("[LooseResultSceneController] onRewardedVideoFinished");
            _game.OnCurrentQuestionCompleted();

            // The time is stored in UTC to match the UtcNow comparison in UpdateSkipState.
            PrefsHelper.SetTime(SkipTimePref, System.DateTime.UtcNow);
            _skipUsed = true;
            UpdateSkipState();
        }
    }
}
