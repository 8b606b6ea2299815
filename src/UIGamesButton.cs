/*
 * Small game tile that shows a lock sprite, its coin group or neither depending on the lock kind,
 * and can shake its coin buttons.
 */
using UnityEngine;
using DG.Tweening;

public class UIGamesButton : MonoBehaviour
{
    static Vector2 LOCK_SIZE = new Vector2(100, 100);
    static Vector2 QUEST_SIZE = new Vector2(42, 120);

    const string LOCK_SPRITENAME = "Lock";
    const string QUEST_SPRITENAME = "Quest";

    const float SHAKE_DURATION = 1f;
    const float SHAKE_STRENGTH = 10;
    const float SHAKE_DELAY = 0.5f;

    public UISprite SpriteThumbnail;
    public UILabel LabelName;
    public UISprite SpriteLock;

    public UIButton ButtonSilver;
    public UIButton ButtonGold;

    public GameObject GameObjectCoinGroup;

    EGameLock mLockKind;
    public EGameLock LockKind
    {
        get { return mLockKind; }
        set
        {
            mLockKind = value;

            switch (mLockKind)
            {
                // Login and Quest set both the sprite name and an explicit size (100 by 100 or 42
                // by 120), so switching between them never keeps the other's size.
                case EGameLock.Login:
                    
                    GameObjectCoinGroup.SetActive(false);
                    SpriteLock.gameObject.SetActive(true);
                    SpriteLock.spriteName = LOCK_SPRITENAME;
                    SpriteLock.width = (int)LOCK_SIZE.x;
                    SpriteLock.height = (int)LOCK_SIZE.y;
                    break;
                case EGameLock.Coin:
                    
                    // Coin is the only kind that shows the coin group, and it hides the lock
                    // sprite.
                    GameObjectCoinGroup.SetActive(true);
                    SpriteLock.gameObject.SetActive(false);
                    break;
                case EGameLock.Quest:
                    
                    GameObjectCoinGroup.SetActive(false);
                    SpriteLock.gameObject.SetActive(true);
                    SpriteLock.spriteName = QUEST_SPRITENAME;
                    SpriteLock.width = (int)QUEST_SIZE.x;
                    SpriteLock.height = (int)QUEST_SIZE.y;
                    break;
                // Play, Pay and any other kind fall here and hide both the coin group and the lock
                // sprite.
                default:
                    GameObjectCoinGroup.SetActive(false);
                    SpriteLock.gameObject.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Silver and gold buttons are checked separately, so only the visible ones shake, each for 1 s
    /// at strength 10 after 0.5 s.
    /// </summary>
    public void ShakeCoin()
    {
        if (ButtonSilver.gameObject.activeSelf)
        {
            ButtonSilver.transform.DOShakePosition(SHAKE_DURATION, SHAKE_STRENGTH).SetDelay(SHAKE_DELAY);
        }
        if (ButtonGold.gameObject.activeSelf)
        {
            ButtonGold.transform.DOShakePosition(SHAKE_DURATION, SHAKE_STRENGTH).SetDelay(SHAKE_DELAY);
        }
    }
}
