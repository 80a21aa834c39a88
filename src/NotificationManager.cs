/*
 * Schedules local notifications when the app is paused, if notifications are allowed: one gift
 * notification timed to giftTick and three comeback reminders. A single instance persists across
 * scenes, and the instance getter finds or creates one on demand.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NotificationManager : MonoBehaviour {
	[HideInInspector]
	public bool canNotify;
	private static NotificationManager _instance;

	[HideInInspector]
	public long giftTick;

	public static NotificationManager instance{
		get{ 
			if(_instance == null){
				_instance = FindObjectOfType<NotificationManager>();
				if(_instance == null){
					_instance = new GameObject("NotificationManager").AddComponent<NotificationManager>();
				}
			}
			return _instance;
		}
		private set{ 
			_instance = value;
		}
	}

	void Awake(){
		if(_instance == null){
			_instance = this;
		} else if(_instance != this){
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);

		if (PlayerPrefs.HasKey ("notify")) {
			// Any nonzero stored value enables notifications.
			canNotify = System.Convert.ToBoolean(PlayerPrefs.GetInt("notify"));
		}
		if (ObscuredPrefs.HasKey ("giftTick")) {
			giftTick = ObscuredPrefs.GetLong ("giftTick");
		} else {
			// Without a saved time the gift is due 18000 seconds (five hours) from now, and this
			// default is not stored.
			giftTick = System.DateTime.Now.AddSeconds (18000).Ticks;
		}
	}

	void CreateNotification(string body, uint seconds, int id){
		if (!canNotify) {
			return;
		}
		string smallIcon = "not_comeback_small";
		string bigIcon = "https://icons.example/monkey/icons/not_comeback_big.png";
		string sound = "android.resource://com.zalvirex.monkeyrope/raw/monkeymissing";
		// Id 0 is the gift notification, and every other id uses the comeback icon and sound.
		if (id == 0) {
			smallIcon = "not_gift_small";
			bigIcon = "https://icons.example/monkey/icons/not_gift_big.png";
			sound = "android.resource://com.zalvirex.monkeyrope/raw/giftnotification";
		}

		NativeNotification.CreateNotification (id, smallIcon, bigIcon, "Monkey Rope", body, null, true, new Color (1f, 1f, 1f, 1f), true, sound, false, seconds);
	}

	void ClearNotifications(){
		NativeNotification.CancelAllScheduledNotifications ();
	}

	public void SaveNotificationTime(){
		long ticks = System.DateTime.Now.AddSeconds (18000).Ticks;
		ObscuredPrefs.SetLong ("giftTick", ticks);
		ObscuredPrefs.Save ();
		giftTick = ticks;
	}

	public void AuthNotifications(){
		canNotify = true;
		CreateNotification (StaticVars.allStrings [Languages.STARTPOINT + 4], 2592000, 3);
	}

	void OnApplicationPause(bool paused){
		if (!canNotify) {
			return;
		}
		if (paused) {
			// Everything scheduled is cancelled first, so each pause reschedules from scratch.
			ClearNotifications ();
			long timeLeft = giftTick - System.DateTime.Now.Ticks;
			// The gift notification is skipped once giftTick has passed. Otherwise its delay is
			// the remaining time in whole seconds, with any fraction cut off by the cast.
			if (timeLeft > 0) {
				CreateNotification (StaticVars.allStrings [Languages.STARTPOINT + 3], (uint)System.TimeSpan.FromTicks (timeLeft).TotalSeconds, 0);
			}
			// The reminders fire 7, 14 and 30 days after the pause.
			CreateNotification (StaticVars.allStrings [Languages.STARTPOINT + 4], 604800, 1);
			CreateNotification (StaticVars.allStrings [Languages.STARTPOINT + 4], 1209600, 2);
			CreateNotification (StaticVars.allStrings [Languages.STARTPOINT + 4], 2592000, 3);
		}
	}
}
