/*
 * Keeps the world near the origin by shifting every registered transform back so the camera, the
 * first entry, ends at x = 5.4, then recycles what fell behind. Obstacles register themselves in
 * their own Start, while ropes are shifted separately and jumped ahead with their animation
 * rewound and frozen. The shift distance is broadcast through Moved so drifting props can correct
 * their own tracked positions. Awake must run before any MoveAllTransform call so that the list
 * exists and the camera sits at index 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {
    [SerializeField] private Transform cam;
    [SerializeField] private GameObject[] ropes;

    public static event System.Action<float> Moved;
    /// <summary>
    /// Shared registry; Awake puts the camera at index 0, and MoveAllTransform measures the shift
    /// from that entry.
    /// </summary>
    public static List<Transform> allSceneObjects;

    private float xRest;
    private Transform[] allSceneObjectsArray;

    private void Awake() {
        QualitySettings.SetQualityLevel(0);
        allSceneObjects = new List<Transform>();
        allSceneObjects.Add(cam);

        StaticVars.obsCounter = 0;
        StaticVars.faseCounter = 0;
        StaticVars.randomizeFase = true;
    }

    public void MoveAllTransform() {
        allSceneObjectsArray = allSceneObjects.ToArray();
        // Camera at x = 105.4 gives xRest = 100, so every active object moves back 100 and the
        // camera lands on 5.4.
        xRest = allSceneObjectsArray[0].position.x - 5.4f;

        foreach (Transform t in allSceneObjectsArray) {
            // Inactive objects such as hidden coins are not shifted, but they are still checked
            // against -18 below.
            if (t.gameObject.activeSelf) {
                t.position -= Vector3.right * xRest;
            }
            if (t.position.x < -18f) {
                if(t.gameObject.tag == "obs") {
                    t.GetComponent<ObstacleScript>().MoveAndChange();
                } else if (t.gameObject.tag == "coin") {
                    t.gameObject.SetActive(false);
                }
            }
        }

        foreach (GameObject c in ropes) {
            c.transform.position -= Vector3.right * xRest;
            if (c.transform.position.x < -15) {
                c.transform.position += Vector3.right * 27;
                Animator ani = c.GetComponent<Animator>();
                // Rewinds state "ani" to its first frame and freezes it with speed 0.
                ani.Play("ani", 0, 0);
                ani.speed = 0;

            }
        }

        if (Moved != null) Moved(xRest);
    }
}
