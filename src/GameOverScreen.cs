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
		Listen(continueButton, delegate {
			VideoAdsManager.Instance.forCoins = false;
			VideoAdsManager.ShowAd();
		});
		Listen(coinsButton, delegate {
			VideoAdsManager.Instance.forCoins = true;
			VideoAdsManager.ShowAd();
		});
		Listen(offerwallButton, delegate { VideoAdsManager.Instance.ShowOfferWall(); });
		Listen(shareButton, delegate { FindObjectOfType<GeneralSharing>().Share(); });
		Listen(retryButton, delegate { SceneManager.LoadScene(1); });
		Listen(notifyYes, delegate {
			NotificationManager.instance.AuthNotifications();
			Notify(1);
		});
		Listen(notifyNo, delegate { Notify(0); });
		gameObject.SetActive(false);
	}

	void Listen(Button b, UnityEngine.Events.UnityAction action) {
		b.onClick.AddListener(delegate {
			if (!UIRippleEffect.Instance.ended) {
				au.Play();
				UIRippleEffect.Instance.AddTransition(b);
			} else
				action();
		});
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
