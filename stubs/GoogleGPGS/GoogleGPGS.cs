// Stand-in for the Google Play Games Services plugin (GoogleGPGS, GoogleGPGSAgent, the info classes
// and enums its listener names). A local player signs in; submitted scores (best per leaderboard)
// and achievement steps and unlocks are kept for that account in gpgs.txt in the saves folder (apart
// from the game's own prefs.txt) and answer the loads. Every answer arrives on a later frame.
// Multiplayer, invitations and cloud saves never answer.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum GoogleLeaderboardTimeSpan { AllTime }
public enum GoogleLeaderboardCollection { Public }

public class GooglePlayerInfo { public string id, userName, firstName, middleName, lastName, name, gender, email, locale, birthday, link, country, state, city, profilePicture; }
public class GoogleScoreInfo { public string playerId, displayName, displayRank, displayScore, scoreHolderIconImageUri, scoreHolderHiResImageUri; public long rank, rawScore, timestampMillis; }
public class GoogleAchievementInfo { public string achievementId, name, description, formattedTotalSteps, formattedCurrentSteps, playerId, unlockedImageUri, revealedImageUri; public int type, state, totalSteps, currentSteps; public long lastUpdatedTimestamp; internal GoogleAchievementInfo Copy() { return (GoogleAchievementInfo)MemberwiseClone(); } }
public class GoogleLeaderboardInfo { public string leaderboardId, displayName, iconImageUri; public int scoreOrder; }
public class GoogleParticipant { public string participantId, displayName, iconImageUri, hiResImageUri; public int status; public bool isConnected; }
public class CloudDataResult { public int stateKey; public bool hasConflict; public byte[] localData, serverData; public string resolvedVersion; }

public class GoogleGPGS
{
	const string playerId = "localplayer", notConnected = "NOT_CONNECTED";
	static GoogleGPGS instance;
	static bool signedIn;
	// Kept across Delete, sign-in again and later starts, as the service keeps them.
	static Dictionary<string, long> bestScores;
	static Dictionary<string, GoogleAchievementInfo> achievements;

	static Dictionary<string, long> Scores { get { Load(); return bestScores; } }
	static Dictionary<string, GoogleAchievementInfo> Achievements { get { Load(); return achievements; } }
	static string FilePath { get { return Path.Combine(Application.persistentDataPath, "gpgs.txt"); } }

	// Lines "score<TAB>leaderboard<TAB>best" and "achievement<TAB>id<TAB>steps<TAB>unlocked at (ms, 0: locked)".
	static void Load()
	{
		if (bestScores != null)
			return;
		bestScores = new Dictionary<string, long>();
		achievements = new Dictionary<string, GoogleAchievementInfo>();
		if (!File.Exists(FilePath))
			return;
		foreach (string line in File.ReadAllLines(FilePath)) {
			string[] p = line.Split('\t');
			if (p[0] == "score") {
				bestScores[p[1]] = long.Parse(p[2]);
			} else if (p[0] == "achievement") {
				GoogleAchievementInfo a = Achievement(p[1]);
				a.currentSteps = int.Parse(p[2]);
				a.formattedCurrentSteps = p[2];
				a.lastUpdatedTimestamp = long.Parse(p[3]);
				a.state = a.lastUpdatedTimestamp > 0 ? 0 : 1;
			}
		}
	}

