/*
 * Registers with GameManager and wraps scenery: past x = -37 it jumps ahead 67.2 units, two
 * 33.6-wide tiles.
 */
using UnityEngine;

public class SceneScript : MonoBehaviour
{

    void Start()
    {
        GameManager.allSceneObjects.Add(transform);
    }
    void Update()
    {
        if (transform.position.x < -37)
            transform.position += Vector3.right * 33.6f * 2;
    }
}
