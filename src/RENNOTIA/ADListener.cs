/*
 * Implements the Java interface com.sgstudios.ad360.SGListener so native ad code can call back
 * into C#. onCallBack reads the Code, Message and Value fields of the Java result and forwards
 * them to mCallback. Exceptions during that are turned into code 9932 with the exception text.
 */
using System;
using UnityEngine;

namespace RENNOTIA
{
    public class ADListener : AndroidJavaProxy
    {
        const int UNITY_LISTENER_ERROR = 9932;

        ADSDKCallback mCallback;
        ADSDKCallback mUICallback;

        public ADListener() : base("com.sgstudios.ad360.SGListener")
        {

        }

        public void onCallBack(AndroidJavaObject result)
        {
            // Results arriving before SetCallback, or null results, are dropped.
            if (mCallback != null && result != null)
            {
                try
                {
                    int code = result.Get<int>("Code");
                    string message = result.Get<string>("Message");
                    string rawData = result.Get<string>("Value");
                    if (mCallback != null)
                    {
                        mCallback(code, message, rawData);
                    }
                }
                catch (Exception e)
                {
                    // This catch also covers exceptions thrown inside mCallback itself, which is
                    // then called again with the error code.
                    mCallback(UNITY_LISTENER_ERROR, "Unity listener callback error " + e.ToString(), string.Empty);
                }
            }
        }

        public void SetCallback(ADSDKCallback callback)
        {
            mCallback = callback;
        }

        public void SetUICallback(ADSDKCallback callback)
        {
            mUICallback = callback;
        }

        /// <summary>
        /// Used for errors raised on the C# side. Unlike onCallBack, it also notifies mUICallback
        /// and passes null raw data.
        /// </summary>
        public void ShowMessage(int code, string msg)
        {
            if (mCallback != null)
            {
                mCallback(code, msg, null);
            }
            if (mUICallback != null)
            {
                mUICallback(code, msg, null);
            }
        }
    }
}
