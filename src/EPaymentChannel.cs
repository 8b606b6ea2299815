/// <summary>
/// 支付渠道类型
/// </summary>
public enum EPaymentChannel
{
    /// <summary>
    /// GooglePayment
    /// </summary>
    GooglePay,
    /// <summary>
    /// WeChatPayment
    /// </summary>
    WeChat,
    /// <summary>
    /// ApplePayment
    /// </summary>
    AppStore,

}
