/*
 * Pulses scale as a sine wave around the starting y scale on the chosen axis, or x and y together,
 * and restores a uniform start scale when disabled.
 */
using UnityEngine;

public class SquashScript : MonoBehaviour
{
    [SerializeField]
    private float amount = 0.1f;
    [SerializeField]
    private float speed = 1;
    [SerializeField]
    private Axis axis = Axis.y;
    private float startScale = 1;
    Vector3 v = Vector3.one;

    void Awake()
    {
        // Only the y scale is read, so every axis starts at it: a scale of (2, 3, 2) becomes (3,
        // 3, 3).
        startScale = transform.localScale.y;
        v *= startScale;
    }

	void Update ()
    {
        switch(axis)
        {
            case Axis.x:
                {
                    // With amount 0.1 and start 1 the scale swings from 0.9 to 1.1 with a period
                    // of 2π/speed seconds.
                    v.x = startScale + Mathf.Sin(Time.time * speed) * amount;
                    break;
                }
            case Axis.y:
                {
                    v.y = startScale + Mathf.Sin(Time.time * speed) * amount;
                    break;
                }
            case Axis.z:
                {
                    v.z = startScale + Mathf.Sin(Time.time * speed) * amount;
                    break;
                }
            case Axis.xy:
                {
                    v.x = startScale + Mathf.Sin(Time.time * speed) * amount;
                    v.y = startScale + Mathf.Sin(Time.time * speed) * amount;
                    break;
                }
        }
        transform.localScale = v;
    }
    void OnDisable()
    {
        transform.localScale = Vector3.one * startScale;
    }
}
