/*
 * Popup of share targets. Each button maps its index to a kind string. The popup then polls every
 * 0.5 s for ScreenShot2.png in persistentDataPath, the capture made by SGShare's Share button.
 * Once the file exists, it passes the path to SOLMEVIO, using FBShareImage for "fbshare" and
 * ShareScreen with the kind otherwise, and then closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using SimpleJSON;

namespace RENNOTIA
{
    public class SGShareMenu : SGUIBase<SGShareMenu>
    {
        SGShareMenuComponent mComponent;
        string mKind;
        public bool IsUseScreenShot;

        protected override void InitComponent()
        {
            mComponent = GetComponent<SGShareMenuComponent>();
            mComponent.ButtonExit.SetCallback(OnExit);
            for (int i = 0; i < mComponent.ButtonShares.Length; i++)
            {
                // Copies the loop variable so each lambda keeps its own index. Without the copy
                // every button would call OnShare with the final value of i.
                int index = i;
                mComponent.ButtonShares[i].SetCallback(() =>
                {
                    OnShare(index);
                });
            }
            // Only the fifth group is shown, so ShareGroups needs at least five entries.
            mComponent.ShareGroups[0].SetActive(false);
            mComponent.ShareGroups[1].SetActive(false);
            mComponent.ShareGroups[2].SetActive(false);
            mComponent.ShareGroups[3].SetActive(false);
            mComponent.ShareGroups[4].SetActive(true);
        }

        /// <summary>
        /// For example, index 1 selects "timeline", and any index above 3 selects "share".
        /// </summary>
        public void OnShare(int index)
        {
            switch (index)
            {
                case 0:
                    mKind = "session";
                    break;
                case 1:
                    mKind = "timeline";
                    break;
                case 2:
                    mKind = "favorite";
                    break;
                case 3:
                    mKind = "fbshare";
                    break;
                default:
                    mKind = "share";
                    break;
            }
            // First check after 0.5 s, then every 0.5 s until onWaitGetFile finds the file.
            InvokeRepeating("onWaitGetFile", .5f, .5f);
        }
        
        void onWaitGetFile()
        {
            string path = Path.Combine(Application.persistentDataPath, string.Format("{0}{1}.png", SGShare.SCREENSHOT_FILENAME, "2"));
            Debug.LogFormat("OnShare: image path:{0}", path);
            if (File.Exists(path))
            {
                // Cancels the repeat before sharing so the share runs only once.
                CancelInvoke("onWaitGetFile");
                if (mKind == "fbshare")
                    SOLMEVIO.RunExtMethod("FBShareImage", path);
                else
                    SOLMEVIO.ShareScreen(path, string.Empty, string.Empty, mKind);
                OnExit();
            }
            else
                Debug.LogFormat("OnShare: file {0} not exists, wait 0.5 seconds....", path);
        }

        public void OnExit()
        {
            SGShareMenu.Visible = false;
        }

    }
}
