public class Platform
{
	public static bool IsAndroid
	{
		get
		{
			#if UNITY_ANDROID
			return true;
			#else
			return false;
			#endif
		}
	}

	public static bool IsIOS
	{
		get
		{
			#if UNITY_IOS
			return true;
			#else
			return false;
			#endif
		}
	}

	public static bool IsAndroidTV
	{
		get
		{
			#if UNITY_ANDROIDTV
			return true;
			#else
			return false;
			#endif
		}
	}

	public static bool IsEditor
	{
		get
		{
			#if UNITY_EDITOR
			return true;
			#else
			return false;
			#endif
		}
	}

	static bool isUseAQY = true;
	public static bool IsUseAQY
	{
		get
		{
			return isUseAQY;
		}

		set
		{
			isUseAQY = value;
		}
	}

	public static bool Is360
	{
		get
		{
			return RENNOTIA.SOLMEVIO.GetChannelName().ToLower() == "qs";
		}
	}

	public static void QuitGame()
	{
		#if UNITY_EDITOR
		UnityEditor.EditorApplication.isPlaying = false;
		#elif UNITY_STANDALONE
		UnityEngine.Application.Quit();
		#elif UNITY_ANDROIDTV
		#elif UNITY_ANDROID
		System.Diagnostics.Process.GetCurrentProcess().Kill();
		#else
		UnityEngine.Application.Quit();
		#endif
    }
}
