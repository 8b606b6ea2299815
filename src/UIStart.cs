/*
 * Start screen: wires the login button, clears its label, preloads the game and lobby UIs, and
 * swaps the peep icon for non-English languages.
 */
using UnityEngine;

public class UIStart : UIBase<UIStart> 
{
	UIStartComponent mComponent;

    /// <summary>
    /// Optional hook run by UIStartComponent.OnAnimationEnd; when it is null nothing runs.
    /// </summary>
    public EventDelegate.Callback OnAnimationFinish;

	protected override void InitComponent()
    {
		mComponent = gameObject.GetComponentInChildren<UIStartComponent>();
        mComponent.ButtonLogin.SetCallback(OnLogin);
        mComponent.LabelLogin.text = string.Empty;
	
		Singleton<ResourceMgr>.Get.LoadUI("UIGameAndVideo", null);
		Singleton<ResourceMgr>.Get.LoadUI("UILobby", null);

        if( GameData.Setting.Language != ELanguage.EN )
        {
            mComponent.SpritePeepIcon.sprite = Resources.Load<Sprite>("Sprite/UIStart/PeepIconCH");
        }
	}

    /// <summary>
    /// Enters the lobby through the LobbyStart object in the scene; if the object or its component
    /// is missing, the tap does nothing.
    /// </summary>
    public void OnLogin()
    {
        GameObject go = GameObject.Find("LobbyStart");
        if ( go != null )
        {
            LobbyStart lobbyStartCmp = go.GetComponent<LobbyStart>();
            if( lobbyStartCmp != null )
            {
                lobbyStartCmp.EnterLobby();
            }
        }
    }
}
