/*
 * Shows on a UI Image the sprite whose locale string equals the locale from LocaleHelper, once at
 * Start and again on each UpdateSprite call. A matching sprite also resizes the image to the
 * sprite's native size, and with no match the sprite is cleared. LocalizedImageData holds one
 * locale and sprite pair set in the editor.
 */
using System;
using Branovia.FindCommon.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.CommonViewItems
{
    [RequireComponent(typeof (Image))]
    public class LocalizedImage : MonoBehaviour
    {
        [SerializeField] 
        private LocalizedImageData[] _imageDatas;

        private void Start()
        {
            UpdateSprite();
        }

        public void UpdateSprite()
        {
            var img = GetComponent<Image>();

            var locale = LocaleHelper.GetCurrentLocale();
            var isApplied = false;
            // The first matching entry wins, so later entries for the same locale are never used.
            foreach (var data in _imageDatas)
            {
                // Equals is called on the entry's string, so an entry whose LocaleString is null
                // would throw here.
                if (data.LocaleString.Equals(locale))
                {
                    img.sprite = data.Sprite;
                    img.SetNativeSize();
                    isApplied = true;
                    break;
                }
            }

            if (!isApplied)
            {
                img.sprite = null;
            }
        }
    }

    [Serializable]
    public class LocalizedImageData
    {
        [SerializeField] private string _localeString;
        [SerializeField] private Sprite _sprite;

        public string LocaleString
        {
            get { return _localeString; }
        }

        public Sprite Sprite
        {
            get { return _sprite; }
        }
    }
}
