/*
 * Drives app startup. Start loads saved settings, checks disk space and shows the start screen.
 * When its animation ends, checkServerDataVersion either asks the server for the data version or
 * loads local files. Both paths reach WaitUILoading, which waits two seconds and then calls
 * EnterLobby to log in through the SDK. Update maps Escape to closing whichever panel has
 * priority. Pause and focus events stop and restart the SDK game session while logged in.
 */
using System.Collections;
using SimpleDiskUtils;
using UnityEngine;

public class LobbyStart : MonoBehaviour
{
	public string OpenID;
	private EventDelegate.Callback afterInit;

	/// <summary>
	/// When set, Escape only steps back through the SDK's own panels and ignores the game UI.
	/// </summary>
	public static bool IsSDK;

	public static float PlayingSecondTemp = 0;

	void Start()
	{
		// Saved settings are read from PlayerPrefs before the SDK is initialized. If the SDK is
		// already initialized, both steps are skipped.
		if(!RENNOTIA.SOLMEVIO.initialized)
		{
			GameData.InitGameSetting();
			SGUSDKCallback.Get.SOLMEVIOInitialize();
		}

		NetworkMgr.Get.SetHost(FileMgr.URL);
		TextConst.InitDefault();

		// Below 5, the message's only action quits the app. Start returns, so the start screen and
		// the loading chain never begin.
		if(DiskUtils.CheckAvailableSpace(true) < 5)
		{
			UIMessage.Get.ShowMessage(1134.S(), 1038.S(), delegate{Application.Quit();}, null, true);
			return;
		}

		// Keeps the screen awake during loading and play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		UIStart.Visible = true;
		// The startup chain continues only after the start animation finishes.
		UIStart.Get.OnAnimationFinish = checkServerDataVersion;
	}

