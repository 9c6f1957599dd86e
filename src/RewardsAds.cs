/*
 * Drives Appodeal ads. Start initializes rewarded video, banner and interstitial, and the object
 * persists across scene loads. A rewarded video is shown after up to three readiness checks five
 * seconds apart, and the outcome is published on the Wait panel. The finished flag links the
 * finish and close callbacks: a fully watched video publishes the reward three seconds after
 * closing, and any other close publishes a failure. Interstitials are limited to one per sixty
 * seconds. Delays use unscaled time, so they run even when Time.timeScale is zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using Common;

public class RewardsAds : MonoBehaviour, IRewardedVideoAdListener
{
	private const float INTERSTITIAL_TIME = 60f;

	/// <summary>
	/// Counts failed readiness checks for the current request.
	/// </summary>
	private int attemptLoading;
	private string appKey = "YOUR_APPODEAL_APP_KEY";

    // used to check if the reward is received or not yet
    private bool finished = false;

    private bool interstitialEnable;

	void Start()
	{
		DontDestroyOnLoad(gameObject);

		Appodeal.setRewardedVideoCallbacks (this);
		Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO | Appodeal.BANNER | Appodeal.INTERSTITIAL);
		
        interstitialEnable = true;
	}

	public void CheckShowRewardedVideo()
	{
	    // Resetting the counter gives each request its own three attempts.
	    attemptLoading = 0;
        ShowRewardedVideo();
	}
	
	private void ShowRewardedVideo()
	{
        Debug.Log("[ShowRewardedVideo] attemptLoading " + attemptLoading);

        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO) && Methods.IsNetworkAvailable())
		{
			Debug.Log("[ShowRewardedVideo] video load ");
			ShowRewardedVideoStart();
		}
		else
		{
			Debug.Log("[ShowRewardedVideo] video not load ");

			attemptLoading++;

			// Example: checks run at 0, 5 and 10 seconds; the third failure brings the counter to
			// 3 and closes the panel with a failure.
			if (attemptLoading >= 3)
			{
			    EventHideInterfacePanel.Publish(Interface.Panels.Wait, "host", false);
			}
			else
			{
                // The retry is made by method name through SendMessage, so renaming
                // ShowRewardedVideo would break it.
                InvokeRealTime("ShowRewardedVideo", 5f);
			}
		}
	}

    public void ShowRewardedVideoStart()
	{
	    // Cleared before each show so a finish from an earlier video cannot grant this one's
	    // reward.
	    finished = false;
        Appodeal.show (Appodeal.REWARDED_VIDEO);
	}

	public void onRewardedVideoLoaded()
	{
		// Called when rewarded video is loaded
		Debug.Log("[RewardsAds]  onRewardedVideoLoaded");
	}

	public void onRewardedVideoFailedToLoad()
	{
		// Called when rewarded video failed to load
		Debug.Log("[RewardsAds]  onRewardedVideoFailedToLoad");
	}

	public void onRewardedVideoShown()
	{
		// Called when rewarded video is shown
		Debug.Log("[RewardsAds]  onRewardedVideoShown");
	}

    public void onRewardedVideoFinished(int amount, string name)
    {
        // Called when rewarded video is viewed until the end
        Debug.Log("[RewardsAds] onRewardedVideoFinished amount " + amount + " name " + name);
	    finished = true;
    }

	public void onRewardedVideoClosed()
	{
		// Called when rewarded video is closed
		Debug.Log("[RewardsAds]  onRewardedVideoClosed");
        if (finished)
        {
            // Only a video watched to the end leads to the reward event.
            InvokeRealTime("SetContinue", 3f);
        }
        else
        {
            EventHideInterfacePanel.Publish(Interface.Panels.Wait, "host", false);
        }
    }

    private void SetContinue()
    {
        EventHideInterfacePanel.Publish(Interface.Panels.Wait, "reward_ads", true);
    }

    public void ShowBanner()
    {
        if (Methods.IsAdsOn())
        {
            Debug.Log("[ShowBanner]");
            Appodeal.show(Appodeal.BANNER);
        }
    }

    public void HideBanner()
    {
        Debug.Log("[HideBanner]");
        Appodeal.hide(Appodeal.BANNER);
    }

    public void ShowInterstitial()
    {
        Debug.Log("ShowInterstitial enter");
        if (Methods.IsAdsOn())
        {
            Debug.Log("ShowInterstitial 1 check");
            if (interstitialEnable)
            {
                Debug.Log("[ShowInterstitial]");

                Appodeal.show(Appodeal.INTERSTITIAL);

                interstitialEnable = false;
                // After INTERSTITIAL_TIME seconds of real time the flag is set again; calls within
                // that window do nothing.
                InvokeRealTime("SetInterstitialEnable", INTERSTITIAL_TIME);
            }
        }
    }

    private void SetInterstitialEnable()
    {
        interstitialEnable = true;
    }

    public void InvokeRealTime(string functionName, float delay)
    {
        StartCoroutine(InvokeRealTimeHelper(functionName, delay));
    }

    /// <summary>
    /// Adds unscaledDeltaTime each frame, so Time.timeScale does not affect the delay. SendMessage
    /// then calls the named method on this GameObject, including private methods.
    /// </summary>
    private IEnumerator InvokeRealTimeHelper(string functionName, float delay)
    {
        float timeElapsed = 0.0f;
        while (timeElapsed < delay)
        {
            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }
        SendMessage(functionName);
    }
}
