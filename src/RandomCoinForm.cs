/*
 * Each time it is enabled, shows exactly one randomly chosen child, gives that child's animator a
 * random speed between 0.5 and 0.8, and reactivates all of the chosen child's own children.
 */
using UnityEngine;

public class RandomCoinForm: MonoBehaviour{
	void OnEnable(){
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild (i).gameObject.activeSelf) {
				transform.GetChild (i).gameObject.SetActive (false);
			}
		}
		int random = Random.Range (0, transform.childCount);
		transform.GetChild (random).gameObject.SetActive (true);
		Animator animator = transform.GetChild (random).GetComponent<Animator> ();
		if (animator) {
			animator.speed = Random.Range (0.5f, 0.8f);
		}
		for (int i = 0; i < transform.GetChild (random).childCount; i++) {
			if (!transform.GetChild(random).GetChild(i).gameObject.activeSelf) {
				transform.GetChild (random).GetChild (i).gameObject.SetActive (true);
			}
		}
	}
}
