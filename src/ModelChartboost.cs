using UnityEngine;
using ChartboostSDK;

/// <summary>
/// All ad state is static, so every instance shares one shown ad, icon and show window.
/// </summary>
public class ModelChartboost : MonoBehaviour {

    private static bool throwShow = true;
    private static CBInPlay inPlayAd;
    private static Texture2D appIcon;

    private const float throwCounterMax = 60f;

    public void DebugLog(string message) {
        UnityEngine.Debug.Log("DebugLog chartboost " + message);
    }

    private void Start() {
        UnityEngine.Debug.Log("Start chartboost");
        Chartboost.cacheInPlay(CBLocation.Default);
    }

    public bool Show() {
        UnityEngine.Debug.Log("Show chartboost");
        // A new ad is taken at most once per 60 seconds, and the window starts even when nothing
        // is cached. In between, the result only tells whether an earlier ad is held.
        if (throwShow) {
            throwShow = false;
            Invoke("SetThrowShow", throwCounterMax);
            CBInPlay temp = Chartboost.getInPlay(CBLocation.Default);
            if (temp != null) {
                inPlayAd = temp;
                appIcon = inPlayAd.appIcon;
                inPlayAd.show();
                DebugLog("Show  NEW Ad");
                return true;
            } else {
                return GetCurrentReward();
            }
        } else {
            return GetCurrentReward();
        }
    }

    public void Click() {
        DebugLog("Click");
        if (inPlayAd != null) {
            inPlayAd.click();
        }
    }

    public Texture2D GetIcon() {
        UnityEngine.Debug.Log("GetIcon chartboost");
        return appIcon;
    }

    public bool IconIsNew(Texture2D oldIcon) {
        // Needs an earlier Show that found an ad, because appIcon stays null until then.
        return !appIcon.Equals(oldIcon);
    }

    private bool GetCurrentReward() {
        if (inPlayAd != null) {
            DebugLog("Show  OLD Ad");
            return true;
        } else {
            DebugLog("NO Ad");
            return false;
        }
    }
    private void SetThrowShow() {
        throwShow = true;
    }
    private void OnEnable() {
        Chartboost.didCacheInPlay +=
            new System.Action<CBLocation>(didCacheInPlay);
        Chartboost.didFailToLoadInPlay +=
            new System.Action<CBLocation, CBImpressionError>(didFailToLoadInPlay);
    }
    private void OnDisable() {
        // Removing a new delegate for the same method drops the handler added in OnEnable.
        Chartboost.didCacheInPlay
             -= new System.Action<CBLocation>(didCacheInPlay);
        Chartboost.didFailToLoadInPlay -=
            new System.Action<CBLocation, CBImpressionError>(didFailToLoadInPlay);
    }

    private void didCacheInPlay(CBLocation location) {
        DebugLog("Cache Succes");
    }
    private void didFailToLoadInPlay(CBLocation location, CBImpressionError error) {
        DebugLog("Cache Fail " + error);
    }
}
