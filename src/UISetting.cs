/*
 * Runs the settings popup. It wires the close, restore, privacy-policy, audio-mute and language
 * controls to handlers, and syncs the toggles from GameData.Setting. Choosing a language saves it,
 * passes it to SOLMEVIO, and re-initialises the text on this screen, the menu, and any visible
 * lobby, games, tutorial or game-and-video screen.
 */
using UnityEngine;
using RENNOTIA;

public class UISetting : UIBase<UISetting>
{
    UISettingComponent mComponent;
    Popup mPopup;

    protected override void InitComponent ()
    {
        // Text tables are initialised first because setSGLanguage below reads string 1008 for the
        // privacy-policy label.
        SGTextConst.InitText ();
        mComponent = this.gameObject.GetComponent<UISettingComponent>();
        mPopup = this.gameObject.GetComponent<Popup>();
        mPopup.Open();

        mComponent.ButtonClose.SetCallback( OnClose );
        mComponent.ButtonRestore.SetCallback( OnRestore );
        mComponent.ButtonPrivacyPolicy.SetCallback( OnPrivacyPolicy );

		// Indices 0, 1 and 2 mean music, sound and voice here, in InitData and in the three mute
		// handlers, so the scene array must keep that order.
		mComponent.ToggleAudios[0].SetCallback (OnMusic);
		mComponent.ToggleAudios[1].SetCallback (OnSound);
		mComponent.ToggleAudios[2].SetCallback (OnVoice);

        setSGLanguage ();
		for( int i = 0; i < mComponent.ToggleLanguages.Length; ++i )
        {
			mComponent.ToggleLanguages[i].SetCallback( OnLanguage );
		}

        // The China build hides the language panel and moves the audio panel to x = -135, and
        // OnLanguage also returns early there.
        if (GameData.IsChinaVersion) {
            mComponent.UILanguage.SetActive(false);
            mComponent.UIAudio.transform.localPosition = new Vector3(-135f, 0, 0);
        }

        mComponent.UIConfig.transform.localPosition = Vector3.zero;
        mComponent.UIRestore.SetActive(false);
    }

    protected override void InitData ()
    {
		mComponent.ToggleAudios[0].Set (GameData.Setting.MuteMusic, false);
		mComponent.ToggleAudios[1].Set (GameData.Setting.MuteSound, false);
		mComponent.ToggleAudios[2].Set( GameData.Setting.MuteVoice, false);

        // GetHashCode on an enum returns its underlying int, so the language value is used
        // directly as the toggle index. ToggleLanguages must follow ELanguage order, as OnLanguage
        // assumes when it casts i back.
        mComponent.ToggleLanguages[GameData.Setting.Language.GetHashCode()].Set(true, false);
    }

    protected override void InitText()
    {
        setSGLanguage ();
    }

    void setSGLanguage()
    {
        // ELanguage is converted to ESGLanguage by int value, so both enums must share numbering.
        int language = (int)GameData.Setting.Language;
        SGTextConst.Language = EnumUtil.IntToEnum<ESGLanguage>(language);
        string urlPrivacyPolicy = string.Format("[u]{0}[/u]", SGTextConst.S(1008));
        // When mComponent is unset, SGTextConst.Language is still updated and only the label is
        // skipped.
        if (mComponent != null)
        {
            mComponent.ButtonPrivacyPolicy.SetLabel(urlPrivacyPolicy);
        }
    }

    protected override void OnShow ()
    {
        // Invoke finds showMask by name after a 0.2 s delay, so renaming that method silently
        // stops the mask.
        Invoke("showMask", 0.2f);
    }

    void showMask()
    {
        mComponent.Mask.SetActive(true);
    }

    public void OnClose()
    {
        mComponent.Mask.SetActive( false );
        mPopup.Close();
    }

    public void OnRestore()
    {
        SOLMEVIO.RunExtMethod("restore", string.Empty);
    }

    public void OnMusic()
    {
		Singleton<AudioMgr>.Get.Mute( EAudioType.Music, mComponent.ToggleAudios[0].value);
    }

    public void OnSound()
    {
		Singleton<AudioMgr>.Get.Mute( EAudioType.Sound, mComponent.ToggleAudios[1].value);
    }

    public void OnVoice()
    {
		Singleton<AudioMgr>.Get.Mute( EAudioType.Voice, mComponent.ToggleAudios[2].value);
    }
    
    public void OnLanguage()
    {
        if (GameData.IsChinaVersion)
            return;

        // Only the first toggle whose value is true is applied, then the loop breaks; if no toggle
        // is on, nothing changes.
        for ( int i=0; i<mComponent.ToggleLanguages.Length; ++i )
        {
            if ( !mComponent.ToggleLanguages[i].value )
                continue;

            // The index i is both the ELanguage value and the int saved under ESave.Language.
            GameData.Setting.Language = (ELanguage)i;
            PlayerPrefs.SetInt(ESave.Language.ToString(), i);
            SOLMEVIO.RunExtMethod("changeLanguage", GameData.Setting.LanguageValue);

            InitDefaultText(this.gameObject);
            UIMenu.Get.InitDefaultText(UIMenu.Get.gameObject);

            if (UILobby.Visible)
            {
                UILobby.Get.InitDefaultText(UILobby.Get.gameObject);
            }

            if (UIGames.Visible)
            {
                UIGames.Get.InitDefaultText(UIGames.Get.gameObject);
            }

			if (UITutorial.Visible)
			{
				UITutorial.Get.InitDefaultText(UITutorial.Get.gameObject);
			}

            if (UIGameAndVideo.Visible)
            {
                UIGameAndVideo.Get.InitDefaultText(UIGameAndVideo.Get.gameObject);
                UIGameAndVideo.Get.RefreshUI();
            }

            Singleton<AudioMgr>.Get.ClearVoice();
            break;
        }
    }

    public void OnPrivacyPolicy()
    {
        Application.OpenURL(SGNetwork.URL_PrivacyPolicy);
    }
}