	static void Save()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, long> s in Scores)
			lines.Add("score\t" + s.Key + "\t" + s.Value);
		foreach (GoogleAchievementInfo a in Achievements.Values)
			lines.Add("achievement\t" + a.achievementId + "\t" + a.currentSteps + "\t" + a.lastUpdatedTimestamp);
		File.WriteAllLines(FilePath, lines);
	}
	static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }
	static void Log(string s) { Debug.Log("GoogleGPGS: " + s); }

	public static GoogleGPGS Instance()
	{
		if (instance == null) {
			instance = new GoogleGPGS();
			SdkDispatcher.Post(GoogleGPGSAgent.RaiseInitializationCompleted);
		}
		return instance;
	}

	// Signs out and drops the instance.
	public static void Delete()
	{
		Log("signed out");
		signedIn = false;
		instance = null;
	}

	// Stand-in only: the player signs out in the service's own screens; the plugin then reports it.
	public static void SignOutInServiceScreen()
	{
		if (!signedIn) {
			Log("no player signed in");
			return;
		}
		Log("the player signed out in the service's screen");
		signedIn = false;
		SdkDispatcher.Post(GoogleGPGSAgent.RaiseUserLoggedOut);
	}

	public bool IsUserLoggedIn() { return signedIn; }

	/// <summary>
	/// Sign-in always succeeds here, with no account screen: the logged-in event comes on the next
	/// frame and the player info a frame after that, whereas the service shows its own sign-in
	/// screens and can fail.
	/// </summary>
	public void Login()
	{
		Log("signing in " + playerId);
		SdkDispatcher.Post(() => {
			signedIn = true;
			GoogleGPGSAgent.RaiseUserLoggedIn();
			GooglePlayerInfo info = new GooglePlayerInfo { id = playerId, userName = playerId, name = "Local Player", firstName = "Local", lastName = "Player" };
			SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseUserInfoArrived(info));
		});
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		Log("submit score " + score + " to " + leaderboardId);
		if (!signedIn) {
			SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseFailedToSubmitScore(leaderboardId, notConnected));
			return;
		}
		long best;
		// One best is kept per leaderboard for every time span, and any id is accepted, whereas
		// the service keeps daily, weekly and all-time bests and rejects ids not set up for the
		// game.
		if (!Scores.TryGetValue(leaderboardId, out best) || score > best) {
			Scores[leaderboardId] = score;
			Save();
		}
		SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseScoreSubmitted(leaderboardId));
	}

	// Answers the kept best score, or null when none was submitted.
	public void LoadCurrentPlayerLeaderboardScore(string leaderboardId, GoogleLeaderboardTimeSpan span, GoogleLeaderboardCollection collection)
	{
		if (!signedIn) {
			SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseFailedToLoadCurrentPlayerLeaderboardScore(leaderboardId, notConnected));
			return;
		}
		long best;
		GoogleScoreInfo info = null;
		// The rank is always 1, and the timestamp is the time of this load rather than of the
		// submission, unlike the service.
		if (Scores.TryGetValue(leaderboardId, out best))
			info = new GoogleScoreInfo { playerId = playerId, displayName = "Local Player", displayRank = "1", displayScore = best.ToString(), rank = 1, rawScore = best, timestampMillis = Now };
		SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseCurrentPlayerLeaderboardScoreLoaded(leaderboardId, info));
	}

	public void ShowLeaderboard(string leaderboardId)
	{
		Log("showing leaderboard " + leaderboardId);
		// No screen opens here: the dismissal follows on a later frame, whereas the service waits
		// for the player to close its screen.
		if (signedIn)
			SdkDispatcher.Post(GoogleGPGSAgent.RaiseLeaderboardsDismissed);
		else
			SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseFailedToShowLeaderboards(notConnected));
	}

	public void ShowAchievements()
	{
		Log("showing achievements");
		// As with leaderboards, no screen opens and the dismissal comes on a later frame.
		if (signedIn)
			SdkDispatcher.Post(GoogleGPGSAgent.RaiseAchievementsDismissed);
		else
			SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseFailedToShowAchievements(notConnected));
	}

	static GoogleAchievementInfo Achievement(string id)
	{
		GoogleAchievementInfo a;
		if (!Achievements.TryGetValue(id, out a))
			Achievements[id] = a = new GoogleAchievementInfo { achievementId = id, name = id, playerId = playerId, state = 1 };
		return a;
	}

	public void UnlockAchievement(string achievementId)
	{
		Log("unlock achievement " + achievementId);
		if (!signedIn) {
			SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseFailedToUnlockAchievement(achievementId, notConnected));
			return;
		}
		GoogleAchievementInfo a = Achievement(achievementId);
		if (a.lastUpdatedTimestamp == 0) {
			a.state = 0;
			a.lastUpdatedTimestamp = Now;
			Save();
		}
		SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseAchievementUnlocked(achievementId));
	}

	public void IncrementAchievement(string achievementId, int steps)
	{
		Log("increment achievement " + achievementId + " by " + steps);
		if (!signedIn) {
			SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseFailedToIncrementAchievement(achievementId, notConnected));
			return;
		}
		GoogleAchievementInfo a = Achievement(achievementId);
		// Steps grow without limit and never unlock the achievement, whereas the service caps them
		// at the achievement's total and unlocks it when they reach that total.
		a.currentSteps += steps;
		a.formattedCurrentSteps = a.currentSteps.ToString();
		Save();
		SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseAchievementIncremented(achievementId));
	}

	// Answers every achievement ever unlocked or incremented, as copies taken now.
	public void LoadAchievements()
	{
		if (!signedIn) {
			SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseFailedToLoadAchievements(notConnected));
			return;
		}
		List<GoogleAchievementInfo> list = new List<GoogleAchievementInfo>();
		// Achievements never unlocked or incremented are missing from this list, whereas the
		// service lists every achievement set up for the game.
		foreach (GoogleAchievementInfo a in Achievements.Values)
			list.Add(a.Copy());
		SdkDispatcher.Post(() => GoogleGPGSAgent.RaiseAchievementsLoaded(list));
	}
}

