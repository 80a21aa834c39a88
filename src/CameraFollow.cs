/*
 * Keeps the camera 5.4 ahead of the monkey along x. GameManager measures the world shift from the
 * camera's place, so after each catch the world moves back by the monkey's x and the camera lands
 * on 5.4 again.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	[SerializeField]
	Transform target;
	[SerializeField]
	float offset = 5.4f;

	void Update() {
		Vector3 pos = transform.position;
		pos.x = target.position.x + offset;
		transform.position = pos;
	}
}
