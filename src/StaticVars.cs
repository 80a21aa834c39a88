/*
 * State shared by every scene: run flags, the owned skins and their prices, the language strings,
 * ad timers and the obstacle phases. The chosen skin also picks the themed scene.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class StaticVars {
	public static bool dead, jumping, onWater, goDown, gameStarted, paused, tutorial;
	public static bool appRated, askForNotification, mysteryOpened, showBanner = true;
	public static string killer = "water", userId = "";
	public static int jumpsinaRow, jumpsinaRowBest, tryCount, mysterys;
	public static float tryTimer, difficulty = 1;
	public static float gamePlayTimer, googleAdTimestamp, adTimestamp, admobFrequency = 90;
	public static int admobMaxDeath = 5;
	public static Scene scene = Scene.def;
	public static Dictionary<Skin, ObscuredBool> playerSkins = NewSkins();
	public static Dictionary<Skin, string> skinPrices = NewPrices();
	public static AudioClip[] selectClips;
	public static string[] allStrings = Languages.dic[SystemLanguage.English];

	static Skin _skin = Skin.mrmonkey;
	public static Skin skin {
		get { return _skin; }
		set { _skin = value; scene = SceneOf(value); }
	}

	static Scene SceneOf(Skin s) {
		switch (s) {
		case Skin.zombie:
		case Skin.frankie:
		case Skin.ghosty:
			return Scene.hauntedjungle;
		case Skin.captainjack:
		case Skin.lordpirate:
		case Skin.misspirate:
		case Skin.fishhead:
			return Scene.pirate;
		case Skin.crazymonkey:
		case Skin.sadfrog:
		case Skin.clown:
			return Scene.trippy;
		case Skin.hipstermonkey:
		case Skin.swagpug:
		case Skin.thefrenchie:
		case Skin.lady:
			return Scene.city;
		case Skin.alien:
		case Skin.alienmonkey:
		case Skin.astromonkey:
		case Skin.mrroboto:
			return Scene.space;
		case Skin.milkycow:
		case Skin.mrpig:
		case Skin.cookchicken:
		case Skin.genericfarmer:
			return Scene.farm;
		default:
			return Scene.def;
		}
	}

	static Dictionary<Skin, ObscuredBool> NewSkins() {
		Dictionary<Skin, ObscuredBool> d = new Dictionary<Skin, ObscuredBool>();
		foreach (Skin s in System.Enum.GetValues(typeof(Skin))) {
			d.Add(s, s == Skin.mrmonkey);
		}
		return d;
	}

	static Dictionary<Skin, string> NewPrices() {
		// Every skin the shop can show locked; the store's item data replaces these.
		Dictionary<Skin, string> d = new Dictionary<Skin, string>();
		foreach (Skin s in System.Enum.GetValues(typeof(Skin))) {
			if (s != Skin.mrmonkey) {
				d.Add(s, "$0.99");
			}
		}
		return d;
	}

	public static string MonkeyName(string n) {
		// "mrmonkey" -> "mr monkey", "captainjack" -> "captain jack", "thefrenchie" -> "the frenchie".
		foreach (string p in new string[] { "mr", "the" }) {
			if (n.StartsWith(p) && n.Length > p.Length && n[p.Length] != ' ') {
				n = p + " " + n.Substring(p.Length);
			}
		}
		foreach (string w in new string[] { "monkey", "pirate", "kong", "jack", "frog", "cow", "pug", "human", "farmer", "chicken", "head" }) {
			if (n.EndsWith(w) && n.Length > w.Length && n[n.Length - w.Length - 1] != ' ') {
				n = n.Substring(0, n.Length - w.Length) + " " + w;
			}
		}
		return n;
	}

	// Obstacle variants (children of an ObstacleScript slot, 7 being the Obs7 one) played in order,
	// phase by phase; each phase ends after its list and another one is drawn.
	public static int[][] fasesCombinations = {
		new int[] { 0, 1, 2, 0, 3 },
		new int[] { 1, 3, 2, 4, 0 },
		new int[] { 2, 4, 5, 1, 6 },
		new int[] { 3, 5, 7, 2, 6 },
		new int[] { 4, 6, 7, 5, 3 }
	};
	public static int currentFase, faseCounter, obsCounter;
	public static bool randomizeFase = true;

	public static int RandomChild() {
		int[] fase = fasesCombinations[currentFase];
		int child = fase[obsCounter % fase.Length];
		obsCounter++;
		if (obsCounter >= fase.Length) {
			obsCounter = 0;
			faseCounter++;
			currentFase = Random.Range(0, fasesCombinations.Length);
		}
		return child;
	}
}
