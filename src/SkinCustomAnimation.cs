/*
 * Plays the skin's animation only while jumping: each new jump restarts the default state from the
 * start, landing freezes it, and once dead the speed is left as it is.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SkinCustomAnimation : MonoBehaviour {
    private Animator ani;

    void Awake()
    {
        ani = GetComponent<Animator>();
    }
    void Update()
    {
        if (StaticVars.dead) return;

        if (StaticVars.jumping && ani.speed == 0)
        {
            ani.speed = 1;
            ani.Play(0, 0, 0);
        }
        else if (!StaticVars.jumping && ani.speed == 1)
        {
            ani.speed = 0;
        }
    }
}