public class GoogleGPGSAgent
{
	public static event Action OnInitializationCompleted, OnUserLoggedIn, OnUserLoggedOut, OnLeaderboardsDismissed, OnAchievementsDismissed, OnInvitationInboxDismissed, OnQuickGameStarted, OnGameReadyToStart, OnGameSaved;
	public static event Action<string> OnInitializationFailed, OnUserFailedToLogIn, OnFailedToGetUserInfo, OnFailedToLoadAchievements, OnFailedToShowLeaderboards, OnFailedToShowAchievements, OnScoreSubmitted, OnAchievementUnlocked, OnAchievementIncremented;
	public static event Action<string> OnInvitationAccepted, OnInvitationDeclined, OnInvitationRemoved, OnFailedToShowInvitationInbox, OnFailedToStartQuickGame, OnFailedToInvitePlayersToRoom, OnP2PConnected, OnP2PDisconnected, OnReliabeMessageBroadcasted, OnUnreliableMessageBroadcasted, OnFailedToLoadSavedGame, OnFailedToSaveGame;
	public static event Action<string, string> OnFailedToLoadLeaderboardMetadata, OnFailedToLoadLeaderboardScores, OnFailedToLoadCurrentPlayerLeaderboardScore, OnFailedToSubmitScore, OnFailedToUnlockAchievement, OnFailedToIncrementAchievement, OnFailedToBroadcastReliableMessage, OnReliableMessageSent, OnFailedToBroadcastUnreliableMessage;
	public static event Action<string, string, string> OnInvitationReceived, OnFailedToSendReliableMessage;
	public static event Action<GooglePlayerInfo> OnUserInfoArrived;
	public static event Action<string, GoogleLeaderboardInfo> OnLeaderboardMetadataLoaded;
	public static event Action<string, List<GoogleScoreInfo>> OnLeaderboardScoresLoaded;
	public static event Action<string, GoogleScoreInfo> OnCurrentPlayerLeaderboardScoreLoaded;
	public static event Action<List<GoogleAchievementInfo>> OnAchievementsLoaded;
	public static event Action<List<string>> OnPlayersInvitedToRoom;
	public static event Action<string, List<GoogleParticipant>> OnConnectedToRoom, OnDisconnectedFromRoom, OnRoomAutoMatching, OnRoomConnecting;
	public static event Action<string, List<GoogleParticipant>, List<string>> OnPeerDeclined, OnPeerInvitedToRoom, OnPeerJoined, OnPeerLeft, OnPeersConnected, OnPeersDisconnected;
	public static event Action<string, List<string>> OnUnreliableMessageSent;
	public static event Action<string, List<string>, string> OnFailedToSendUnreliableMessage;
	public static event Action<string, byte[]> OnMessageReceived;
	public static event Action<int, CloudDataResult> OnDataSavedToCloud, OnDataLoadedFromCloud;
	public static event Action<int, string> OnFailedToSaveDataToCloud, OnFailedToLoadDataFromCloud, OnCloudSaveConflictResolved;
	public static event Action<int, string, string> OnFailedToResolveCloudSaveConflict;
	public static event Action<byte[]> OnSavedGameLoaded;

