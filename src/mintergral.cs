/*
 * Sets up an ad SDK on a GameObject kept across scenes, in reward-video or interstitial mode
 * chosen by rewardVideo, and turns ad events into one boolean result. In the editor, Awake and
 * Start both return early, so no SDK calls run there. Awake initializes the SDK only in reward
 * mode. Start then renames the object, creates the reward or interstitial instance, and keeps the
 * object alive. The event handlers log each event, and most of them report through setCallback.
 */
using AssemblyCSharpMVpass;
using System;
using UnityEngine;

public class mintergral : MonoBehaviour
{
    private const string KRewardUnitIDForAndroid = "17356";
    private const string KRewardIDForAndroid = "1";
    /// <summary>
    /// Read first in Awake, so it must be set before then, for example in the Inspector.
    /// </summary>
    public bool rewardVideo;

    private MVInterstitialUnity interstitialAd;
    private const string KInterstitialUnitIDForAndroid = "17355";

    #region 私有方法

    private Action<bool> resultCallback;
    /// <summary>
    /// onVideoLoadSuccess reads this to decide whether a finished load is shown at once. Otherwise
    /// the load is only logged.
    /// </summary>
    private bool reqeustbool;

    private void Awake()
    {


        if (Application.isEditor)
        {
            return;
        }

        if (rewardVideo)
            MVUnity.InitMVSDKInUnity("YOUR_APP_ID", "YOUR_APP_KEY", string.Empty);
    }

    // Use this for initialization
    void Start()
    {


        if (Application.isEditor)
        {
            return;
        }

        if (rewardVideo)
        {
            // In reward mode the object is named "rewardwallBridge". In interstitial mode it is
            // named "interstitialBridge".
            name = "rewardwallBridge";
            // The returned instance is held only in this local variable.
            var rewardAdsUnity = MVRewardAdsUnity.sharedInstanceForAndroid(KRewardUnitIDForAndroid);

            Debug.LogWarning("rewardwallBridge Init");
        }
        else
        {
            string unitId = null;
            name = "interstitialBridge";
            unitId = KInterstitialUnitIDForAndroid;

            interstitialAd = new MVInterstitialUnity();
            interstitialAd.InitInterstitialInUnity(unitId, default(MVAdCategory));

            Debug.LogWarning("MVInterstitialUnity Init");
        }

        // Without this, changing scenes would destroy the object and its stored callback.
        DontDestroyOnLoad(gameObject);
    }

    public void LoadAds(Action<bool> callback)
    {
    }

    public void LoadAdsRequest()
    {
    }

    public void ShowAds()
    {
    }

    private void onVideoLoadSuccess(string message)
    {
        Debug.LogWarning("RewardWallLoadSuccess:" + message);
        if (reqeustbool)
            ShowAds();
    }

    private void onShowFail(string errorMessage)
    {
        Debug.LogWarning("RewardWallShowFail:" + errorMessage);
        setCallback(false);
    }
    private void onVideoLoadFail(string message)
    {
        Debug.LogWarning("RewardWallVideoLoadFail:" + message);
        setCallback(false);
    }
    private void onAdShow(string message)
    {
        Debug.LogWarning("RewardWallAdShow:" + message);
    }
    private void onAdClose(string message)
    {
        MVRewardAdInfo res = new MVRewardAdInfo();
        // The callback reports true whether or not parsing yields an object. Only the log line
        // needs rewardName.
        res = JsonUtility.FromJson<MVRewardAdInfo>(message);
        if (res != null)
        {
            Debug.LogWarning(("RewardWallOnVideoAdClosed:" + res.rewardName));
        }
        setCallback(true);
    }
    private void onVideoAdClicked(string unitId)
    {
        Debug.LogWarning("RewardWallAdDidClick,unitId:" + unitId);
        // A click also reports true. Whichever of click or close comes first delivers the result.
        setCallback(true);
    }

    void setCallback(bool b)
    {
        if (resultCallback != null)
        {
            resultCallback(b);
        }
        // Clearing after the call means a later event, such as a close after a click, reports
        // nothing. With no callback stored, the call only clears it.
        resultCallback = null;
    }
     
    public void LoadAdsInterstitial(Action<bool> callback)
    {
    }

    public void ShowAdsInterstitial()
    {
    }
    private void onInterstitialLoadSuccess(string message)
    {
        Debug.LogWarning("onInterstitialLoadSuccess :" + message);
        // A successful interstitial load goes straight to showing it.
        ShowAdsInterstitial();
    }

    private void onInterstitialLoadFail(string errorMessage)
    {
        Debug.LogWarning("onInterstitialLoadFail :" + errorMessage);
        setCallback(false);
    }
    private void onInterstitialShowSuccess(string message)
    {
        Debug.LogWarning("onInterstitialShowSuccess :" + message);
        // Interstitial success is reported when the ad is shown. The close and click handlers only
        // log.
        setCallback(true);
    }
    private void onInterstitialShowFail(string errorMessage)
    {
        Debug.LogWarning("onInterstitialShowFail :" + errorMessage);
        setCallback(false);
    }
    private void onInterstitialClosed(string message)
    {
        Debug.LogWarning("onInterstitialClosed :" + message);

    }
    private void onInterstitialAdClick(string message)
    {
        Debug.LogWarning("onInterstitialAdClick :" + message);

    }
    #endregion 私有方法
}
