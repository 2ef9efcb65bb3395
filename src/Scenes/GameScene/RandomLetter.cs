/*
 * One clickable letter tile that flies its text into an answer slot and back. When added, it
 * animates to the slot and, once the move finishes, writes its char into the slot and hides its
 * own text. When removed, it clears the slot, shows its text again and moves back to the position
 * recorded in Start.
 */
using Branovia.FindCommon.Scenes.CommonViewItems;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.GameScene {
    public class RandomLetter : MonoBehaviour {

        private const float AnimTime = 0.1f;

        [SerializeField] private Text _text;
        [SerializeField] private Image _underscore;

        private char _letter;
        private bool _blocked;
        private Vector3 _textInitPosition;


        public char Letter {
            get { return _letter; }
            set {
                _letter = value;
                _text.text = _letter.ToString();
            }
        }

        public bool Blocked {
            get { return _blocked; }
            set {
                _blocked = value;
                // Blocking only empties the shown text. Letter keeps its char, so HintController's
                // matching still sees it.
                if (_blocked)
                    _text.text = '\0'.ToString();
            }
        }


        private void Start() {
            // The start position is recorded once, and RemoveLetterFromAnswer always returns here.
            _textInitPosition = _text.GetComponent<RectTransform>().position;
        }

        public void AddLetterToAnswer(float x, float y, AnswerLetter answerLetter) {
            // The slot receives the char only in the completion callback, after the 0.1 second
            // move.
            _text.GetComponent<Moving>().MoveTo(x, y, AnimTime, delegate {
                answerLetter.Letter = _letter;
                _text.gameObject.SetActive(false);
            });
        }

        public void RemoveLetterFromAnswer(AnswerLetter answerText) {
            answerText.Letter = '\0';
            _text.gameObject.SetActive(true);
            _text.GetComponent<Moving>().MoveTo(_textInitPosition, AnimTime, null);
        }
    }
}
