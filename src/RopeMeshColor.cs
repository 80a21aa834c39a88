/*
 * Tints the rope material with the colors entry indexed by the current scene.
 */
using UnityEngine;

public class RopeMeshColor : MonoBehaviour {

	void Awake () {
        GetComponent<SkinnedMeshRenderer>().material.color = colors[(int)StaticVars.scene];
	}
    [SerializeField]
    Color[] colors;
}
