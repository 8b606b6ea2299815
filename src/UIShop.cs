/*
 * Shop screen that lists gold packages from GameData.ShopData and buys them through the server.
 * InitComponent binds each button to the package at the same index. OnBuy posts a buygold command,
 * and waitBuyGold applies the balances the server returns.
 */
using UnityEngine;
using Newtonsoft.Json;

public class UIShop : UIBase<UIShop>
{
	UIShopComponent mComponent;

	protected override void InitComponent ()
	{
		mComponent = gameObject.GetComponent<UIShopComponent>();
		
		mComponent.ButtonClose.SetCallback(OnClose);
		// Button i shows ShopData[i], so ButtonBuy must not have more entries than ShopData.
		for (int i = 0; i < mComponent.ButtonBuy.Length; i++) {
			// The package ID is handed to OnBuy when the button is clicked.
			mComponent.ButtonBuy[i].ButtonBuy.SetCallback(this, "OnBuy", GameData.ShopData[i].ID);
			mComponent.ButtonBuy[i].LabelGold.text = GameData.ShopData[i].Gold.ToString();
			mComponent.ButtonBuy[i].LabelPrice.text = GameData.ShopData[i].PriceText;
		}
	}
	
	protected override void InitData ()
	{
        // Collects each package's ProductID in order and serialises them as a JSON array of
        // strings.
        int listSize = GameData.ShopData.Length;
        string[] jsonSendData = new string[listSize];
        for (int i = 0; i < listSize; i++)
        {
            jsonSendData[i] = GameData.ShopData[i].ProductID;
        }
        string shopjson = JsonConvert.SerializeObject(jsonSendData);
    }
	
	public void OnClose()
	{
		Visible = false;
	}
	
	public void OnBuy(int id)
	{
		// Unknown IDs are dropped without sending a request.
		if (!GameData.DShopData.ContainsKey(id)) {
			return;
		}
		WWWForm form = new WWWForm();
		form.AddField("GameKey", SGSDKConst.GameKey);
		form.AddField("OpenID", GameData.OpenID);
		form.AddField("ID", id);
		Singleton<NetworkMgr>.Get.Command("buygold", waitBuyGold, form);
	}
	
	void waitBuyGold(bool ok, WWW www)
	{
		// A failed or empty reply changes nothing. Balances only go up: with 100 gold locally and
		// 80 in the reply, gold stays 100.
		if (ok && !string.IsNullOrEmpty(www.text)) {
			TGameRecord record = JsonConvertWrapper.DeserializeObject<TGameRecord>(www.text);
			if (GameData.GameRecord.Gold < record.Gold) {
				GameData.SetGold(record.Gold);
            }
            if (GameData.GameRecord.Silver < record.Silver)
            {
                GameData.SetSilver(record.Silver);
            }
        }		
	}
}
