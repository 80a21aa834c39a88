// Stand-in for the AdMob plugin (AdmobAd, AdmobAdAgent): no ads are shown. An interstitial load
// reports it received on a later frame; showing a loaded one reports it presented, then dismissed,
// on the following frames. Banner calls only log.
using System;
using UnityEngine;

public class AdmobAd
{
	public enum BannerAdType { SmartBanner, MediumRectangle_300_250 }
	public enum AdLayout { AdLayoutTopLeft }

	static AdmobAd instance;
	bool interstitialLoaded;

	public static AdmobAd Instance()
	{
		if (instance == null)
			instance = new AdmobAd();
		return instance;
	}

	public void LoadInterstitialAd(bool testMode)
	{
		Debug.Log("AdmobAd: loading an interstitial");
		SdkDispatcher.Post(() => {
			interstitialLoaded = true;
			AdmobAdAgent.RaiseReceiveAdInterstitial();
		});
	}

	public void ShowInterstitialAd()
	{
		if (!interstitialLoaded) {
			Debug.Log("AdmobAd: no interstitial loaded to show");
			return;
		}
		interstitialLoaded = false;
		Debug.Log("AdmobAd: showing an interstitial");
		SdkDispatcher.Post(() => {
			AdmobAdAgent.RaisePresentScreenInterstitial();
			SdkDispatcher.Post(AdmobAdAgent.RaiseDismissScreenInterstitial);
		});
	}

	public void LoadBannerAd(BannerAdType type, AdLayout layout) { Debug.Log("AdmobAd: banner " + type + " at " + layout); }
	public void RefreshBannerAd() { Debug.Log("AdmobAd: banner refreshed"); }
	public void HideBannerAd() { Debug.Log("AdmobAd: banner hidden"); }
}

public class AdmobAdAgent
{
	public static event Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication, OnAdShown, OnAdHidden;
	public static event Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial;
	public static event Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial, OnLeaveApplicationInterstitial;

	public static void RetainGameObject(ref bool instanceFound, GameObject listener) { SdkDispatcher.Retain(ref instanceFound, listener); }

	internal static void RaiseReceiveAdInterstitial() { if (OnReceiveAdInterstitial != null) OnReceiveAdInterstitial(); }
	internal static void RaisePresentScreenInterstitial() { if (OnPresentScreenInterstitial != null) OnPresentScreenInterstitial(); }
	internal static void RaiseDismissScreenInterstitial() { if (OnDismissScreenInterstitial != null) OnDismissScreenInterstitial(); }
}
