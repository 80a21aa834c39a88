/*
 * Pause panel: Pause stops time and shows it; resume hides it and gives back the time scale the
 * run had (1, or 0 while the tutorial's tap-now waits); retry leaves the pause for a fresh run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseScreenScript : MonoBehaviour {
	public static PauseScreenScript Instance;

	[SerializeField]
	GameObject panel;
	[SerializeField]
	Button resume, retry;
	[SerializeField]
	AudioSource au;
	float timeScale = 1;

	void Awake() {
		Instance = this;
		StaticVars.paused = false;
		panel.SetActive(false);
		UIRippleEffect.Listen(resume, au, Resume);
		UIRippleEffect.Listen(retry, au, delegate {
			StaticVars.paused = false;
			Time.timeScale = 1;
			SceneManager.LoadScene(1);
		});
	}

	public void Pause() {
		if (StaticVars.paused)
			return;
		StaticVars.paused = true;
		timeScale = Time.timeScale;
		Time.timeScale = 0;
		panel.SetActive(true);
	}

	void Resume() {
		StaticVars.paused = false;
		Time.timeScale = timeScale;
		panel.SetActive(false);
	}
}
