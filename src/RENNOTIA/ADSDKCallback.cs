namespace RENNOTIA
{
    /// <summary>
    /// 广告回调参数
    /// </summary>
    /// <param name="code">返回状态编码，查看demo文件【AD】文件夹下文件说明</param>
    /// <param name="msg">返回信息</param>
    /// <param name="rawData">透传字段</param>
    public delegate void ADSDKCallback(int code, string msg, string rawData);
}
