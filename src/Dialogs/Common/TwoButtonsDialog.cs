/*
 * A confirmation dialog with a localized title, a localized message and two optional callbacks.
 * Each setter returns the instance, so callers chain them before the dialog is shown, as
 * DialogContainer does. A click on either button first hides the dialog through Dialog.Hide, which
 * destroys it, and then runs the stored handler. A null handler just closes the dialog.
 */
using Branovia.FindCommon.Scenes.CommonViewItems;
using UnityEngine;

namespace Branovia.FindCommon.Dialogs.Common
{
    public class TwoButtonsDialog : Dialog
    {
        public delegate void PositiveHandler();

        public delegate void NegativeHandler();

        [SerializeField]
        private LocalizedText _txtTitle;

        [SerializeField]
        private LocalizedText _txtMessage;

        private PositiveHandler _positiveHandler;
        private NegativeHandler _negativeHandler;

        /// <summary>
        /// The key is resolved by LocalizedText. The params overload below also passes format
        /// arguments.
        /// </summary>
        public TwoButtonsDialog SetTitle(string textKey)
        {
            _txtTitle.SetText(textKey);
            return this;
        }

        public TwoButtonsDialog SetTitle(string textKey, params object[] args)
        {
            _txtTitle.SetText(textKey, args);
            return this;
        }

        public TwoButtonsDialog SetMessage(string textKey)
        {
            _txtMessage.SetText(textKey);
            return this;
        }

        public TwoButtonsDialog SetMessage(string textKey, params object[] args)
        {
            _txtMessage.SetText(textKey, args);
            return this;
        }

        public TwoButtonsDialog SetPositiveHandler(PositiveHandler positiveHandler)
        {
            _positiveHandler = positiveHandler;
            return this;
        }

        public TwoButtonsDialog SetNegativeHandler(NegativeHandler negativeHandler)
        {
            _negativeHandler = negativeHandler;
            return this;
        }

        /// <summary>
        /// Hide runs before the handler. If DialogContainer showed this dialog, it is already
        /// removed from the active list when the handler runs, for example when the handler opens
        /// another dialog.
        /// </summary>
        public void OnPositiveClicked()
        {
            Hide();
            if (_positiveHandler != null)
            {
                _positiveHandler.Invoke();
            }
        }

        public void OnNegativeClicked()
        {
            Hide();
            if (_negativeHandler != null)
            {
                _negativeHandler.Invoke();
            }
        }
    }
}
