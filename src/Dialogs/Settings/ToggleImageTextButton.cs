/*
 * A clickable toggle that switches between two sprites and two localized text keys. Every
 * assignment to Checked, whether from code or from a click, refreshes the visuals and invokes
 * _checkChange with the new value.
 */
using Branovia.FindCommon.Scenes.CommonViewItems;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Branovia.FindCommon.Dialogs.Settings
{
    public class ToggleImageTextButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Image _image;
    
        [SerializeField]
        private LocalizedText _text;
    
        [SerializeField]
        private Sprite _checkedSprite;

        [SerializeField]
        private Sprite _uncheckedSprite;
    
        [SerializeField]
        private string _textKeyChecked;

        [SerializeField]
        private string _textKeyUnchecked;

        [SerializeField]
        public CheckChange _checkChange;
    
        private bool _checked;

        private void Start()
        {
        }

        /// <summary>
        /// The setter does not compare with the old value, so assigning the current state again
        /// still fires _checkChange.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                UpdateState();
                Debug.Log("[ToggleImageTextButton] Checked= " + _checked);
                _checkChange.Invoke(_checked);
            }
        }

        private void UpdateState()
        {
            if (_checked)
            {
                _image.sprite = _checkedSprite;
                _text.SetText(_textKeyChecked);
            }
            else
            {
                _image.sprite = _uncheckedSprite;
                _text.SetText(_textKeyUnchecked);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Checked = !_checked;
            UpdateState();
        }

        /// <summary>
        /// A serializable UnityEvent subclass, so listeners can be assigned in the Inspector as
        /// well as from code, as SettingsDialog does.
        /// </summary>
        [System.Serializable]
        public class CheckChange : UnityEvent<bool>
        {
        }
    }
}
