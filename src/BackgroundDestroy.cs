/*
 * DestroyCanvas unmutes music, removes the logo if one is set, drops quality to level 0 and
 * destroys this object's parent.
 */
using UnityEngine;

public class BackgroundDestroy : MonoBehaviour {
    [SerializeField]
    GameObject logo;
	public void DestroyCanvas() {
		MusicScript.Unmute ();
        if (logo != null) {
            Destroy(logo);
        }
        QualitySettings.SetQualityLevel(0);
        Destroy(transform.parent.gameObject);
	}
	public void DestroyThis() {
		Destroy (gameObject);
	}
}
