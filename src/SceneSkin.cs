/*
 * Shows the child whose index equals the value of StaticVars.scene. At runtime only child 0 is
 * hidden first; in editor mode every active child is hidden.
 */
using UnityEngine;

public class SceneSkin : MonoBehaviour {

    void Awake()
    {
        EnableScene(StaticVars.scene, false);
    }

    public void EnableScene(Scene s, bool editorMode)
    {
        if (editorMode)
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                    transform.GetChild(i).gameObject.SetActive(false);
            }
        else
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        transform.GetChild((int)s).gameObject.SetActive(true);
    }
}
