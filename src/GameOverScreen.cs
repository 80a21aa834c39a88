/*
 * The game-over screen. It is built active so that Awake hands it to VideoAdsManager (which lives
 * on from the loader scene) and wires the buttons, then it hides itself until a game over.
 * Continue plays a rewarded video and, once a run, revives the monkey where it fell; the
 * notifications prompt's answers are kept in the "notify" pref and lead back to this screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverScreen : MonoBehaviour {
	static GameOverScreen instance;

	[SerializeField]
	Text scoreText, bestText;
	[SerializeField]
	Button continueButton, coinsButton, offerwallButton, shareButton, retryButton;
	[SerializeField]
	GameObject notificationsUI;
	[SerializeField]
	Button notifyYes, notifyNo;
	[SerializeField]
	AudioSource au;
	bool continued;

	void Awake() {
		instance = this;
		VideoAdsManager.Instance.gameOverScreen = gameObject;
		UIRippleEffect.Listen(continueButton, au, delegate {
			VideoAdsManager.Instance.forCoins = false;
			VideoAdsManager.ShowAd();
		});
		UIRippleEffect.Listen(coinsButton, au, delegate {
			VideoAdsManager.Instance.forCoins = true;
			VideoAdsManager.ShowAd();
		});
		UIRippleEffect.Listen(offerwallButton, au, delegate { VideoAdsManager.Instance.ShowOfferWall(); });
		UIRippleEffect.Listen(shareButton, au, delegate { FindObjectOfType<GeneralSharing>().Share(); });
		UIRippleEffect.Listen(retryButton, au, delegate { SceneManager.LoadScene(1); });
		UIRippleEffect.Listen(notifyYes, au, delegate {
			NotificationManager.instance.AuthNotifications();
			Notify(1);
		});
		UIRippleEffect.Listen(notifyNo, au, delegate { Notify(0); });
		gameObject.SetActive(false);
	}

	void OnEnable() {
		scoreText.text = ScoreScript.score.ToString();
		bestText.text = ScoreScript.best.ToString();
		continueButton.gameObject.SetActive(!continued);
	}

	void Notify(int answer) {
		PlayerPrefs.SetInt("notify", answer);
		PlayerPrefs.Save();
		notificationsUI.SetActive(false);
		gameObject.SetActive(true);
	}

	public static void VideoAdHadorCantDisplay(bool revive) {
		if (revive) {
			instance.continued = true;
			FindObjectOfType<PlayerScript>().Revive();
			instance.gameObject.SetActive(false);
		} else {
			instance.gameObject.SetActive(true);
		}
	}
}
