/*
 * Spins its object continuously: about local x at the set speed for a loading spinner, otherwise
 * about y at a random 10 to 30 degrees per second in a random direction.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {
    [SerializeField]
    private float speed;
    [SerializeField]
    private bool loadingRotation;

    [SerializeField]
    private float minSpeed = 10;
    [SerializeField]
    private float maxSpeed = 30;

    void Awake()
    {
        if (!loadingRotation)
        {
            speed = Random.Range(minSpeed, maxSpeed) * Mathf.Sign(Random.value - 0.5f);
        }
    }

    void Update()
    {
        if (loadingRotation)
            transform.Rotate(Vector3.right, speed * Time.deltaTime);
        else
            transform.Rotate(Vector3.up, speed * Time.deltaTime);
    }
}
