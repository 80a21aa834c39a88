/*
 * Spins the coin about its up axis at 100 degrees per second, but only after the game has started.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (!StaticVars.gameStarted) {
			return;
		}
		transform.Rotate (Vector3.up, Time.deltaTime * 100);
	}
}
