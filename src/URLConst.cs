/// <summary>
/// String constants that name server actions for data versions, game records, purchases, follow
/// actions and adding silver. Each value is its member name in lowercase. Because they are const,
/// their values are compiled into the code that uses them.
/// </summary>
public static class URLConst
{
    public const string DataVersion = "dataversion";    //资料数据
    public const string GameRecord = "gamerecord";    //游戏记录
    public const string UploadStageScore = "uploadstagescore";    //上传游戏记录

    public const string BuyGold = "buygold";    //充值金币
    public const string BuyStage = "buystage";    //充值关卡
    public const string BuyVideo = "buyvideo";    //充值影院
    public const string BuyProduct = "buyproduct";    //充值产品

    public const string BuyMobileProduct = "buymobileproduct";    //充值手机产品

    public const string FollowWeChat = "followwechat";    //关注微信

    public const string FollowFB = "followfb";    //关注FB


    public const string AddSilver = "addsilver";    //添加银币
}
