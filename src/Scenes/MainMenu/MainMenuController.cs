using Branovia.FindCommon.Dialogs;
using Branovia.FindCommon.Model.Mutable;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.MainMenu {
    public class MainMenuController : MonoBehaviour {

        [SerializeField] private Button _playButton;

        private void Start() {
            _playButton.onClick.AddListener(() => {
                GetComponent<CommonScene>().OpenGameScene(new ThemeGame());
            });

            // asks for a rating once, when the player comes back after answering a question
            if (new ThemeGame().GetQuestionNumber() > 1) {
                FindObjectOfType<DialogContainer>().OpenRateDialogIfNeeded();
            }
        }
    }
}
