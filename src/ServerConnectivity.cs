/*
 * The game's client of its own server. Every exchange is a form POST (fields user, best, skins) to
 * serverUrl + path, answered by plain text lines "best=N", "skins=name:1,..." and "credits=N":
 * /sync merges best and skins both ways, /skins and /score push ours, /credits hands out the
 * player's pending offerwall credits. The env var GAME_SERVER_URL overrides serverUrl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class ServerConnectivity : MonoBehaviour {
	[SerializeField]
	string serverUrl = "http://game-server.example/monkey";
	private static ServerConnectivity _instance;

	/// <summary>
	/// On first use it finds a ServerConnectivity in the scene, or else creates one on a new
	/// GameObject, whose Awake then keeps it across scene loads.
	/// </summary>
	public static ServerConnectivity instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType<ServerConnectivity>();
				if(_instance == null){
					_instance = new GameObject("ServerConnectivity").AddComponent<ServerConnectivity>();
				}
			}
			return _instance;
		}
	}

	void Awake(){
		if(_instance == null){
			_instance = this;
		}
		DontDestroyOnLoad(this.gameObject);
		// When the environment variable is set and non-empty, it replaces the serialized address
		// on every Awake.
		string url = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if(!string.IsNullOrEmpty(url)){
			serverUrl = url;
		}
	}

	public void SendAndGet(){
		if(string.IsNullOrEmpty(StaticVars.userId)){
			return;
		}
		// The sync sends both the saved best and the skins table, and MergeReply applies the
		// answer; with no user id nothing is sent.
		StartCoroutine(Exchange("/sync", true, true, MergeReply, null));
	}

	public void SendSkins(){
		if(!string.IsNullOrEmpty(StaticVars.userId)){
			StartCoroutine(Exchange("/skins", false, true, null, null));
		}
	}

	public void SendScore(){
		if(!string.IsNullOrEmpty(StaticVars.userId)){
			StartCoroutine(Exchange("/score", true, false, null, null));
		}
	}

	public void GetOfferWallReward(){
		// A user id saved under "userid" is restored first; no user, a network error and a reply
		// without a whole-number credits line all end in VideoAdsManager's credits fail event.
		if(string.IsNullOrEmpty(StaticVars.userId) && ObscuredPrefs.HasKey("userid")){
			StaticVars.userId = ObscuredPrefs.GetString("userid");
		}
		if(string.IsNullOrEmpty(StaticVars.userId)){
			Debug.Log("ServerConnectivity: no user for offerwall credits");
			VideoAdsManager.Instance.GetOfferwallCreditsFailEvent();
			return;
		}
		StartCoroutine(Exchange("/credits", false, false, CreditsReply, () => VideoAdsManager.Instance.GetOfferwallCreditsFailEvent()));
	}

	IEnumerator Exchange(string path, bool best, bool skins, System.Action<Dictionary<string,string>> onReply, System.Action onFail){
		WWWForm form = new WWWForm();
		form.AddField("user", StaticVars.userId);
		if(best){
			form.AddField("best", LocalBest().ToString());
		}
		if(skins){
			form.AddField("skins", SerialDictionary.Serialize(StaticVars.playerSkins));
		}
		// TrimEnd keeps a single slash between address and path: an address ending in "/monkey/"
		// with "/sync" gives "/monkey/sync", not "/monkey//sync".
		WWW www = new WWW(serverUrl.TrimEnd('/') + path, form);
		yield return www;
		// On an error the reply handler is skipped and only onFail runs, when one is given.
		if(!string.IsNullOrEmpty(www.error)){
			Debug.Log("ServerConnectivity " + path + " failed: " + www.error);
			if(onFail != null){
				onFail();
			}
			yield break;
		}
		Debug.Log("ServerConnectivity " + path + " <- " + www.text.Trim().Replace("\n", " "));
		if(onReply != null){
			onReply(Parse(www.text));
		}
	}

	/// <summary>
	/// Each line is split at its first '=', so a value may hold '='; lines with no key are dropped,
	/// Trim also strips a '\r', and a repeated key keeps its last value: "best=12\nbest=15" gives
	/// best "15".
	/// </summary>
	static Dictionary<string,string> Parse(string text){
		Dictionary<string,string> reply = new Dictionary<string,string>();
		foreach(string line in (text ?? "").Split('\n')){
			int eq = line.IndexOf('=');
			if(eq > 0){
				reply[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
		return reply;
	}

	/// <summary>
	/// Reads the saved best, not ScoreScript.best, and gives 0 when none is saved.
	/// </summary>
	static int LocalBest(){
		return ObscuredPrefs.HasKey("best") ? ObscuredPrefs.GetInt("best") : 0;
	}

	/// <summary>
	/// The merge only raises: a server best above the saved one is saved and shown, a skin the
	/// server marks owned is granted but none is taken away, and the skins table is saved only if a
	/// skin was added.
	/// </summary>
	void MergeReply(Dictionary<string,string> reply){
		int best;
		if(reply.ContainsKey("best") && int.TryParse(reply["best"], out best) && best > LocalBest()){
			ObscuredPrefs.SetInt("best", best);
			ObscuredPrefs.Save();
			if(ScoreScript.instance != null){
				ScoreScript.instance.SetBest(best);
			}
		}
		if(!reply.ContainsKey("skins")){
			return;
		}
		bool changed = false;
		foreach(KeyValuePair<Skin,ObscuredBool> s in (Dictionary<Skin,ObscuredBool>)SerialDictionary.Deserialize(reply["skins"])){
			if(s.Value && !StaticVars.playerSkins[s.Key]){
				StaticVars.playerSkins[s.Key] = true;
				changed = true;
			}
		}
		if(changed){
			ObscuredPrefs.SetString("playerSkins", SerialDictionary.Serialize(StaticVars.playerSkins));
			ObscuredPrefs.Save();
		}
	}

	/// <summary>
	/// A missing or non-integer credits value counts as a failure.
	/// </summary>
	void CreditsReply(Dictionary<string,string> reply){
		int credits;
		if(reply.ContainsKey("credits") && int.TryParse(reply["credits"], out credits)){
			VideoAdsManager.Instance.OfferwallAdCreditedEvent(credits);
		} else {
			VideoAdsManager.Instance.GetOfferwallCreditsFailEvent();
		}
	}
}
