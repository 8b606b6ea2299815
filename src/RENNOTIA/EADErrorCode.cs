namespace RENNOTIA
{
    /// <summary>
    /// 广告回调函数，对应广告类型的错误码说明
    /// </summary>
    public enum EADErrorCode
    {
        /// <summary>
        /// 插屏广告，广告显示回调
        /// </summary>
        InterstitialAdShow = 91001, //插屏广告，广告显示回调
        /// <summary>
        /// 插屏广告，广告关闭回调
        /// </summary>
        InterstitialAdClose = 91002, //插屏广告，广告关闭回调
        /// <summary>
        /// 插屏广告，广告点击回调
        /// </summary>
        InterstitialAdClick = 91003, //插屏广告，广告点击回调
        /// <summary>
        /// 插屏广告，广告加载成功
        /// </summary>
        InterstitialAdLoadSuccess = 91004, //插屏广告，广告加载成功
        /// <summary>
        /// 插屏广告，广告加载失败
        /// </summary>
        InterstitialAdLoadFailed = 91005, //插屏广告，广告加载失败
        /// <summary>
        /// 插屏广告，广告为空
        /// </summary>
        InterstitialAdIsNull = 91006, //插屏广告，广告为空
        /// <summary>
        /// 插屏广告，广告没有准备好
        /// </summary>
        InterstitialAdNotReady = 91007, //插屏广告，广告没有准备好
        /// <summary>
        /// 视频广告，视频开始播放
        /// </summary>
        VideoAdPlay = 92001, //视频广告，视频开始播放
        /// <summary>
        /// 视频广告，视频停止播放
        /// </summary>
        VideoAdStop = 92002, //视频广告，视频停止播放
        /// <summary>
        /// 视频广告，视频广告点击回调
        /// </summary>
        VideoAdClick = 92003, //视频广告，视频广告点击回调
        /// <summary>
        /// 视频广告，广告关闭回调，isComplete：是否播放完毕，如果视频广告没有播放完毕就关闭，则该值为false，播放完毕为true
        /// </summary>
        VideoAdClose_Complete = 92004, //视频广告，广告关闭回调，isComplete：是否播放完毕，如果视频广告没有播放完毕就关闭，则该值为false，播放完毕为true
        /// <summary>
        /// 视频广告，广告关闭回调，isComplete：是否播放完毕，如果视频广告没有播放完毕就关闭，则该值为false，播放完毕为true
        /// </summary>
        VideoAdClose_NotComplete = 92005, //视频广告，广告关闭回调，isComplete：是否播放完毕，如果视频广告没有播放完毕就关闭，则该值为false，播放完毕为true
        /// <summary>
        /// 视频广告，广告加载成功
        /// </summary>
        VideoAdLoadSuccess = 92006, //视频广告，广告加载成功
        /// <summary>
        /// 视频广告，广告加载失败
        /// </summary>
        VideoAdLoadFailed = 92007, //视频广告，广告加载失败
        /// <summary>
        /// 视频广告，广告展示成功
        /// </summary>
        VideoAdShow = 92008, //视频广告，广告展示成功
        /// <summary>
        /// 视频广告，广告为空
        /// </summary>
        VideoAdIsNull = 92009, //视频广告，广告为空
        /// <summary>
        /// 视频广告，广告准备好
        /// </summary>
        VideoAdIsReady = 92010, //视频广告，广告准备好
        /// <summary>
        /// 视频广告，没有广告
        /// </summary>
        VideoAdNoVideo = 92011, //视频广告，没有广告

        /// <summary>
        /// Banner广告，广告显示
        /// </summary>
        BannerShow = 93001, //Banner广告，广告显示
        /// <summary>
        /// Banner广告，广告关闭
        /// </summary>
        BannerClose = 93002, //Banner广告，广告关闭
        /// <summary>
        /// Banner广告，广告点击
        /// </summary>
        BannerClick = 93003, //Banner广告，广告点击
        /// <summary>
        /// Banner广告，广告加载成功
        /// </summary>
        BannerLoadSuccess = 93004, //Banner广告，广告加载成功 
        /// <summary>
        /// Banner广告，广告加载失败
        /// </summary>
        BannerLoadFailed = 93005, //Banner广告，广告加载失败
    }
}
