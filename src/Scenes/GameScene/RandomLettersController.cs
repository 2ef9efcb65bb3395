/*
 * Builds the 20 letter tiles for a question: the answer's letters plus random alphabet letters,
 * shuffled until no answer word appears as a run. They are laid out in two centred rows of 10,
 * cloned from two template objects. Setup hides the templates, creates the new tiles and only then
 * destroys the previous question's tiles. Letters exposes the new tiles in row order, and clicks
 * are passed to the given delegate with the tile's GameObject.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Utils;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Branovia.FindCommon.Scenes.GameScene {
    public class RandomLettersController {

        public delegate void OnRandomLetterClicked(GameObject gameObject);

        private const int RandomLettersCount = 20;

        private ReadOnlyCollection<string> _localizedWords;
        private ReadOnlyCollection<RandomLetter> _letters;

        public void Setup(ReadOnlyCollection<string> localizedWords, GameObject randomLetter1, GameObject randomLetter2, OnRandomLetterClicked clickedDelegate) {
            _localizedWords = localizedWords;

            Vector3 randomLetterInitPosition1 = randomLetter1.GetComponent<RectTransform>().position;
            randomLetter1.SetActive(false);

            Vector3 randomLetterInitPosition2 = randomLetter2.GetComponent<RectTransform>().position;
            randomLetter2.SetActive(false);

            // Chars 0–9 go to the first row and chars 10–19 to the second.
            char[] chars = GetRandomChars().ToArray();
            List<RandomLetter> letters = new List<RandomLetter>();

            PrepareRandomLettersLine(letters, randomLetter1, clickedDelegate, randomLetterInitPosition1, chars.SubArray(0, 10));
            PrepareRandomLettersLine(letters, randomLetter2, clickedDelegate, randomLetterInitPosition2, chars.SubArray(10, 10));

            if (_letters != null) {
                foreach (RandomLetter randomLetter in _letters) {
                    randomLetter.gameObject.SetActive(false);
                    Object.Destroy(randomLetter.gameObject);
                }
            }

            _letters = letters.AsReadOnly();
        }

        private void PrepareRandomLettersLine(List<RandomLetter> preparingLetters, GameObject originRandomLetter, OnRandomLetterClicked clickedDelegate, Vector3 letterInitPosition, char[] chars) {
            Rect parentRect = originRandomLetter.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().rect;
            Rect letterRect = originRandomLetter.GetComponent<RectTransform>().rect;
            // Starts the row so that it is centred. For example, with a parent width of 1000 and a
            // letter width of 80, (1000 - 800) / 2 = 100, and each tile then moves 80 further.
            float left = (parentRect.width - letterRect.width * chars.Length) / 2;
            foreach (char c in chars) {
                GameObject newLetter = UnityEngine.Object.Instantiate(originRandomLetter);
                newLetter.GetComponent<RandomLetter>().Letter = c;
                newLetter.GetComponent<RectTransform>().transform.SetParent(originRandomLetter.GetComponent<RectTransform>().transform.parent);
                newLetter.GetComponent<RectTransform>().position = new Vector3(left + parentRect.x, letterInitPosition.y, letterInitPosition.z);
                // newLetter is declared inside the loop, so each listener passes its own tile.
                newLetter.GetComponent<Button>().onClick.AddListener(() => {
                    clickedDelegate(newLetter);
                });
                newLetter.SetActive(true);
                preparingLetters.Add(newLetter.GetComponent<RandomLetter>());
                left += letterRect.width;
            }
        }

        public ReadOnlyCollection<RandomLetter> Letters => _letters;

        private List<char> GetRandomChars() {
            List<char> chars = new List<char>();

            char[] alphabet = TextHelper.GetText("alphabet").ToCharArray();

            foreach (string word in _localizedWords)
                chars.AddRange(word.Replace(" ", string.Empty).ToCharArray());

            // Pads the list with random alphabet chars up to 20.
            while (chars.Count < RandomLettersCount)
                chars.Add(alphabet[UnityEngine.Random.Range(0, alphabet.Length)]);

            // Reshuffles until no word appears as a contiguous substring of the tile order.
            while (true) {
                chars.Shuffle();
                string charsString = new string(chars.ToArray());
                bool containsNoWord = _localizedWords.All(word => !charsString.Contains(word));
                if (containsNoWord)
                    break;
            }

            return chars;
        }
    }
}
