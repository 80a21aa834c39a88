/*
 * Applies the selected skin at Awake. Under the first child, each part shows its sub-child at the
 * skin's index and hides the default sub-child 0. PlayerScript's sounds come from that skin's
 * SoundsLibrary entry. The select clips of every skin are gathered into StaticVars.selectClips
 * only when it is still null.
 */
using UnityEngine;

public class SkinScript : MonoBehaviour
{
    [SerializeField]
    private SoundsLibrary[] soundsLibrary;

    void Awake()
    {
        Transform mesh = transform.GetChild(0);
        int skinIndex = (int)StaticVars.skin;
        for (int i = 0; i < mesh.childCount; i++)
        {
            Transform child = mesh.GetChild(i);
            // Skin 0 is the default sub-child itself, so it is not hidden.
            if (skinIndex != 0)
                child.GetChild(0).gameObject.SetActive(false);
            child.GetChild(skinIndex).gameObject.SetActive(true);
        }
        PlayerScript ps = GetComponent<PlayerScript>();
        ps.coinCollectSound = soundsLibrary[skinIndex].coinCollectSound;
        ps.sounds = soundsLibrary[skinIndex].sounds;
        ps.collisionSound = soundsLibrary[skinIndex].collisionSound;

        if (StaticVars.selectClips == null)
        {
            AudioClip[] tmp = new AudioClip[soundsLibrary.Length];
            for (int i = 0; i < soundsLibrary.Length; i++)
            {
                tmp[i] = soundsLibrary[i].select;
            }
            StaticVars.selectClips = tmp;
        }
    }
}
