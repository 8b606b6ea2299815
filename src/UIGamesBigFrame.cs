/*
 * Holds the widgets of one large game frame and switches them by lock kind. Login, Coin and Quest
 * show the play button with different play and info sprites, Pay shows only the lock button, and
 * any other kind shows play with the lock hidden. The coin group is hidden for every kind.
 * ShakeCoin uses a DOTween shake on the silver button when it is active.
 */
using UnityEngine;
using DG.Tweening;

public class UIGamesBigFrame : MonoBehaviour
{
    static Vector2 LOCK_SIZE = new Vector2(128, 128);
    static Vector2 QUEST_SIZE = new Vector2(42, 120);

    const string LOCK_SPRITENAME = "LoginLock";
    const string QUEST_SPRITENAME = "Quest";
    const string PLAY_SPRITENAME = "Game";

    const string QUEST_UNSELECT = "quest_01";
    const string QUEST_SELECT = "quest_02";
    const string INFO_UNSELECT = "info_01";
    const string INFO_SELECT = "info_02";

    const float SHAKE_DURATION = 1f;
    const float SHAKE_STRENGTH = 10;
    const float SHAKE_DELAY = 0.5f;

    public UIButton ButtonPlay;
    public UIButton ButtonLock;
    public UIButton ButtonSilver;
    public UIButton ButtonGold;
    public UISprite SpriteThumbnail;
    public UILabel LabelName;
    public UILabel LabelSubTitle;
    public UILabel LabelDescription;
    public GameObject GameObjectCoinGroup;
    public GameObject GameObjectDescriptionGroup;
    public UIButton ButtonMoreInfo;
    public UISprite SpriteInfoUnselect;
    public UISprite SpriteInfoSelect;
    public UIToggle ToggleFrame;

    EGameLock mLockKind;
    public EGameLock LockKind
    {
        get { return mLockKind; }
        set
        {
            mLockKind = value;

            // Pay and the default case do not touch the play or info sprites, so those keep
            // whatever the previous lock kind set.
            switch (mLockKind)
            {
                case EGameLock.Login:
                    GameObjectCoinGroup.SetActive(false);
                    ButtonLock.gameObject.SetActive(false);
                    ButtonPlay.gameObject.SetActive(true);
                    // Login reuses the play button with the login lock sprite, so pressing it
                    // still goes through OnGames, which starts the login.
                    UIButtonExt.SetSprite(ButtonPlay, LOCK_SPRITENAME);
                    UIButtonExt.SetSprite(ButtonMoreInfo, INFO_UNSELECT);
                    // MakePixelPerfect resizes the sprite to its new sprite's native size after
                    // the info sprite is swapped.
                    SpriteInfoUnselect.MakePixelPerfect();
                    SpriteInfoSelect.spriteName = INFO_SELECT;
                    break;
                case EGameLock.Coin:
                    GameObjectCoinGroup.SetActive(false);
                    ButtonLock.gameObject.SetActive(false);
                    ButtonPlay.gameObject.SetActive(false);
                    ButtonPlay.gameObject.SetActive(true);
                    UIButtonExt.SetSprite(ButtonPlay, PLAY_SPRITENAME);
                    UIButtonExt.SetSprite(ButtonMoreInfo, INFO_UNSELECT);
                    SpriteInfoUnselect.MakePixelPerfect();
                    SpriteInfoSelect.spriteName = INFO_SELECT;
                    break;
                case EGameLock.Quest:
                    GameObjectCoinGroup.SetActive(false);
                    ButtonPlay.gameObject.SetActive(true);
                    UIButtonExt.SetSprite(ButtonPlay, PLAY_SPRITENAME);
                    // Quest swaps the info button to the quest sprites, so the more-info button
                    // also marks the video requirement.
                    UIButtonExt.SetSprite(ButtonMoreInfo, QUEST_UNSELECT);
                    SpriteInfoUnselect.MakePixelPerfect();
                    SpriteInfoSelect.spriteName = QUEST_SELECT;
                    ButtonLock.gameObject.SetActive(false);
                    break;
                case EGameLock.Pay:
                    GameObjectCoinGroup.SetActive(false);
                    ButtonPlay.gameObject.SetActive(false);
                    // Pay shows only the lock button, whose callback is UIGames.OnLock.
                    ButtonLock.gameObject.SetActive(true);
                    break;
                default:
                    ButtonPlay.gameObject.SetActive(true);
                    GameObjectCoinGroup.SetActive(false);
                    ButtonLock.gameObject.SetActive(false);
                    break;
            }
        }
    }

    public void ShakeCoin()
    {
        if (ButtonSilver.gameObject.activeSelf)
        {
            // Shakes for 1 s at strength 10 after a 0.5 s delay; a hidden button is skipped.
            ButtonSilver.transform.DOShakePosition(SHAKE_DURATION, SHAKE_STRENGTH).SetDelay(SHAKE_DELAY);
        }
    }
}
