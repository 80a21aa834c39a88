/*
 * Keeps a progress count for each achievement in memory and persists it through ObscuredPrefs
 * under the key "achievements" as comma-separated id:value pairs. Awake loads the saved counts
 * over the zero defaults, and pausing or quitting writes them back. LoadAchievements merges the
 * counts reported by the games service and pushes any local surplus up to it. The report methods
 * update local counts and send unlocks or increments only when GooglePlayManager reports auth and
 * the user is logged in. One shared instance is found or created on first access and kept across
 * scene loads.
 */
using UnityEngine;

public class AchievementsManager : MonoBehaviour {
    /// <summary>
    /// Progressive entries hold the steps done; one-shot entries hold 1 once known to be unlocked.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> achievements;
    static AchievementsManager _instance;
    /// <summary>
    /// Filling the table here gives every instance, including one made by AddComponent, all ten IDs
    /// at 0.
    /// </summary>
    public AchievementsManager() {
		achievements = new System.Collections.Generic.Dictionary<string, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();
        achievements.Add(AchievementsNames.five_monkeys, 0);
        achievements.Add(AchievementsNames.ten_monkeys, 0);
        achievements.Add(AchievementsNames.twenty_monkeys, 0);
        achievements.Add(AchievementsNames.five_rows, 0);
        achievements.Add(AchievementsNames.ten_rows, 0);
        achievements.Add(AchievementsNames.twenty_rows, 0);
        achievements.Add(AchievementsNames.forty_rows, 0);
        achievements.Add(AchievementsNames.turbomonkey, 0);
        achievements.Add(AchievementsNames.inmortal, 0);
        achievements.Add(AchievementsNames.sharkair, 0);
    }
	public static AchievementsManager instance {
		get {
			if (_instance == null) {
				// An existing component in the scene is preferred; a new GameObject is made only
				// when none exists, and its Awake loads the saved progress.
				_instance = FindObjectOfType<AchievementsManager>();
				if (_instance == null) {
					GameObject go = new GameObject("AchievementsManager");
					_instance = go.AddComponent<AchievementsManager>();
				}
			}

			return _instance;
		}
		private set {
			_instance = value;
		}
	}
	void Awake () {
		// A second instance does not replace the first; it is destroyed before it loads or saves.
		if (_instance == null) {
			_instance = this;
		} else if (_instance != this) {
			Destroy(gameObject);
			return;
		}
        DontDestroyOnLoad(gameObject);
        LoadSavedAchievements();
	}
    void LoadSavedAchievements() {
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("achievements")) {
            System.Collections.Generic.Dictionary<string, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> aux = Deserialize(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("achievements"));
            foreach (System.Collections.Generic.KeyValuePair<string, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> a in aux) {
                // Assigning by key keeps IDs that are absent from the saved string at 0; saved
                // keys not yet in the table are added.
                achievements[a.Key] = a.Value;
            }
        }
    }
    void SaveAchievements() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("achievements", Serialize(achievements));
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }
    System.Collections.Generic.Dictionary<string, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> Deserialize(string s) {
        System.Collections.Generic.Dictionary<string, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> dic = new System.Collections.Generic.Dictionary<string, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();
        // Expects "id:n,id:n". A pair without a colon, a non-numeric value or a repeated id
        // throws.
        string[] ss = s.Split(',');
        for (int i = 0; i < ss.Length; i++) {
            string[] cc = ss[i].Split(':');
            dic.Add(cc[0], System.Convert.ToInt32(cc[1]));
        }
        return dic;
    }
    string Serialize(System.Collections.Generic.Dictionary<string, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> dic) {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (System.Collections.Generic.KeyValuePair<string, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> a in dic) {
            sb.Append(a.Key + ":" + a.Value.ToString() + ",");
        }
        // Drops the trailing comma, so {a:3, b:0} becomes "a:3,b:0". The constructor always adds
        // ten entries, so there is always a comma to remove.
        sb = sb.Remove(sb.Length - 1, 1);
        return sb.ToString();
    }
    /// <summary>
    /// Saves on every pause, not only on quit.
    /// </summary>
    void OnApplicationPause(bool paused) {
        if (paused) {
            SaveAchievements();
        }
    }

    void OnApplicationQuit() {
        SaveAchievements();
    }
	public void LoadAchievements(GoogleAchievementInfo[] ach) {
        for (int i = 0; i < ach.Length; i++) {
            string id = ach[i].achievementId;
            if (achievements.ContainsKey(id)) {
                if (AchievementsNames.IsProgressive(id)) {
                    // Only counts at or below the completion value are merged. When local progress
                    // is ahead, the difference is sent as an increment; otherwise the service's
                    // count is taken. Example: local 7 and service 4 sends +3, while local 2 and
                    // service 4 stores 4.
                    if (achievements[id] <= AchievementsNames.MaxValue(id)) {
                        int v = ach[i].currentSteps;
                        if (achievements[id] > v) {
                            ProgressiveAchievementBy(id, achievements[id] - v);
                        } else {
                            achievements[id] = v;
                        }
                    }
                } else if(ach[i].lastUpdatedTimestamp > 0){
                    achievements[id] = 1;
                }
            }
        }
        SaveAchievements();
    }
    /// <summary>
    /// Sends nothing when the table already holds 1 for the ID. This method never sets that mark
    /// itself; only LoadAchievements does.
    /// </summary>
    public void ReportHiddenAchievement(string achievementId) {
        if (achievements.ContainsKey(achievementId)) {
            if (achievements[achievementId] == 1) {    //Si ya estba desbloqueado
                return;
            }
        }
        // The manager's auth flag and the service login must both hold before anything is sent.
        if (!GooglePlayManager.instance.auth) {
            return;
        }
        if (GoogleGPGS.Instance().IsUserLoggedIn()) {
            GoogleGPGS.Instance().UnlockAchievement(achievementId);
        } 
    }
    void HiddenAchievement(bool success) {
        if (!success) {
            return;
        }
    }
    /// <summary>
    /// Treats val as an absolute count: it is clamped to MaxValue, and only the rise over the
    /// stored count is sent. Example: twenty_rows stored at 12 with val 25 clamps to 20, stores 20
    /// and sends +8, while val 10 sends nothing. The local count is stored before the auth check,
    /// so progress made while signed out is kept and later pushed by LoadAchievements.
    /// </summary>
    public void ProgressiveAchievement(string id, int val, int lenght) {
        int increment = 0;
        if (achievements.ContainsKey(id)) {
            if (val > AchievementsNames.MaxValue(id)) {
                val = AchievementsNames.MaxValue(id);
            }
            increment = val - achievements[id];
            if (increment <= 0) {
                return;
            }
            achievements[id] = val;
        }
        if (!GooglePlayManager.instance.auth) {
            return;
        }
        if (GoogleGPGS.Instance().IsUserLoggedIn()) {
            GoogleGPGS.Instance().IncrementAchievement(id, increment);
        } 
    }
    /// <summary>
    /// Sends val as a raw increment and leaves the local count unchanged; LoadAchievements uses it
    /// to push local surplus.
    /// </summary>
    public void ProgressiveAchievementBy(string id, int val) {
        if (!GooglePlayManager.instance.auth) {
            return;
        }
        if (GoogleGPGS.Instance().IsUserLoggedIn()) {
            GoogleGPGS.Instance().IncrementAchievement(id, val);
        } 
    }
}
