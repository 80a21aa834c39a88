/*
 * Boots the game from the splash scene. Awake restores saved skins, language, chosen skin and
 * flags into StaticVars, keeps the loader canvas and logo alive across scene loads, and starts the
 * splash audio. GoToGame and Login meet at the go flag, so whichever of them runs second loads
 * scene 1. The splash animation stays paused until the audio has stopped and scene 1 has loaded,
 * and DestroyCanvas then removes the splash visuals and starts the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoaderScript: MonoBehaviour {
	private bool go, levelOne;
	private AudioSource au;

	[SerializeField]
	private Animator fadeOut;

	[SerializeField]
	private GameObject logoLoco, lig;

	private LightScript dirLig;

	[SerializeField]
	private GameObject cam;

	[SerializeField]
	private bool tesing;

	[SerializeField]
	private GameObject logoTiny;

	void Awake(){
		LoadSkins ();
		// Multi-core devices get quality level 1, and single-core devices keep the current level.
		if (SystemInfo.processorCount > 1) {
			QualitySettings.SetQualityLevel (1);
		}
		au = GetComponent<AudioSource> ();
		ScoreScript.loaded = true;
		SetLanguage ();
		if (ObscuredPrefs.HasKey ("skin")) {
			StaticVars.skin = (Skin)System.Enum.Parse (typeof(Skin), ObscuredPrefs.GetString ("skin"));
		}
		StaticVars.tutorial = true;
		if (ObscuredPrefs.HasKey ("tutorial")) {
			StaticVars.tutorial = ObscuredPrefs.GetBool ("tutorial");
		}
		if (ObscuredPrefs.HasKey ("apprated")) {
			StaticVars.appRated = true;
		}
		go = false;
		VideoAdsManager.Instance.forCoins = false;
		fadeOut.speed = 0f;
		StartCoroutine(WaitForSplash ());
		// Both parents survive the switch to scene 1, where OnLevelWasLoaded, WaitForTrack and
		// DestroyCanvas still act on them.
		DontDestroyOnLoad (transform.parent.gameObject);
		DontDestroyOnLoad (logoLoco.transform.parent.gameObject);
	}

	void SetLanguage(){
		SystemLanguage lan = Application.systemLanguage;
		// A saved "lang" name overrides the device language, and a language with no table in
		// Languages.dic leaves allStrings unchanged.
		if (PlayerPrefs.HasKey ("lang")) {
			string lanStr = PlayerPrefs.GetString ("lang");
			lan = (SystemLanguage)System.Enum.Parse (typeof(SystemLanguage), lanStr);
		}
		if (Languages.dic.ContainsKey (lan)) {
			StaticVars.allStrings = Languages.dic [lan];
		}
	}

	public void GoToGame(){
		// The first call only sets go and retries in 3 seconds, so scene 1 still loads if Login
		// never reports; once go is set, it loads at once. Each call pauses this animator until
		// WaitForTrack resumes it.
		if (go) {
			SceneManager.LoadSceneAsync (1);
		} else {
			go = true;
			Invoke ("GoToGame", 3f);
		}
		GetComponent<Animator> ().speed = 0;
	}

	public void Login(bool success){
		if (success) {
			// On success the id is "IOS" plus the local user id, written only when it differs from
			// the saved one; on failure the saved id, if any, is reused and otherwise userId is
			// left as it was.
			StaticVars.userId = "IOS" + Social.localUser.id;
			if (ObscuredPrefs.HasKey ("userid")) {
				if (ObscuredPrefs.GetString ("userid") != StaticVars.userId) {
					ObscuredPrefs.SetString ("userid", StaticVars.userId);
				}
			} else {
				ObscuredPrefs.SetString ("userid", StaticVars.userId);
			}
		} else if (ObscuredPrefs.HasKey ("userid")) {
			StaticVars.userId = ObscuredPrefs.GetString ("userid");
		}
		ServerConnectivity.instance.SendAndGet ();
		if (go) {
			// Login arrived second here, so GoToGame's pending 3-second retry is cancelled before
			// loading, which keeps scene 1 from loading twice.
			if (IsInvoking ("GoToGame")) {
				CancelInvoke ("GoToGame");
			}
			SceneManager.LoadSceneAsync (1);
		} else {
			go = true;
		}
	}

	void OnLevelWasLoaded (int level) {
		if (level == 1) {
			levelOne = true;
			dirLig = FindObjectOfType<LightScript>();
			if (dirLig != null) {
				dirLig.TurnOffLight ();
			}
			Destroy (cam.GetComponent<AudioListener>());
		}
	}

	public void DestroyCanvas(){
		// Releases the fade that Awake froze, and the canvas goes to overlay mode because its
		// camera is switched off on the last line.
		fadeOut.speed = 1f;
		GetComponent<Image> ().enabled = false;
		GetComponent<Animator> ().enabled = false;
		logoLoco.SetActive (false);
		logoTiny.SetActive (false);
		lig.SetActive (false);
		transform.parent.GetComponent<Canvas> ().renderMode = RenderMode.ScreenSpaceOverlay;
		cam.SetActive (false);
	}

	IEnumerator WaitForTrack(){
		// Checked once per frame, the animator resumes only after the track has stopped and scene
		// 1 has loaded, in either order.
		while(au.isPlaying || !levelOne){
			yield return null;
		}
		GetComponent<Animator> ().speed = 1f;
	}

	IEnumerator WaitForSplash(){
		yield return null;
		GetComponent<AudioSource>().Play();
		StartCoroutine (WaitForTrack());
	}

	void LoadSkins(){
		if (tesing) {
			Dictionary<Skin,ObscuredBool> temp = new Dictionary<Skin, ObscuredBool> ();
			temp.Add (Skin.captainjack, true);
			temp.Add (Skin.mrgorila, true);
			temp.Add (Skin.munky, true);
			temp.Add (Skin.hipstermonkey, true);
			temp.Add (Skin.milkycow, true);
			temp.Add (Skin.mrmonkey, true);
			temp.Add (Skin.alien, true);
			temp.Add (Skin.mrgrumpy, true);
			temp.Add (Skin.sadfrog, true);
			temp.Add (Skin.swagpug, true);
			temp.Add (Skin.zombie, true);
			temp.Add (Skin.whaph, true);
			temp.Add (Skin.mrroboto, true);
			temp.Add (Skin.thefrenchie, true);
			temp.Add (Skin.frankie, true);
			temp.Add (Skin.rawr, true);
			temp.Add (Skin.ghosty, true);
			temp.Add (Skin.uka, true);
			temp.Add (Skin.grandpa, true);
			temp.Add (Skin.thunderkong, true);
			temp.Add (Skin.generichuman, true);
			temp.Add (Skin.cheesy, true);
			temp.Add (Skin.astromonkey, true);
			temp.Add (Skin.wildman, true);
			temp.Add (Skin.mrpig, true);
			temp.Add (Skin.clown, true);
			temp.Add (Skin.bunny, true);
			temp.Add (Skin.crazymonkey, true);
			temp.Add (Skin.sasquatch, true);
			temp.Add (Skin.lady, true);
			temp.Add (Skin.alienmonkey, true);
			temp.Add (Skin.cookchicken, true);
			temp.Add (Skin.fishhead, true);
			temp.Add (Skin.genericfarmer, true);
			temp.Add (Skin.lordpirate, true);
			temp.Add (Skin.misspirate, true);
			StaticVars.playerSkins = temp;
			ObscuredPrefs.SetString("playerSkins", SerialDictionary.Serialize (StaticVars.playerSkins));
			ObscuredPrefs.Save ();
		} else if (ObscuredPrefs.HasKey ("playerSkins")) {
			Dictionary<Skin,ObscuredBool>playerSkins = (Dictionary<Skin,ObscuredBool>) SerialDictionary.Deserialize (ObscuredPrefs.GetString ("playerSkins"));
			foreach (KeyValuePair<Skin,ObscuredBool> skin in playerSkins) {
				// Saved unlocks are merged in but never relock a skin. Every saved key must
				// already exist in StaticVars.playerSkins, because its indexer is read first.
				if (!StaticVars.playerSkins [skin.Key] && skin.Value) {
					StaticVars.playerSkins [skin.Key] = skin.Value;
				}
			}
		}
	}
}
