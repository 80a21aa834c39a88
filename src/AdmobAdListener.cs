/*
 * Routes AdMob banner and interstitial events from the static AdmobAdAgent events into the game.
 * Awake hands this object and the shared static flag to AdmobAdAgent.RetainGameObject, then
 * initialises AdmobAd. OnEnable and OnDisable attach and detach every handler as a matched pair.
 * Most handlers only log when debug is on. Three interstitial handlers drive VideoAdsManager: a
 * loaded ad sets canShowAdmob, a failed load requests another, and a dismissal reports the close.
 */
using UnityEngine;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdmobAdListener : MonoBehaviour {
	
	public bool debug = true;
	private static bool _instanceFound = false;
	void Awake () {
		// The flag is static and passed by reference, so every instance of this listener shares
		// the same value that the agent reads and updates.
		AdmobAdAgent.RetainGameObject(ref _instanceFound, this.gameObject);
		AdmobAd.Instance();
	}
	
	/// On enable, add all callbacks to AdmobAdAgent that will be called to notify events
	void OnEnable () {
		// The events are static, so a handler added here stays attached after this object goes
		// away unless OnDisable removes it; keep this list and the OnDisable list identical.
		AdmobAdAgent.OnReceiveAd			+= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd	+= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen		+= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen		+= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication		+= OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial			+= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial	+= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial		+= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial		+= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial		+= OnLeaveApplicationInterstitial;

		AdmobAdAgent.OnAdShown += OnAdShown;
		AdmobAdAgent.OnAdHidden += OnAdHidden;
	}
	
	/// On disable, remove all callback functions from AdmobAdAgent
	void OnDisable () {
		// Each removal must match an addition in OnEnable, or a disabled or destroyed listener
		// would still be called by the static events.
		AdmobAdAgent.OnReceiveAd			-= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd	-= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen		-= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen		-= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication		-= OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial			-= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial	-= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial		-= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial		-= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial		-= OnLeaveApplicationInterstitial;

		AdmobAdAgent.OnAdShown			-= OnAdShown;
		AdmobAdAgent.OnAdHidden			-= OnAdHidden;
	}
	
	private void OnReceiveAd () {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnReceiveAd() Fired.");
		}
    }
	
	private void OnFailedToReceiveAd (string err) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + err);
        }
    }
	
	private void OnPresentScreen () {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnPresentScreen() Fired.");
		}
	}
	
	private void OnDismissScreen () {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnDismissScreen() Fired.");
		}
	}
	
	private void OnLeaveApplication () {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnLeaveApplication() Fired.");
		}
	}
	
	private void OnReceiveAdInterstitial () {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
        }

        // This runs whether or not debug is set; it is what lets VideoAdsManager show the loaded
        // interstitial.
        VideoAdsManager.Instance.canShowAdmob = true;

    }
	
	private void OnFailedToReceiveAdInterstitial (string err) {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
        }
        // Each failed load immediately triggers exactly one new interstitial request, with no
        // delay or counter here.
        VideoAdsManager.Instance.RequestInter();
    }
	
	private void OnPresentScreenInterstitial () {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");
		}
	}
	
	private void OnDismissScreenInterstitial () {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
		}

        // Closing the interstitial hands control back to VideoAdsManager, which receives nothing
        // else from this listener about the dismissal.
        VideoAdsManager.Instance.InterAdClosed();

    }
	
	private void OnLeaveApplicationInterstitial () {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
		}
	}
	
	private void OnAdShown () {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnAdShown() Fired.");
		}
	}
	
	private void OnAdHidden () {
		if(debug) {
			Debug.Log(GetType().ToString() + " - OnAdHidden() Fired.");
		}
	}
}
