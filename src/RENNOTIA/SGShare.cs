/*
 * Shows a popup with a screenshot and offers to share it, asking at most once for each message
 * kind. DoScreenShotAction records the message kind in the static mMessageKey. If that kind's
 * PlayerPrefs counter has not reached the limit, it sets IsOpenSGShare and captures the screen to
 * ScreenShot.png. OnShow then uses up that flag: it loads the PNG from persistentDataPath into the
 * RawImage and shows the message image for the kind. Hiding the popup increments the counter. The
 * Share button captures a second file, ScreenShot2.png, and opens SGShareMenu, which waits for
 * that file.
 */
using RENNOTIA;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace RENNOTIA
{
    public class SGShare : SGUIBase<SGShare>
    {
        /// <summary>
        /// Base file name. DoScreenShot appends an optional suffix and ".png", giving
        /// "ScreenShot.png" for the first capture or "ScreenShot2.png" for the share button.
        /// </summary>
        public const string SCREENSHOT_FILENAME = "ScreenShot";

        SGShareComponent mComponent;
        static GameObject mMenuButton = null;
        static GameObject mIAPButton = null;
        /// <summary>
        /// Maps each message kind to its slot in ImageMessage, so the insertion in InitComponent
        /// must match the array order. A kind missing from the map makes OnShow throw.
        /// </summary>
        Dictionary<EShareMessage, int> mMessageKeyDic;
        /// <summary>
        /// Static so the static entry points and the instance agree on the current message kind.
        /// </summary>
        static EShareMessage mMessageKey;
        /// <summary>
        /// Once a kind's stored count reaches 1, CheckShareKey reports it as done and no further
        /// prompt or popup is shown.
        /// </summary>
        const int MESSAGEKEY_MAXCOUNT = 1;

        public static GameObject MenuButton
        {
            get
            {
                // Searches again whenever the cached reference is null, including after the object
                // is destroyed.
                if (mMenuButton == null)
                    mMenuButton = GameObject.Find("MenuButton");

                return mMenuButton;
            }
        }

        public static GameObject IAPButton
        {
            get
            {
                if (mIAPButton == null)
                    mIAPButton = GameObject.Find("IAPButton");

                return mIAPButton;
            }
        }

        public static bool IsUseShare
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Set just before a capture. DoScreenShot refuses to capture without it, and OnShow only
        /// rebuilds the view when it is set.
        /// </summary>
        public static bool IsOpenSGShare { get; set; }

        /// <summary>
        /// Wires the buttons, fills the kind-to-image map and shows exactly one logo according to
        /// SGData.IsChinaVersion.
        /// </summary>
        protected override void InitComponent()
        {
            mComponent = GetComponent<SGShareComponent>();
            mComponent.ButtonExit.SetCallback(OnExit);
            mComponent.ButtonShare.SetCallback(OnShare);

            mMenuButton = GameObject.Find("MenuButton");
            mIAPButton = GameObject.Find("IAPButton");

            mMessageKeyDic = new Dictionary<EShareMessage, int>();
            mMessageKeyDic.Add(EShareMessage.Painting, 0);
            mMessageKeyDic.Add(EShareMessage.Story, 1);
            mMessageKeyDic.Add(EShareMessage.Baking, 2);
            mMessageKeyDic.Add(EShareMessage.Buildingblocks, 3);
            mComponent.ImageLogo.gameObject.SetActive(SGData.IsChinaVersion);
            mComponent.ImageLogo_TW.gameObject.SetActive((!SGData.IsChinaVersion));
        }

        protected override void OnShow()
        {
            if (IsOpenSGShare)
            {
                // Cleared first, so a later show without a new capture keeps the previous picture.
                IsOpenSGShare = false;
                SetViewMode(true);
                // Frees the texture from the previous show before it is replaced.
                Destroy(mComponent.ScreenShot.texture);
                mComponent.ScreenShot.texture = getScreenShot();
                mComponent.ScreenShot.SetNativeSize();
                // For example, Baking maps to 2, so the loop activates only ImageMessage[2].
                int index = mMessageKeyDic[mMessageKey];
                for (int i = 0; i < mComponent.ImageMessage.Length; i++)
                {
                    mComponent.ImageMessage[i].gameObject.SetActive(index == i);
                }

                StartCoroutine(resizePicture());
            }
        }

        /// <summary>
        /// After 0.3 s, overrides the native size set in OnShow with the popup's own rect size.
        /// </summary>
        IEnumerator resizePicture(){
            yield return new WaitForSeconds(0.3f);
            RectTransform picrect = mComponent.ScreenShot.GetComponent<RectTransform>();
            RectTransform mainrect = this.gameObject.GetComponent<RectTransform>();
            picrect.sizeDelta = mainrect.rect.size;
        }

        protected override void OnHide()
        {
            // Counts the kind whether the user shared or exited, so the prompt is not offered
            // again.
            CountShare(mMessageKey);
            base.OnHide();
        }

        void SetViewMode(bool isView)
        {
            mComponent.ButtonExit.gameObject.SetActive(isView);
            mComponent.ButtonShare.gameObject.SetActive(isView);
            // The QR code stays hidden in both modes.
            mComponent.ImageQRCode.gameObject.SetActive(false);
        }

        static string getShareKey(EShareMessage key)
        {
            // For example, Story gives "shareStory".
            return string.Format("share{0}", key.ToString());
        }

        /// <summary>
        /// True when the kind's stored count has reached the limit. A key that was never stored
        /// returns false.
        /// </summary>
        public static bool CheckShareKey(EShareMessage key)
        {
            if (!IsUseShare)
                return true;

            string strKey = getShareKey(key);
            if (PlayerPrefs.HasKey(strKey))
            {
                int value = PlayerPrefs.GetInt(strKey);
                if (value >= MESSAGEKEY_MAXCOUNT)
                    return true;
            }
            return false;
        }

        public static void CountShare(EShareMessage key)
        {
            string strKey = getShareKey(key);
            // Below the limit (missing or 0) the count is written as 1; otherwise the stored value
            // is incremented.
            if (!CheckShareKey(key))
            {
                PlayerPrefs.SetInt(strKey, 1);
            }
            else
            {
                int value = PlayerPrefs.GetInt(strKey);
                value++;
                PlayerPrefs.SetInt(strKey, value);
            }
        }

        /// <summary>
        /// Reads the capture from persistentDataPath; File.ReadAllBytes throws if the file is not
        /// there yet. LoadImage replaces the initial screen-sized dimensions with those of the PNG.
        /// </summary>
        Texture2D getScreenShot()
        {
            string path = Path.Combine(Application.persistentDataPath, string.Format("{0}.png", SCREENSHOT_FILENAME));
            var bytes = File.ReadAllBytes(path);
            var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.LoadImage(bytes);
            texture.Apply();
            return texture;
        }

        /// <summary>
        /// Must be run as a coroutine by a MonoBehaviour. For a kind that has already been counted
        /// it does nothing, and after is never called.
        /// </summary>
        public static IEnumerator DoScreenShotAction(EShareMessage key, System.Action before, System.Action after)
        {
            Debug.LogFormat("DoScreenShotAction, key:{0}", key);

            if (IsUseShare)
            {
                mMessageKey = key;
                if (!CheckShareKey(key))
                {
                    //隱藏按鈕,截屏
                    if (before != null)
                        before();
                    // Must be set before DoScreenShot, which returns early otherwise.
                    IsOpenSGShare = true;
                    DoScreenShot();
                    // after runs only once the frame has ended, so UI hidden by before stays
                    // hidden for the frame being captured.
                    yield return new WaitForEndOfFrame();
                    //恢復按鈕
                    if (after != null)
                        after();
                }
            }
        }

        public static void DoScreenShot(string no = "")
        {
            if (!IsOpenSGShare)
                return;

            var fileName = string.Format("{0}{1}.png", SCREENSHOT_FILENAME, no);
            Debug.Log(fileName);
            ScreenCapture.CaptureScreenshot(fileName);
        }

        public static void ShowShare()
        {
            if (!IsUseShare)
                return;
            // Opens the popup only while the current kind is still uncounted.
            if (CheckShareKey(mMessageKey))
                return;
            SGShare.Visible = true;
        }

        public void OnExit()
        {
            SGShare.Visible = false;
        }

        public void OnShare()
        {
            StartCoroutine(OnShareScreenShot());
        }

        /// <summary>
        /// Hides the buttons for the capture frame, then restores them. The flag is cleared so a
        /// later OnShow does not reload the picture. SGShareMenu picks up the "2" file.
        /// </summary>
        IEnumerator OnShareScreenShot()
        {
            //隱藏按鈕,截屏
            SetViewMode(false);
            IsOpenSGShare = true;
            DoScreenShot("2");
            yield return new WaitForEndOfFrame();
            //恢復按鈕
            IsOpenSGShare = false;
            SetViewMode(true);
            SGShareMenu.Visible = true;
        }

    }
}
