using Newtonsoft.Json;
using RENNOTIA;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class GameData
{
	public static TClientSetting Setting;

	public static UserVideoData UserAndVideo = new UserVideoData();

	public static TLastScene LastScene = new TLastScene(true);

	public static List<bool> UITutorialFlag = new List<bool>();

	public static TStageTabeData[] StageTabeData;

	public static TVideoData[] VideoData;
	public static Dictionary<int, TVideoData> DVideoData = new Dictionary<int, TVideoData>();
	public static HashSet<int> HVideoPlaylist = new HashSet<int>();

	public static TStageData[] StageData;
	public static Dictionary<int, TStageData> DStageData = new Dictionary<int, TStageData>();

	public static TShopData[] ShopData;
	public static Dictionary<int, TShopData> DShopData = new Dictionary<int, TShopData>();

	private static ELanguage mSysLang;
	public static ELanguage SysLang
	{
		get
		{
			return mSysLang;
		}
	}

	public static TSortingData[] SortingData;

	public static TChannelListData[] ChannelListData;

	public static THouseHuntData[] HouseHuntData;

	public static TQuackSnacks[] QuackSnacks;
	public static Dictionary<int, TQuackSnacks> DQuackSnacks = new Dictionary<int, TQuackSnacks>();

	public static TPaintSplatGoal[] PaintSplatGoal;

	public static Dictionary<string, TNightLightAnimal> NightLightAnimalDic;
	public static Dictionary<int, Dictionary<string, Dictionary<string, TNightLightHidingSpot>>> NightLightHidingSpotDic;

	public static TShadowShapesLevelData[] ShadowShapesLevelData;
	public static Dictionary<int, TShadowShapesLevelData> DShadowShapesLevelData = new Dictionary<int, TShadowShapesLevelData>();
	public static Dictionary<string, Dictionary<string, TShadowShapesObjectData>> DShadowShapesObjectData = new Dictionary<string, Dictionary<string, TShadowShapesObjectData>>();

	public static TRoundAndRoundData[] RoundAndRoundData;
	public static Dictionary<int, TRoundAndRoundData> DRoundAndRoundData = new Dictionary<int, TRoundAndRoundData>();

	public static TQuacksApplesData[] QuacksApplesData;

	public static TGameRecord GameRecord = new TGameRecord();

	public static TShopData PurchasingProduct = new TShopData();

	public static Dictionary<string, string> DParameters = new Dictionary<string, string>();

	public static float PlayingSecond = 0f;

	public static int PlayingStageID
	{
		get
		{
			return LastScene != null ? LastScene.StageID : 0;
		}
	}

	public static string OpenID = string.Empty;

	public static int SaveNewsQuantity;

	public static int NewsQuantity;

	public static bool IsBindPhone;

	#region Start Setting

	[DllImport("__Internal")]
	private static extern string CurIOSLang();

	public static bool IsChinaVersion
	{
		get
		{
			return SGData.IsChinaVersion;
		}
	}

	public static void InitGameSetting()
	{
		Array saves = Enum.GetValues(typeof(ESave));

		foreach(ESave save in saves)
		{
			if(!PlayerPrefs.HasKey(save.ToString()))
			{
				switch(save)
				{
				case ESave.LastScene:
					LastScene = new TLastScene(true);
					break;

				case ESave.VideoRecord:
					UserAndVideo = new UserVideoData();
					break;

				case ESave.MuteMusic:
					Setting.MuteMusic = false;
					break;

				case ESave.MuteSound:
					Setting.MuteSound = false;
					break;

				case ESave.MuteVoice:
					Setting.MuteVoice = false;
					break;

				case ESave.GameTutorialFlag:
					Setting.GameTutorialFlagAy = new TGameTutorialFlag[GameConst.MAXGAME];
					for(int i = 0; i < GameConst.MAXGAME; i++)
					{
						Setting.GameTutorialFlagAy[i] = new TGameTutorialFlag(i, false);
					}
					break;

				case ESave.UITutorialFlag:
					UITutorialFlag = new List<bool>();
					break;
				case ESave.ParentsTutorialFlag:
					Setting.ParentsTutorialFlag = false;
					break;

				case ESave.Language:
					mSysLang = GetSystemLanguageToELanguage();
					Setting.Language = mSysLang;
					break;

				case ESave.Token:
					Setting.Token = string.Empty;
					break;

				case ESave.News:
					SaveNewsQuantity = 0;
					break;

				default:
					break;
				}
			}
			else
			{
				int valueInt = PlayerPrefs.GetInt(save.ToString());

				switch(save)
				{

				case ESave.LastScene:
					string resultLS = PlayerPrefs.GetString(save.ToString());
					LastScene = JsonConvert.DeserializeObject<TLastScene>(resultLS);
					break;

				case ESave.VideoRecord:
					UserAndVideo = new UserVideoData();
					UserAndVideo.Load();
					break;

				case ESave.MuteMusic:
					Setting.MuteMusic = (valueInt == 1) ? true : false;
					break;

				case ESave.MuteSound:
					Setting.MuteSound = (valueInt == 1) ? true : false;
					break;

				case ESave.MuteVoice:
					Setting.MuteVoice = (valueInt == 1) ? true : false;
					break;

				case ESave.GameTutorialFlag:
					string resultGTF = PlayerPrefs.GetString(save.ToString());
					Setting.GameTutorialFlagAy = JsonConvert.DeserializeObject<TGameTutorialFlag[]>(resultGTF);
					break;

				case ESave.UITutorialFlag:
					string resultUTF = PlayerPrefs.GetString(save.ToString());
					UITutorialFlag = JsonConvert.DeserializeObject<List<bool>>(resultUTF);
					break;

				case ESave.ParentsTutorialFlag:
					Setting.ParentsTutorialFlag = (valueInt == 1);
					break;

				case ESave.Language:
					if(valueInt > (int)ELanguage.TW)
					{
						Setting.Language = ELanguage.EN;
					}
					else
					{
						Setting.Language = (ELanguage)valueInt;
					}
				
					mSysLang = GetSystemLanguageToELanguage();
					switch(Setting.Language)
					{
					case ELanguage.TW:
						SGTextConst.Language = ESGLanguage.TW;
						break;
					case ELanguage.CN:
						SGTextConst.Language = ESGLanguage.CN;
						break;
					default:
						SGTextConst.Language = ESGLanguage.EN;
						break;
					}
					break;

				case ESave.Token:
					Setting.Token = PlayerPrefs.GetString(save.ToString());
					break;

				case ESave.News:
					SaveNewsQuantity = valueInt;
					break;

				default:
					break;
				}
			}
		}
	}

	public static void SaveLastScene()
	{
		string key = ESave.LastScene.ToString();
		string value = JsonConvert.SerializeObject(LastScene);
		PlayerPrefs.SetString(key, value);
	}

	public static TChannelListData GetChannelListData(int id)
	{
		if (ChannelListData != null)
		{
			for (int i = 0; i < ChannelListData.Length; i++)
			{
				if (ChannelListData[i].ID == id)
				{
					return ChannelListData[i];
				}
			}
		}
		return ChannelListData != null ? ChannelListData[0] : null;
	}

	public static void SaveGameTutorialFlag()
	{
		string key = ESave.GameTutorialFlag.ToString();
		string value = JsonConvert.SerializeObject(Setting.GameTutorialFlagAy);
		PlayerPrefs.SetString(key, value);
	}

	public static void SaveUITutorialFlag()
	{
		string key = ESave.UITutorialFlag.ToString();
		string value = JsonConvert.SerializeObject(UITutorialFlag);
		PlayerPrefs.SetString(key, value);
	}

	public static void SaveParentsTutorialFlag(){
		Setting.ParentsTutorialFlag = true;
		string key = ESave.ParentsTutorialFlag.ToString();
		PlayerPrefs.SetInt(key, 1);
	}

	public static void SaveToken()
	{
		string key = ESave.Token.ToString();
		PlayerPrefs.SetString(key, Setting.Token);
	}

	public static void SaveNews()
	{
		if(NewsQuantity == SaveNewsQuantity)
		{
			return;
		}
		SaveNewsQuantity = NewsQuantity;
		string key = ESave.News.ToString();
		PlayerPrefs.SetInt(key, SaveNewsQuantity);
	}

	public static bool CheckVideoFlag(ref int[] ids)
	{
		if(GameRecord.Videos != null && ids != null)
		{
			for(int i = 0; i < ids.Length; ++i)
			{
				if(GameRecord.Videos.ContainsKey(ids[i]))
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool CheckVideoFlag(int id)
	{
		return GameRecord.Videos != null && GameRecord.Videos.ContainsKey(id);
	}

	public static bool CheckGameTutorialFlag(int id)
	{
		for(int i = 0; i < GameConst.MAXGAME; ++i)
		{
			if(Setting.GameTutorialFlagAy[i].ID == id)
			{
				if(!Setting.GameTutorialFlagAy[i].Flag)
				{
					Setting.GameTutorialFlagAy[i].Flag = true;
					return false;
				}
				return true;
			}
		}
		return true;
	}

	public static SystemLanguage GetSystemLanguage()
	{
		#if UNITY_IOS && !UNITY_EDITOR
		return IOS_Language.GetCurLanguage();
		#else
		return Application.systemLanguage;
		#endif
	}

	private static ELanguage GetSystemLanguageToELanguage()
	{
		ELanguage lang = ELanguage.EN;
		switch(GetSystemLanguage())
		{
		case SystemLanguage.ChineseTraditional:
			lang = ELanguage.TW;
			break;

		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
			lang = ELanguage.CN;
			break;
		}
		return lang;
	}
	#endregion

	public static TNightLightAnimal GetNightLightAnimal(string name)
	{
		if(!NightLightAnimalDic.ContainsKey(name))
		{
			return null;
		}
		return NightLightAnimalDic[name];
	}

	public static TNightLightHidingSpot GetNightLightHidingSpot(int scene, string animal, string objectName)
	{
		if(!NightLightHidingSpotDic.ContainsKey(scene))
		{
			return null;
		}
		if(!NightLightHidingSpotDic[scene].ContainsKey(animal))
		{
			return null;
		}

		if(animal == "bat")
		{
			string[] objectNames = new string[NightLightHidingSpotDic[scene][animal].Keys.Count];
			NightLightHidingSpotDic[scene][animal].Keys.CopyTo(objectNames, 0);
			if(string.IsNullOrEmpty(objectNames[0]))
			{
				return null;
			}else{
				return NightLightHidingSpotDic[scene][animal][objectNames[0]];
			}
		}
		else
		{
			if(!NightLightHidingSpotDic[scene][animal].ContainsKey(objectName))
			{
				return null;
			}
			return NightLightHidingSpotDic[scene][animal][objectName];
		}
	}

	public static void SetGold(int value)
	{
		if(value > GameRecord.Gold && UIMenu.Visible)
		{
			TCoinDiff coin = new TCoinDiff();
			coin.DiffValue = Mathf.Max(1, (value - GameRecord.Gold) / 10);
			coin.Res = UIMenuAnimation.ERes.Gold;
			coin.WorldStartPoint = Vector3.zero;
			UIMenu.Get.PlayAnimation(coin);
		}
		GameRecord.Gold = value;
		if(UIMenu.Visible)
		{
			UIMenu.Get.Gold = value;
		}
	}

	public static void SetSilver(int value)
	{
		if(value > GameRecord.Silver && UIMenu.Visible)
		{
			TCoinDiff coin = new TCoinDiff();
			coin.DiffValue = value - GameRecord.Silver;
			coin.Res = UIMenuAnimation.ERes.Silver;
			coin.WorldStartPoint = Vector3.zero;
			UIMenu.Get.PlayAnimation(coin);
		}
		GameRecord.Silver = value;
		if(UIMenu.Visible)
		{
			UIMenu.Get.Silver = value;
		}
	}

	public static void SendBuyMobileProduct(string orderID = "", string phone = "")
	{
		if(DShopData.ContainsKey(PurchasingProduct.ID))
		{
			WWWForm wwwform = new WWWForm();
			wwwform.AddField("GameKey", SGSDKConst.GameKey);
			wwwform.AddField("OpenID", OpenID);
			wwwform.AddField("ProductID", PurchasingProduct.ID);
			wwwform.AddField("OrderID", orderID);
			wwwform.AddField("Phone", phone);
			NetworkMgr.Get.Command("buymobileproduct", waitBuyProduct, wwwform);
		}
	}

	public static void SendBuyProduct(string orderID = "", string receipt = "")
	{
		if(DShopData.ContainsKey(PurchasingProduct.ID))
		{
			WWWForm wwwform = new WWWForm();
			wwwform.AddField("GameKey", SGSDKConst.GameKey);
			wwwform.AddField("OpenID", OpenID);
			wwwform.AddField("ProductID", PurchasingProduct.ID);
			wwwform.AddField("OrderID", orderID);
			wwwform.AddField("Receipt", receipt);
			NetworkMgr.Get.Command("buyproduct", waitBuyProduct, wwwform);
		}
	}

	static void waitBuyProduct(bool ok, WWW www)
	{
		if(ok)
		{
			GameRecord = JsonConvertWrapper.DeserializeObject<TGameRecord>(www.text);

			if (UIMobilePoint.Visible)
			{
				UIMobilePoint.Visible = false;
			}

			if (UIPay.Visible)
			{
				UIPay.Visible = false;
			}

			if (UIGames.Visible)
			{
				UIGames.Get.SetButtonLock();
			}

			if (PurchasingProduct.UnlockStage == 99 || PurchasingProduct.UnlockStage == 100)
			{
				UIHint.Get.ShowHint(1147.S(), EHint.Normal);
			}
			else if (PurchasingProduct.UnlockStage != 0)
			{
				if (UIGames.Visible)
				{
					UIGames.Get.PlayGame(PurchasingProduct.UnlockStage);
				}
			}
			else
			{
				string detail = string.Empty;
				TShopData data = PurchasingProduct;
				for (int i = 0; i < data.UnlockMultiStage.Length; ++i)
				{
					int id = data.UnlockMultiStage[i];
					if (DStageData.ContainsKey(id))
					{
						if (string.IsNullOrEmpty(detail))
						{
							detail = DStageData[id].Title.S();
						}
						else
						{
							detail = string.Format("{0}, {1}", detail, DStageData[id].Title.S ());
						}
					}
				}
				detail = string.Format(1162.S(), detail);
				UIHint.Get.ShowHint(detail, EHint.Normal);
			}
		}
		else
		{
			UIHint.Get.ShowHint(1180.S(), EHint.Warn);
			Debug.LogFormat("waitBuyProduct, text:{0}, error:{1}", www.text, www.error);
		}
	}
}
