/*
 * Moves a background prop back and forth along x between -27 and 20 once the game starts,
 * optionally bobbing it in y. Its position is tracked in pos, which GameManager.Moved shifts so
 * the world shift does not disturb the patrol, and Update writes pos to the transform. Props with
 * rot flip to face the travel direction and may swap textures at each turnaround. Other props turn
 * smoothly toward view.
 */
using UnityEngine;

public class MovingSceneObject : MonoBehaviour {
	[SerializeField] private bool rot;
	[SerializeField] private Transform view;

	private float yOrigin;
	/// <summary>
	/// The sign of speed alone sets the travel direction, because direction always stays
	/// Vector3.right.
	/// </summary>
	private float speed = 2;

    [SerializeField] private Movement movement;
    [SerializeField] private float publicSpeed = 5;
    [SerializeField] private float movementSpeed = 5;
    [SerializeField] private float movementRange = 0.2f;
    [SerializeField] private Texture2D[] carTextures;

    private Vector3 direction = Vector3.right;
	private Vector3 pos = Vector3.zero;

	private void OnEnable() {
		GameManager.Moved += Move;
	}

	private void Start() {
		pos = transform.position;
		yOrigin = pos.y;
		speed = publicSpeed;
	}

	private void Move(float dist) {
		pos -= Vector3.right * dist;
	}

	private void ChangeCarTexture() {
		// With one texture or none, the material is left unchanged.
		if (carTextures.Length > 1) {
			GetComponent<MeshRenderer>().material.mainTexture = carTextures[Random.Range(0, carTextures.Length)];
		}
	}

	private void Update() {
		if (!StaticVars.gameStarted) return;

		if (pos.x > 20) {
			speed = -publicSpeed;
			if (rot) {
				transform.rotation = Quaternion.Euler(0, -90, 0);
				ChangeCarTexture();
            }
		}
		else if (pos.x < -27) {
			speed = publicSpeed;
			if (rot) {
				transform.rotation = Quaternion.Euler(0, 90, 0);
				ChangeCarTexture();
            }
        }

		if (!rot && view != null) {
			Vector3 t = new Vector3(view.position.x, pos.y, view.position.z);
			// A lerp factor of deltaTime * 10 eases the facing toward view instead of snapping to
			// it.
			transform.forward = Vector3.Lerp(transform.forward, (t - pos).normalized, Time.deltaTime * 10).normalized;
		}

		pos += direction * speed * Time.deltaTime;

		switch (movement) {
			case Movement.random:
				// Bobs ±movementRange around yOrigin.
				transform.position = new Vector3(pos.x, yOrigin + (Mathf.Sin(Time.time * movementSpeed) * movementRange), pos.z);
				break;
			case Movement.jump:
				// Abs keeps the offset at or above yOrigin, so the prop hops instead of bobbing.
				transform.position = new Vector3(pos.x, yOrigin + Mathf.Abs(Mathf.Sin(Time.time * movementSpeed) * movementRange), pos.z);
				break;
			case Movement.none:
				transform.position = new Vector3(pos.x, yOrigin, pos.z);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Moved is static, so without this the handler would still be called after the object is
	/// disabled.
	/// </summary>
	private void OnDisable() {
		GameManager.Moved -= Move;
	}
}
