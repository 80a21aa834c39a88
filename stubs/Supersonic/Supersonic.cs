// Stand-in for the Supersonic ads plugin (Supersonic.Agent, SupersonicEvents, SupersonicPlacement):
// no ads are shown. After init the rewarded video and the offerwall are available; a shown video
// reports rewarded, then closed, and the offerwall reports opened, then closed, on later frames.
// Offerwall credits come from the game's server, not from here.
using System;
using UnityEngine;

public class Supersonic
{
	static SupersonicIAgent agent;
	public static SupersonicIAgent Agent { get { if (agent == null) agent = new LocalSupersonicAgent(); return agent; } }
}

// The rewarded placement the plugin reports; the game only passes it on.
public class SupersonicPlacement { }

// A component (VideoAdsManager adds it) holding the static events the plugin raises.
public class SupersonicEvents : MonoBehaviour
{
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent, onOfferwallOpenedEvent, onOfferwallClosedEvent, onOfferwallInitSuccessEvent;

	internal static void RaiseRewarded(SupersonicPlacement p) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(p); }
	internal static void RaiseRewardedClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
	internal static void RaiseOfferwallOpened() { if (onOfferwallOpenedEvent != null) onOfferwallOpenedEvent(); }
	internal static void RaiseOfferwallClosed() { if (onOfferwallClosedEvent != null) onOfferwallClosedEvent(); }
	internal static void RaiseOfferwallInitSuccess() { if (onOfferwallInitSuccessEvent != null) onOfferwallInitSuccessEvent(); }
}

internal class LocalSupersonicAgent : SupersonicIAgent
{
	bool rewardedReady, offerwallReady;

	static void Log(string s) { Debug.Log("Supersonic: " + s); }

	public void start() { Log("started"); }
	public void onResume() { }
	public void onPause() { }
	public void setAge(int age) { }
	public void setGender(string gender) { }

	public void initRewardedVideo(string appKey, string userId)
	{
		Log("rewarded video init for user " + userId);
		SdkDispatcher.Post(() => rewardedReady = true);
	}

	public bool isRewardedVideoAvailable() { return rewardedReady; }
	public void showRewardedVideo() { showRewardedVideo("DefaultRewardedVideo"); }

	public void showRewardedVideo(string placementName)
	{
		if (!rewardedReady) {
			Log("no rewarded video available");
			return;
		}
		Log("showing rewarded video " + placementName);
		SupersonicPlacement placement = getPlacementInfo(placementName);
		SdkDispatcher.Post(() => {
			SupersonicEvents.RaiseRewarded(placement);
			SdkDispatcher.Post(SupersonicEvents.RaiseRewardedClosed);
		});
	}

	public SupersonicPlacement getPlacementInfo(string name) { return new SupersonicPlacement(); }

	public void initInterstitial(string appKey, string userId) { Log("interstitial init"); }
	public void showInterstitial() { Log("no interstitial available"); }
	public bool isInterstitialAdAvailalbe() { return false; }

	public void initOfferwall(string appKey, string userId)
	{
		Log("offerwall init for user " + userId);
		SdkDispatcher.Post(() => {
			offerwallReady = true;
			SupersonicEvents.RaiseOfferwallInitSuccess();
		});
	}

	public bool isOfferwallAvailable() { return offerwallReady; }

	public void showOfferwall()
	{
		if (!offerwallReady) {
			Log("no offerwall available");
			return;
		}
		Log("showing offerwall");
		SdkDispatcher.Post(() => {
			SupersonicEvents.RaiseOfferwallOpened();
			SdkDispatcher.Post(SupersonicEvents.RaiseOfferwallClosed);
		});
	}

	public void getOfferwallCredits() { Log("offerwall credits requested (credits come from the game server)"); }
}
