/*
 * Button feedback. A first click on a button calls AddTransition, which grows the ripple image over
 * the button for a moment (in real time, so it also works while time is stopped), then clicks the
 * button again with ended set, so that the second pass runs the button's action.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIRippleEffect : MonoBehaviour {
	public static UIRippleEffect Instance;
	public bool ended;

	[SerializeField]
	Image ripple;
	[SerializeField]
	float duration = 0.2f;
	bool playing;

	void Awake() {
		Instance = this;
		if (ripple != null)
			ripple.gameObject.SetActive(false);
	}

	// The listener the screens' buttons get, as ConfigScreen's: the first click plays the click sound
	// and the ripple, whose end clicks again with ended set, which runs the action.
	public static void Listen(Button b, AudioSource au, UnityEngine.Events.UnityAction action) {
		b.onClick.AddListener(delegate {
			if (!Instance.ended) {
				au.Play();
				Instance.AddTransition(b);
			} else
				action();
		});
	}

	public void AddTransition(Button b) {
		if (playing)
			return;
		StartCoroutine(Ripple(b));
	}

	IEnumerator Ripple(Button b) {
		playing = true;
		if (ripple != null) {
			ripple.transform.position = b.transform.position;
			ripple.gameObject.SetActive(true);
		}
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < duration) {
			if (ripple != null)
				ripple.transform.localScale = Vector3.one * (Time.realtimeSinceStartup - start) / duration;
			yield return null;
		}
		if (ripple != null)
			ripple.gameObject.SetActive(false);
		playing = false;
		ended = true;
		b.onClick.Invoke();
		ended = false;
	}
}
