// Stand-in for the Chartboost plugin (ChartboostAd, ChartboostAdAgent): no ads are shown. An
// interstitial load reports it received on a later frame; showing a loaded one reports it
// dismissed on a later frame.
using System;
using UnityEngine;

public class ChartboostAd
{
	const string location = "Default";
	static ChartboostAd instance;
	bool interstitialLoaded;

	public static ChartboostAd Instance()
	{
		if (instance == null)
			instance = new ChartboostAd();
		return instance;
	}

	public void LoadInterstitialAd(bool testMode)
	{
		Debug.Log("ChartboostAd: loading an interstitial");
		SdkDispatcher.Post(() => {
			interstitialLoaded = true;
			ChartboostAdAgent.RaiseReceiveAdInterstitial(location);
		});
	}

	public void ShowInterstitialAd()
	{
		if (!interstitialLoaded) {
			Debug.Log("ChartboostAd: no interstitial loaded to show");
			return;
		}
		interstitialLoaded = false;
		Debug.Log("ChartboostAd: showing an interstitial");
		SdkDispatcher.Post(() => ChartboostAdAgent.RaiseDismissScreenInterstitial(location));
	}
}

public class ChartboostAdAgent
{
	public static event Action<string> OnReceiveAdInterstitial, OnDismissScreenInterstitial;
	public static event Action<string, string> OnFailedToReceiveAdInterstitial;

	public static void RetainGameObject(ref bool instanceFound, GameObject listener) { SdkDispatcher.Retain(ref instanceFound, listener); }

	internal static void RaiseReceiveAdInterstitial(string location) { if (OnReceiveAdInterstitial != null) OnReceiveAdInterstitial(location); }
	internal static void RaiseDismissScreenInterstitial(string location) { if (OnDismissScreenInterstitial != null) OnDismissScreenInterstitial(location); }
}
