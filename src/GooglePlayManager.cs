/*
 * Wraps GoogleGPGS sign-in, score submission, the achievements screen and the leaderboard screen
 * behind static methods that all reach one persistent component through the instance property. The
 * auth flag is set once in Awake from stored preferences, and it gates the silent paths. Auth and
 * SaveScore do nothing until auth is true. ShowAchievements and ShowLeaderBoard start a login when
 * auth is false, but they only open their screens if the user is already logged in when they
 * check.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GooglePlayManager : MonoBehaviour
{
    [HideInInspector]
    public bool auth;
    public bool showButtons;

    //--------------------------------------
    // INITIALIZE
    //--------------------------------------

    // singleton
    private static GooglePlayManager _instance = null;
    /// <summary>
    /// Looks for an existing component in the scene first, and creates a new GameObject only if
    /// none is found. AddComponent runs Awake immediately, and Awake registers the new component as
    /// the singleton.
    /// </summary>
    public static GooglePlayManager instance {get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(GooglePlayManager)) as GooglePlayManager;

                if(_instance == null) {
                    GameObject go = new GameObject("GooglePlayManager");
                    _instance = go.AddComponent<GooglePlayManager>();
                }
            }

            return _instance;
        }private set { _instance = value; }}




    // Awake is called once when the script instance is being loaded.
    void Awake()
    {
        // The first instance claims the singleton. Any later copy destroys its own GameObject and
        // returns before it persists or logs in.
        if (_instance == null)
        {
            //If I am the first instance, make me the Singleton
            _instance = this;
        }
        else
        {
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            Destroy(this.gameObject);
            return;
        }
        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);

        // Auth is enabled when PlayerPrefs holds "playauth" or when ObscuredPrefs has no
        // "tutorial" key. Otherwise it stays false until something sets it.
        if (PlayerPrefs.HasKey("playauth")||!ObscuredPrefs.HasKey("tutorial"))
        {
            auth = true;
            GoogleGPGS.Instance().Login();
        }

    }

    public static void Auth()
    {
        if (!instance.auth)
            return;

        if (!GoogleGPGS.Instance().IsUserLoggedIn())
            GoogleGPGS.Instance().Login();
    }

    public static void Auth(bool force)
    {
        instance.showButtons = true;
        GoogleGPGS.Instance().Login();
    }

    /// <summary>
    /// The score is dropped without notice unless auth is set and the user is logged in.
    /// </summary>
    public static void SaveScore(ObscuredInt score)
    {
        if (!instance.auth)
            return;

        if (GoogleGPGS.Instance().IsUserLoggedIn())
            GoogleGPGS.Instance().SubmitScore(AchievementsNames.leaderboard_score,score);
    }


    public static void ShowAchievements()
    {
        if (!instance.auth)
        {
            GoogleGPGS.Instance().Login();
        }

        // The Login call above does not set auth, and this check runs straight after it.
        if (GoogleGPGS.Instance().IsUserLoggedIn())
            GoogleGPGS.Instance().ShowAchievements();
    

    }
    
    public static void ShowLeaderBoard()
    {
        if (!instance.auth)
        {
            GoogleGPGS.Instance().Login();
        }
        if (GoogleGPGS.Instance().IsUserLoggedIn())
            GoogleGPGS.Instance().ShowLeaderboard(AchievementsNames.leaderboard_score);
    }
}
