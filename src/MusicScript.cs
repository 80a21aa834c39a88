/*
 * Keeps one persistent music player: the first instance survives scene loads and later ones
 * destroy themselves. Clips come from trackList indexed by StaticVars.scene and are picked at
 * random. Music volume is the AudioSource volume saved as "mvol", while sound effects go through
 * the mixer's "soundVolume" parameter in decibels. Playback starts muted in Start and is restored
 * by Unmute, which runs when a skin change is flagged on loading scene 1.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicScript : MonoBehaviour {
	private static MusicScript instance = null;
	[SerializeField]
	private TrackList[] trackList;

	[SerializeField]
	private AudioMixer mixer;
	private AudioSource au;

	private Scene scene;
	private bool firstLoad = true;

	public static float volume{
		get {
			if (instance.au != null) {
				return instance.au.volume;
			} else {
				return 1f;
			}
		}
		set {
			if (instance.au != null) {
				instance.au.volume = value;
			}
			// Zero volume disables the source entirely, which also stops Update from restarting
			// tracks.
			if (value == 0) {
				instance.au.enabled = false;
			} else {
				instance.au.enabled = true;
			}
			PlayerPrefs.SetFloat("mvol",value);
			PlayerPrefs.Save();
		}
	}

	public void soundVolume(float value){
		// Values at or below -50 snap to -80, so -55 becomes -80 while -30 is kept.
		if (value <= -50f) {
			value = -80f;
		}
		instance.mixer.SetFloat ("soundVolume", value);
		PlayerPrefs.SetFloat ("soundVolume", value);
		PlayerPrefs.Save ();
	}

	public float GetSoundVolume(){
		float value = 0f;
		instance.mixer.GetFloat ("soundVolume", out value);
		return value;
	}

	void Awake(){
		if (instance == null) {
			instance = this;
		} else {
			Destroy (this.gameObject);
			return;
		}
		DontDestroyOnLoad (this.gameObject);
		au = GetComponent<AudioSource> ();
		au.clip = trackList [(int)StaticVars.scene].clips [Random.Range (0, trackList [(int)StaticVars.scene].clips.Length)];
		scene = StaticVars.scene;
		if (au.enabled) {
			au.Play ();
		}
		if (PlayerPrefs.HasKey ("mvol")) {
			au.volume = PlayerPrefs.GetFloat ("mvol");
			if (au.volume == 0) {
				au.enabled = false;
			}
		}
	}

	void Start(){
		if (PlayerPrefs.HasKey ("soundVolume")) {
			mixer.SetFloat ("soundVolume", PlayerPrefs.GetFloat ("soundVolume"));
		}
		// Update only needs to run for a non-looping source, where it picks the next track when
		// one ends.
		enabled = !au.loop;
		Mute ();
	}

	void LoopChecker(){
		// A one-clip list loops its clip and, after the first call, switches Update off. Longer
		// lists play without looping so Update can choose a new random clip each time one
		// finishes.
		if (trackList [(int)StaticVars.scene].clips.Length == 1) {
			if (!firstLoad) {
				enabled = false;
			}
			au.loop = true;
			if (au.enabled && !au.isPlaying) {
				au.Play ();
			}
		} else {
			au.loop = false;
			if (!firstLoad) {
				enabled = true;
			}
		}
		firstLoad = false;
	}

	void OnLevelWasLoaded(int level){
		if (level == 1) {
			if (scene != StaticVars.scene) {
				au.clip = trackList [(int)StaticVars.scene].clips [Random.Range (0, trackList [(int)StaticVars.scene].clips.Length)];
			}
			if (MysteryBuy.changed) {
				Unmute ();
				MysteryBuy.changed = false;
			}
			LoopChecker ();
			scene = StaticVars.scene;
			// Only a nonzero volume re-enables the source, and any other level disables it.
			if (au.volume > 0f) {
				au.enabled = true;
			}
		} else {
			au.enabled = false;
		}
	}

	void Update(){
		if (au.enabled && !au.isPlaying) {
			// Random.Range with ints excludes the upper bound, so every clip index is reachable,
			// and the same clip can be picked again.
			au.clip = trackList [(int)StaticVars.scene].clips [Random.Range (0, trackList [(int)StaticVars.scene].clips.Length)];
			au.Play ();
		}
	}

	public static void Mute(){
		instance.mixer.SetFloat ("soundVolume", -80f);
		instance.au.volume = 0f;
	}

	public static void Mute(bool music){
		if (music) {
			instance.au.volume = 0f;
		} else {
			instance.mixer.SetFloat ("soundVolume", -80f);
		}
	}

	public static void SetPitch(float pitch){
		if (instance == null) {
			return;
		}
		if (instance.au != null) {
			instance.au.pitch = pitch;
		}
		if (instance.mixer != null) {
			instance.mixer.SetFloat ("soundPitch", pitch);
		}
	}

	public static void Unmute(){
		if (PlayerPrefs.HasKey ("soundVolume")) {
			instance.mixer.SetFloat ("soundVolume", PlayerPrefs.GetFloat ("soundVolume"));
		} else {
			instance.mixer.SetFloat ("soundVolume", 0f);
		}
		if (PlayerPrefs.HasKey ("mvol")) {
			instance.au.volume = PlayerPrefs.GetFloat ("mvol");
		} else {
			instance.au.volume = 1f;
		}
		// playOnAwake doubles as a one-time flag: the first Unmute starts playback, and later
		// calls only restore volumes.
		if (!instance.au.playOnAwake) {
			if (instance.au.enabled) {
				instance.au.Play ();
			}
			instance.au.playOnAwake = true;
		}
	}

	public static void Unmute(bool music){
		if (music) {
			if (PlayerPrefs.HasKey ("mvol")) {
				instance.au.volume = PlayerPrefs.GetFloat ("mvol");
			} else {
				instance.au.volume = 1f;
			}
			if (!instance.au.playOnAwake) {
				if (instance.au.enabled) {
					instance.au.Play ();
				}
				instance.au.playOnAwake = true;
			}
		} else {
			if (PlayerPrefs.HasKey ("soundVolume")) {
				instance.mixer.SetFloat ("soundVolume", PlayerPrefs.GetFloat ("soundVolume"));
			} else {
				instance.mixer.SetFloat ("soundVolume", 0f);
			}
		}
	}
}
