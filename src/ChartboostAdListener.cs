using UnityEngine;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.ObscuredTypes;
public class ChartboostAdListener : MonoBehaviour {
	
	public bool debug = true;
	private static bool _instanceFound = false;
	void Awake () {
		ChartboostAdAgent.RetainGameObject(ref _instanceFound, this.gameObject);
		ChartboostAd.Instance();
	}
	
	/// On enable, add all callbacks to ChartboostAdAgent that will be called to notify events
	void OnEnable () {
		ChartboostAdAgent.OnReceiveAdInterstitial			+= OnReceiveAdInterstitial;
		ChartboostAdAgent.OnDismissScreenInterstitial		+= OnDismissScreenInterstitial;
		if(debug) {
			ChartboostAdAgent.OnFailedToReceiveAdInterstitial	+= OnFailedToReceiveAdInterstitial;
		}
	}
	
	/// On disable, remove all callback functions from ChartboostAdAgent
	void OnDisable () {
		ChartboostAdAgent.OnReceiveAdInterstitial			-= OnReceiveAdInterstitial;
		ChartboostAdAgent.OnDismissScreenInterstitial		-= OnDismissScreenInterstitial;
		if(debug) {
			ChartboostAdAgent.OnFailedToReceiveAdInterstitial	-= OnFailedToReceiveAdInterstitial;
		}
	}
	
	/// Callback function when new Interstitial ad is ready
	private void OnReceiveAdInterstitial (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnReceiveAdInterstitial() Fired. Location: " + location);
        }
        if (!StaticVars.gameStarted && !VideoAdsManager.Instance.removeAds) {
            VideoAdsManager.Instance.canShowChartBoost = true;
        }
	}
	
	/// Callback function when new 'more apps' ad is ready
	private void OnReceiveAdMoreApps (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnReceiveAdMoreApps() Fired. Location: " + location);
		}
	}
	
	/// Callback function when new 'more apps' ad fails to be ready
	private void OnFailedToReceiveAdMoreApps(string location, string err) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdMoreApps() Fired. Location: " + location + ", Error: " + err);
		}
	}
	
	/// Callback function when a 'more apps' ad is fullscreen and presenting
	private void OnPresentScreenMoreApps (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnPresentScreenMoreApps() Fired. Location: " + location);
		}
	}
	
	/// Callback function when a 'more apps' ad finished dismissing
	private void OnDismissScreenMoreApps (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnDismissScreenMoreApps() Fired. Location: " + location);
		}
	}
	
	/// Callback function when an Interstitial ad fails to be ready
	private void OnFailedToReceiveAdInterstitial (string location, string err) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Location: " + location + ", Error: " + err);
		}
    }
	
	/// Callback function when an Interstitial ad is fullscreen and present
	private void OnPresentScreenInterstitial (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnPresentScreenInterstitial() Fired. Location: " + location);
		}
	}
	
	/// Callback function when an Interstitial ad finished dismissing
	private void OnDismissScreenInterstitial (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnDismissScreenInterstitial() Fired. Location: " + location);
			
        }
        VideoAdsManager.Instance.canShowChartBoost = false;
        VideoAdsManager.Instance.eventSystem.SetActive(true);
    }
	
	/// Callback function when More Apps ad gets clicked
	private void OnAdMoreAppsClicked (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnAdMoreAppsClicked() Fired. Location: " + location);
		}
	}
	
	/// Callback function when an Interstitial ad gets clicked
	private void OnAdInterstitialClicked (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnAdInterstitialClicked() Fired. Location: " + location);
		}
	}
	
	/// Callback function when Reward Video is ready
	private void OnReceiveAdRewardedVideo (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnReceiveAdRewardedVideo() Fired. Location: " + location);
		}
	}
	
	/// Callback function when Rewarded Video fails to be ready
	private void OnFailedToReceiveAdRewardedVideo (string location, string err) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdRewardedVideo() Fired. Location: " + location + ", Error: " + err);
		}
	}
	
	/// Callback function when a Rewarded Video ad is fullscreen and presenting
	private void OnPresentScreenRewardedVideo (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnPresentScreenRewardedVideo() Fired. Location: " + location);
		}
	}
	
	/// Callback function when a Rewarded Video ad is dismissed
	private void OnDismissScreenRewardedVideo (string location) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnDismissScreenRewardedVideo() Fired. Location: " + location);
		}
	}
	
	/// Callback function when a Rewarded Video ad has been seen by the user
	private void OnAdRewardedVideoCompleted (string location, int reward) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnAdRewardedVideoCompleted() Fired. Location: " + location + ", reward: " + reward);
		}
	}
	
	/// Callback function when a Rewarded Video ad is dismissed because of a click
	private void OnAdRewardedVideoClicked(string location)
	{
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnAdRewardedVideoClicked() Fired. Location: " + location);
		}
	}
}
