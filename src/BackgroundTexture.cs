/*
 * Picks the background texture and water colour by indexing both arrays with StaticVars.scene, so
 * each array needs one entry per Scene value in enum order.
 */
using UnityEngine;

public class BackgroundTexture : MonoBehaviour {
	[SerializeField]
	Texture2D[] textures;
    [SerializeField]
    Color[] waterColor;
    [SerializeField]
    MeshRenderer waterMesh;
	// Use this for initialization
	void Awake () {
		Texture2D t2d = textures [(int)StaticVars.scene];
		if (t2d != null) {
			GetComponent<MeshRenderer> ().material.SetTexture ("_MainTex", t2d);
		} else {
			// A null slot hides the background rather than keeping the material's texture.
			GetComponent<MeshRenderer> ().enabled = false; 
		}
        waterMesh.material.color = waterColor[(int)StaticVars.scene];
        // The pirate scene also resizes and moves the water.
        if (StaticVars.scene == Scene.pirate) {
            waterMesh.transform.localScale = new Vector3(37, 1, 13.71f);
            waterMesh.transform.position = new Vector3(-6, -6.04f, 6);
        }
	}
}
