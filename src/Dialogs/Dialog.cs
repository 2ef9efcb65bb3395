/*
 * Base class for modal dialogs. Show reparents the object under a canvas transform, activates it
 * and notifies shown listeners. Hide deactivates it, notifies hidden listeners and destroys it, so
 * each instance is used once. The _visible flag turns repeated Show or Hide calls into no-ops, and
 * each call that does change the state plays the dialog sound at half volume. Listeners must be
 * added before Show to receive its event.
 */
using UnityEngine;

namespace Branovia.FindCommon.Dialogs
{
    public abstract class Dialog : MonoBehaviour
    {
        public delegate void DialogShownHandler(GameObject dialog);
        public delegate void DialogHiddenHandler(GameObject dialog);

        private bool _visible;

        private event DialogShownHandler OnDialogShown;
        private event DialogHiddenHandler OnDialogHidden;

        protected virtual void Start()
        {
        }

        /// <summary>
        /// Drops listener references when the object goes away, so handlers are not kept alive
        /// through it.
        /// </summary>
        private void OnDestroy()
        {
            OnDialogShown = null;
            OnDialogHidden = null;
        }

        public Dialog AddShownDelegate(DialogShownHandler onDialogShown)
        {
            OnDialogShown += onDialogShown;
            return this;
        }

        public Dialog AddHiddenDelegate(DialogHiddenHandler onDialogHidden)
        {
            OnDialogHidden += onDialogHidden;
            return this;
        }

        public virtual void Show(RectTransform parentTransform)
        {
            if (!_visible)
            {
                GetComponent<RectTransform>().SetParent(parentTransform);
                gameObject.SetActive(true);
                _visible = true;

                if (OnDialogShown != null)
                {
                    OnDialogShown.Invoke(gameObject);
                }

                Helpers.StaticContainer.SoundPlayer.PlaySound("sound_dialog", 0.5f);
            }
        }

        public virtual void Hide()
        {
            if (_visible)
            {
                gameObject.SetActive(false);
                _visible = false;

                if (OnDialogHidden != null)
                {
                    OnDialogHidden.Invoke(gameObject);
                }

                // Unity defers Destroy to the end of the frame, so code that runs after Hide in
                // the same call, such as a button handler, still executes.
                Destroy(gameObject);
                Helpers.StaticContainer.SoundPlayer.PlaySound("sound_dialog", 0.5f);
            }
        }
    }
}
