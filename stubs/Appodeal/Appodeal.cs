// Stand-in for the Appodeal ad SDK: no network and no ads. It prints what a player would see
// ("[ad] …"); a rewarded video counts as loaded once initialize was called for it, and showing it
// runs the listener's shown, finished and closed callbacks at once.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int BANNER = 4;
		public const int REWARDED_VIDEO = 128;
		public const int BANNER_BOTTOM = 8;
		public const int BANNER_HORIZONTAL_SMART = -1;

		private static int _initializedTypes;
		private static IRewardedVideoAdListener _rewardedVideoListener;

		internal static void Clear()
		{
			_initializedTypes = 0;
			_rewardedVideoListener = null;
		}

		public static void disableLocationPermissionCheck()
		{
		}

		public static void initialize(string appKey, int adTypes)
		{
			_initializedTypes |= adTypes;
		}

		public static void showBannerView(int yAxis, int xGravity, string placement)
		{
			Console.WriteLine("[ad] banner at the bottom");
		}

		public static bool isLoaded(int adTypes)
		{
			return (_initializedTypes & adTypes) == adTypes;
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			_rewardedVideoListener = listener;
		}

		public static void show(int adTypes)
		{
			Console.WriteLine("[ad] rewarded video watched");
			if (_rewardedVideoListener != null)
			{
				_rewardedVideoListener.onRewardedVideoShown();
				_rewardedVideoListener.onRewardedVideoFinished(1, "reward");
				_rewardedVideoListener.onRewardedVideoClosed();
			}
		}
	}
}

namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded();

		void onRewardedVideoFailedToLoad();

		void onRewardedVideoShown();

		void onRewardedVideoFinished(int amount, string name);

		void onRewardedVideoClosed();
	}
}
