/*
 * Settings screen. Start binds each button to an action and sets the sound and music toggles from
 * the players' current state. Save and load go through SavingHelper with callbacks that show a
 * result toast. A successful load or a confirmed progress reset broadcasts DataUpdated so that
 * listeners refresh. Switching language advances to the next locale and tells the parent
 * CommonScene to update.
 */
using Branovia.FindCommon.Dialogs.Common;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Dialogs.Settings
{
    public class SettingsDialog : Dialog
    {
        [SerializeField]
        private Button _closeBtn;

        [SerializeField]
        private Button _saveBtn;

        [SerializeField]
        private Button _loadBtn;

        [SerializeField]
        private ToggleImageTextButton _soundBtn;

        [SerializeField]
        private ToggleImageTextButton _musicBtn;

        [SerializeField]
        private Button _languageSwitcher;

        [SerializeField]
        private Button _resetProgressBtn;

        [SerializeField]
        private Text _versionText;

        private void Start()
        {
            _closeBtn.onClick.AddListener(Hide);
            _saveBtn.onClick.AddListener(SaveGame);
            _loadBtn.onClick.AddListener(LoadGame);
            _soundBtn._checkChange.AddListener(OnSoundCheckChanged);
            // Setting Checked fires _checkChange, which calls OnSoundCheckChanged and writes the
            // same state back to the player. The listener is added first so that the UI and the
            // player agree from the start.
            _soundBtn.Checked = StaticContainer.SoundPlayer.IsEnabled();
            _musicBtn._checkChange.AddListener(OnMusicCheckChanged);
            _musicBtn.Checked = StaticContainer.MusicPlayer.IsEnabled();
            _languageSwitcher.onClick.AddListener(ChangeLanguage);
            _resetProgressBtn.onClick.AddListener(ResetProgress);
            _versionText.text = "v" + Application.version;
        }

        public void SaveGame()
        {
            Debug.Log("[SettingsController] SaveGame: " + PrefHashedValContainer.ToJsonString());
            StaticContainer.SavingHelper.SaveGame(success =>
            {
                // The callback can arrive after the dialog is closed. Unity's null comparison on
                // this detects a destroyed dialog, and the parent check skips one that is no
                // longer under a CommonScene.
                if (this == null || GetComponentInParent<CommonScene>() == null)
                {
                    return;
                }

                if (success)
                {
                    FindObjectOfType<DialogContainer>().ShowToast("Toast_save_completed");
                }
                else
                {
                    FindObjectOfType<DialogContainer>().ShowToast("Toast_save_error");
                }
            });
        }

        public void LoadGame()
        {
            Debug.Log("[SettingsController] LoadGame: ");
            StaticContainer.SavingHelper.LoadGame(success =>
            {
                if (this == null || GetComponentInParent<CommonScene>() == null)
                {
                    return;
                }

                if (success)
                {
                    FindObjectOfType<DialogContainer>().ShowToast("Toast_load_completed");
                    // Broadcast only on success, so that listeners reread the loaded data.
                    Messenger.Broadcast("DataUpdated");
                }
                else
                {
                    FindObjectOfType<DialogContainer>().ShowToast("Toast_load_error");
                }
            });
        }

        public void OnSoundCheckChanged(bool check)
        {
            StaticContainer.SoundPlayer.SetEnabled(check);
            Debug.Log("[SettingsController] OnSoundCheckChanged: " + check);
        }

        public void OnMusicCheckChanged(bool check)
        {
            StaticContainer.MusicPlayer.SetEnabled(check);
            Debug.Log("[SettingsController] OnMusicCheckChanged: " + check);
        }

        public void ChangeLanguage()
        {
            Debug.Log("[SettingsController] ChangeLanguage: ");
            LocaleHelper.SwitchToNextLocale();
            GetComponentInParent<CommonScene>().OnLanguageChanged();
        }

        public void ResetProgress()
        {
            Debug.Log("[SettingsController] ResetProgress: ");
            // Only a positive handler is passed, so declining just closes the confirmation. The
            // settings dialog stays open beneath it either way.
            FindObjectOfType<DialogContainer>().OpenTwoButtonsDialog("Dialog_reset_progress_title",
                "Dialog_reset_progress_body", () =>
                {
                    // The order matters: stored values are cleared first, then DataUpdated makes
                    // listeners reread them, and only then does the toast confirm the reset.
                    PrefHashedValContainer.Reset();
                    Messenger.Broadcast("DataUpdated");
                    FindObjectOfType<DialogContainer>().ShowToast("Toast_progress_reset");
                });
        }
    }
}
