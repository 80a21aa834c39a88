/*
 * Forwards animation events from an obstacle variant to the parent ObstacleScript, opening or
 * closing its canPass window.
 */
using UnityEngine;

public class ObsEventListener : MonoBehaviour {
    private ObstacleScript obsScript;

	private void Awake() {
        obsScript = transform.parent.GetComponent<ObstacleScript>();
    }

    public void Passable() {
        obsScript.canPass = true;
    }

    public void NotPassable() {
        obsScript.canPass = false;
    }
}
