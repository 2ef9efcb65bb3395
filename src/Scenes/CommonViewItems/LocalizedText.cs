/*
 * Builds the string for a Text component on the same object from keys resolved through
 * TextHelper.GetText. Each Set method replaces the stored list of key and args pairs, sets a
 * delimiter or format template, and then calls UpdateText. UpdateText either joins the resolved
 * strings with the delimiter or fills them into the template with string.Format. Start applies the
 * serialized _textKey only if no earlier call has already shown text. SetEnabled(false) turns
 * UpdateText into a no-op, so the shown text stays frozen while Set calls still change the stored
 * state.
 */
using System.Collections.Generic;
using System.Text;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Model.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.CommonViewItems
{
    public class LocalizedText : MonoBehaviour
    {
        [SerializeField] private string _textKey = string.Empty;

        /// <summary>
        /// Null or empty selects join mode in UpdateText; otherwise it is a string.Format template
        /// with one slot per pair, e.g. "{0} - {1}".
        /// </summary>
        private string _formattedBase;
        /// <summary>
        /// Used only in join mode, between entries.
        /// </summary>
        private string _delimeter;
        /// <summary>
        /// A null args array means the key's text is shown without formatting.
        /// </summary>
        private List<Tuple<string, object[]>> _textKeyArgsPairList = new List<Tuple<string, object[]>>();

        /// <summary>
        /// Set only when UpdateText finishes while enabled; Start reads it to avoid overwriting
        /// text set by other code.
        /// </summary>
        private bool _textApplied;
        private bool _enabled = true;

        private void Start()
        {
            if (!_textApplied)
            {
                // An empty serialized key gives an empty text, because empty keys resolve to
                // string.Empty.
                SetText(_textKey);
                UpdateText();
            }
        }

        //single text
        public void SetText(string textKey)
        {
            // Empty base and delimiter select join mode with one entry, so the result is just that
            // key's text.
            _formattedBase = string.Empty;
            _delimeter = string.Empty;

            _textKeyArgsPairList.Clear();
            _textKeyArgsPairList.Add(new Tuple<string, object[]>(textKey, null));
            UpdateText();
        }

        //single text with args
        public void SetText(string textKey, params object[] args)
        {
            _formattedBase = string.Empty;
            _delimeter = string.Empty;

            _textKeyArgsPairList.Clear();
            _textKeyArgsPairList.Add(new Tuple<string, object[]>(textKey, args));
            UpdateText();
        }

        //array of text by delimeter
        public void SetMultiText(string delimiter, params string[] textKeys)
        {
            // Null still selects join mode, e.g. SetMultiText(", ", "a", "b") shows GetText("a") +
            // ", " + GetText("b").
            _formattedBase = null;
            _delimeter = delimiter;

            _textKeyArgsPairList.Clear();
            foreach (var textKey in textKeys)
            {
                _textKeyArgsPairList.Add(new Tuple<string, object[]>(textKey, null));
            }
            UpdateText();
        }

        //array of text with malty args by delimeter
        public void SetMultiText(string delimiter, Tuple<string, object[]>[] textData)
        {
            _formattedBase = null;
            _delimeter = delimiter;

            _textKeyArgsPairList.Clear();
            // The caller's tuples are stored as given, and UpdateText reads Item1 of each, so
            // every element must be non-null.
            _textKeyArgsPairList.AddRange(textData);
            UpdateText();
        }

        //array of text by formatted strings
        public void SetFormattedMultiText(string formatedBase, params string[] textKeys)
        {
            // A null or empty formatedBase falls back to join mode with an empty delimiter, so the
            // texts are simply concatenated.
            _formattedBase = formatedBase;
            _delimeter = string.Empty;

            _textKeyArgsPairList.Clear();
            foreach (string textKey in textKeys)
            {
                _textKeyArgsPairList.Add(new Tuple<string, object[]>(textKey, null));
            }
            UpdateText();
        }

        //array of text with many arges by foramtted strings
        public void SetFormattedMultiText(string formatedBase, Tuple<string, object[]>[] textData)
        {
            _formattedBase = formatedBase;
            _delimeter = string.Empty;

            _textKeyArgsPairList.Clear();
            _textKeyArgsPairList.AddRange(textData);
            UpdateText();
        }

        public void UpdateText()
        {
            // Returning here leaves _textApplied unchanged; re-enabling does not redraw until
            // UpdateText is called again.
            if (!_enabled)
            {
                return;
            }

            if (string.IsNullOrEmpty(_formattedBase))
            {
                var text = new StringBuilder();
                for (int i = 0; i < _textKeyArgsPairList.Count; i++)
                {
                    var textKey = _textKeyArgsPairList[i].Item1;
                    var args = _textKeyArgsPairList[i].Item2;

                    // Args are applied only when non-null, and an empty key yields an empty string
                    // even if args were given.
                    if (!string.IsNullOrEmpty(textKey) && args != null)
                    {
                        text.Append(string.Format(TextHelper.GetText(textKey), args));
                    }
                    else if (!string.IsNullOrEmpty(textKey))
                    {
                        text.Append(TextHelper.GetText(textKey));
                    }
                    else
                    {
                        text.Append(string.Empty);
                    }

                    // Delimiters go between entries only: three entries get two delimiters and
                    // none at the end.
                    if (i < _textKeyArgsPairList.Count - 1)
                    {
                        text.Append(_delimeter);
                    }
                }
                // No Text is required by attribute, so one must already be on this GameObject or
                // this line throws.
                GetComponent<Text>().text = text.ToString();
            }
            else
            {
                // Slot i holds entry i, matching placeholder {i} in the template.
                var textDatas = new string[_textKeyArgsPairList.Count];
                for (int i = 0; i < _textKeyArgsPairList.Count; i++)
                {
                    var textKey = _textKeyArgsPairList[i].Item1;
                    var args = _textKeyArgsPairList[i].Item2;

                    if (!string.IsNullOrEmpty(textKey) && args != null)
                    {
                        textDatas[i] = string.Format(TextHelper.GetText(textKey), args);
                    }
                    else if (!string.IsNullOrEmpty(textKey))
                    {
                        textDatas[i] = TextHelper.GetText(textKey);
                    }
                    else
                    {
                        textDatas[i] = string.Empty;
                    }
                }
                // The string array is passed as the params object[] itself, so its elements fill
                // {0}, {1} and so on; a placeholder index at or beyond the entry count makes
                // string.Format throw FormatException.
                GetComponent<Text>().text = string.Format(_formattedBase, textDatas);
            }

            _textApplied = true;
        }

        public void SetEnabled(bool enabled)
        {
            _enabled = enabled;
        }
    }
}
