namespace RENNOTIA
{
    /// <summary>
    /// Clear is 0, so default(ADFuncEnum) is Clear. TorchAdInit must run before the rest; each ad
    /// kind then goes init, load, show.
    /// </summary>
    public enum ADFuncEnum
    {
        /// <summary>
        /// clear
        /// </summary>
        Clear,   //clear
        /// <summary>
        /// 火炬广告，必须先调用初始化
        /// </summary>
        TorchAdInit,    //火炬广告，必须先调用初始化
        /// <summary>
        /// 初始化插屏广告
        /// </summary>
        InitInterstitialAd,    //初始化插屏广告
        /// <summary>
        /// 加载插屏广告
        /// </summary>
        LoadInterstitialAd,    //加载插屏广告
        /// <summary>
        /// 展示插屏广告
        /// </summary>
        ShowInterstitialAd,    //展示插屏广告
        /// <summary>
        /// 初始化激励视频广告
        /// </summary>
        InitRewardAd,    //初始化激励视频广告
        /// <summary>
        /// 加载激励视频广告
        /// </summary>
        LoadRewardAd,    //加载激励视频广告
        /// <summary>
        /// 判断激励视频广告是否准备就绪
        /// </summary>
        IsRewardAdReady,    //判断激励视频广告是否准备就绪
        /// <summary>
        /// 展示激励视频广告
        /// </summary>
        ShowRewardAd    //展示激励视频广告
    }
}
