/*
 * Animates an obstacle variant whose four children circle in the local y-z plane on a pulsing
 * radius. In the tutorial it also drives the parent ObstacleScript's canPass, which is open only
 * while the radius is above its resting value and growing.
 */
using UnityEngine;

public class Obs7 : MonoBehaviour {
    public float scaleSpeed = 3; // the bigger this value, the faster it scales
    
    private Transform[] t;
    private ObstacleScript obsScript;
    private float radio = 1;
    private float rotationSpeed = 2;
    private float radioFixed = 0.8f;
    private float radioDelta = 0.5f;
    private float tempRadio;

    private void Awake() {
        obsScript = transform.parent.GetComponent<ObstacleScript>();
        t = new Transform[4];
        // Only children 1 to 4 orbit; child 0 is left alone.
        for (int i = 1; i < 5; i++) {
            t[i-1] = transform.GetChild(i);
        }
	}

    private void Update() {
	    for (int i = 0; i < 4; i++) {
            // Spaces the four parts 90 degrees apart around the circle.
            float offset = Mathf.Deg2Rad* i * 90;
            t[i].localPosition = new Vector3(0, Mathf.Sin(Time.time * rotationSpeed+offset), Mathf.Cos(Time.time * rotationSpeed + offset)) * radio;
        }
        // The radius swings between 0.3 and 1.3 and is applied to the positions on the next frame.
        radio = Mathf.Sin(Time.time * scaleSpeed) * radioDelta + radioFixed;

        if (StaticVars.tutorial) {
            if (radio > radioFixed && radio > tempRadio) obsScript.canPass = true;
            else obsScript.canPass = false;
            tempRadio = radio;
        }
    }
}
