/*
 * Controls a Light's colour. Awake picks the default colour from colors by the scene index and
 * disables the component so Update stays idle. GoToWhite turns Update on to fade toward colors[0],
 * and GoToDefault snaps straight back to the default.
 */
using System.Collections;
using UnityEngine;

public class LightScript : MonoBehaviour
{
    private Light lig;
    [SerializeField]
    Color[] colors;

    Color defaultColor;
    Color targetColor;
    public bool lightSelected;

    private void Awake()
    {
        lig = GetComponent<Light>();
        defaultColor = colors[(int)StaticVars.scene];
        lig.color = defaultColor;
        enabled = false;
    }

    public void TurnOffLight()
    {
        lig.enabled = false;
        StartCoroutine(CheckLight());
    }

    IEnumerator CheckLight()
    {
        // Waits one frame at a time while the light is off and an object named "LogoLorlanix"
        // still exists.
        while (!lig.enabled && GameObject.Find("LogoLorlanix") != null)
        {
            yield return null;
        }

        lig.enabled = true;
    }

    private void Update()
    {
        lig.color = Color.Lerp(lig.color, targetColor, Time.deltaTime * 10f);

        // Color equality in Unity is approximate, so the fade ends once the lerp gets close enough
        // to the target.
        if (lig.color == targetColor)
        {
            enabled = false;
        }
    }

    public void GoToWhite()
    {
        targetColor = colors[0];
        enabled = true;

    }
    public void GoToDefault()
    {
        lig.color = defaultColor;

    }

}
