// Stand-in for the Unity Ads helper (the ad service), which is not rebuilt: it plays a placeholder
// ad at once. With no network (Application.internetReachability) no ad can be had and the
// not-ready callback is called.
using System;
using UnityEngine;

public static class UnityAdsHelper
{
	public static bool isSupported { get { return true; } }
	public static bool isInitialized { get { return true; } }
	public static bool isShowing { get; private set; }

	public static void ShowAd(string zoneID, Action handleFinished, Action handleSkipped, Action handleFailed, Action onContinue, Action handleNotReady)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			if (handleNotReady != null) handleNotReady();
			return;
		}
		isShowing = true;
		Debug.Log("[ad] placeholder ad");
		isShowing = false;
		if (handleFinished != null) handleFinished();
		if (onContinue != null) onContinue();
	}
}
