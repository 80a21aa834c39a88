/*
 * The game scene's menu. The run starts with the first tap on the play area, which also hides the
 * menu; PlayerScript makes the jump from the same tap. Menu buttons are clicked through the UI
 * and do not count as taps. Escape (the back key) on the menu, with no other screen open, asks
 * whether to close the game. The social pair (leaderboard, achievements) and the sign-in button
 * take turns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameButtons : MonoBehaviour {
	public static GameButtons Instance;

	[SerializeField]
	GameObject menu, tutorialUI, configScreen, mysteryScreen, mysteryBox, exitPrompt;
	[SerializeField]
	Button shop, settings, mystery, skip, signIn, leaderboard, achievements, exitYes, exitNo;
	[SerializeField]
	AudioSource au;

	void Awake() {
		Instance = this;
		StaticVars.gameStarted = false;
		menu.SetActive(true);
		tutorialUI.SetActive(StaticVars.tutorial);
		UIRippleEffect.Listen(shop, au, delegate { SceneManager.LoadScene(2); });
		UIRippleEffect.Listen(settings, au, delegate { configScreen.SetActive(true); });
		UIRippleEffect.Listen(mystery, au, delegate {
			mysteryScreen.SetActive(true);
			mysteryBox.SetActive(true);
			MusicScript.Mute();
		});
		UIRippleEffect.Listen(skip, au, delegate {
			StaticVars.tutorial = false;
			ObscuredPrefs.SetBool("tutorial", false);
			ObscuredPrefs.Save();
			// A fresh scene drops the tutorial's fixed obstacles and any tap-now freeze.
			SceneManager.LoadScene(1);
		});
		UIRippleEffect.Listen(signIn, au, delegate { GooglePlayManager.Auth(true); });
		UIRippleEffect.Listen(leaderboard, au, delegate { GooglePlayManager.ShowLeaderBoard(); });
		UIRippleEffect.Listen(achievements, au, delegate { GooglePlayManager.ShowAchievements(); });
		UIRippleEffect.Listen(exitYes, au, delegate { Application.Quit(); });
		UIRippleEffect.Listen(exitNo, au, delegate { exitPrompt.SetActive(false); });
		if (GooglePlayManager.instance.auth && GoogleGPGS.Instance().IsUserLoggedIn())
			ShowSocialButtons();
		else
			HideSocialButtons();
	}

	// A screen's own Escape may close it earlier in the same frame: as the last Update left it counts too.
	bool screenWasOpen;

	void Update() {
		bool screenOpen = configScreen.activeSelf || mysteryScreen.activeSelf;
		if (!StaticVars.gameStarted && Input.GetKeyDown(KeyCode.Escape) && !screenOpen && !screenWasOpen)
			exitPrompt.SetActive(true);
		screenWasOpen = screenOpen;
		if (StaticVars.gameStarted || !Input.GetButtonDown("Fire1"))
			return;
		StaticVars.gameStarted = true;
		menu.SetActive(false);
		// The obstacles stood still on the menu (ObstacleScript.Start froze them); the run sets them going.
		foreach (Transform t in GameManager.allSceneObjects) {
			ObstacleScript o = t.GetComponent<ObstacleScript>();
			if (o == null) continue;
			if (o.ani != null) o.ani.enabled = true;
			else o.obs7.enabled = true;
		}
	}

	public void ShowSocialButtons() {
		signIn.gameObject.SetActive(false);
		leaderboard.gameObject.SetActive(true);
		achievements.gameObject.SetActive(true);
	}

	public void HideSocialButtons() {
		signIn.gameObject.SetActive(true);
		leaderboard.gameObject.SetActive(false);
		achievements.gameObject.SetActive(false);
	}
}
