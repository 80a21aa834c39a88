/*
 * Receives animation events from the monkey's Animator child, resetting the jump streak and, only
 * in the tutorial, toggling the parent PlayerScript's canPass.
 */
using UnityEngine;

public class MonkeyAnimatorEvent : MonoBehaviour {
	private PlayerScript playerScript;

	private void Awake() {
		playerScript = transform.parent.GetComponent<PlayerScript>();
	}

	public void InBack() {
		StaticVars.jumpsinaRow = 0;
	}

	public void CanPass() {
		if (!StaticVars.tutorial) return;
		playerScript.canPass = true;
	}

	public void CantPass() {
		if (!StaticVars.tutorial) return;
		playerScript.canPass = false;
	}
}
