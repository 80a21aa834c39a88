/*
 * The game scene's counters. Coins are read from the save once per run of the app, after the
 * loader, and then kept in memory across scene loads; each scene takes the higher of the kept best
 * and the saved one (which a merge may have raised meanwhile); the score starts at 0 in every
 * scene. Coins are saved when the app leaves.
 * GameOver saves and reports the run, then shows one screen: an interstitial (whose closing shows
 * the game-over screen), a due gift, the rate-us screen on a new best, or the game-over screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ScoreScript : MonoBehaviour {
	public static ScoreScript instance;
	public static bool loaded;
	public static int score;
	public static ObscuredInt coin = 0, best = 0;
	static bool savedRead;

	[SerializeField]
	Text scoreText, coinText, bestText;
	[SerializeField]
	GameObject rateUsScreen;
	[SerializeField]
	CoinRewardSystem coinReward;

	void Awake() {
		instance = this;
		score = 0;
		if (loaded && !savedRead) {
			savedRead = true;
			coin = ObscuredPrefs.GetInt("coin");
		}
		int savedBest = ObscuredPrefs.GetInt("best");
		if (savedBest > best) best = savedBest;
		bestText.text = best.ToString();
	}

	void Update() {
		scoreText.text = score.ToString();
		coinText.text = coin.ToString();
		if (StaticVars.gameStarted && !StaticVars.dead && !StaticVars.paused) {
			StaticVars.gamePlayTimer += Time.deltaTime;
			StaticVars.googleAdTimestamp += Time.deltaTime;
			StaticVars.adTimestamp += Time.deltaTime;
		}
	}

	// Coins paid outside a game over (rewarded video, offerwall, gift) are kept when the app leaves.
	void OnApplicationPause(bool paused) {
		if (paused) SaveCoins();
	}

	void OnApplicationQuit() {
		SaveCoins();
	}

	void SaveCoins() {
		ObscuredPrefs.SetInt("coin", coin);
		ObscuredPrefs.Save();
	}

	public void SetBest(int b) {
		best = b;
		bestText.text = b.ToString();
	}

	public void OfferWallReward(ObscuredInt coins) {
		coinReward.gameObject.SetActive(true);
		coinReward.StartCoins(coins);
	}

	public static void GameOver() {
		bool newBest = score > best;
		if (newBest) instance.SetBest(score);
		ObscuredPrefs.SetInt("best", best);
		ObscuredPrefs.SetInt("coin", coin);
		ObscuredPrefs.Save();
		GooglePlayManager.SaveScore(best);
		if (newBest) ServerConnectivity.instance.SendScore();
		AchievementsManager.instance.ProgressiveAchievement(AchievementsNames.five_rows, StaticVars.jumpsinaRowBest, 5);
		AchievementsManager.instance.ProgressiveAchievement(AchievementsNames.ten_rows, StaticVars.jumpsinaRowBest, 10);
		AchievementsManager.instance.ProgressiveAchievement(AchievementsNames.twenty_rows, StaticVars.jumpsinaRowBest, 20);
		AchievementsManager.instance.ProgressiveAchievement(AchievementsNames.forty_rows, StaticVars.jumpsinaRowBest, 40);
		AnalyticsManager.Log("game_over", new Dictionary<string, string> {
			{ "score", score.ToString() },
			{ "killer", StaticVars.killer }
		});
		if (StaticVars.tutorial) {
			StaticVars.tutorial = false;
			ObscuredPrefs.SetBool("tutorial", false);
			ObscuredPrefs.Save();
		}

		if (VideoAdsManager.ShowInter())
			return;
		if (NotificationManager.instance.giftTick <= System.DateTime.Now.Ticks) {
			StaticVars.askForNotification = !PlayerPrefs.HasKey("notify");
			instance.OfferWallReward(Random.Range(50, 101));
			NotificationManager.instance.SaveNotificationTime();
		} else if (newBest && !StaticVars.appRated) {
			instance.rateUsScreen.SetActive(true);
		} else {
			VideoAdsManager.Instance.gameOverScreen.SetActive(true);
		}
	}
}
