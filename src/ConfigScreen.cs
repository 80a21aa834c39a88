/*
 * Builds the settings menu and wires its controls: volume sliders, language choice, the remove-ads
 * purchase and the notification toggle. Awake reads saved state from PlayerPrefs and the ad and
 * notification singletons, then attaches every listener. Most buttons share one gate: while
 * UIRippleEffect.Instance.ended is false, a click only plays a sound and starts the ripple, and
 * the real action runs only once it is true. Purchase results arrive through SmartIAPAgent events,
 * which are subscribed only while the menu is enabled, and both routes end in SetRemoveAdsTrue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ConfigScreen : MonoBehaviour
{
    public static ConfigScreen instance;

    [SerializeField] Slider musicSlider, soundSlider;
    [SerializeField] Button closeButton;
    AudioSource au;
    [SerializeField] MusicScript sounds;
    [SerializeField] Button languageButton;
    [SerializeField] GameObject languageScreen;


    [SerializeField]
    Button restorePurchases, noAds;

    [SerializeField]
    Button notificationsToggle;

    [SerializeField]
    Color disabledColor;

    [SerializeField] Button english, spanish, portuguese;

    void Awake()
    {
        instance = this;
        au = transform.parent.GetComponent<AudioSource>();
        // The listener is not attached yet, so setting the value here does not push it into
        // MusicScript.volume.
        if (PlayerPrefs.HasKey("mvol"))
        {
            musicSlider.value = PlayerPrefs.GetFloat("mvol");
        }
        if (VideoAdsManager.Instance.removeAds)
        {
            DisableNoAdsBtn();
        }
        if (!NotificationManager.instance.canNotify)
        {
            notificationsToggle.GetComponent<Image>().color = disabledColor;
        }

        closeButton.onClick.AddListener(delegate
        {
            if (!UIRippleEffect.Instance.ended)
            {
                au.Play();
                UIRippleEffect.Instance.AddTransition(closeButton);
            }
            else
                CloseMenu();
         });

        musicSlider.onValueChanged.AddListener(delegate (float v)
        {
            MusicScript.volume = v;
        });
        soundSlider.onValueChanged.AddListener(delegate (float v)
        {
            sounds.soundVolume(v);
        });
        // Unlike the music slider, this runs after the listener is attached, so it also calls
        // sounds.soundVolume with the current value.
        soundSlider.value = sounds.GetSoundVolume();
        languageButton.onClick.AddListener(delegate
        {
            if (!UIRippleEffect.Instance.ended)
            {
                au.Play();
                UIRippleEffect.Instance.AddTransition(languageButton);
            }
            else
                languageScreen.SetActive(true);
        });

        // The restore button is destroyed at startup, so it never gets a listener.
        Destroy(restorePurchases.gameObject);


        noAds.onClick.AddListener(delegate
        {
            // Once ads are removed, the click is ignored before any ripple or sound.
            if (VideoAdsManager.Instance.removeAds)
                return;
            if (!UIRippleEffect.Instance.ended)
            {
                au.Play();
                UIRippleEffect.Instance.AddTransition(noAds);
            }
            else
            SmartIAP.Instance().Purchase("com.zalvirex.monkeyrope.removeads");
        });

        notificationsToggle.onClick.AddListener(delegate
        {
            if (!UIRippleEffect.Instance.ended)
            {
                au.Play();
                UIRippleEffect.Instance.AddTransition(notificationsToggle);
            }
            else
            {
                // Turning notifications on asks for authorization; turning them off only clears
                // canNotify. Either way, "notify" stores the choice as 1 or 0.
                if (!NotificationManager.instance.canNotify)
                {
                    NotificationManager.instance.AuthNotifications();
                    PlayerPrefs.SetInt("notify", 1);
                    notificationsToggle.GetComponent<Image>().color = Color.white;
                }
                else
                {
                    NotificationManager.instance.canNotify = false;
                    PlayerPrefs.SetInt("notify", 0);
                    notificationsToggle.GetComponent<Image>().color = disabledColor;
                }
                PlayerPrefs.Save();
            }
        });


        english.onClick.AddListener(delegate
        {
            if(!UIRippleEffect.Instance.ended)
            {
                au.Play();
                UIRippleEffect.Instance.AddTransition(english);
            }
            else
                SetLangAndRestart(SystemLanguage.English);

        });
        spanish.onClick.AddListener(delegate
        {
            if (!UIRippleEffect.Instance.ended)
            {
                au.Play();
                UIRippleEffect.Instance.AddTransition(spanish);
            }
            else
                SetLangAndRestart(SystemLanguage.Spanish);

        });
        portuguese.onClick.AddListener(delegate
        {
            if (!UIRippleEffect.Instance.ended)
            {
                au.Play();
                UIRippleEffect.Instance.AddTransition(portuguese);
            }
            else
                SetLangAndRestart(SystemLanguage.Portuguese);

        });
    }

    /// <summary>
    /// Greys out and locks the remove-ads button. It is used at startup and after a purchase or
    /// ownership callback.
    /// </summary>
    public void DisableNoAdsBtn()
    {
        noAds.GetComponent<Image>().color = disabledColor;
        noAds.interactable = false;
    }

    /// <summary>
    /// Escape goes through CloseMenu without the ripple gate.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            CloseMenu();
    }

    /// <summary>
    /// Awake has already run by now, so the buttons exist before purchase callbacks can arrive.
    /// Unsubscribing in OnDisable keeps a hidden menu from handling them.
    /// </summary>
    private void OnEnable()
    {
        SmartIAPAgent.OnPurchaseCompleted += OnPurchaseCompleted;
        SmartIAPAgent.OnItemAlreadyOwned += OnItemAlreadyOwned;
    }

    private void OnDisable()
    {
        SmartIAPAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
        SmartIAPAgent.OnItemAlreadyOwned -= OnItemAlreadyOwned;
    }

    void OnItemAlreadyOwned(string sku)
    {
         string name = sku.Substring(24);
        if (name == "removeads")
            SetRemoveAdsTrue();
    }

    void OnPurchaseCompleted(SmartIAPReceipt receipt)
    {
        string name = receipt.sku.Substring(24);
        // "hePay" is set for every completed purchase, whatever the SKU.
        PlayerPrefs.SetInt("hePay", 1);
        if (name == "removeads")
        {
            AnalyticsManager.Log("removeads_purchased", new Dictionary<string, string> { { string.Empty, string.Empty } });
            SetRemoveAdsTrue();
        }
    }

    /// <summary>
    /// Hides the banner, sets the runtime flag and saves it through ObscuredPrefs, so Awake on a
    /// later start finds removeAds set and disables the button.
    /// </summary>
    void SetRemoveAdsTrue()
    {
        AdmobAd.Instance().HideBannerAd();
        VideoAdsManager.Instance.removeAds = true;
        ObscuredPrefs.SetBool("removeads", true);
        ObscuredPrefs.Save();
        DisableNoAdsBtn();
    }

    /// <summary>
    /// Closes one layer per call: the language sub-screen if it is open, otherwise the whole menu.
    /// </summary>
    void CloseMenu()
    {
        if(languageScreen.activeSelf)
        {
            languageScreen.SetActive(false);
            return;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Saves the language name, for example "Spanish", swaps in its string table from Languages.dic
    /// and reloads scene 1 so the text is rebuilt.
    /// </summary>
    void SetLangAndRestart(SystemLanguage sysLang)
    {
        PlayerPrefs.SetString("lang", sysLang.ToString());
        PlayerPrefs.Save();
        StaticVars.allStrings = Languages.dic[sysLang];
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }
}
