/*
 * Manages one obstacle slot that holds several variant children, with only the chosen one switched
 * on. Start registers the slot with GameManager, picks the variant (fixed by rand in the
 * tutorial), randomly shows its child 0, and records the variant's base speed while its Animator
 * or Obs7 stays disabled. When GameManager finds the slot behind, MoveAndChange jumps it 27 units
 * ahead and rolls a new variant. Setting canPass multiplies the active variant's speed by
 * StaticVars.difficulty while passable and restores the base speed otherwise.
 */
using UnityEngine;

public class ObstacleScript : MonoBehaviour {
	[HideInInspector] public bool canPass { get { return _canPass; }
            set { 
        if (ani) ani.speed = value ? speed * StaticVars.difficulty : speed;
        else if (obs7) obs7.scaleSpeed = value ? speed * StaticVars.difficulty : speed; 
        
        _canPass = value; } }
	[HideInInspector] public Animator ani;
	[HideInInspector] public Obs7 obs7;

	[SerializeField] private int rand = 1;

	private bool _canPass;
	private float speed = 1;

	private void Start() {
		// Only the first obstacle to start picks a fase; the cleared flag blocks the rest until
		// GameManager.Awake sets it again.
		if (StaticVars.randomizeFase) StaticVars.currentFase = Random.Range(0, StaticVars.fasesCombinations.Length);
		StaticVars.randomizeFase = false;

		GameManager.allSceneObjects.Add(transform);

		if (!StaticVars.tutorial)
			rand = StaticVars.RandomChild();

        transform.GetChild(rand).gameObject.SetActive(true);
		ani = transform.GetChild(rand).GetComponent<Animator>();
        transform.GetChild(rand).GetChild(0).gameObject.SetActive(RandomBool(0.6f));

		if (ani != null) {
			ani.enabled = false;
			speed = ani.speed;
		}
		else {
			obs7 = transform.GetChild(rand).GetComponent<Obs7>();
			obs7.enabled = false;
			speed = obs7.scaleSpeed;
		}	
	}

    public void MoveAndChange() {
        transform.position += Vector3.right * 27;
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild(i).gameObject.activeSelf) transform.GetChild(i).gameObject.SetActive(false);
		}
        rand = StaticVars.RandomChild();
        transform.GetChild(rand).gameObject.SetActive(true);
        transform.GetChild(rand).GetChild(0).gameObject.SetActive(RandomBool(rand != 0 ? 0.6f : 0.1f));
        ani = transform.GetChild(rand).GetComponent<Animator>();
        obs7 = transform.GetChild(rand).GetComponent<Obs7>();
        speed = ani != null ? ani.speed : obs7.scaleSpeed;
		// Goes through the setter, so the base speed is applied again.
		canPass = false;
    }

    private bool RandomBool(float chance) {
        // Returns true with probability 1 - chance, so 0.6 gives 40% and 0.1 gives 90%.
        if (Random.value > chance) return true;
        return false;
    }
}
