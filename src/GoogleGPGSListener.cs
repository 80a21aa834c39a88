/*
 * Receives the callbacks that GoogleGPGSAgent raises as static events, and turns a few of them
 * into game state while most only write debug logs. Awake reads the debug flag and calls
 * GoogleGPGS.Instance(). OnEnable attaches every handler and OnDisable removes the same set, so
 * handlers run only while the component is enabled. A login records first sign-in in PlayerPrefs,
 * submits the stored best score, then requests achievements and the player's all-time score, whose
 * answers return through OnAchievementsLoaded and OnCurrentPlayerLeaderboardScoreLoaded. Closing
 * the leaderboard or achievement screen submits a score of 1 and sets checkLoggedOut, and a
 * NOT_CONNECTED failure of that submission is handled as a logout.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GoogleGPGSListener : MonoBehaviour
{
	#region Global Variables

	/// <summary>
	/// Filled by Awake through GoogleGPGSAgent.RetrieveDebugMode. Every handler checks it before
	/// logging, so with it false the handlers do only their state work and skip all string
	/// building.
	/// </summary>
	private bool	_debug;
	/// <summary>
	/// Set true by OnInitializationCompleted and never set back to false in this class. Because it
	/// is static, other code can read it without a reference to this component, and it keeps its
	/// value when the component is destroyed and recreated.
	/// </summary>
	public static bool	initialized;
	/// <summary>
	/// Set when the leaderboard or achievement screen is dismissed, and cleared only by a
	/// successful score submission. While it is true, a submit failure with error NOT_CONNECTED is
	/// handled as a logout.
	/// </summary>
	private bool	checkLoggedOut;
	/// <summary>
	/// Static flag passed by reference to GoogleGPGSAgent.RetainGameObject in Awake, so every
	/// instance of this component shares the same value and the call can change it.
	/// </summary>
	private static bool	_instanceFound = false;

	#endregion

	#region Mono Behaviour Methods

	/// <summary>
	/// Unity calls Awake before OnEnable, so _debug is already set before any handler is attached
	/// and can log. The order is: read the debug mode, pass this GameObject, its type name and the
	/// shared _instanceFound flag to RetainGameObject, then call GoogleGPGS.Instance().
	/// </summary>
	private void	Awake()
	{
		GoogleGPGSAgent.RetrieveDebugMode(ref _debug);
		GoogleGPGSAgent.RetainGameObject(ref _instanceFound, gameObject, GetType().ToString());
		// Called only for its effect; the returned object is not kept. Later handlers call
		// GoogleGPGS.Instance() again each time they need it.
		GoogleGPGS.Instance();
	}

	/// <summary>
	/// Attaches each handler to its static agent event. Because the events are static, each
	/// delegate keeps a reference to this component after it is added. Unity runs OnDisable before
	/// the next OnEnable, so each handler is attached at most once. Any event added here needs a
	/// matching removal in OnDisable, or its handler stays attached after the component is disabled
	/// or destroyed.
	/// </summary>
	private void	OnEnable()
	{
		GoogleGPGSAgent.OnInitializationCompleted += OnInitializationCompleted;
		GoogleGPGSAgent.OnInitializationFailed += OnInitializationFailed;

		GoogleGPGSAgent.OnUserLoggedIn += OnUserLoggedIn;
		GoogleGPGSAgent.OnUserFailedToLogIn += OnUserFailedToLogIn;
		GoogleGPGSAgent.OnUserLoggedOut += OnUserLoggedOut;

		GoogleGPGSAgent.OnUserInfoArrived += OnUserInfoArrived;
		GoogleGPGSAgent.OnFailedToGetUserInfo += OnFailedToGetUserInfo;

		GoogleGPGSAgent.OnLeaderboardMetadataLoaded += OnLeaderboardMetadataLoaded;
		GoogleGPGSAgent.OnFailedToLoadLeaderboardMetadata += OnFailedToLoadLeaderboardMetadata;

		GoogleGPGSAgent.OnLeaderboardScoresLoaded += OnLeaderboardScoresLoaded;
		GoogleGPGSAgent.OnFailedToLoadLeaderboardScores += OnFailedToLoadLeaderboardScores;

		GoogleGPGSAgent.OnCurrentPlayerLeaderboardScoreLoaded += OnCurrentPlayerLeaderboardScoreLoaded;
		GoogleGPGSAgent.OnFailedToLoadCurrentPlayerLeaderboardScore += OnFailedToLoadCurrentPlayerLeaderboardScore;

		GoogleGPGSAgent.OnAchievementsLoaded += OnAchievementsLoaded;
		GoogleGPGSAgent.OnFailedToLoadAchievements += OnFailedToLoadAchievements;

		GoogleGPGSAgent.OnLeaderboardsDismissed += OnLeaderboardsDismissed;
		GoogleGPGSAgent.OnFailedToShowLeaderboards += OnFailedToShowLeaderboards;

		GoogleGPGSAgent.OnAchievementsDismissed += OnAchievementsDismissed;
		GoogleGPGSAgent.OnFailedToShowAchievements += OnFailedToShowAchievements;

		GoogleGPGSAgent.OnScoreSubmitted += OnScoreSubmitted;
		GoogleGPGSAgent.OnFailedToSubmitScore += OnFailedToSubmitScore;

		GoogleGPGSAgent.OnAchievementUnlocked += OnAchievementUnlocked;
		GoogleGPGSAgent.OnFailedToUnlockAchievement += OnFailedToUnlockAchievement;

		GoogleGPGSAgent.OnAchievementIncremented += OnAchievementIncremented;
		GoogleGPGSAgent.OnFailedToIncrementAchievement += OnFailedToIncrementAchievement;

		GoogleGPGSAgent.OnInvitationReceived += OnInvitationReceived;
		GoogleGPGSAgent.OnInvitationAccepted += OnInvitationAccepted;
		GoogleGPGSAgent.OnInvitationDeclined += OnInvitationDeclined;
		GoogleGPGSAgent.OnInvitationRemoved += OnInvitationRemoved;

		GoogleGPGSAgent.OnInvitationInboxDismissed += OnInvitationInboxDismissed;
		GoogleGPGSAgent.OnFailedToShowInvitationInbox += OnFailedToShowInvitationInbox;

		GoogleGPGSAgent.OnQuickGameStarted += OnQuickGameStarted;
		GoogleGPGSAgent.OnFailedToStartQuickGame += OnFailedToStartQuickGame;

		GoogleGPGSAgent.OnPlayersInvitedToRoom += OnPlayersInvitedToRoom;
		GoogleGPGSAgent.OnFailedToInvitePlayersToRoom += OnFailedToInvitePlayersToRoom;

		GoogleGPGSAgent.OnConnectedToRoom += OnConnectedToRoom;
		GoogleGPGSAgent.OnDisconnectedFromRoom += OnDisconnectedFromRoom;
		GoogleGPGSAgent.OnPeerDeclined += OnPeerDeclined;
		GoogleGPGSAgent.OnPeerInvitedToRoom += OnPeerInvitedToRoom;
		GoogleGPGSAgent.OnPeerJoined += OnPeerJoined;
		GoogleGPGSAgent.OnPeerLeft += OnPeerLeft;
		GoogleGPGSAgent.OnPeersConnected += OnPeersConnected;
		GoogleGPGSAgent.OnPeersDisconnected += OnPeersDisconnected;
		GoogleGPGSAgent.OnP2PConnected += OnP2PConnected;
		GoogleGPGSAgent.OnP2PDisconnected += OnP2PDisconnected;
		GoogleGPGSAgent.OnRoomAutoMatching += OnRoomAutoMatching;
		GoogleGPGSAgent.OnRoomConnecting += OnRoomConnecting;
		GoogleGPGSAgent.OnGameReadyToStart += OnGameReadyToStart;

		GoogleGPGSAgent.OnReliabeMessageBroadcasted += OnReliabeMessageBroadcasted;
		GoogleGPGSAgent.OnFailedToBroadcastReliableMessage += OnFailedToBroadcastReliableMessage;
		GoogleGPGSAgent.OnReliableMessageSent += OnReliableMessageSent;
		GoogleGPGSAgent.OnFailedToSendReliableMessage += OnFailedToSendReliableMessage;
		GoogleGPGSAgent.OnUnreliableMessageBroadcasted += OnUnreliableMessageBroadcasted;
		GoogleGPGSAgent.OnFailedToBroadcastUnreliableMessage += OnFailedToBroadcastUnreliableMessage;
		GoogleGPGSAgent.OnUnreliableMessageSent += OnUnreliableMessageSent;
		GoogleGPGSAgent.OnFailedToSendUnreliableMessage += OnFailedToSendUnreliableMessage;
		GoogleGPGSAgent.OnMessageReceived += OnMessageReceived;
		
		GoogleGPGSAgent.OnDataSavedToCloud += OnDataSavedToCloud;
		GoogleGPGSAgent.OnFailedToSaveDataToCloud += OnFailedToSaveDataToCloud;

		GoogleGPGSAgent.OnDataLoadedFromCloud += OnDataLoadedFromCloud;
		GoogleGPGSAgent.OnFailedToLoadDataFromCloud += OnFailedToLoadDataFromCloud;

		GoogleGPGSAgent.OnCloudSaveConflictResolved += OnCloudSaveConflictResolved;
		GoogleGPGSAgent.OnFailedToResolveCloudSaveConflict += OnFailedToResolveCloudSaveConflict;

		GoogleGPGSAgent.OnSavedGameLoaded += OnSavedGameLoaded;
		GoogleGPGSAgent.OnFailedToLoadSavedGame += OnFailedToLoadSavedGame;

		GoogleGPGSAgent.OnGameSaved += OnGameSaved;
		GoogleGPGSAgent.OnFailedToSaveGame += OnFailedToSaveGame;
	}

	/// <summary>
	/// Removes the same set of handlers that OnEnable adds, in the same grouping. Keep the two
	/// lists equal when events are added or removed, so no static event keeps calling a disabled or
	/// destroyed listener.
	/// </summary>
	private void	OnDisable()
	{
		GoogleGPGSAgent.OnInitializationCompleted -= OnInitializationCompleted;
		GoogleGPGSAgent.OnInitializationFailed -= OnInitializationFailed;

		GoogleGPGSAgent.OnUserLoggedIn -= OnUserLoggedIn;
		GoogleGPGSAgent.OnUserFailedToLogIn -= OnUserFailedToLogIn;
		GoogleGPGSAgent.OnUserLoggedOut -= OnUserLoggedOut;

		GoogleGPGSAgent.OnUserInfoArrived -= OnUserInfoArrived;
		GoogleGPGSAgent.OnFailedToGetUserInfo -= OnFailedToGetUserInfo;

		GoogleGPGSAgent.OnLeaderboardMetadataLoaded -= OnLeaderboardMetadataLoaded;
		GoogleGPGSAgent.OnFailedToLoadLeaderboardMetadata -= OnFailedToLoadLeaderboardMetadata;

		GoogleGPGSAgent.OnLeaderboardScoresLoaded -= OnLeaderboardScoresLoaded;
		GoogleGPGSAgent.OnFailedToLoadLeaderboardScores -= OnFailedToLoadLeaderboardScores;

		GoogleGPGSAgent.OnCurrentPlayerLeaderboardScoreLoaded -= OnCurrentPlayerLeaderboardScoreLoaded;
		GoogleGPGSAgent.OnFailedToLoadCurrentPlayerLeaderboardScore -= OnFailedToLoadCurrentPlayerLeaderboardScore;

		GoogleGPGSAgent.OnAchievementsLoaded -= OnAchievementsLoaded;
		GoogleGPGSAgent.OnFailedToLoadAchievements -= OnFailedToLoadAchievements;

		GoogleGPGSAgent.OnLeaderboardsDismissed -= OnLeaderboardsDismissed;
		GoogleGPGSAgent.OnFailedToShowLeaderboards -= OnFailedToShowLeaderboards;

		GoogleGPGSAgent.OnAchievementsDismissed -= OnAchievementsDismissed;
		GoogleGPGSAgent.OnFailedToShowAchievements -= OnFailedToShowAchievements;

		GoogleGPGSAgent.OnScoreSubmitted -= OnScoreSubmitted;
		GoogleGPGSAgent.OnFailedToSubmitScore -= OnFailedToSubmitScore;

		GoogleGPGSAgent.OnAchievementUnlocked -= OnAchievementUnlocked;
		GoogleGPGSAgent.OnFailedToUnlockAchievement -= OnFailedToUnlockAchievement;

		GoogleGPGSAgent.OnAchievementIncremented -= OnAchievementIncremented;
		GoogleGPGSAgent.OnFailedToIncrementAchievement -= OnFailedToIncrementAchievement;

		GoogleGPGSAgent.OnInvitationReceived -= OnInvitationReceived;
		GoogleGPGSAgent.OnInvitationAccepted -= OnInvitationAccepted;
		GoogleGPGSAgent.OnInvitationDeclined -= OnInvitationDeclined;
		GoogleGPGSAgent.OnInvitationRemoved -= OnInvitationRemoved;

		GoogleGPGSAgent.OnInvitationInboxDismissed -= OnInvitationInboxDismissed;
		GoogleGPGSAgent.OnFailedToShowInvitationInbox -= OnFailedToShowInvitationInbox;

		GoogleGPGSAgent.OnQuickGameStarted -= OnQuickGameStarted;
		GoogleGPGSAgent.OnFailedToStartQuickGame -= OnFailedToStartQuickGame;

		GoogleGPGSAgent.OnPlayersInvitedToRoom -= OnPlayersInvitedToRoom;
		GoogleGPGSAgent.OnFailedToInvitePlayersToRoom -= OnFailedToInvitePlayersToRoom;

		GoogleGPGSAgent.OnConnectedToRoom -= OnConnectedToRoom;
		GoogleGPGSAgent.OnDisconnectedFromRoom -= OnDisconnectedFromRoom;
		GoogleGPGSAgent.OnPeerDeclined -= OnPeerDeclined;
		GoogleGPGSAgent.OnPeerInvitedToRoom -= OnPeerInvitedToRoom;
		GoogleGPGSAgent.OnPeerJoined -= OnPeerJoined;
		GoogleGPGSAgent.OnPeerLeft -= OnPeerLeft;
		GoogleGPGSAgent.OnPeersConnected -= OnPeersConnected;
		GoogleGPGSAgent.OnPeersDisconnected -= OnPeersDisconnected;
		GoogleGPGSAgent.OnP2PConnected -= OnP2PConnected;
		GoogleGPGSAgent.OnP2PDisconnected -= OnP2PDisconnected;
		GoogleGPGSAgent.OnRoomAutoMatching -= OnRoomAutoMatching;
		GoogleGPGSAgent.OnRoomConnecting -= OnRoomConnecting;
		GoogleGPGSAgent.OnGameReadyToStart -= OnGameReadyToStart;

		GoogleGPGSAgent.OnReliabeMessageBroadcasted -= OnReliabeMessageBroadcasted;
		GoogleGPGSAgent.OnFailedToBroadcastReliableMessage -= OnFailedToBroadcastReliableMessage;
		GoogleGPGSAgent.OnReliableMessageSent -= OnReliableMessageSent;
		GoogleGPGSAgent.OnFailedToSendReliableMessage -= OnFailedToSendReliableMessage;
		GoogleGPGSAgent.OnUnreliableMessageBroadcasted -= OnUnreliableMessageBroadcasted;
		GoogleGPGSAgent.OnFailedToBroadcastUnreliableMessage -= OnFailedToBroadcastUnreliableMessage;
		GoogleGPGSAgent.OnUnreliableMessageSent -= OnUnreliableMessageSent;
		GoogleGPGSAgent.OnFailedToSendUnreliableMessage -= OnFailedToSendUnreliableMessage;
		GoogleGPGSAgent.OnMessageReceived -= OnMessageReceived;
		
		GoogleGPGSAgent.OnDataSavedToCloud -= OnDataSavedToCloud;
		GoogleGPGSAgent.OnFailedToSaveDataToCloud -= OnFailedToSaveDataToCloud;

		GoogleGPGSAgent.OnDataLoadedFromCloud -= OnDataLoadedFromCloud;
		GoogleGPGSAgent.OnFailedToLoadDataFromCloud -= OnFailedToLoadDataFromCloud;

		GoogleGPGSAgent.OnCloudSaveConflictResolved -= OnCloudSaveConflictResolved;
		GoogleGPGSAgent.OnFailedToResolveCloudSaveConflict -= OnFailedToResolveCloudSaveConflict;

		GoogleGPGSAgent.OnSavedGameLoaded -= OnSavedGameLoaded;
		GoogleGPGSAgent.OnFailedToLoadSavedGame -= OnFailedToLoadSavedGame;

		GoogleGPGSAgent.OnGameSaved -= OnGameSaved;
		GoogleGPGSAgent.OnFailedToSaveGame -= OnFailedToSaveGame;
	}

	#endregion

	#region Core Listeners

	/// <summary>
	/// This handler is the only place initialized becomes true. The failure handler below leaves it
	/// untouched, so after a failure the flag stays false unless a later completion fires.
	/// </summary>
	private void	OnInitializationCompleted()
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnInitializationCompleted() Fired.");

		initialized = true;
	}

	/// <summary>
	/// A failure is only logged; nothing is retried and no flag is set here.
	/// </summary>
	private void	OnInitializationFailed(string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnInitializationFailed() Fired. Error: " + err);
	}

	/// <summary>
	/// Runs each time the agent reports a login. The first-login block below is guarded by the
	/// PlayerPrefs key playauth. OnUserLoggedOut deletes that key, so the block runs on the first
	/// login and again on the first login after each logout. The achievement and score requests at
	/// the end run on every login.
	/// </summary>
	private void	OnUserLoggedIn()
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnUserLoggedIn() Fired.");

		if (!PlayerPrefs.HasKey("playauth"))
		{
			// The key is written before the other steps, so a second login event arriving later
			// skips this block even if a step below throws.
			PlayerPrefs.SetInt("playauth", 1);
			GooglePlayManager.instance.auth = true;
			// The submitted score is read from the ObscuredPrefs key best (the anti-cheat
			// library's PlayerPrefs-style store). The analytics parameter below is read from
			// ScoreScript.best, a separate source.
			GooglePlayManager.SaveScore(ObscuredPrefs.GetInt("best"));
			// Social buttons appear only when GooglePlayManager.instance.showButtons is true and a
			// GameButtons instance exists. OnUserLoggedOut sets showButtons to false, so after a
			// logout the buttons stay hidden until other code sets it again.
			if (GooglePlayManager.instance.showButtons && GameButtons.Instance != null)
				GameButtons.Instance.ShowSocialButtons();
			string eventName = "GPGS_first_login";
			// Single-parameter analytics event carrying the best score as text; for example,
			// ScoreScript.best of 120 gives best_score = "120".
			Dictionary<string, string> eventParams = new Dictionary<string, string>();
			eventParams.Add("best_score", ScoreScript.best.ToString());
            AnalyticsManager.Log(eventName, eventParams);
		}

        // The achievements request answers through OnAchievementsLoaded. The score request asks
        // for the all-time public score on AchievementsNames.leaderboard_score and answers through
        // OnCurrentPlayerLeaderboardScoreLoaded, which may raise the local best.
        GoogleGPGS.Instance().LoadAchievements();
		GoogleGPGS.Instance().LoadCurrentPlayerLeaderboardScore(AchievementsNames.leaderboard_score, GoogleLeaderboardTimeSpan.AllTime, GoogleLeaderboardCollection.Public);
	}

	/// <summary>
	/// Only the auth flag is cleared. playauth is left in place, so a failed attempt does not make
	/// the next successful login count as a first login.
	/// </summary>
	private void	OnUserFailedToLogIn(string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnUserFailedToLogIn() Fired. Error: " + err);
		// No retry is started here, and social buttons are not hidden.
		GooglePlayManager.instance.auth = false;
	}

	/// <summary>
	/// Sets StaticVars.userId, keeps the ObscuredPrefs key userid matching it, then asks
	/// ServerConnectivity to sync. With null info, the cached id is used if one is stored;
	/// otherwise userId keeps whatever value it already had.
	/// </summary>
	private void	OnUserInfoArrived(GooglePlayerInfo userInfo)
	{
		if (userInfo == null)
		{
			if (ObscuredPrefs.HasKey("userid"))
				StaticVars.userId = ObscuredPrefs.GetString("userid");
		}
		else
		{
			// The platform id gets the prefix ANDROID, so an id of 123 becomes ANDROID123. The
			// cached id is compared against this prefixed form.
			StaticVars.userId = "ANDROID" + userInfo.id;
			// Writes and saves only when the key is missing or holds a different id. Repeated
			// logins by the same player therefore cause no write.
			if (ObscuredPrefs.HasKey("userid"))
			{
				if (ObscuredPrefs.GetString("userid") != StaticVars.userId)
				{
					ObscuredPrefs.SetString("userid", StaticVars.userId);
					ObscuredPrefs.Save();
				}
            }
			else
			{
				ObscuredPrefs.SetString("userid", StaticVars.userId);
				ObscuredPrefs.Save();
			}
		}
		// Runs on both branches, including null info with no cached id, in which case the sync
		// runs with StaticVars.userId unchanged.
		ServerConnectivity.instance.SendAndGet();
		// The null check sits here because the null branch above also reaches this line, and the
		// log reads fields of userInfo.
		if (_debug == true && userInfo != null)
			Debug.Log(GetType().ToString() + " - OnUserInfoArrived Fired. id -> " + userInfo.id + ", userName -> " + userInfo.userName + ", firstName -> " + userInfo.firstName + ", middleName -> " + userInfo.middleName + ", lastName -> " + userInfo.lastName + ", name -> "
					  + userInfo.name + ", gender -> " + userInfo.gender + ", email -> " + userInfo.email + ", locale -> " + userInfo.locale + ", birthday -> " + userInfo.birthday + ", link -> " + userInfo.link + ", country -> " + userInfo.country + ", state -> " + userInfo.state + ", city -> " + userInfo.city + ", profilePicture -> " + userInfo.profilePicture);
	}

	/// <summary>
	/// Unlike the null-info path of OnUserInfoArrived, the server sync here runs only when a cached
	/// userid exists. With nothing cached, the failure is only logged and userId is left as it was.
	/// </summary>
	private void	OnFailedToGetUserInfo(string err)
	{
		if (ObscuredPrefs.HasKey("userid"))
		{
			StaticVars.userId = ObscuredPrefs.GetString("userid");
			ServerConnectivity.instance.SendAndGet();
		}
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToGetUserInfo() Fired. Error: " + err);
	}

	/// <summary>
	/// Logging only. The metadata is not stored, and leaderboardInfo is read only when debug is on.
	/// </summary>
	private void	OnLeaderboardMetadataLoaded(string leaderboardId, GoogleLeaderboardInfo leaderboardInfo)
	{
		if (_debug == true)
			Debug.Log(
				GetType().ToString() + " - OnLeaderboardMetadataLoaded Fired. leaderboardInfo.leaderboardId -> " +
				leaderboardInfo.leaderboardId + ", leaderboardInfo.displayName -> " + leaderboardInfo.displayName + ", leaderboardInfo.iconImageUri -> " + leaderboardInfo.iconImageUri + ", leaderboardInfo.scoreOrder -> " + leaderboardInfo.scoreOrder);
	}

	private void	OnFailedToLoadLeaderboardMetadata(string leaderboardId, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToLoadLeaderboardMetadata() Fired. leaderboardId: " + leaderboardId + ", Error: " + err);
	}

	/// <summary>
	/// Logging only. Each returned score entry is printed on its own line with its index; the list
	/// is not kept.
	/// </summary>
	private void	OnLeaderboardScoresLoaded(string leaderboardId, List<GoogleScoreInfo> scores)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnLeaderboardScoresLoaded Fired. leaderboardId: " + leaderboardId + ", scores.Count -> " + scores.Count);
			for (int i = 0; i < scores.Count; i++)
			{
				GoogleScoreInfo score = scores[i];
				Debug.Log("scores[" + i + "]: " +
						  "playerId -> " + score.playerId + ", displayName -> " + score.displayName + ", displayRank -> " + score.displayRank + ", displayScore -> " + score.displayScore + ", rank -> " + score.rank + ", rawScore -> " + score.rawScore + ", scoreHolderIconImageUri -> " + score.scoreHolderIconImageUri + ", scoreHolderHiResImageUri -> " +
						  score.scoreHolderHiResImageUri + ", timestampMillis -> " + score.timestampMillis);
			}
		}
	}

	/// <summary>
	/// A failed score-list load is only logged; no retry follows.
	/// </summary>
	private void	OnFailedToLoadLeaderboardScores(string leaderboardId, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToLoadLeaderboardScores() Fired. leaderboardId: " + leaderboardId + ", Error: " + err);
	}

	/// <summary>
	/// Merges the leaderboard's stored score into the local best, and only ever raises it. A
	/// missing best key counts as 0. Example: local best 40 and rawScore 55, so best becomes 55, is
	/// saved, sent through SendScore and shown. If rawScore is 40 or 30, nothing changes, because
	/// the test is strictly greater.
	/// </summary>
	private void	OnCurrentPlayerLeaderboardScoreLoaded(string leaderboardId, GoogleScoreInfo scoreInfo)
	{
		// A null scoreInfo, for example when the player has no score on the leaderboard yet, skips
		// the merge; the debug log still prints its header.
		if (scoreInfo != null)
		{
			int best = 0;
			if (ObscuredPrefs.HasKey("best"))
				best = ObscuredPrefs.GetInt("best");


			// rawScore is cast to int both for the comparison and for the stored and displayed
			// value.
			if ((int)scoreInfo.rawScore > best)
			{
				ObscuredPrefs.SetInt("best", (int)scoreInfo.rawScore);
				ObscuredPrefs.Save();
				ServerConnectivity.instance.SendScore();
                // ScoreScript.instance may be null when no score display exists. The saved best
                // and the server update happen regardless.
                if (ScoreScript.instance != null)
				    ScoreScript.instance.SetBest((int)scoreInfo.rawScore);
            }
		}

		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnCurrentPlayerLeaderboardScoreLoaded Fired. leaderboardId: " + leaderboardId + ".");
			if (scoreInfo != null)
				Debug.Log("scoreInfo: " +
						  "playerId -> " + scoreInfo.playerId + ", displayName -> " + scoreInfo.displayName + ", displayRank -> " + scoreInfo.displayRank + ", displayScore -> " + scoreInfo.displayScore + ", rank -> " + scoreInfo.rank + ", rawScore -> " + scoreInfo.rawScore + ", scoreHolderIconImageUri -> " +
						  scoreInfo.scoreHolderIconImageUri + ", scoreHolderHiResImageUri -> " + scoreInfo.scoreHolderHiResImageUri + ", timestampMillis -> " + scoreInfo.timestampMillis);
		}
	}

	/// <summary>
	/// Only logged. The local best keeps its value when the remote score cannot be read.
	/// </summary>
	private void	OnFailedToLoadCurrentPlayerLeaderboardScore(string leaderboardId, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToLoadCurrentPlayerLeaderboardScore() Fired. leaderboardId: " + leaderboardId + ", Error: " + err);
	}

	/// <summary>
	/// Hands the list to AchievementsManager as an array before any logging, so the game's
	/// achievement data is loaded whether or not debug is on. OnAchievementUnlocked later updates
	/// entries of that same manager's dictionary.
	/// </summary>
	private void	OnAchievementsLoaded(List<GoogleAchievementInfo> achievements)
	{
		AchievementsManager.instance.LoadAchievements(achievements.ToArray());
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnAchievementsLoaded Fired. achievements.Count -> " + achievements.Count);
			for (int i = 0; i < achievements.Count; i++)
			{
				GoogleAchievementInfo achievement = achievements[i];
				Debug.Log(
					"achievements[" + i + "]: " +
					"achievementId -> " + achievement.achievementId + ", name -> " + achievement.name + ", description -> " + achievement.description + ", type -> " + achievement.type + ", state -> " + achievement.state + ", formattedTotalSteps -> " + achievement.formattedTotalSteps +
					", formattedCurrentSteps -> " + achievement.formattedCurrentSteps + ", totalSteps -> " + achievement.totalSteps + ", currentSteps -> " + achievement.currentSteps + ", playerId -> " + achievement.playerId + ", unlockedImageUri -> " + achievement.unlockedImageUri + ", revealedImageUri -> " + achievement.revealedImageUri + ", lastUpdatedTimestamp -> " + achievement.lastUpdatedTimestamp);
			}
		}
	}

	/// <summary>
	/// Only logged. AchievementsManager keeps whatever it held before.
	/// </summary>
	private void	OnFailedToLoadAchievements(string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToLoadAchievements() Fired. Error: " + err);
	}

	/// <summary>
	/// Closing the leaderboard screen sets checkLoggedOut and submits a score of 1 through
	/// GooglePlayManager.SaveScore. The result arrives in OnScoreSubmitted, which clears the flag,
	/// or in OnFailedToSubmitScore, which turns a NOT_CONNECTED error into a logout.
	/// </summary>
	private void	OnLeaderboardsDismissed()
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnLeaderboardsDismissed() Fired.");
		// The flag must be set before the submission starts, so a failure that returns quickly
		// already finds it true.
		checkLoggedOut = true;
		GooglePlayManager.SaveScore(1);
	}

	/// <summary>
	/// Same check as OnLeaderboardsDismissed, started when the achievements screen closes.
	/// </summary>
	private void	OnAchievementsDismissed()
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnAchievementsDismissed() Fired.");
		checkLoggedOut = true;
		GooglePlayManager.SaveScore(1);
	}

	/// <summary>
	/// A success clears the flag whichever submission it belongs to, including the first-login
	/// submission from OnUserLoggedIn.
	/// </summary>
	private void	OnScoreSubmitted(string leaderboardId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnScoreSubmitted() Fired. leaderboardId: " + leaderboardId);
		if (checkLoggedOut)
			checkLoggedOut = false;
	}

	/// <summary>
	/// A logout is inferred only when both conditions hold: a dismissal has set checkLoggedOut, and
	/// the error string equals NOT_CONNECTED exactly. Other errors leave the flag set, so a later
	/// NOT_CONNECTED failure can still trigger the logout.
	/// </summary>
	private void	OnFailedToSubmitScore(string leaderboardId, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToSubmitScore() Fired. leaderboardId: " + leaderboardId + ", Error: " + err);
		if (checkLoggedOut && err == "NOT_CONNECTED")
			OnUserLoggedOut();
	}

	/// <summary>
	/// Reached from the agent's logout event or from OnFailedToSubmitScore. It calls
	/// GoogleGPGS.Delete(), sets auth and showButtons false, and removes playauth so the next login
	/// runs the first-login block again. checkLoggedOut is not cleared here.
	/// </summary>
	private void	OnUserLoggedOut()
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnUserLoggedOut() Fired.");
		GoogleGPGS.Delete();
		GooglePlayManager.instance.auth = false;
		GooglePlayManager.instance.showButtons = false;
		if (PlayerPrefs.HasKey("playauth"))
			PlayerPrefs.DeleteKey("playauth");
		// Social buttons are hidden only when a GameButtons instance exists and
		// StaticVars.gameStarted is false. During a running game they stay as they are.
		if (GameButtons.Instance != null && !StaticVars.gameStarted)
			GameButtons.Instance.HideSocialButtons();
    }

	/// <summary>
	/// Failures to open the leaderboard or achievement screens are only logged. They start no
	/// connection check, because checkLoggedOut is set only on dismissal.
	/// </summary>
	private void	OnFailedToShowLeaderboards(string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToShowLeaderboards() Fired. Error: " + err);
	}

	private void	OnFailedToShowAchievements(string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToShowAchievements() Fired. Error: " + err);
	}

	/// <summary>
	/// Marks the achievement as 1 in AchievementsManager's dictionary, but only for ids already
	/// present there, for example those filled by OnAchievementsLoaded. An unknown id is ignored,
	/// not added.
	/// </summary>
	private void	OnAchievementUnlocked(string achievementId)
	{
		if (AchievementsManager.instance.achievements.ContainsKey(achievementId))
			AchievementsManager.instance.achievements[achievementId] = 1;
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnAchievementUnlocked Fired. achievementId: " + achievementId);
	}

	/// <summary>
	/// An unlock failure is only logged; the dictionary entry keeps its previous value.
	/// </summary>
	private void	OnFailedToUnlockAchievement(string achievementId, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToUnlockAchievement() Fired. achievementId: " + achievementId + ", Error: " + err);
	}

	/// <summary>
	/// Incremental progress is only logged. Unlike OnAchievementUnlocked, it leaves
	/// AchievementsManager's dictionary unchanged.
	/// </summary>
	private void	OnAchievementIncremented(string achievementId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnAchievementIncremented() Fired. achievementId: " + achievementId);
	}

	private void	OnFailedToIncrementAchievement(string achievementId, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToIncrementAchievement() Fired. achievementId: " + achievementId + ", Error: " + err);
	}

	/// <summary>
	/// The invitation, inbox and quick-game handlers from here on only log in debug mode and change
	/// no state.
	/// </summary>
	private void	OnInvitationReceived(string invitationId, string inviterName, string inviterParticipantId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnInvitationReceived() Fired. invitationId -> " + invitationId + ", inviterName -> " + inviterName + ", inviterParticipantId -> " + inviterParticipantId);
	}

	private void	OnInvitationAccepted(string inviterParticipantId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnInvitationAccepted() Fired. inviterParticipantId: " + inviterParticipantId);
	}

	private void	OnInvitationDeclined(string inviterParticipantId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnInvitationDeclined() Fired. inviterParticipantId: " + inviterParticipantId);
	}

	private void	OnInvitationRemoved(string invitationId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnInvitationRemoved() Fired. invitationId: " + invitationId);
	}

	private void	OnInvitationInboxDismissed()
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnInvitationInboxDismissed() Fired.");
	}

	private void	OnFailedToShowInvitationInbox(string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToShowInvitationInbox() Fired. Error: " + err);
	}

	private void	OnQuickGameStarted()
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnQuickGameStarted() Fired.");
	}

	private void	OnFailedToStartQuickGame(string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToStartQuickGame() Fired. Error: " + err);
	}

	/// <summary>
	/// Logging only. The invitee ids are printed one per line and are not stored.
	/// </summary>
	private void	OnPlayersInvitedToRoom(List<string> invitees)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnPlayersInvitedToRoom Fired. invitees.Count -> " + invitees.Count);
			for (int i = 0; i < invitees.Count; i++)
				Debug.Log("invitees[" + i + "]: " + invitees[i]);
		}
	}

	private void	OnFailedToInvitePlayersToRoom(string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToInvitePlayersToRoom() Fired. Error: " + err);
	}

	/// <summary>
	/// The room handlers from here on only log. Each participant is printed on its own line with
	/// id, name, status, images and connection state.
	/// </summary>
	private void	OnConnectedToRoom(string roomId, List<GoogleParticipant> participants)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnConnectedToRoom Fired. roomId -> " + roomId + ", participants.Count -> " + participants.Count);
			for (int i = 0; i < participants.Count; i++)
			{
				GoogleParticipant participant = participants[i];
				Debug.Log(
					"participants[" + i + "]: " +
					"participantId -> " + participant.participantId + ", displayName -> " + participant.displayName + ", status -> " + participant.status + ", iconImageUri -> " + participant.iconImageUri + ", hiResImageUri -> " + participant.hiResImageUri + ", isConnected -> " + participant.isConnected);
			}
		}
	}

	private void	OnDisconnectedFromRoom(string roomId, List<GoogleParticipant> participants)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnDisconnectedFromRoom Fired. roomId -> " + roomId + ", participants.Count -> " + participants.Count);
			for (int i = 0; i < participants.Count; i++)
			{
				GoogleParticipant participant = participants[i];
				Debug.Log(
					"participants[" + i + "]: " +
					"participantId -> " + participant.participantId + ", displayName -> " + participant.displayName + ", status -> " + participant.status + ", iconImageUri -> " + participant.iconImageUri + ", hiResImageUri -> " + participant.hiResImageUri + ", isConnected -> " + participant.isConnected);
			}
		}
	}

	/// <summary>
	/// Besides participants, the peer list of the event is printed one id per line. Nothing is
	/// kept.
	/// </summary>
	private void	OnPeerDeclined(string roomId, List<GoogleParticipant> participants, List<string> peers)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnDisconnectedFromRoom Fired. roomId -> " + roomId + ", participants.Count -> " + participants.Count + ", peers.Count -> " + peers.Count);
			for (int i = 0; i < participants.Count; i++)
			{
				GoogleParticipant participant = participants[i];
				Debug.Log(
					"participants[" + i + "]: " +
					"participantId -> " + participant.participantId + ", displayName -> " + participant.displayName + ", status -> " + participant.status + ", iconImageUri -> " + participant.iconImageUri + ", hiResImageUri -> " + participant.hiResImageUri + ", isConnected -> " + participant.isConnected);
			}
			for (int i = 0; i < peers.Count; i++)
				Debug.Log("peers[" + i + "]: " + peers[i]);
		}
	}

	/// <summary>
	/// Same logging pattern as the other peer events: a header with both counts, then participants,
	/// then peer ids.
	/// </summary>
	private void	OnPeerInvitedToRoom(string roomId, List<GoogleParticipant> participants, List<string> peers)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnPeerInvitedToRoom Fired. roomId -> " + roomId + ", participants.Count -> " + participants.Count + ", peers.Count -> " + peers.Count);
			for (int i = 0; i < participants.Count; i++)
			{
				GoogleParticipant participant = participants[i];
				Debug.Log(
					"participants[" + i + "]: " +
					"participantId -> " + participant.participantId + ", displayName -> " + participant.displayName + ", status -> " + participant.status + ", iconImageUri -> " + participant.iconImageUri + ", hiResImageUri -> " + participant.hiResImageUri + ", isConnected -> " + participant.isConnected);
			}
			for (int i = 0; i < peers.Count; i++)
				Debug.Log("peers[" + i + "]: " + peers[i]);
		}
	}

	/// <summary>
	/// Logging only; a joined peer is not tracked anywhere in this class.
	/// </summary>
	private void	OnPeerJoined(string roomId, List<GoogleParticipant> participants, List<string> peers)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnPeerJoined Fired. roomId -> " + roomId + ", participants.Count -> " + participants.Count + ", peers.Count -> " + peers.Count);
			for (int i = 0; i < participants.Count; i++)
			{
				GoogleParticipant participant = participants[i];
				Debug.Log(
					"participants[" + i + "]: " +
					"participantId -> " + participant.participantId + ", displayName -> " + participant.displayName + ", status -> " + participant.status + ", iconImageUri -> " + participant.iconImageUri + ", hiResImageUri -> " + participant.hiResImageUri + ", isConnected -> " + participant.isConnected);
			}
			for (int i = 0; i < peers.Count; i++)
				Debug.Log("peers[" + i + "]: " + peers[i]);
		}
	}

	/// <summary>
	/// Logging only; no room state is updated when a peer leaves.
	/// </summary>
	private void	OnPeerLeft(string roomId, List<GoogleParticipant> participants, List<string> peers)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnPeerLeft Fired. roomId -> " + roomId + ", participants.Count -> " + participants.Count + ", peers.Count -> " + peers.Count);
			for (int i = 0; i < participants.Count; i++)
			{
				GoogleParticipant participant = participants[i];
				Debug.Log(
					"participants[" + i + "]: " +
					"participantId -> " + participant.participantId + ", displayName -> " + participant.displayName + ", status -> " + participant.status + ", iconImageUri -> " + participant.iconImageUri + ", hiResImageUri -> " + participant.hiResImageUri + ", isConnected -> " + participant.isConnected);
			}
			for (int i = 0; i < peers.Count; i++)
				Debug.Log("peers[" + i + "]: " + peers[i]);
		}
	}

	/// <summary>
	/// Logging only; connected peers are printed, not stored.
	/// </summary>
	private void	OnPeersConnected(string roomId, List<GoogleParticipant> participants, List<string> peers)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnPeersConnected Fired. roomId -> " + roomId + ", participants.Count -> " + participants.Count + ", peers.Count -> " + peers.Count);
			for (int i = 0; i < participants.Count; i++)
			{
				GoogleParticipant participant = participants[i];
				Debug.Log(
					"participants[" + i + "]: " +
					"participantId -> " + participant.participantId + ", displayName -> " + participant.displayName + ", status -> " + participant.status + ", iconImageUri -> " + participant.iconImageUri + ", hiResImageUri -> " + participant.hiResImageUri + ", isConnected -> " + participant.isConnected);
			}
			for (int i = 0; i < peers.Count; i++)
				Debug.Log("peers[" + i + "]: " + peers[i]);
		}
	}

	/// <summary>
	/// Logging only; disconnected peers are printed, not stored.
	/// </summary>
	private void	OnPeersDisconnected(string roomId, List<GoogleParticipant> participants, List<string> peers)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnPeersDisconnected Fired. roomId -> " + roomId + ", participants.Count -> " + participants.Count + ", peers.Count -> " + peers.Count);
			for (int i = 0; i < participants.Count; i++)
			{
				GoogleParticipant participant = participants[i];
				Debug.Log(
					"participants[" + i + "]: " +
					"participantId -> " + participant.participantId + ", displayName -> " + participant.displayName + ", status -> " + participant.status + ", iconImageUri -> " + participant.iconImageUri + ", hiResImageUri -> " + participant.hiResImageUri + ", isConnected -> " + participant.isConnected);
			}
			for (int i = 0; i < peers.Count; i++)
				Debug.Log("peers[" + i + "]: " + peers[i]);
		}
	}

	/// <summary>
	/// Direct peer connect and disconnect are logged with the peer's participant id only.
	/// </summary>
	private void	OnP2PConnected(string peerParticipantId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnP2PConnected() Fired. peerParticipantId: " + peerParticipantId);
	}

	private void	OnP2PDisconnected(string peerParticipantId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnP2PDisconnected() Fired. peerParticipantId: " + peerParticipantId);
	}

	/// <summary>
	/// Auto-matching and connecting room states print the room id and current participants; nothing
	/// reacts to them.
	/// </summary>
	private void	OnRoomAutoMatching(string roomId, List<GoogleParticipant> participants)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnRoomAutoMatching Fired. roomId -> " + roomId + ", participants.Count -> " + participants.Count);
			for (int i = 0; i < participants.Count; i++)
			{
				GoogleParticipant participant = participants[i];
				Debug.Log(
					"participants[" + i + "]: " +
					"participantId -> " + participant.participantId + ", displayName -> " + participant.displayName + ", status -> " + participant.status + ", iconImageUri -> " + participant.iconImageUri + ", hiResImageUri -> " + participant.hiResImageUri + ", isConnected -> " + participant.isConnected);
			}
		}
	}

	private void	OnRoomConnecting(string roomId, List<GoogleParticipant> participants)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnRoomConnecting Fired. roomId -> " + roomId + ", participants.Count -> " + participants.Count);
			for (int i = 0; i < participants.Count; i++)
			{
				GoogleParticipant participant = participants[i];
				Debug.Log(
					"participants[" + i + "]: " +
					"participantId -> " + participant.participantId + ", displayName -> " + participant.displayName + ", status -> " + participant.status + ", iconImageUri -> " + participant.iconImageUri + ", hiResImageUri -> " + participant.hiResImageUri + ", isConnected -> " + participant.isConnected);
			}
		}
	}

	/// <summary>
	/// Logging only; this class takes no action when the room reports it is ready.
	/// </summary>
	private void	OnGameReadyToStart()
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnGameReadyToStart() Fired.");
	}

	/// <summary>
	/// Results of reliable and unreliable sends and broadcasts are only logged. Failures are not
	/// retried here.
	/// </summary>
	private void	OnReliabeMessageBroadcasted(string roomId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnReliabeMessageBroadcasted() Fired. roomId: " + roomId);
	}

	private void	OnFailedToBroadcastReliableMessage(string roomId, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToBroadcastReliableMessage() Fired. roomId: " + roomId + ", Error: " + err);
	}

	private void	OnReliableMessageSent(string roomId, string recipientParticipantId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnReliableMessageSent() Fired. roomId: " + roomId + ", recipientParticipantId: " + recipientParticipantId);
	}

	private void	OnFailedToSendReliableMessage(string roomId, string recipientParticipantId, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToSendReliableMessage() Fired. roomId: " + roomId + ", recipientParticipantId: " + recipientParticipantId + ", Error: " + err);
	}

	private void	OnUnreliableMessageBroadcasted(string roomId)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnUnreliableMessageBroadcasted() Fired. roomId: " + roomId);
	}

	private void	OnFailedToBroadcastUnreliableMessage(string roomId, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToBroadcastUnreliableMessage() Fired. roomId: " + roomId + ", Error: " + err);
	}

	/// <summary>
	/// For unreliable sends, each recipient id is logged on its own line after the count.
	/// </summary>
	private void	OnUnreliableMessageSent(string roomId, List<string> recipientParticipantIds)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnUnreliableMessageSent() Fired. roomId: " + roomId + ", recipientParticipantIds.Count: " + recipientParticipantIds.Count);
			for (int i = 0; i < recipientParticipantIds.Count; i++)
				Debug.Log("recipientParticipantIds[" + i + "]: " + recipientParticipantIds[i]);
		}
	}

	private void	OnFailedToSendUnreliableMessage(string roomId, List<string> recipientParticipantIds, string err)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnFailedToSendUnreliableMessage() Fired. roomId: " + roomId + ", recipientParticipantIds.Count: " + recipientParticipantIds.Count + ", Error: " + err);
			for (int i = 0; i < recipientParticipantIds.Count; i++)
				Debug.Log("recipientParticipantIds[" + i + "]: " + recipientParticipantIds[i]);
		}
	}

	/// <summary>
	/// Only the payload length is logged; the received bytes are not read or passed on.
	/// </summary>
	private void	OnMessageReceived(string senderParticipantId, byte[] messageData)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnMessageReceived() Fired. senderParticipantId: " + senderParticipantId + ", messageData.Length: " + messageData.Length);
	}

	/// <summary>
	/// Cloud save results log the state key, the conflict flag, the byte lengths of the local and
	/// server data, and the resolved version. The data itself is not applied to game state.
	/// </summary>
	private void	OnDataSavedToCloud(int stateKey, CloudDataResult result)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnDataSavedToCloud() Fired. stateKey: " + stateKey);
			Debug.Log("dataSavedResult.stateKey -> " + result.stateKey);
			Debug.Log("dataSavedResult.hasConflict -> " + result.hasConflict);
			Debug.Log("dataSavedResult.localData.Length -> " + result.localData.Length);
			Debug.Log("dataSavedResult.serverData.Length -> " + result.serverData.Length);
			Debug.Log("dataSavedResult.resolvedVersion -> " + result.resolvedVersion);
		}
	}

	private void	OnFailedToSaveDataToCloud(int stateKey, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToSaveDataToCloud() Fired. stateKey: " + stateKey + ", Error: " + err);
	}

	/// <summary>
	/// Same fields as OnDataSavedToCloud for a load. The loaded bytes are not used by this class.
	/// </summary>
	private void	OnDataLoadedFromCloud(int stateKey, CloudDataResult result)
	{
		if (_debug == true)
		{
			Debug.Log(GetType().ToString() + " - OnDataLoadedFromCloud() Fired. stateKey: " + stateKey);
			Debug.Log("dataLoadedResult.stateKey -> " + result.stateKey);
			Debug.Log("dataLoadedResult.hasConflict -> " + result.hasConflict);
			Debug.Log("dataLoadedResult.localData.Length -> " + result.localData.Length);
			Debug.Log("dataLoadedResult.serverData.Length -> " + result.serverData.Length);
			Debug.Log("dataLoadedResult.resolvedVersion -> " + result.resolvedVersion);
		}
	}

	private void	OnFailedToLoadDataFromCloud(int stateKey, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToLoadDataFromCloud() Fired. stateKey: " + stateKey + ", Error: " + err);
	}

	/// <summary>
	/// Conflict resolution and its failure are logged with the state key and version; no data is
	/// changed.
	/// </summary>
	private void	OnCloudSaveConflictResolved(int stateKey, string resolvedVersion)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnCloudSaveConflictResolved() Fired. stateKey: " + stateKey + ", resolvedVersion: " + resolvedVersion);
	}

	private void	OnFailedToResolveCloudSaveConflict(int stateKey, string resolvedVersion, string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToResolveCloudSaveConflict() Fired. stateKey: " + stateKey + ", resolvedVersion: " + resolvedVersion + ", Error: " + err);
	}

	/// <summary>
	/// Only the length of the loaded saved game is logged; the bytes are not applied.
	/// </summary>
	private void	OnSavedGameLoaded(byte[] gameData)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnSavedGameLoaded() Fired. gameData.Length: " + gameData.Length);
	}

	private void	OnFailedToLoadSavedGame(string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToLoadSavedGame() Fired. Error: " + err);
	}

	/// <summary>
	/// Save success and failure below are logged only; no flag or retry follows.
	/// </summary>
	private void	OnGameSaved()
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnGameSaved() Fired.");
	}

	private void	OnFailedToSaveGame(string err)
	{
		if (_debug == true)
			Debug.Log(GetType().ToString() + " - OnFailedToSaveGame() Fired. Error: " + err);
	}
	
	#endregion
}
