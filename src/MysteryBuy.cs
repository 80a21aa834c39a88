/*
 * Runs the mystery box purchase. Buy spends the fixed price, draws a random skin, reveals it in
 * the box, unlocks and persists it if new, and then rewires the buy button to Use. Use equips the
 * drawn skin, sets changed so the music player unmutes on the next scene-1 load, and reloads the
 * game scene. Back closes the panel instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class MysteryBuy: MonoBehaviour{
	public static bool changed = false;
	readonly ObscuredInt price = 200;

	[SerializeField]
	private Animator mysteryBox;

	[SerializeField]
	private Button backButton, buyButton;

	[SerializeField]
	private Sprite use;

	[SerializeField]
	private Text monkeyName;

	[SerializeField]
	private LightScript ligScript;

	private Skin randomSkin;
	private AudioSource au;
	public bool buyed;

	private int playerCount;

	void Awake(){
		au = GetComponent<AudioSource>();

		// While the ripple transition is still running, the click is handed to it instead of
		// closing the panel.
		backButton.onClick.AddListener (() => {
			if (!UIRippleEffect.Instance.ended) {
				UIRippleEffect.Instance.AddTransition(backButton);
			} else {
				Back ();
			}
		});
		StaticVars.mysteryOpened = true;
		buyButton.GetComponent<Image> ().enabled = false;
		ligScript.GoToWhite ();
	}

	public void Back(){
		mysteryBox.gameObject.SetActive (false);
		gameObject.SetActive (false);
		MusicScript.Unmute ();
		ligScript.GoToDefault ();
	}

	void GoToGame(){
		SceneManager.LoadScene (1);
	}

	public void Use(){
		StaticVars.skin = randomSkin;
		ObscuredPrefs.SetString ("skin", StaticVars.skin.ToString ());
		ObscuredPrefs.Save ();
		changed = true;
		buyButton.interactable = false;
		au.clip = StaticVars.selectClips [(int)randomSkin];
		au.Play ();
		// Scene 1 loads 1.3 seconds later, after the skin's select clip has started.
		Invoke ("GoToGame", 1.3f);
		StaticVars.tryTimer = Time.realtimeSinceStartup;
	}

	public void Buy(){
		// buyed blocks a second draw from the same panel, and nothing happens with fewer than 200
		// coins.
		if (ScoreScript.coin < price || buyed) {
			return;
		}
		au.Play ();
		List<Skin> candidates = new List<Skin> ();
		foreach (Skin skin in System.Enum.GetValues(typeof(Skin))) {
			// mrmonkey and shark can never be drawn.
			if (skin != Skin.mrmonkey && skin != Skin.shark) {
				candidates.Add (skin);
			}
		}
		Skin[] skins = candidates.ToArray ();
		randomSkin = skins [Random.Range (0, skins.Length)];
		// Each child of the box's third child holds one object per skin in Skin enum order, so the
		// drawn skin's value selects which object to show.
		for (int i = 0; i < mysteryBox.transform.GetChild (2).childCount; i++) {
			mysteryBox.transform.GetChild (2).GetChild(i).GetChild ((int)randomSkin).gameObject.SetActive(true);
		}

		ScoreScript.coin -= price;
		ObscuredPrefs.SetInt ("coin", ScoreScript.coin);
		// Coins are spent even for a duplicate, which only plays the "MysteryEarned" animation.
		if (!StaticVars.playerSkins [randomSkin]) {
			mysteryBox.Play ("MysteryEarn");
			StaticVars.playerSkins [randomSkin] = true;
			ObscuredPrefs.SetString ("playerSkins", SerialDictionary.Serialize (StaticVars.playerSkins));
			CheckSkinCount ();
			string eventId = "mystery_earn";
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("skin", randomSkin.ToString());
			parameters.Add("coins", ScoreScript.coin.ToString());
			parameters.Add("skin_count", playerCount.ToString());
			AnalyticsManager.Log(eventId, parameters);
			ServerConnectivity.instance.SendSkins ();
		} else {
			mysteryBox.Play ("MysteryEarned");
		}
		ObscuredPrefs.Save ();
		buyButton.onClick.RemoveAllListeners ();
		buyButton.onClick.AddListener (() => {
			if (!UIRippleEffect.Instance.ended) {
				UIRippleEffect.Instance.AddTransition(buyButton);
			} else {
				Use ();
			}
		});

		transform.GetChild (0).gameObject.SetActive (false);
		transform.GetChild (1).gameObject.SetActive (false);

		buyButton.GetComponent<Image> ().sprite = use;
		buyButton.GetComponent<Image> ().enabled = true;

		monkeyName.text = StaticVars.MonkeyName (randomSkin.ToString ());
		buyed = true;
		StaticVars.mysterys++;
	}

	/// <summary>
	/// Counts unlocked skins and reports that total against targets of 5, 10 and 20; for example,
	/// 12 unlocked skins reports 12 to all three achievements.
	/// </summary>
	public void CheckSkinCount(){
		playerCount = 0;
		foreach(KeyValuePair<Skin,ObscuredBool> skin in StaticVars.playerSkins){
			if (skin.Value) {
				playerCount++;
			}
		}
		ReportAchievementSkins (true);
	}

	void ReportAchievementSkins(bool success){
		AchievementsManager.instance.ProgressiveAchievement (AchievementsNames.five_monkeys, playerCount, 5);
		AchievementsManager.instance.ProgressiveAchievement (AchievementsNames.ten_monkeys, playerCount, 10);
		AchievementsManager.instance.ProgressiveAchievement (AchievementsNames.twenty_monkeys, playerCount, 20);
	}
}
