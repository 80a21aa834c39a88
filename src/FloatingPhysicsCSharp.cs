/*
 * Enabled by PlayerScript when the monkey lands in the water: holds the body at the water line
 * with no vertical speed, until the shark drags it down (goDown).
 */
using UnityEngine;

public class FloatingPhysicsCSharp : MonoBehaviour {
	[SerializeField]
	float waterLevel = -5.618f;
	[SerializeField]
	float speed = 5;
	Rigidbody rig;

	void Awake() {
		rig = GetComponent<Rigidbody>();
	}

	void Update() {
		if (StaticVars.goDown)
			return;
		Vector3 v = rig.velocity;
		v.y = 0;
		rig.velocity = v;
		Vector3 pos = transform.position;
		pos.y = Mathf.Lerp(pos.y, waterLevel, Time.deltaTime * speed);
		transform.position = pos;
	}
}
