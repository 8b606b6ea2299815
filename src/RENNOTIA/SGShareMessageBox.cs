/*
 * Asks whether to share before an action continues. ShowMessage stores the callback and message
 * kind. If that kind has already been counted, it runs the callback at once without showing the
 * box. Cancel runs the callback and counts the kind so the box is not offered again. Share runs
 * the callback, hides the box and starts SGShare's capture with ShowShare as the follow-up step.
 */
using UnityEngine;
using RENNOTIA;

namespace RENNOTIA
{
    public class SGShareMessageBox : SGUIBase<SGShareMessageBox>
    {
        SGShareMessageBoxComponent mComponent;
        /// <summary>
        /// Static because ShowMessage is static while the button handlers are instance methods.
        /// </summary>
        static System.Action mCallback;
        static EShareMessage mMessageKey;

        protected override void InitComponent()
        {
            mComponent = this.gameObject.GetComponent<SGShareMessageBoxComponent>();
            mComponent.ButtonCancel.SetCallback(onCancel);
            mComponent.ButtonShare.SetCallback(onShare);
        }

        public static void ShowMessage(EShareMessage key, System.Action callback)
        {
            mCallback = callback;
            mMessageKey = key;
            if (!SGShare.CheckShareKey(mMessageKey))
                SGShareMessageBox.Visible = true;
            else
            {
                if (mCallback != null)
                    mCallback();
            }
        }

        void onCancel()
        {
            if (mCallback != null)
                mCallback();
            SGShare.CountShare(mMessageKey);
            SGShareMessageBox.Visible = false;
        }

        void onShare()
        {
            if (mCallback != null)
                mCallback();
            SGShareMessageBox.Visible = false;
            // Runs the coroutine on SGUSDKCallback's instance. Counting happens later, when the
            // SGShare popup hides.
            SGUSDKCallback.Get.StartCoroutine(SGShare.DoScreenShotAction(mMessageKey, null, SGShare.ShowShare));
        }
    }
}
