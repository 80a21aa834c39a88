/*
 * Keeps this ambience object active only in the city scene.
 */
using UnityEngine;

public class AmbienceExtraSound : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if (StaticVars.scene != Scene.city) {
			gameObject.SetActive (false);
		}
	}
}