	void Update()
	{
		// On Android the back button arrives as Escape. Each press acts on the first visible panel
		// in this chain, so only one panel closes per press.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(IsSDK)
			{
				if(RENNOTIA.SGMessageBox.Visible)
				{
					RENNOTIA.SGMessageBox.Get.DoBack();
				}
				else if(RENNOTIA.UIUserCenter.Visible)
				{
					RENNOTIA.UIUserCenter.Get.DoBack();
				}
				else if(RENNOTIA.UIParentalLock.Visible)
				{
					RENNOTIA.UIParentalLock.Get.DoBack();
				}
				else if(RENNOTIA.SGRest.Visible)
				{
					RENNOTIA.SGRest.Get.OnUnlock();
				}
			}
			else
			{
				if (UIMessage.Visible)
				{
					UIMessage.Get.OnNo();
				}
				else if(UIPay.Visible)
				{
					UIPay.Get.OnCancel();
				}
				else if (UILoading.Visible)
				{
					// Escape is ignored while the start screen is up, even during loading.
					if(UIStart.Visible)
					{
						return;
					}

					// Stopping coroutines also cancels a pending delayEnterLobby, so EnterLobby
					// will not run after the loading screen is dismissed.
					StopAllCoroutines();
					ResourceMgr.Get.StopLoadUI();
					UILoading.Visible = false;
				}
				else
				{
					if(UIStart.Visible)
					{
						return;
					}

					if (UISetting.Visible)
					{
						UISetting.Get.OnClose();
					}
					else if (UIShop.Visible)
					{
						UIShop.Get.OnClose();
					}
					else if(UIGameAndVideo.Visible)
					{
						if(UITutorial.Visible)
						{	
							// Asks for confirmation before skipping the tutorial. Choosing no
							// leaves the tutorial open.
							UIMessage.Get.ShowMessage(1134.S(), 1025.S(), delegate {
								UITutorial.Get.SetTutorialSkip();
								UITutorial.Visible = false;
							}, null, false);
						}
						else
						{
							AskQuitGame();
						}
					}
					else if (UILobby.Visible)
					{
						if (UIVideo.Visible)
						{
							UIVideo.Get.OnClose();
						}
						else if(UITutorial.Visible)
						{	
							UIMessage.Get.ShowMessage(1134.S(), 1025.S(), delegate {
								UITutorial.Get.SetTutorialSkip();
								UITutorial.Visible = false;
							}, null, false);
						}
						else
						{
							UILobby.Get.OnGameAndVideo();
						}
					}
					else if (UIGames.Visible)
					{
						UIGames.Get.OnHome();
					}
					else if (UIVideo.Visible)
					{	
						UIMessage.Get.ShowMessage(1027.S(), 1028.S(), delegate {
							UIVideo.Get.OnClose();
						}, null, false);
					}
					else
					{
						// This is not part of the else-if chain. The same press that closes the
						// finish panel also backs out of a visible mini-game.
						if(UIFinish.Visible)
						{
							UIFinish.Get.Close();
						}
				
						if (UIHopToIt.Visible)
						{
							UIHopToIt.Get.OnBack();
						}
						else if (UIWhichFish.Visible)
						{
							UIWhichFish.Get.OnBack();
						}
						else if (UIHouseHunt.Visible)
						{
							UIHouseHunt.Get.OnBack();
						}
						else if (UIQuackSnacks.Visible)
						{
							UIQuackSnacks.Get.OnBack();
						}
						else if (UIPaintSplat.Visible)
						{
							UIPaintSplat.Get.OnBack();
						}
						else if (UINightLight.Visible)
						{
							UINightLight.Get.OnBack();
						}
						else if (UIShadowShapes.Visible)
						{
							UIShadowShapes.Get.OnBack();
						}
						else if (UISoundsLikeFun.Visible)
						{
							UISoundsLikeFun.Get.OnBack();
						}
						else if (UIRoundAndRound.Visible)
						{
							UIRoundAndRound.Get.OnBack();
						}
						else if (UIMemoryGame.Visible)
						{
							UIMemoryGame.Get.OnBack();
						}
						else if (UIPuzzle.Visible)
						{
							UIPuzzle.Get.OnBack();
						}
						else if (UIFishSwish.Visible)
						{
							UIFishSwish.Get.OnBack();
						}
						else if (UIQuacksApples.Visible)
						{
							UIQuacksApples.Get.OnBack();
						}
						else if (UIHumAlong.Visible)
						{
							UIHumAlong.Get.OnBack();
						}
						else
						{
							// With no known screen open, Escape offers to quit.
							AskQuitGame();
						}
					}
				}
			}
		}
	}

	void AskQuitGame()
	{
		// Prefs are flushed before asking, because on Android Platform.QuitGame kills the process
		// and gives no later chance to save.
		PlayerPrefs.Save();
	
		UIMessage.Get.ShowMessage(1020.S(), 1021.S(), () => Platform.QuitGame(), null, false);
	}

	public void HandleOnFocus()
	{
		if(UIPay.Visible)
		{
			UIPay.Get.OnResume();
		}

		if(RENNOTIA.SGData.IsLogin)
		{
			RENNOTIA.SOLMEVIO.StartGame();
		}
	}

	void OnApplicationQuit()
	{
		if(RENNOTIA.SGData.IsLogin)
		{
			RENNOTIA.SOLMEVIO.StopGame();
		}
	}

	/// <summary>
	/// Pausing ends the SDK session. Resuming goes through HandleOnFocus, which also resumes a
	/// visible pay panel.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			if(RENNOTIA.SGData.IsLogin)
			{
				RENNOTIA.SOLMEVIO.StopGame();
			}
		}
		else
		{
			HandleOnFocus();
		}
	}

	void checkVideoPlatform(bool ok, WWW www)
	{
		Debug.LogFormat("checkVideoPlatform, ok:{0}, text:{1}", ok, www.text);
		// A failed ping sets the flag to true and a successful one sets it to false. China builds
		// never ping, so the flag keeps its default of true.
		Platform.IsUseAQY = !ok;
	}

	void checkServerDataVersion()
	{
		UILoading.Visible = true;

		if(!GameData.IsChinaVersion)
		{
			NetworkMgr.Get.Ping("https://youtube.com", checkVideoPlatform);
		}

		// Without network the server version check is skipped and local resources load directly.
		if(NetworkMgr.Get.CheckNetwork())
		{
			WWWForm wwwform = new WWWForm();
			wwwform.AddField("Kind", 0);
			NetworkMgr.Get.Command("dataversion", waitServerDataVersion, wwwform);
		}
		else
		{
			FileMgr.Get.LoadFileResource(WaitUILoading);
		}
	}

	void waitServerDataVersion(bool ok, WWW www)
	{
		// An empty response is handled like a failure and falls back to local files.
		if(ok && !string.IsNullOrEmpty(www.text))
		{
			FileMgr.Get.LoadServerDataVersion(www.text);
			FileMgr.Get.CheckServerDataVersion(WaitUILoading);
		}
		else
		{
			FileMgr.Get.LoadFileResource(WaitUILoading);
		}
	}

	void WaitUILoading()
	{
		StartCoroutine(delayEnterLobby());
	}

	IEnumerator delayEnterLobby()
	{
		// A fixed two-second pause before entering the lobby.
		yield return new WaitForSeconds(2);
		EnterLobby();
	}

	public void EnterLobby()
	{	
		UILoading.Visible = false;

		// The "qs" channel skips the SDK login call and goes straight to LoginSuccess.
		if(Platform.Is360)
		{
			SGUSDKCallback.Get.LoginSuccess();
		}
		else
		{
			// If there is no network or SDK init failed, only a warning is logged. The loading
			// screen is already hidden, so startup goes no further.
			if(NetworkMgr.Get.CheckNetwork())
			{
				if(RENNOTIA.SGData.IsInit)
				{
					SGUSDKCallback.Get.SGLogin();
				}
				else
				{
					Debug.LogWarning("Init Failed!");
				}
			}
			else
			{
				Debug.LogWarning("No network!");
			}
		}
	}

	void waitDeviceLogin(WWW www)
	{
		// A non-empty response replaces GameData.OpenID; an empty one keeps the old value.
		// LoginSuccess runs in both cases.
		if(!string.IsNullOrEmpty(www.text))
		{
			GameData.OpenID = www.text;
		}
		SGUSDKCallback.Get.LoginSuccess();
	}
}
