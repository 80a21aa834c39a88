/*
 * Keeps this object pinned 0.1 units below the player every frame.
 */
using UnityEngine;

public class MonkeyOnWaterPS : MonoBehaviour {
    [SerializeField] private Transform player;

    private void Update() {
        transform.position = player.position - Vector3.up * 0.1f;
    }
}
