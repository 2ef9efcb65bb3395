/*
 * Creates and tracks the dialogs and toasts of the current scene. Each Open method instantiates a
 * prefab, configures it and passes it to ShowDialog. ShowDialog hooks OnDialogShown and
 * OnDialogHidden before calling Show, so _activeDialogs mirrors what is open and count listeners
 * hear every change. The parent canvas is looked up on Awake and again after every active-scene
 * change, so new dialogs attach to the current scene's canvas. Toasts bypass the list: only the
 * latest one is referenced, and a new toast hides the previous one.
 */
using System.Collections.Generic;
using Branovia.FindCommon.Dialogs.Common;
using Branovia.FindCommon.Model.Mutable;
using Branovia.FindCommon.Scenes.GameScene;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Helpers.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Branovia.FindCommon.Dialogs
{
    public class DialogContainer : MonoBehaviour
    {
        public delegate void ActiveDialogsCountChangeHandler(int count);

        [SerializeField]
        private GameObject _settingsPrefab;

        [SerializeField]
        private GameObject _ratePrefab;

        [SerializeField]
        private GameObject _twoButtonPrefab;

        [SerializeField]
        private GameObject _oneButtonPrefab;

        [SerializeField]
        private GameObject _toastPrefab;

        [SerializeField]
        private GameObject _wrongResultDialog;

        [SerializeField]
        private GameObject _normResultDialog;

        [SerializeField]
        private GameObject _rightResultDialog;

        private RectTransform _containerTransform;
        /// <summary>
        /// A multicast delegate that is null when nobody is subscribed, hence the null checks
        /// before each invoke.
        /// </summary>
        private ActiveDialogsCountChangeHandler _countChangeHandler;

        /// <summary>
        /// Kept in the order the dialogs were shown, so the last element is the topmost dialog that
        /// PopDialog closes.
        /// </summary>
        private readonly List<GameObject> _activeDialogs = new List<GameObject>();

        private GameObject _currentToast;

        private void Awake()
        {
            // FindObjectOfType returns a single Canvas. A scene with several canvases gets
            // whichever one Unity finds.
            _containerTransform = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
            // The SceneManager event is static, so OnDestroy unsubscribes to stop calls into a
            // destroyed container.
            SceneManager.activeSceneChanged += OnSceneChanged;
        }

        private void OnDestroy()
        {
            SceneManager.activeSceneChanged -= OnSceneChanged;
        }

        private void OnSceneChanged(Scene replacedScene, Scene nextScene)
        {
            _containerTransform = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
        }

        public void AddActiveDialogsCountChangeHandler(ActiveDialogsCountChangeHandler countChangeHandler)
        {
            _countChangeHandler += countChangeHandler;
        }

        public void RemoveActiveDialogsCountChangeHandler(ActiveDialogsCountChangeHandler countChangeHandler)
        {
            _countChangeHandler -= countChangeHandler;
        }

        public bool HasActiveDialog()
        {
            return _activeDialogs.Count > 0;
        }

        /// <summary>
        /// Precondition: HasActiveDialog is true. On an empty list the index is -1 and the access
        /// throws. Hide removes the entry through OnDialogHidden.
        /// </summary>
        public void PopDialog()
        {
            _activeDialogs[_activeDialogs.Count - 1].GetComponent<Dialog>().Hide();
        }

        /// <summary>
        /// ShowDialog registers this as the shown listener. After one dialog opens, count listeners
        /// receive 1, and after a second one they receive 2.
        /// </summary>
        public void OnDialogShown(GameObject dialog)
        {
            _activeDialogs.Add(dialog);
            if (_countChangeHandler != null)
            {
                _countChangeHandler.Invoke(_activeDialogs.Count);
            }
        }

        public void OnDialogHidden(GameObject dialog)
        {
            _activeDialogs.Remove(dialog);
            if (_countChangeHandler != null)
            {
                _countChangeHandler.Invoke(_activeDialogs.Count);
            }
        }

        /// <summary>
        /// Listeners must be attached before Show, because Show raises the shown event immediately.
        /// </summary>
        private void ShowDialog(GameObject dialog)
        {
            dialog.GetComponent<Dialog>()
                .AddShownDelegate(OnDialogShown)
                .AddHiddenDelegate(OnDialogHidden)
                .Show(_containerTransform);
        }

        /// <summary>
        /// The "rated" flag is set as soon as the dialog opens, not when the user rates, so the
        /// automatic prompt appears only while the flag is still false.
        /// </summary>
        public void OpenRateDialogIfNeeded()
        {
            if (!PrefsHelper.GetBool("rated", false))
            {
                ShowDialog(Instantiate(_ratePrefab));
                PrefsHelper.SetBool("rated", true);
            }
        }

        public void OpenRateDialogForced()
        {
            ShowDialog(Instantiate(_ratePrefab));
            PrefsHelper.SetBool("rated", true);
        }

        /// <summary>
        /// negativeHandler defaults to null, in which case the negative button just closes the
        /// dialog.
        /// </summary>
        public void OpenTwoButtonsDialog(string titleKey, string messageKey,
            TwoButtonsDialog.PositiveHandler positiveHandler, TwoButtonsDialog.NegativeHandler negativeHandler = null)
        {
            GameObject dialog = Instantiate(_twoButtonPrefab);
            dialog.GetComponent<TwoButtonsDialog>().SetTitle(titleKey).SetMessage(messageKey)
                .SetPositiveHandler(positiveHandler).SetNegativeHandler(negativeHandler);
            ShowDialog(dialog);
        }

        public void OpenTwoButtonsDialog(string titleKey, object[] titleArgs, string messageKey, object[] messageArgs,
            TwoButtonsDialog.PositiveHandler positiveHandler, TwoButtonsDialog.NegativeHandler negativeHandler = null)
        {
            GameObject dialog = Instantiate(_twoButtonPrefab);
            dialog.GetComponent<TwoButtonsDialog>().SetTitle(titleKey, titleArgs).SetMessage(messageKey, messageArgs)
                .SetPositiveHandler(positiveHandler).SetNegativeHandler(negativeHandler);
            ShowDialog(dialog);
        }

        public void OpenOneButtonDialog(string titleKey, string messageKey,
            OneButtonDialog.Handler handler = null)
        {
            GameObject dialog = Instantiate(_oneButtonPrefab);
            dialog.GetComponent<OneButtonDialog>().SetTitle(titleKey).SetMessage(messageKey)
                .SetPositiveHandler(handler);
            ShowDialog(dialog);
        }

        public void OpenSettings()
        {
            ShowDialog(Instantiate(_settingsPrefab));
        }

        /// <summary>
        /// After a toast hides itself, the destroyed object compares equal to null under Unity's
        /// overloaded operator, so this branch runs only while the previous toast is still alive.
        /// Hiding it destroys it, so toasts never stack.
        /// </summary>
        public void ShowToast(string textKey)
        {
            if (_currentToast != null)
            {
                _currentToast.GetComponent<Toast>().Hide();
            }

            _currentToast = Instantiate(_toastPrefab);
            _currentToast.GetComponent<Toast>().Show(_containerTransform, textKey);
        }

        public void ShowToast(string textKey, params object[] objects)
        {
            if (_currentToast != null)
            {
                _currentToast.GetComponent<Toast>().Hide();
            }

            _currentToast = Instantiate(_toastPrefab);
            _currentToast.GetComponent<Toast>().Show(_containerTransform, textKey, objects);
        }

        /// <summary>
        /// The three answer dialogs differ only in prefab and component type. Each receives the
        /// money before and after the answer and the answer letters, which ResultDialog uses as
        /// start points for its coin animation.
        /// </summary>
        public void OpenWrongAnswerDialog(IGame game, int prevMoney, int updatedMoney, List<AnswerLetter> answerLetters)
        {
            var dialog = Instantiate(_wrongResultDialog);
            dialog.GetComponent<WrongResultDialog>().Setup(game, prevMoney, updatedMoney, answerLetters);
            ShowDialog(dialog);
        }

        public void OpenNormAnswerDialog(IGame game, int prevMoney, int updatedMoney, List<AnswerLetter> answerLetters)
        {
            var dialog = Instantiate(_normResultDialog);
            dialog.GetComponent<NormResultDialog>().Setup(game, prevMoney, updatedMoney, answerLetters);
            ShowDialog(dialog);
        }

        public void OpenRightAnswerDialog(IGame game, int prevMoney, int updatedMoney, List<AnswerLetter> answerLetters)
        {
            var dialog = Instantiate(_rightResultDialog);
            dialog.GetComponent<RightResultDialog>().Setup(game, prevMoney, updatedMoney, answerLetters);
            ShowDialog(dialog);
        }
    }
}
