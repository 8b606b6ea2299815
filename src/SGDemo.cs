/*
 * Draws a Unity test screen: one scrollable column of buttons, one for each entry in mMethodName,
 * and a text panel on the right half of the screen. OnGUI rebuilds the layout every GUI pass and
 * passes the label of a clicked button to onSDKMethod. onSDKCallback appends result text to
 * mMessage, and the panel shows it on the next pass. Three helpers build SGPayRequest objects for
 * the Google Play, WeChat and App Store payment channels.
 */
using UnityEngine;
using RENNOTIA;

public class SGDemo : MonoBehaviour
{
	#region Member Variable
	const string mGameKey = "YOUR_GAME_KEY";
	const string mAppSecret = "YOUR_APP_SECRET";
	const int mButtonHeight = 70;
	/// <summary>
	/// Each entry becomes one button, in this order. Entries framed by dashes are drawn and
	/// dispatched like the others. The scroll content height comes from the array length, so adding
	/// or removing an entry also resizes the scroll area.
	/// </summary>
	string[] mMethodName = new string[] {
        "Clear Message",
        "Set Listener",
        "Init",
        "----WebView----" ,
        "Login",
        "Signup",
        "Forgot Password",
        "Change Password",
        "My Account",
        "My Kid",
        "Select Kid",
        "Parental Lock",
        "----API----",
        "Login By Token",
        "Verify Session",
        "Get Order",
        "Game Start",
        "Game Stop",
        "Logout" ,
        "----Android IAP----",
        "Google Pay",
        "Google Subscribe",
        "Google ConsumePurchasedItems",
        "WeChat Pay",
        "----Apple IAP----" ,
        "IAP Init",
        "Consumable Item",
        "Nonconsumable Item",
        "Auto Renew Subscription",
        "Nonauto Subscription",
        "Restore" ,
        "----SDK Function----" ,
        "Get Open ID",
        "Get Session ID",
        "Get Token",
        "Get Kid Face",
        "Get Kid Index",
        "Is Login",
        "Channel ID" ,
        "Destroy",
        "----Widget----",
        "Hide Widget",
        "Top Left",
        "Top",
        "Top Right",
        "Left",
        "Right",
        "Bottom Left",
        "Bottom",
        "Bottom Right",
        "Widget Visible" ,
	};

	/// <summary>
	/// Row counter, reset to zero at the start of each OnGUI pass. Row n is drawn at y = 10 + 70·n.
	/// </summary>
	int mLine;
	private Vector2 mScrollPosition = Vector2.zero;
	/// <summary>
	/// onSDKCallback only ever appends to this text.
	/// </summary>
	string mMessage = string.Empty;

	#endregion
	#region VALTAREN_SDK_Method


	void onSDKMethod(string name)
	{
	}

	/// <summary>
	/// Only pid and type come from the caller. The name, the description and the price of 1.25 are
	/// fixed, and the channel is the enum name of GooglePay.
	/// </summary>
	SGPayRequest initGooglePayReq(string pid, string type)
	{
		var req = new SGPayRequest()
		{
			ProductID = pid,
			ProductName = "My Product",
			PaymentMethod = type,
			PaymentChannel = EPaymentChannel.GooglePay.ToString(),
			ProductDesc = "Product Description......",
			Price = 1.25f,
		};
		return req;
	}

	/// <summary>
	/// The caller supplies the order ID, name and price. nonce_str comes from Random.Range(int,
	/// int), which excludes its upper bound, so it lies between 100000000 and 999999998.
	/// </summary>
	SGPayRequest initWeChatPayReq(string orderID, string pName, float price)
	{
		var req = new SGPayRequest()
		{
			OrderID = orderID,
			ProductName = pName,
			Price = price,
			ProductID = "wx_diamond",
			PaymentChannel = EPaymentChannel.WeChat.ToString(),
			ProductDesc = "Product Description......",
			U8NotifyUrl = "http://payments.example:8080/pay/notify/payCallback/1706",
			trade_type = "APP",
			spbill_create_ip = "203.0.113.10",
			nonce_str = UnityEngine.Random.Range(100000000, 999999999).ToString(),
		};
		return req;
	}

	/// <summary>
	/// Same shape as the Google request, but the channel is the enum name of AppStore.
	/// </summary>
	SGPayRequest initApplePayReq(string pid, string type)
	{
		var req = new SGPayRequest()
		{
			ProductID = pid,
			ProductName = "My Product",
			PaymentMethod = type,
			PaymentChannel = EPaymentChannel.AppStore.ToString(),
			ProductDesc = "Product Description......",
			Price = 1.25f,
        };
		return req;
	}

	#endregion

	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// Each part goes on its own line, and a null or empty msg or rawData is skipped. For example,
	/// code 0, msg "ok" and rawData "" append "0\nok\n".
	/// </summary>
	void onSDKCallback(int code, string msg, string rawData)
	{
		mMessage += code.ToString() + "\n";
		if (!string.IsNullOrEmpty(msg))
		{
			mMessage += msg + "\n";
		}

		if (!string.IsNullOrEmpty(rawData))
		{
			mMessage += rawData + "\n";
		}
	}

	void OnGUI()
	{
		GUI.color = Color.white;
		GUI.skin.button.fontSize = 24;
		GUI.skin.label.fontSize = 24;
		// The viewport is the full screen less 10 px of width. The content height is entries × 70,
		// so 10 entries give 700 px.
		mScrollPosition = GUI.BeginScrollView(new Rect(0, 0, Screen.width - 10, Screen.height), mScrollPosition, new Rect(0, 0, Screen.width - 30, (float)mMethodName.Length * mButtonHeight));
		// The label is drawn inside the scroll view, so it scrolls with the buttons. It starts 10
		// px right of the screen centre.
		GUI.Label(new Rect(Screen.width / 2 + 10, 10, Screen.width / 2 - 30, Screen.height - 10), mMessage);

		float buttonWidth = Screen.width / 2 - 5;
		mLine = 0;
		for (int i = 0; i < mMethodName.Length; i++)
		{
			// Each button is 60 px tall (70 − 10), which leaves a 10 px gap before the next row.
			if (GUI.Button(new Rect(10, 10 + mButtonHeight * mLine, buttonWidth, mButtonHeight - 10), mMethodName[i]))
			{
				onSDKMethod(mMethodName[i]);
			}
			mLine++;
		}
		GUI.EndScrollView();
	}
}
