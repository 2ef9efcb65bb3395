/*
 * Shared base for answer-result dialogs. Setup stores the game and animates the money counter from
 * the old amount. If money was gained, one moving icon is spawned per answer letter; it flies from
 * the letter to the counter and bumps the counter as it lands. Otherwise the counter moves
 * straight to MoneyHelper's stored value. The menu button goes back through the parent
 * CommonScene.
 */
using System;
using System.Collections.Generic;
using Branovia.FindCommon.Helpers.Data;
using Branovia.FindCommon.Model.Mutable;
using Branovia.FindCommon.Scenes;
using Branovia.FindCommon.Scenes.CommonViewItems;
using Branovia.FindCommon.Scenes.GameScene;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Dialogs
{
    public class ResultDialog : Dialog
    {
        [SerializeField]
        protected CounterText _moneyCounter;

        [SerializeField]
        protected Text _questionNumber;

        [SerializeField]
        protected Button _menuButton;

        [SerializeField]
        private GameObject _moveableObject;

        protected IGame _game;

        protected virtual void Start()
        {
            _menuButton.onClick.AddListener(() => { GetComponentInParent<CommonScene>().GoBack(); });
        }

        public virtual void Setup(IGame game, int prevMoney, int updatedMoney, List<AnswerLetter> letters)
        {
            _game = game;
            ApplyAddedMoney(prevMoney, updatedMoney - prevMoney, letters);
        }

        /// <summary>
        /// The counter starts at prevMoney without animation. Each landing icon adds 1, and the
        /// last one sets the counter to MoneyHelper.GetMoney(). The final display therefore matches
        /// the stored total even when the added amount differs from the letter count, for example 5
        /// coins spread over 3 letters.
        /// </summary>
        protected void ApplyAddedMoney(int prevMoney, int addedMoney, List<AnswerLetter> letters)
        {
            _moneyCounter.SetRealValue(prevMoney, false);

            if (addedMoney > 0)
            {
                for (int i = 0; i < letters.Count; i++)
                {
                    MoveSmile(letters[i].GetComponent<RectTransform>().position, i, letters.Count);
                }
            }
            else
            {
                _moneyCounter.SetRealValue(MoneyHelper.GetMoney(), true);
            }
        }

        /// <summary>
        /// The first Move stays at initPosition with scale 0 for number * 0.05, so later letters
        /// start later; letter 3 waits 0.15. The second Move travels for 1 toward the counter while
        /// the icon scales from 0.1 up to 1.5 and back to 0.5.
        /// </summary>
        private void MoveSmile(Vector3 initPosition, int number, int count)
        {
            // The clone is created under the template's parent so that it shares the template's
            // coordinate space. The template itself is never moved.
            GameObject moveableObject = Instantiate(_moveableObject, _moveableObject.GetComponent<RectTransform>().transform.parent);

            Vector3 destPosition = _moneyCounter.GetComponent<RectTransform>().position;

            moveableObject.GetComponent<MoveableObject>().Move(initPosition, initPosition, number * 0.05f, () =>
            {
                // The target is 0.9 to the left of the counter's world position.
                moveableObject.GetComponent<MoveableObject>().Move(initPosition, new Vector3(destPosition.x - 0.9f, destPosition.y, destPosition.z), 1, () =>
                {
                    _moneyCounter.SetRealValue(number < count - 1 ? _moneyCounter.GetRealValue() + 1 : MoneyHelper.GetMoney(), true);
                    moveableObject.SetActive(false);
                    Destroy(moveableObject);
                }).Scale(0.1f, 1.5f, 0.5f, () => { moveableObject.GetComponent<MoveableObject>().Scale(1.5f, 0.5f, 0.5f); });
            }).Scale(0, 0, 0);

            moveableObject.SetActive(true);
        }
    }
}
