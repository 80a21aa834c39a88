/*
 * Runs the game's ads from one persistent object: Supersonic rewarded video and offerwall, AdMob
 * interstitials and banners, and a Chartboost interstitial on the first load of build index 1.
 * Supersonic callbacks subscribed in InitSuperSonic drive rewards: OnAdEnd sets a flag that
 * AdClosed turns into coins or a continue, and offerwall credits go to ScoreScript, saved prefs or
 * a pending amount. Update refreshes or hides the banner each minute. Several handlers hide or
 * reshow the game-over screen around ads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;

public class VideoAdsManager : MonoBehaviour
{
	/// <summary>
	/// Chooses the rewarded video payout, coins when true and a continue when false; AdClosed
	/// clears it after paying coins.
	/// </summary>
	public bool forCoins;
	public bool canShowAdmob;
	/// <summary>
	/// Deaths since the last interstitial or paid rewarded video.
	/// </summary>
	public int deadCount = 0;
	public bool canShowChartBoost;
	public GameObject gameOverScreen;
	private static VideoAdsManager _instance;


	public ObscuredBool removeAds = false;


	private bool firstLoad = true;
	/// <summary>
	/// Set by OnAdEnd; AdClosed pays only if it is set, then clears it.
	/// </summary>
	private bool reward;
	private float bannerTimer;

	public GameObject eventSystem;

	void Update ()
	{
		if (Time.time - bannerTimer > 60) {
			bannerTimer = Time.time;
			RefreshAd ();
		}
	}

	public static VideoAdsManager Instance {
		get {
			// Reuses a manager found in the scene; only a newly created one gets a
			// SupersonicEvents component.
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(VideoAdsManager)) as VideoAdsManager;

				if (_instance == null) {
					_instance = new GameObject ("VideoAdsManager").AddComponent<VideoAdsManager> ();
					_instance.gameObject.AddComponent<SupersonicEvents> ();
				}
			}

			return _instance;
		}
	}

	private ObscuredInt coinsToReward = 0;

	void Awake ()
	{
		InitSuperSonic ("YOUR_SUPERSONIC_APP_KEY");
		RequestInter ();

		// DontDestroyOnLoad keeps this object, its subscriptions and any pending coins across
		// scene loads.
		DontDestroyOnLoad (gameObject);

		if (ObscuredPrefs.HasKey ("removeads")) {
			removeAds = ObscuredPrefs.GetBool ("removeads");
		}

		if (!removeAds) {
			ChartboostAd.Instance ().LoadInterstitialAd (true);
		}

		bannerTimer = Time.time;
	}

	void RefreshAd ()
	{
		if (!removeAds && StaticVars.showBanner) {
			AdmobAd.Instance ().RefreshBannerAd ();
		} else {
			AdmobAd.Instance ().HideBannerAd ();
		}
	}

	public void RequestInter ()
	{
		// ShowInter shows nothing while canShowAdmob stays false.
		canShowAdmob = false;
		AdmobAd.Instance ().LoadInterstitialAd (true);
	}

	public void InterAdClosed ()
	{
		gameOverScreen.SetActive (true);

		StaticVars.googleAdTimestamp = 0;

		RequestInter ();
	}

	public static bool ShowInter ()
	{
		// Counted even when no ad shows.
		Instance.deadCount++;
		if (!Instance.removeAds && Instance.canShowAdmob) {
			// Needs the timer past admobFrequency from the second death on, or deaths beyond
			// admobMaxDeath; e.g. with admobMaxDeath 5 the sixth death shows one regardless of the
			// timer.
			if ((StaticVars.googleAdTimestamp > StaticVars.admobFrequency && Instance.deadCount >= 2) || Instance.deadCount > StaticVars.admobMaxDeath) {
				AdmobAd.Instance ().ShowInterstitialAd ();
				Instance.deadCount = 0;

				string admobInterEvent = "show_interstitial";
				Dictionary<string,string> admobInterParameters = new Dictionary<string, string> ();
				admobInterParameters.Add ("time_played", StaticVars.gamePlayTimer.ToString ());
				AnalyticsManager.Log (admobInterEvent, admobInterParameters);


				return true;
			}
		}
		return false;
	}

	IEnumerator WaitToReward ()
	{
		// Polls each frame until LogoContainer is gone, then pays the pending coins once.
		while (GameObject.Find ("LogoContainer") != null) {
			yield return null;
		}

		ScoreScript.instance.OfferWallReward (coinsToReward);
		coinsToReward = 0;
	}

	IEnumerator ShowCrossInter ()
	{
		var startTime = Time.realtimeSinceStartup;
		var goOn = true;
		// Gives up after 10 real-time seconds or once the game starts, whichever comes first.
		while (!canShowChartBoost || GameObject.Find ("LogoContainer") != null) {
			if (Time.realtimeSinceStartup - startTime > 10f || StaticVars.gameStarted) {
				goOn = false;
				break;
			} else {
				yield return null;
			}
		}

		// Runs even after a timeout; aspect below 1.5 (e.g. 4:3 = 1.33) gets the 300x250
		// rectangle, wider screens a smart banner.
		if (StaticVars.showBanner && Screen.height > 700) {
			AdmobAd.Instance ().LoadBannerAd (Camera.main.aspect < 1.5 ? AdmobAd.BannerAdType.MediumRectangle_300_250 : AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.AdLayoutTopLeft);
		}

		if (goOn && !StaticVars.gameStarted) {
			// UI input is turned off before the Chartboost interstitial shows.
			eventSystem = GameObject.FindObjectOfType<EventSystem> ().gameObject;
			eventSystem.SetActive (false);
			ChartboostAd.Instance ().ShowInterstitialAd ();


			string showInterEvent = "show_cross_interstitial";
			Dictionary<string,string> showInterParameters = new Dictionary<string, string> ();
			showInterParameters.Add (string.Empty, string.Empty);
			AnalyticsManager.Log (showInterEvent, showInterParameters);

		}
		yield break;
	}

	private void OnLevelWasLoaded (int level)
	{
		// On the very first run only the showCross key is stored, so the cross interstitial starts
		// from the next launch.
		if (level == 1) {
			if (firstLoad) {
				firstLoad = false;
				if (ObscuredPrefs.HasKey ("showCross")) {
					if (!removeAds) {
						StartCoroutine (ShowCrossInter ());
					} else {
						canShowChartBoost = false;
					}
				} else {
					ObscuredPrefs.SetBool ("showCross", true);
				}

				// Pending offerwall coins are paid only on this first load.
				if (coinsToReward > 0) {
					StartCoroutine (WaitToReward ());

				}

			} 
		} 
	}

	void InitSuperSonic (string appKey)
	{
		string id = SystemInfo.deviceUniqueIdentifier;
		Supersonic.Agent.start ();
		Supersonic.Agent.initRewardedVideo (appKey, id);
		SupersonicEvents.onRewardedVideoAdRewardedEvent += OnAdEnd;
		SupersonicEvents.onRewardedVideoAdClosedEvent += AdClosed;

		Supersonic.Agent.initOfferwall (appKey, id);
		SupersonicEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
		SupersonicEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
		SupersonicEvents.onOfferwallInitSuccessEvent += OfferWallInit;
	}

	void OfferWallInit ()
	{
		ServerConnectivity.instance.GetOfferWallReward ();
	}

	public void ShowOfferWall ()
	{
		if (Supersonic.Agent.isOfferwallAvailable ()) {
			Supersonic.Agent.showOfferwall ();
		}
	}

	void OfferwallOpenedEvent ()
	{
		gameOverScreen.SetActive (false);
		MusicScript.Mute ();
	}

	public void OfferwallAdCreditedEvent (ObscuredInt reward)
	{
		// In build index 1, e.g. 30 coins go straight to ScoreScript.coin and reshow the game-over
		// screen, 200 go through OfferWallReward, and without ScoreScript the saved coin pref
		// grows.
		var scene = SceneManager.GetActiveScene ();
		if (scene.buildIndex == 1) {
			if (reward > 0) {
				if (reward <= 50) {
					if (gameOverScreen != null) {
						gameOverScreen.SetActive (true);
					}
				}
				if (ScoreScript.instance != null) {
					if (reward <= 50) {
						ScoreScript.coin = ScoreScript.coin + reward;
					} else {
						ScoreScript.instance.OfferWallReward (reward);
					}
				} else {
					if (ObscuredPrefs.HasKey ("coin")) {
						var coinNum = ObscuredPrefs.GetInt ("coin");
						coinNum = coinNum + reward;
						ObscuredPrefs.SetInt ("coin", coinNum);
						ObscuredPrefs.Save ();
					} else {
						ObscuredPrefs.SetInt ("coin", reward);
						ObscuredPrefs.Save ();
					}
				}
			} else {
				if (gameOverScreen != null) {
					gameOverScreen.SetActive (true);
				}
			}
		} else {
			// Elsewhere a positive amount replaces, not adds to, the pending coinsToReward.
			if (reward > 0) {
				coinsToReward = reward;
			}
		}

		string offerWallEvent = "offer_wall_rewarded";
		Dictionary<string,string> offerWallParamter = new Dictionary<string, string> ();
		offerWallParamter.Add ("coins", reward.ToString ());
		AnalyticsManager.Log (offerWallEvent, offerWallParamter);
	}

	void OfferwallClosedEvent ()
	{
		ServerConnectivity.instance.GetOfferWallReward ();
		MusicScript.Unmute ();
	}

	public void GetOfferwallCreditsFailEvent ()
	{
		if (gameOverScreen != null) {
			gameOverScreen.SetActive (true);
		}
	}

	public void OnAdEnd (SupersonicPlacement ssp)
	{
		reward = true;
	}

	public void AdClosed ()
	{
		// Without the reward event the close only brings back the game-over screen.
		if (reward) {
			StaticVars.googleAdTimestamp = 0;
			Instance.deadCount = 0;
			if (Instance.forCoins) {
				Instance.forCoins = false;
				// Random.value is 0 to 1, so the truncated payout is 70 to 90; e.g. 0.5 gives 80.
				var coinsToAdd = (int)(70 + Random.value * 20);
				ScoreScript.coin = ScoreScript.coin + coinsToAdd;
				StaticVars.adTimestamp = 0;
				gameOverScreen.SetActive (true);

				string showVideoEvent = "show_rewarded_coins";
				Dictionary<string,string> showVideoParameters = new Dictionary<string, string> ();
				showVideoParameters.Add ("coin", coinsToAdd.ToString ());
				AnalyticsManager.Log (showVideoEvent, showVideoParameters);
			} else {
				string showVideoEvent = "show_rewarded_continue";
				Dictionary<string,string> showVideoParameters = new Dictionary<string, string> ();
				showVideoParameters.Add ("current_score", ScoreScript.score.ToString ());
				showVideoParameters.Add ("best_score", ScoreScript.best.ToString ());
				AnalyticsManager.Log (showVideoEvent, showVideoParameters);

				GameOverScreen.VideoAdHadorCantDisplay (true);
			}


		} else {
			gameOverScreen.SetActive (true);
		}
		reward = false;
		MusicScript.Unmute ();
	}

	public static void ShowAd ()
	{
		// If no video is ready, music and the game-over screen are left as they are.
		if (Supersonic.Agent.isRewardedVideoAvailable ()) {
			Supersonic.Agent.showRewardedVideo ();
			MusicScript.Mute ();
		} else {
			return;
		}
		if (Instance.forCoins) {
			Instance.gameOverScreen.SetActive (false);
		}
	}
}
