/*
 * Shows a rate prompt whose buttons each need two presses. While the ripple effect has not ended,
 * a press starts a transition on that button and plays the sound. A press after it has ended acts.
 * Yes opens the store page, stores the rated flag both in obscured prefs and in the static field,
 * logs an event, then closes. Escape also closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsScreen : MonoBehaviour
{
    [SerializeField]
    Button yes, no;
    [SerializeField]
    GameObject gameOverScreen;
    [SerializeField]
    AudioSource au;
    void Awake()
    {
        this.yes.onClick.AddListener(() =>
        {
            if (UIRippleEffect.Instance.ended) { RateThisApp(); }
            else
            {

                UIRippleEffect.Instance.AddTransition(this.yes);
                au.Play();
            }
        });
        this.no.onClick.AddListener(() =>
        {
            if (UIRippleEffect.Instance.ended) { Close(); }
            else {
                UIRippleEffect.Instance.AddTransition(this.no);
                au.Play();
            }
        });
    }

    void RateThisApp()
    {
        Application.OpenURL("market://details?id=com.zalvirex.monkeyrope");
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("apprated", true);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
        StaticVars.appRated = true;
        AnalyticsManager.Log("app_rate_pressed", new System.Collections.Generic.Dictionary<string, string>() { { "","" } });
        Close();
    }
    void Close()
    {
        // Each way out brings the game-over screen back before hiding this prompt.
        gameOverScreen.SetActive(true);
        this.gameObject.SetActive(false);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Close();
    }
}
