using Branovia.FindCommon.Scenes.CommonViewItems;
using UnityEngine;

namespace Branovia.FindCommon.Dialogs.Common
{
    public class OneButtonDialog : Dialog
    {
        public delegate void Handler();

        [SerializeField]
        private LocalizedText _txtTitle;

        [SerializeField]
        private LocalizedText _txtMessage;

        private Handler _handler;

        public OneButtonDialog SetTitle(string textKey)
        {
            _txtTitle.SetText(textKey);
            return this;
        }

        public OneButtonDialog SetMessage(string textKey)
        {
            _txtMessage.SetText(textKey);
            return this;
        }

        public OneButtonDialog SetPositiveHandler(Handler handler)
        {
            _handler = handler;
            return this;
        }

        public void OnPositiveClicked()
        {
            Hide();
            if (_handler != null)
            {
                _handler.Invoke();
            }
        }
    }
}
