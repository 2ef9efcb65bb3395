/*
 * Base behaviour for a canvas scene. It handles the Escape key, moves between scenes, opens
 * external pages, shares a screenshot, refreshes localized children and shows rewarded video ads.
 * Escape first closes the top dialog and otherwise performs the back action set in the inspector.
 * A rewarded video is shown only when Appodeal reports one loaded. The caller's handler is stored,
 * then run through ThreadHelper and cleared when the ad closes. The component registers itself as
 * the rewarded video listener in Start and unregisters in OnDestroy, where it also stops sounds.
 */
using System;
using Branovia.FindCommon.Dialogs;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Model.Immutable;
using Branovia.FindCommon.Model.Mutable;
using Branovia.FindCommon.Scenes.CommonViewItems;
using Branovia.FindCommon.Utils;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using net.branovia.developer.Helpers;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;

namespace Branovia.FindCommon.Scenes
{
	[RequireComponent(typeof(Canvas))]
	public class CommonScene : MonoBehaviour, IRewardedVideoAdListener
	{
		public enum BackAction
		{
			Quit,
			Main
		}

		public delegate void VideoCompleteHandler();

		/// <summary>
		/// Set in the inspector; decides whether going back quits the app or loads the main menu.
		/// </summary>
		[SerializeField] private BackAction _backAction;

		private DialogContainer _dialogContainer;
		/// <summary>
		/// Written in OpenVideoAd and read and cleared in the ad close callback.
		/// </summary>
		private volatile VideoCompleteHandler _videoHandler;
		private volatile ThreadHelper _threadHelper;

		private void Awake()
		{
			// Each time the scene awakes it creates a new object carrying a SavingHelper.
			GameObject savingGameObject = new GameObject("saving_object");
			savingGameObject.AddComponent<SavingHelper>();

			_dialogContainer = FindObjectOfType<DialogContainer>();
		}

		protected void Start()
		{
			// ThreadHelper must be on the same GameObject, or _threadHelper is null when an ad
			// closes.
			_threadHelper = GetComponent<ThreadHelper>();
			Appodeal.setRewardedVideoCallbacks(this);
		}

		void OnDestroy()
		{
			// Depends on StaticContainer having run Awake earlier so that SoundPlayer is set.
			StaticContainer.SoundPlayer.StopPlayingSounds();
			Appodeal.setRewardedVideoCallbacks(null);
		}

		protected void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				OnBackKey();
			}
		}

		public void OnBackKey()
		{
			// Dialogs take priority: one Escape press closes only the top dialog.
			if (_dialogContainer.HasActiveDialog())
			{
				_dialogContainer.PopDialog();
			}
			else
			{
				GoBack();
			}
		}

		public void GoBack()
		{
			Debug.Log("[CommonScene] GoBack : " + _backAction);
			switch (_backAction)
			{
				case BackAction.Quit:
					Quit();
					break;
				case BackAction.Main:
					OpenMainScene();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public void OpenMainScene()
		{
			SceneManager.LoadScene("MainMenu");
		}

		public void OpenGameScene(IGame game)
		{
			// A completed game does not load the game scene; a one-button dialog with the
			// completion text keys opens instead.
			if (!game.IsCompleted())
			{
				SceneManager.LoadScene("GameScreenTheme");
			}
			else
			{
				_dialogContainer.OpenOneButtonDialog("Dialog_game_completed_title", "Dialog_game_completed_body", null);
			}
		}

		public void OpenFbPage()
		{
			Application.OpenURL("https://www.facebook.com/groups/example-community/");
		}

		public void OpenVkPage()
		{
			Application.OpenURL("https://vk.com/example_community");
		}

		public void OpenRatePage()
		{
			Application.OpenURL(string.Format("market://details?id={0}", "net.branoviamind.logic"));
		}

		public void OpenVideoAd(VideoCompleteHandler videoHandler)
		{
			var isLoaded = Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
			Debug.Log("[Appodeal] show : " + isLoaded);
			if (isLoaded)
			{
				// Stored only when an ad will actually show, so a failed attempt leaves any
				// earlier handler in place.
				_videoHandler = videoHandler;
				Appodeal.show(Appodeal.REWARDED_VIDEO);
			}
			else
			{
				// With no loaded ad the player gets a toast and the handler is never called.
				_dialogContainer.ShowToast("Toast_video_error");
			}
		}

		public void OnLanguageChanged()
		{
			// The default GetComponentsInChildren finds only active children, so inactive ones are
			// not refreshed by this call.
			foreach (LocalizedText localizedText in GetComponentsInChildren<LocalizedText>())
			{
				localizedText.UpdateText();
			}

			foreach (LocalizedImage localizedImage in GetComponentsInChildren<LocalizedImage>())
			{
				localizedImage.UpdateSprite();
			}
		}

		public void ShareScreenshot(Question question)
		{
			const string text = "https://play.google.com/store/apps/details?id=net.branoviamind.logic";
			ShareSheet shareSheet = new ShareSheet();

			// The localized template receives the localized question-type name as {0} and the
			// store page text as {1}.
			shareSheet.Text = string.Format(TextHelper.GetText("ShareMessage_text"), TextHelper.GetText(question.Type.GetNameTextKey()), text);
			Debug.Log("[CommonScene] ShareScreenshot : text='" + shareSheet.Text + "'");

			shareSheet.AttachScreenShot();

			// Anchors the share view's popover at the last touch position.
			NPBinding.UI.SetPopoverPointAtLastTouchPosition();
			NPBinding.Sharing.ShowView(shareSheet, null);
		}

		public void Quit()
		{
			Application.Quit();
		}

		#region Appodeal

		public void onRewardedVideoLoaded()
		{
			Debug.Log("[Appodeal] onRewardedVideoLoaded : ");
		}

		public void onRewardedVideoFailedToLoad()
		{
			Debug.Log("[Appodeal] onRewardedVideoFailedToLoad : ");
		}

		public void onRewardedVideoShown()
		{
			Debug.Log("[Appodeal] onRewardedVideoShown : ");
		}

		/// <summary>
		/// The reward amount and name are only logged here; the stored handler runs from the close
		/// callback.
		/// </summary>
		public void onRewardedVideoFinished(int amount, string name)
		{
			Debug.Log("[Appodeal] onRewardedVideoFinished : ");
		}

		public void onRewardedVideoClosed()
		{
			Debug.Log("[Appodeal] onRewardedVideoClosed : ");

			// Queued so the handler runs from ThreadHelper's Update inside a coroutine on the main
			// thread. It is then cleared so the same handler cannot run again on a later close.
			_threadHelper.Enqueue(() =>
			{
				_videoHandler();
				_videoHandler = null;
			});
		}

		#endregion
	}
}
