/*
 * Keeps a rope's animation frozen with its colliders on. StartRope disables the colliders and
 * plays it; once the speed is back at 0, as Revive sets it, Update turns the colliders on again.
 */
using UnityEngine;

public class RopeScript : MonoBehaviour
{

    [SerializeField]
    public Animator animator;
    [SerializeField]
    private CapsuleCollider[] colliders;
    public Transform spawnPoint;

    void Awake()
    {
        if (animator.speed > 0) animator.speed = 0;
    }

    void Start()
    {
        // Stays disabled until StartRope, so Update only polls after a catch.
        enabled = false;
    }
	
    public void StartRope()
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }
        if (animator.speed == 0)
            animator.speed = 1;
        enabled = true;
    }

	void Update ()
    {
        if (animator.speed == 0)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = true;
            }
        }
	}
}
