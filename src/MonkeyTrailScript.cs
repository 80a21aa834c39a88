/*
 * The monkey's trail, shown while it flies between ropes.
 */
using UnityEngine;

public class MonkeyTrailScript : MonoBehaviour {
	public static MonkeyTrailScript instance;

	[SerializeField]
	GameObject trail;

	void Awake() {
		instance = this;
		SetEnable(false);
	}

	public void SetEnable(bool on) {
		trail.SetActive(on);
	}
}
