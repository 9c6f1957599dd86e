// Stands in for the Appodeal ads SDK (AppodealAds.Unity.Api / .Common): rewarded video, banner flag, logged interstitials.
using AppodealAds.Unity.Common;
using UnityEngine;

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

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3, BANNER = 4, REWARDED_VIDEO = 128;
        public static bool BannerShown { get; private set; }
        static int loaded;
        static IRewardedVideoAdListener listener;

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener rewardedVideoListener) => listener = rewardedVideoListener;

        public static void initialize(string appKey, int adTypes)
        {
            loaded = adTypes;
            Debug.Log("[Appodeal] initialize " + adTypes);
            if (isLoaded(REWARDED_VIDEO)) listener?.onRewardedVideoLoaded();
        }

        public static bool isLoaded(int adTypes) => (loaded & adTypes) == adTypes;

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes)) return false;
            if (adTypes == BANNER) BannerShown = true;
            else if (adTypes == REWARDED_VIDEO)
            {
                // Callbacks fire at once inside show here; in Appodeal they follow the video
                // playing.
                listener?.onRewardedVideoShown();
                listener?.onRewardedVideoFinished(1, "reward");
                listener?.onRewardedVideoClosed();
            }
            else Debug.Log("[Appodeal] show interstitial");
            return true;
        }

        public static void hide(int adTypes)
        {
            if (adTypes == BANNER) BannerShown = false;
        }
    }
}
