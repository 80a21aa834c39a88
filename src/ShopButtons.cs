/*
 * The shop's buttons: back to the game, and the owned-skins count with its achievements.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopButtons : MonoBehaviour {
	[SerializeField]
	Button back;
	[SerializeField]
	AudioSource au;

	void Awake() {
		// Scene 1 is the game scene, which the retry buttons on the other screens also load.
		UIRippleEffect.Listen(back, au, delegate { SceneManager.LoadScene(1); });
	}

	/// <summary>
	/// Counts the skins marked owned and reports that count to the 5, 10 and 20 skin achievements;
	/// a table straight from StaticVars.NewSkins has only mrmonkey owned, so it counts 1.
	/// </summary>
	public int CheckSkinCount() {
		int count = 0;
		foreach (KeyValuePair<Skin, ObscuredBool> skin in StaticVars.playerSkins) {
			if (skin.Value)
				count++;
		}
		AchievementsManager.instance.ProgressiveAchievement(AchievementsNames.five_monkeys, count, 5);
		AchievementsManager.instance.ProgressiveAchievement(AchievementsNames.ten_monkeys, count, 10);
		AchievementsManager.instance.ProgressiveAchievement(AchievementsNames.twenty_monkeys, count, 20);
		return count;
	}
}
