namespace RENNOTIA
{
    /// <summary>
    /// One payment request. PaymentChannel is an EPaymentChannel name; the WeChat fields
    /// (U8NotifyUrl, trade_type, spbill_create_ip, nonce_str) are set only for WeChat.
    /// </summary>
    public class SGPayRequest
    {
        public string OrderID;
        public string ProductID;
        public string ProductName;
        public string ProductDesc;
        public float Price;
        public string PaymentChannel;
        public string PaymentMethod;
        public string U8NotifyUrl;
        public string trade_type;
        public string spbill_create_ip;
        public string nonce_str;
    }
}
