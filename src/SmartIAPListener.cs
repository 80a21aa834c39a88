/*
 * Keeps one persistent listener for SmartIAPAgent store events and turns them into game state.
 * Awake lets only the first instance survive, initialises SmartIAP and keeps the object across
 * scene loads. Only three agent events are attached. When item data arrives, store prices fill
 * StaticVars.skinPrices. A failed data load is logged. An owned-item report either switches ads
 * off or unlocks a skin. Skin unlocks change memory at once, and a single coroutine saves them to
 * ObscuredPrefs and sends them to the server after a ten-second real-time wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.Storage;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
public class SmartIAPListener : MonoBehaviour
{
    /// DEBUG
    private bool _debug = false;
    /// <summary>
    /// Static, so it is shared by every instance and survives scene loads; the first Awake sets it
    /// and later copies destroy themselves.
    /// </summary>
    private static bool _instanceFound = false;
    void Awake()
    {
        if (_instanceFound)
        {
            Destroy(gameObject);
            return;
        }
        // Just to Init & Configure SmartIAP
        SmartIAP.Instance();
        _instanceFound = true;
        // Survives scene changes so the subscriptions made in OnEnable keep receiving store
        // events.
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        SmartIAPAgent.OnOwnedItemReported += OnOwnedItemReported;
        SmartIAPAgent.OnItemDataReady += OnItemDataReady;
        SmartIAPAgent.OnItemDataFailed += OnItemDataFailed;
    }

    void OnDisable()
    {
        SmartIAPAgent.OnOwnedItemReported -= OnOwnedItemReported;
        SmartIAPAgent.OnItemDataReady -= OnItemDataReady;
        SmartIAPAgent.OnItemDataFailed -= OnItemDataFailed;
    }

    private void OnBillingSupported(bool supported, string response)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnBillingSupported: supported -> " + supported + ", response -> " + response);
        }

        // This log line is written even when _debug is false.
        if (!supported)
        {
            Debug.Log("aqui pedir permisos loocos");
        }
    }

    private void OnSubscriptionSupported(bool supported, string response)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnSubscriptionSupported: supported -> " + supported + ", response -> " + response);
        }
    }

    private void OnStoreDetected(SmartIAPStoreType store)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnStoreDetected Fired. Detected Store -> " + store.ToString());
        }
    }

    private void OnItemDataReady()
    {
        // Product IDs are this 24-character prefix followed by the Skin member name, the same
        // prefix that OnOwnedItemReported strips off.
        string productID = "com.zalvirex.monkeyrope.";      
        foreach (Skin item in System.Enum.GetValues(typeof(Skin)))
        {
            // The mrmonkey skin is never looked up, so its price entry is left unchanged.
            if (item != Skin.mrmonkey)
            {
                // Any exception for one skin is swallowed, so the loop still tries the remaining
                // skins.
                try
                {
                    SmartIAPItem itemInfo = SmartIAP.Instance().GetItemInfo(productID + item.ToString());
                    // Only skins that already have a price entry are updated; no new keys are
                    // added.
                    if (StaticVars.skinPrices.ContainsKey(item))
                    {
                        StaticVars.skinPrices[item] = itemInfo.formattedPrice;
                    }
                }
                catch (Exception e)
                {

                }
            }
        }
    }

    private void OnItemDataFailed(string err)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnItemDataFailed Fired. Err -> " + err);
        }
    }

    private void OnOwnedItemReported(string sku)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnOwnedItemReported(" + sku + ") Fired.");
        }
        // Drops the first 24 characters, the product prefix, so prefix + "removeads" becomes
        // "removeads". An sku shorter than 24 characters makes Substring throw.
        ActiveItem(sku.Substring(24, sku.Length - 24));
    }

    void ActiveItem(string item)
    {
        // Remove-ads is persisted at once, and the open config screen hides its button; the method
        // returns before any skin parsing.
        if(item == "removeads")
        {
            VideoAdsManager.Instance.removeAds = true;
            ObscuredPrefs.SetBool("removeads", true);
            ObscuredPrefs.Save();
            if (ConfigScreen.instance != null && ConfigScreen.instance.gameObject.activeSelf)
            {
                ConfigScreen.instance.DisableNoAdsBtn();
            }
            return;
        }
        Skin skin;
        // Enum.Parse throws for a name that is not a Skin member, and such items are silently
        // ignored.
        try
        {
            skin = (Skin)System.Enum.Parse(typeof(Skin), item);
        }
        catch(System.Exception e)
        {
            return;
        }

        StaticVars.playerSkins[skin] = true;
        // Reports that arrive during the wait share the running save. The dictionary is serialised
        // only when the wait ends, so skins unlocked after the coroutine started are still saved.
        if (!courutineRunning)
            StartCoroutine(SavePlayerSkinsWithDelay());
    }

    bool courutineRunning = false;

    IEnumerator SavePlayerSkinsWithDelay()
    {
        courutineRunning = true;
        // Real time is unaffected by Time.timeScale. If the wait starts at 5.0 s, the save happens
        // on the first frame at or after 15.0 s.
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < startTime + 10)
            yield return null;
        ObscuredPrefs.SetString("playerSkins", SerialDictionary.Serialize(StaticVars.playerSkins));
        ObscuredPrefs.Save();
        ServerConnectivity.instance.SendSkins();
        // Cleared only after saving and sending, so a later unlock starts a fresh ten-second wait.
        courutineRunning = false;
    }

    private void OnPurchaseCompleted(SmartIAPReceipt receipt)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnPurchaseCompleted Fired.\n{\n  " +
                "sku -> " + receipt.sku + ", \n" +
                "  purchaseTime -> " + receipt.purchaseTime + ", \n" +
                "  orderId -> " + receipt.orderId + ", \n" +
                "  purchaseToken -> " + receipt.purchaseToken + ", \n" +
                "  purchaseState -> " + receipt.purchaseState + ", \n" +
                "  packageName -> " + receipt.packageName + ", \n" +
                "  originalJson -> " + receipt.originalJson + ", \n" +
                "  developerPayload -> " + receipt.developerPayload + ", \n" +
                "  data -> " + receipt.data + "\n}\n"
            );
        }
    }

    private void OnPurchaseFailed(string sku, string err)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnPurchaseFailed Fired. sku -> " + sku + ", err -> " + err);
        }
    }

    private void OnPurchaseCancelled(string sku)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnPurchaseCancelled Fired. sku -> " + sku);
        }
    }

    private void OnItemAlreadyOwned(string sku)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnItemAlreadyOwned(" + sku + ") Fired.");
        }
    }

    private void OnPurchaseCancelledByStore(string sku)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnPurchaseCancelledByStore: sku -> " + sku);
        }
    }

    private void OnReceiptPosted(string response)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnReceiptPosted Fired. Server Response: " + response);
        }
    }

    private void OnFailedToPostReceipt(string err)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnFailedToPostReceipt Fired. Err: " + err);
        }
    }

    private void OnCompletedTransactionsRestored()
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnCompletedTransactionsRestored() Fired.");
        }
    }

    private void OnCompletedTransactionsFailedToRestore(string err)
    {
        if (_debug)
        {
            Debug.Log(GetType().ToString() + " - OnCompletedTransactionsFailedToRestore Fired. err -> " + err);
        }
    }
}
