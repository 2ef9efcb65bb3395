/*
 * Builds the answer slots from a template letter. Setup clones the template once per character of
 * each localized word, one row per word, centres each row across the parent's width and stacks the
 * rows around the template's height. It also wires each clone's button to the click delegate.
 * Spaces get hidden slots so that the flat Letters list stays index-aligned with the words'
 * characters. GetInputWords walks that list in the same order to rebuild each word from the
 * entered letters. Another Setup call destroys the earlier slots only after the new ones exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Branovia.FindCommon.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.GameScene
{
    public class AnswerLettersController
    {
        public delegate void OnAnswerLetterClicked(GameObject answerLetter);

        private ReadOnlyCollection<AnswerLetter> _letters;
        private ReadOnlyCollection<string> _localizedWords;

        public void Setup(ReadOnlyCollection<string> localizedWords, GameObject answerLetter,
            OnAnswerLetterClicked clickedDelegate)
        {
            _localizedWords = localizedWords;
            // The template stays hidden but remains the clone source, and its position is the
            // vertical centre of the rows.
            var answLettPosition = answerLetter.GetComponent<RectTransform>().position;
            answerLetter.SetActive(false);
            var temp = new List<AnswerLetter>();
            var boundsRec = answerLetter.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().rect;
            var lettRect = answerLetter.GetComponent<RectTransform>().rect;
            var lineCount = _localizedWords.Count;
            // Top row y: for three words, height 50 and template y 300, y0 = 300 + 50*2/2 = 350,
            // so the rows sit at 350, 300 and 250.
            var y0 = (answLettPosition.y + lettRect.height*(lineCount - 1)/2);
            foreach (var locWord in _localizedWords)
            {
                // Words of 12 or more characters are drawn at 80% size.
                var scale = locWord.Length < 12 ? 1.0f : 0.8f;

                // Left edge that centres the row, e.g. parent width 800, letter width 50 and 8
                // letters at scale 1 give (800 - 400)/2 = 200.
                var x0 = (boundsRec.width - lettRect.width*locWord.Length*scale)/2;
                foreach (var ch in locWord)
                {
                    // The template is inactive at this point, so the clone starts inactive and is
                    // activated below only for non-space characters.
                    var newLetter = UnityEngine.Object.Instantiate(answerLetter);
                    newLetter.GetComponent<RectTransform>().transform.SetParent(
                        answerLetter.GetComponent<RectTransform>().transform.parent);
                    newLetter.GetComponent<RectTransform>().position = new Vector3(x0 + boundsRec.x,
                        (y0 + (1.0f - scale)*0.5f*lettRect.height),
                        answLettPosition.z);
                    newLetter.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
                    // newLetter is declared inside the loop, so each listener captures its own
                    // clone.
                    newLetter.GetComponent<Button>().onClick.AddListener(() => clickedDelegate(newLetter));
                    newLetter.GetComponent<AnswerLetter>().ReqLetter = ch;
                    if (ch != ' ')
                    {
                        newLetter.SetActive(true);
                        // '\0' marks a slot with no entered letter yet.
                        newLetter.GetComponent<AnswerLetter>().Letter = '\0';
                    }
                    else
                    {
                        newLetter.SetActive(false);
                        newLetter.GetComponent<AnswerLetter>().Letter = ' ';
                    }
                    temp.Add(newLetter.GetComponent<AnswerLetter>());
                    x0 += lettRect.width*scale;
                }
                y0 -= lettRect.height;
            }

            Debug.Log("[ALC] AnswerLettersController : " + _letters);
            // SetActive(false) hides the old slots at once, because Destroy only takes effect
            // later in the frame.
            if (_letters != null)
            {
                foreach (var lett in _letters)
                {
                    lett.gameObject.SetActive(false);
                    UnityEngine.Object.Destroy(lett.gameObject);
                }
            }

            _letters = temp.AsReadOnly();
        }

        public ReadOnlyCollection<AnswerLetter> Letters
        {
            get { return _letters; }
        }

        public IList<string> GetInputWords()
        {
            var inputWords = new List<string>();
            var idLetter = 0;
            // idLetter runs on across words in Setup's order, spaces included, so this relies on
            // _letters having been built from these same words; empty slots contribute '\0'.
            for (var iword = 0; iword < _localizedWords.Count; ++iword)
            {
                var word = _localizedWords[iword];

                var strB = new StringBuilder();
                for (var jletter = 0; jletter < word.Length; ++jletter)
                {
                    strB.Append(_letters[idLetter].Letter);
                    ++idLetter;
                }
                inputWords.Add(strB.ToString());
            }
            return inputWords;
        }
    }
}
