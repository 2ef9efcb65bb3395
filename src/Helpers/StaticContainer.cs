/*
 * Keeps one persistent service object across scene loads and exposes its music, sound, services
 * and saving components through static properties. Awake keeps the first instance and destroys the
 * GameObject of any later copy before it can overwrite the statics. It then caches the four
 * sibling components and marks the object DontDestroyOnLoad. Start sets up Appodeal banner and
 * rewarded video ads and shows a bottom banner.
 */
using AppodealAds.Unity.Api;
using UnityEngine;

namespace Branovia.FindCommon.Helpers
{
	[RequireComponent(typeof(MusicPlayer), typeof(SoundPlayer), typeof(ServicesHelper))]
	[RequireComponent(typeof(SavingHelper))]
	public class StaticContainer : MonoBehaviour
	{
		private static StaticContainer _instance;
		
		public static MusicPlayer MusicPlayer { get; private set; }

		public static SoundPlayer SoundPlayer { get; private set; }

		public static ServicesHelper ServicesHelper { get; private set; }

		public static SavingHelper SavingHelper { get; private set; }

		void Awake ()
		{
			if (_instance != null && _instance != this)
			{
				Destroy(this.gameObject);
				return;
			}

			_instance = this;

			MusicPlayer = GetComponent<MusicPlayer>();
			SoundPlayer = GetComponent<SoundPlayer>();
			ServicesHelper = GetComponent<ServicesHelper>();
			SavingHelper = GetComponent<SavingHelper>();

			DontDestroyOnLoad(this.gameObject);
		}

		void Start()
		{
			Appodeal.disableLocationPermissionCheck();
			Appodeal.initialize("YOUR_APPODEAL_APP_KEY", Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
			Appodeal.showBannerView(Appodeal.BANNER_BOTTOM, Appodeal.BANNER_HORIZONTAL_SMART, "default");
		}
	}
}
