/*
 * Represents one letter slot of an answer. It holds the required letter, the entered letter shown
 * in its Text, a Blocked flag and a display state. Setting LetterState recolours the text and
 * underscore and shows the crossed image only for NormWrong, and Start applies the initial state
 * once the serialized references are in place. ReqLetter and Blocked are plain storage that this
 * class itself never reads.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.GameScene
{
    public class AnswerLetter : MonoBehaviour
    {
        public enum State
        {
            Default, Wrong, NormRight, NormWrong, Right
        }

        [SerializeField] private Text _text;
        [SerializeField] private Image _underscoreImage;
        [SerializeField] private Image _crossedImage;

        private static readonly Color DefaultColor = Color.white;
        /// <summary>
        /// Only Wrong and Right have their own colours; the other three states are white and differ
        /// only by the crossed image for NormWrong.
        /// </summary>
        private static readonly Color WrongColor = new Color32(168, 7, 59, 255);
        private static readonly Color NormRightColor = Color.white;
        private static readonly Color NormWrongColor = Color.white;
        private static readonly Color RightColor = new Color32(255, 217, 0, 255);

        private char _reqLetter;
        private char _letter;
        private bool _blocked;
        /// <summary>
        /// Starts as Default, the enum's zero value, until LetterState is set.
        /// </summary>
        private State _state;

        public char ReqLetter
        {
            get
            {
                return _reqLetter;
            }
            set
            {
                _reqLetter = value;
            }
        }

        public char Letter
        {
            get
            {
                return _letter;
            }
            set
            {
                _letter = value;

                // '\0'.ToString() gives a one-character string holding the null character, not an
                // empty string.
                _text.text = _letter.ToString();
            }
        }

        public bool Blocked
        {
            get
            {
                return _blocked;
            }
            set
            {
                _blocked = value;
            }
        }

        public Text Text
        {
            get { return _text; }
        }

        public State LetterState
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                // UpdateState uses the serialized references, so they must be assigned before the
                // state is set.
                UpdateState();
            }
        }

        private void Start()
        {
            UpdateState();
        }

        private void UpdateState()
        {
            var color = GetColor(_state);
            _text.color = color;
            _underscoreImage.color = color;
            _crossedImage.gameObject.SetActive(_state == State.NormWrong);
        }

        private static Color GetColor(State state)
        {
            switch (state)
            {
                case State.Default:
                {
                    return DefaultColor;
                }
                case State.Wrong:
                {
                    return WrongColor;
                }
                case State.NormRight:
                {
                    return NormRightColor;
                }
                case State.NormWrong:
                {
                    return NormWrongColor;
                }
                case State.Right:
                {
                    return RightColor;
                }
                default:
                {
                    // Only reached for a value cast from an integer outside the defined states.
                    throw new System.SystemException("No color found for state : '" + state + "'");
                }
            }
        }
    }
}
