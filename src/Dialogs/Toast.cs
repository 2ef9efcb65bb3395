/*
 * A short-lived message. Show sets the localized text, parents the toast under the given canvas
 * transform, activates it and starts a coroutine that hides it after 2.5 seconds. Hide destroys
 * the object, which also stops that coroutine, so an early Hide from DialogContainer leaves no
 * second Hide pending.
 */
using System.Collections.Generic;
using Branovia.FindCommon.Scenes.CommonViewItems;
using UnityEngine;

namespace Branovia.FindCommon.Dialogs
{
    public class Toast : MonoBehaviour
    {
        void Start()
        {
        }

        public void Show(RectTransform parentTransform, string textKey)
        {
            GetComponentInChildren<LocalizedText>().SetText(textKey);
            GetComponent<RectTransform>().SetParent(parentTransform);
            gameObject.SetActive(true);
            StartCoroutine(PostHide());
        }

        public void Show(RectTransform parentTransform, string textKey, params object[] objects)
        {
            GetComponentInChildren<LocalizedText>().SetText(textKey, objects);
            GetComponent<RectTransform>().SetParent(parentTransform);
            gameObject.SetActive(true);
            StartCoroutine(PostHide());
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        /// <summary>
        /// WaitForSeconds uses scaled time, so a time scale of zero postpones the hide.
        /// </summary>
        private IEnumerator<WaitForSeconds> PostHide()
        {
            yield return new WaitForSeconds(2.5f);
            Hide();
        }
    }
}
