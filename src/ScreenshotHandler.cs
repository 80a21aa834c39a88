/*
 * Keeps a screenshot counter in PlayerPrefs and offers a coroutine that waits one frame and can
 * then raise ImageFinishedSaving.
 */
using System;
using UnityEngine;
using System.Collections;

public class ScreenshotHandler : MonoBehaviour {

    public static event Action ImageFinishedSaving;

    public static int ScreenShotNumber {
        // GetInt returns 0 when the key has never been set.
        get { return PlayerPrefs.GetInt("screenShotNumber"); }
        set { PlayerPrefs.SetInt("screenShotNumber", value); }
    }

    //==================================================
    // RUNTIME SCREENSHOTS
    //==================================================

    static public IEnumerator SaveExisting(string filePath, bool callback = false) {
        yield return 0;
        if (callback) {
            // A caller that passes true needs a subscriber attached, because the event is invoked
            // without a null check.
            ImageFinishedSaving();
        }
    }
}
