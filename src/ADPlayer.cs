/*
 * Drives ads on Android builds only. Every public entry returns early in the editor, off Android,
 * when Platform.Is360 is false or when the network check fails. ADInit creates the native bridge,
 * registers onADCallback and then initializes the SDK, the banner and the reward ad. ShowAd and
 * ShowBanner only request loads or toggles. Actual display happens in onADCallback, when the
 * native side reports a load or ready result. mIsBannerLoaded is set only by the BannerShow and
 * BannerClose callbacks, and it decides whether ShowBanner just toggles the banner or loads it
 * first.
 */
using UnityEngine;
using System.Collections;
using RENNOTIA;

public class ADPlayer : SGSingleton<ADPlayer>
{
    const string ADKEY = "YOUR_AD_KEY";
    const string BANNER_SPACEID = "YOUR_BANNER_SPACE_ID";
    const string INTERSTITIAL_SPACEID = "YOUR_INTERSTITIAL_SPACE_ID";
    const string REWARD_SPACEID = "YOUR_REWARD_SPACE_ID";

    const float BANNER_WIDTH_SCALE = 0.45f;
    const float BANNER_SCALE = 5 / 28f;

    const bool USE_AD_VIDEO = false;

    /// <summary>
    /// Set true by the BannerShow callback and false by BannerClose; read by ShowBanner.
    /// </summary>
    bool mIsPlayed;
    bool mIsBannerLoaded;

    RENNOTIA.ADSDKAndroid mADSDK;

    public void ADInit()
    {
        if (Platform.IsEditor) return;
        if (!Platform.IsAndroid) return;
        if (!Platform.Is360) return;
        if (!Singleton<NetworkMgr>.Get.CheckNetwork()) return;

        mADSDK = new RENNOTIA.ADSDKAndroid();
        
        // The listener is set before any SDK call so that init results and error codes reach
        // onADCallback.
        mADSDK.SetListener(onADCallback);
        mADSDK.InitTorchAD("TorchAdInit", ADKEY, true, true);
        // Width is 45% of screen width and height is width times 5/28, truncated by the int casts;
        // a 1080 px screen gives 486 by 86.
        float bannerWidth = Screen.width * BANNER_WIDTH_SCALE;
        float bannerHeight = bannerWidth * BANNER_SCALE;
        mADSDK.InitBannerAd("InitBannerAd", (int)bannerWidth, (int)bannerHeight, BANNER_SPACEID);
        mADSDK.InitRewardAd("InitRewardAd", REWARD_SPACEID, false);
    }


    //隨機播放或直接播放一個廣告.
    //可是Interstitial 或 Video.
    public void ShowAd(int mode)
    {
        if (Platform.IsEditor) return;
        if (!Platform.IsAndroid) return;
        if (!Platform.Is360) return;
        if (!Singleton<NetworkMgr>.Get.CheckNetwork()) return;
        // Lazily creates the bridge for callers that skipped ADInit.
        if (mADSDK == null) ADInit();

        // Even modes request an interstitial and odd modes a reward video; for example, mode 3
        // loads a reward ad.
        if (mode % 2 == 0)
        {
            mADSDK.SDKCall("LoadInterstitialAd");
        }
        else
        {
            mADSDK.SDKCall("LoadRewardAd");
        }
    }


    //顯示失敗1.廣告未Load 2.廣告未成功 3.網路問題 ， 只管理一個Banner.
    public void ShowBanner(bool isShow)
    {
        if (Platform.IsEditor) return;
        if (!Platform.IsAndroid) return;
        if (!Platform.Is360) return;
        if (!Singleton<NetworkMgr>.Get.CheckNetwork()) return;
        if (mADSDK == null) ADInit();

        // Once the banner has reported BannerShow, the call only enables or disables it. Before
        // that, a hide request is ignored and a show request loads the banner, then enables it.
        if (mIsBannerLoaded)
        {
            mADSDK.SDKCall("EnableBanner", isShow);
        }
        else
        {
            if (isShow)
            {
                mADSDK.SDKCall("LoadBannerAd");
                mADSDK.SDKCall("EnableBanner", isShow);
            }
        }
    }

    void onADCallback(int code, string msg, string rawData)
    {
        switch ((EADErrorCode)code)
        {
            // A successful load is answered by showing the ad, so ShowAd needs no second call.
            case EADErrorCode.InterstitialAdLoadSuccess:
                mADSDK.SDKCall("ShowInterstitialAd");
                break;
            case EADErrorCode.VideoAdLoadSuccess:
                // Waits half a second and then asks whether the video is ready; the VideoAdIsReady
                // reply shows it.
                StartCoroutine(waitVideoReady());
                break;
            case EADErrorCode.VideoAdIsReady:
                mADSDK.SDKCall("ShowRewardAd");
                break;
            case EADErrorCode.VideoAdNoVideo:
                // When no video is available, another load is requested.
                mADSDK.SDKCall("LoadRewardAd");
                break;
            case EADErrorCode.VideoAdStop:
                // Resumes in-game video playback after the ad video stops, if that window is
                // visible.
                if (UIVideo.Visible)
                {
                    UIVideo.Get.Play();
                }
                break;
            case EADErrorCode.BannerClose:
                mIsBannerLoaded = false;
                break;
            case EADErrorCode.BannerShow:
                mIsBannerLoaded = true;
                break;
            default:
                // Codes without a case are only logged with their message.
                Debug.LogFormat("Code:{0}, Msg:{1}", code, msg);
                break;
        }
    }

    IEnumerator waitVideoReady()
    {
        yield return new WaitForSeconds(0.5f);
        mADSDK.SDKCall("IsRewardAdReady");
    }

    public void ADVideoInit()
    {

    }

    public void CheckPlayAD(int current, int half)
    {

    }
}
