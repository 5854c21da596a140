/*
 * Static bridge that forwards banner ad commands to the current Android activity by name through
 * JNI calls. init must run first, because every banner method calls into the activity it caches;
 * the interstitial methods do nothing.
 */
using UnityEngine;

public static class AdvertisementManager {
	public static bool IsAdvVisible = false;
	public static bool m_adShowing = false;

	public static int REFRESH_BANNER_TIME = 60;
	public static int INTERSTITIAL_GAP = 10;

	private static float lastRefreshTime = 0;

	private static AndroidJavaClass jc;
	private static AndroidJavaObject activity;
	public static void init ()
	{
		jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		activity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
	}

	public static void CreateBanner ()
	{
		activity.Call ("AdmobCreate");
	}

	public static void ShowBanner ()
	{
		activity.Call ("AdmobShow");
	}

	/// <summary>
	/// The first call only starts the clock. Later calls refresh once REFRESH_BANNER_TIME seconds
	/// have passed, for example from a mark at 5 to a call at 65 or later.
	/// </summary>
	public static void RefreshBanner ()
	{
		if (lastRefreshTime == 0)
		{
			lastRefreshTime = Time.time;
		}

		if (REFRESH_BANNER_TIME <= Time.time - lastRefreshTime)
		{
			lastRefreshTime = Time.time;
			activity.Call ("AdmobRefresh");
		}
		else if(Time.time - lastRefreshTime < 0)
		{
			// If Time.time has fallen below the stored mark, the mark is reset instead of
			// refreshing.
			lastRefreshTime = Time.time;
		}
	}

	public static void HideBanner ()
	{
		activity.Call ("AdmobHide");
	}


	public static void CreateInterstitial ()
	{
	}

	public static void LoadInterstitial ()
	{
	}
	
	public static void ShowInterstitial ()
	{
	}

}
