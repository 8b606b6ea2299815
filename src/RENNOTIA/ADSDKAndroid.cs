/*
 * Wraps the static Java class com.sgstudios.ad360.ADInterface. The constructor fetches the current
 * activity and its application context from UnityPlayer and registers an ADListener with the Java
 * side. The Init methods pass the context or activity as the first argument, followed by their
 * settings. Every Java access goes through SDKGet or SDKCall, which catch exceptions, report them
 * through the listener as code 9930 and return default values, so callers never see a thrown Java
 * error.
 */
using System;
using UnityEngine;

namespace RENNOTIA
{
    public class ADSDKAndroid
    {
        const int UNITY_SDK_ERROR = 9930;

        ADListener mListener;

        AndroidJavaClass mADClass;

        AndroidJavaObject mMainActivity;
        AndroidJavaObject mContext;
        const string mNoSupport = "This platform does not support.";

        public ADSDKAndroid()
        {
            // Created before SetADListener so the Java side holds this proxy from the start;
            // callbacks reach C# only after SetListener supplies a delegate.
            mListener = new ADListener();
            
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                mMainActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                mContext = mMainActivity.Call<AndroidJavaObject>("getApplicationContext");
            }
            mADClass = new AndroidJavaClass("com.sgstudios.ad360.ADInterface");
            Debug.LogFormat("Main Activity is null:{0}, Context is null:{1}, AD Class is null:{2}", mMainActivity == null, mContext == null, mADClass == null);
            mADClass.CallStatic("SetADListener", mListener);
        }

        #region AD360 Action

        public void SetListener(ADSDKCallback callback)
        {
            if (mListener != null)
            {
                mListener.SetCallback(callback);
            }
        }

        public void InitTorchAD(string method, string key, bool isDebug, bool isADTest)
        {
            // SDK initialization takes the application context, while the ad-space inits take the
            // activity.
            SDKCall(method, mContext, key, isDebug, isADTest);
        }

        public void InitInterstitialAd(string method, string spaceID)
        {
            SDKCall(method, mMainActivity, spaceID);
        }

        public void InitRewardAd(string method, string spaceID, bool autoDownload)
        {
            SDKCall(method, mMainActivity, spaceID, autoDownload);
        }

        public void InitBannerAd(string method, int width, int height, string spaceID)
        {
            // BOTTOM and CENTER are read from static Java fields and OR-ed into one layout flag. A
            // failed read yields 0, so the layout silently loses that flag.
            int bottom = SDKGet<int>("BOTTOM");
            int center = SDKGet<int>("CENTER");
            int layout = bottom | center;
            SDKCall(method, mMainActivity, width, height, layout, spaceID);   
        }

        #endregion
        #region SDK API CALL

        /// <summary>
        /// Reads a static Java field and returns default(T) on failure after reporting code 9930.
        /// </summary>
        public T SDKGet<T>(string fieldName)
        {
            try
            {
                return mADClass.GetStatic<T>(fieldName);
            }
            catch (System.Exception ex)
            {
                if (mListener != null)
                {
                    mListener.ShowMessage(UNITY_SDK_ERROR, "Unity SDK call error " + ex.ToString());
                }
            }
            return default(T);
        }

        /// <summary>
        /// Typed variant for Java methods that return a value; failure returns default(T), for
        /// example 0 or false.
        /// </summary>
        public T SDKCall<T>(string method, params System.Object[] param)
        {
            try
            {
                return mADClass.CallStatic<T>(method, param);
            }
            catch (System.Exception ex)
            {
                if (mListener != null)
                {
                    mListener.ShowMessage(UNITY_SDK_ERROR, "Unity SDK call error " + ex.ToString());
                }
            }
            return default(T);
        }

        /// <summary>
        /// Variant for void Java methods; failures are reported and swallowed.
        /// </summary>
        public void SDKCall(string method, params System.Object[] param)
        {
            try
            {
                mADClass.CallStatic(method, param);
            }
            catch (System.Exception ex)
            {
                if (mListener != null)
                {
                    mListener.ShowMessage(UNITY_SDK_ERROR, "Unity SDK call error " + ex.ToString());
                }
            }
        }

        #endregion
    }
}