	// The listener logs each callback when debug mode is on.
	public static void RetrieveDebugMode(ref bool debug) { debug = true; }

	public static void RetainGameObject(ref bool instanceFound, GameObject listener, string listenerName) { SdkDispatcher.Retain(ref instanceFound, listener); }

	// Raised by GoogleGPGS on a later frame; the subscribers of that moment hear it.
	internal static void RaiseInitializationCompleted() { if (OnInitializationCompleted != null) OnInitializationCompleted(); }
	internal static void RaiseUserLoggedIn() { if (OnUserLoggedIn != null) OnUserLoggedIn(); }
	internal static void RaiseUserLoggedOut() { if (OnUserLoggedOut != null) OnUserLoggedOut(); }
	internal static void RaiseUserInfoArrived(GooglePlayerInfo info) { if (OnUserInfoArrived != null) OnUserInfoArrived(info); }
	internal static void RaiseScoreSubmitted(string id) { if (OnScoreSubmitted != null) OnScoreSubmitted(id); }
	internal static void RaiseFailedToSubmitScore(string id, string err) { if (OnFailedToSubmitScore != null) OnFailedToSubmitScore(id, err); }
	internal static void RaiseCurrentPlayerLeaderboardScoreLoaded(string id, GoogleScoreInfo info) { if (OnCurrentPlayerLeaderboardScoreLoaded != null) OnCurrentPlayerLeaderboardScoreLoaded(id, info); }
	internal static void RaiseFailedToLoadCurrentPlayerLeaderboardScore(string id, string err) { if (OnFailedToLoadCurrentPlayerLeaderboardScore != null) OnFailedToLoadCurrentPlayerLeaderboardScore(id, err); }
	internal static void RaiseLeaderboardsDismissed() { if (OnLeaderboardsDismissed != null) OnLeaderboardsDismissed(); }
	internal static void RaiseFailedToShowLeaderboards(string err) { if (OnFailedToShowLeaderboards != null) OnFailedToShowLeaderboards(err); }
	internal static void RaiseAchievementsDismissed() { if (OnAchievementsDismissed != null) OnAchievementsDismissed(); }
	internal static void RaiseFailedToShowAchievements(string err) { if (OnFailedToShowAchievements != null) OnFailedToShowAchievements(err); }
	internal static void RaiseAchievementUnlocked(string id) { if (OnAchievementUnlocked != null) OnAchievementUnlocked(id); }
	internal static void RaiseFailedToUnlockAchievement(string id, string err) { if (OnFailedToUnlockAchievement != null) OnFailedToUnlockAchievement(id, err); }
	internal static void RaiseAchievementIncremented(string id) { if (OnAchievementIncremented != null) OnAchievementIncremented(id); }
	internal static void RaiseFailedToIncrementAchievement(string id, string err) { if (OnFailedToIncrementAchievement != null) OnFailedToIncrementAchievement(id, err); }
	internal static void RaiseAchievementsLoaded(List<GoogleAchievementInfo> list) { if (OnAchievementsLoaded != null) OnAchievementsLoaded(list); }
	internal static void RaiseFailedToLoadAchievements(string err) { if (OnFailedToLoadAchievements != null) OnFailedToLoadAchievements(err); }
}
