using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using A = AchievementsNames;

// Settings, rate us, the games service, notifications, cross-promotion and the iOS sign-in.
public class MetaTests : Play
{
    static bool Shown(string name) { return Find(name) != null; }
    /// <summary>
    /// The lock matches the one EngineHost.Log's callback takes to add lines. Each line containing
    /// the part counts once, so a longer message that contains it is counted too.
    /// </summary>
    int Count(string part) { lock (log) return log.Count(l => l.Contains(part)); }
    /// <summary>
    /// Reads the live manager's local count for the id, not the games service's.
    /// </summary>
    static int Steps(string id) { return AchievementsManager.instance.achievements[id]; }

    // A new install on the same account: the game's save is gone, the games service keeps its own.
    void NewInstall()
    {
        // Only prefs.txt goes; the save folder itself and any other file in it stay.
        System.IO.File.Delete(System.IO.Path.Combine(saves, "prefs.txt"));
        Start();
        Wait(5);
    }

    static void SignOut()
    {
        // Signs out as from the service's own screen; the sign-out test shows this also drops the
        // playauth pref.
        GoogleGPGS.SignOutInServiceScreen();
        Wait(0.1f);
    }

    // A game over with a due gift: the reward coins fly to the counter, then a screen follows.
    void Gift()
    {
        Die();
        // Stops at whichever screen comes first, or after 1200 frames, twenty seconds at the sixty
        // a second that Until counts with.
        for (int i = 0; i < 1200 && !Shown("Notifications") && !Shown("GameOver"); i++) EngineHost.Frame();
    }

    [Fact]
    public void SettingsKeepVolumesToggleNotificationsBuyNoAdsAndSwitchLanguage()
    {
        ToGame();
        Click("SettingsButton");
        Get<Slider>("MusicSlider").value = 0.4f;
        Get<Slider>("SoundSlider").value = -20;
        // The first click turns notifications on: canNotify, the notify pref at 1, and
        // notification 3 scheduled at once.
        Click("NotificationsToggle");
        Assert.True(NotificationManager.instance.canNotify);
        Assert.Equal(1, PlayerPrefs.GetInt("notify"));
        Assert.Contains(NativeNotification.Scheduled, n => n.id == 3);
        Click("NotificationsToggle");
        Assert.False(NotificationManager.instance.canNotify);
        Assert.Equal(0, PlayerPrefs.GetInt("notify"));

        Click("NoAdsButton");
        Wait(0.1f);
        Assert.True(log.Any(l => System.Text.RegularExpressions.Regex.IsMatch(l, "^SmartIAP: purchase .{24}removeads not paid$")));
        Assert.False(VideoAdsManager.Instance.removeAds);
        // A paid purchase comes only from this raised event; it sets removeAds, saves it, locks
        // the button and hides the banner.
        Raise(typeof(SmartIAPAgent), "OnPurchaseCompleted", new SmartIAPReceipt { sku = "org.example.swing.store.removeads" });
        Assert.True(VideoAdsManager.Instance.removeAds);
        Assert.True(ObscuredPrefs.GetBool("removeads"));
        Assert.False(Get<Button>("NoAdsButton").interactable);
        Assert.True(Logged("banner hidden"));

        Click("CloseButton");
        Assert.False(Shown("Config"));
        Click("SettingsButton");
        Click("LanguageButton");
        // Spanish takes effect with the game scene shown again, labels translated and the settings
        // panel closed.
        Click("SpanishButton");
        Wait(0.1f);
        Assert.Equal(1, EngineHost.SceneIndex);
        Assert.Equal("tienda", Get<Text>("ShopLabel").text);
        Assert.False(Shown("Config"));
    }

    [Fact]
    public void RateUsNoClosesToGameOverYesOpensTheStoreAndIsRemembered()
    {
        ToGame();
        JumpTo(1);
        Die();
        // The prompt comes at the game over ahead of the game-over screen.
        Assert.True(Shown("RateUs"));
        Click("RateNo");
        Assert.False(Shown("RateUs"));
        Assert.True(Shown("GameOver"));
        Assert.False(Logged("OpenURL"));

        // A retry starts a new run, so the monkey has to catch the first rope again.
        Click("RetryButton");
        EngineHost.Collide(Find("Player"), Find("Rope0"));
        Wait(1);
        JumpTo(1);
        JumpTo(2);
        Die();
        Click("RateYes");
        Assert.True(Logged("OpenURL: market://details?id="));
        Assert.True(Shown("GameOver"));
        Assert.False(Shown("RateUs"));
        // Yes is remembered, so the third game over, with a best of 3, asks no more.
        Assert.True(ObscuredPrefs.GetBool("apprated"));

        Click("RetryButton");
        EngineHost.Collide(Find("Player"), Find("Rope0"));
        Wait(1);
        JumpTo(1);
        JumpTo(2);
        JumpTo(0);
        Die();
        Assert.Equal(3, (int)ScoreScript.best);
        Assert.False(Shown("RateUs"));
        Assert.True(Shown("GameOver"));
    }

    [Fact]
    public void AchievementsKeptLocallyMergedAtSignInShownAndHiddenOnesUnlocked()
    {
        // With playauth at 1, sign-in happens as the app starts.
        PlayerPrefs.SetInt("playauth", 1); // signed in at the start
        ToGame();
        JumpTo(1);
        Die();
        Assert.True(Logged("increment achievement " + A.five_rows + " by 2"));
        Click("RateNo");
        Click("RetryButton");
        SignOut();
        EngineHost.Collide(Find("Player"), Find("Rope0"));
        Wait(1);
        JumpTo(1);
        JumpTo(2);
        Die(); // a row of 3 while signed out: kept here only
        Assert.False(Logged("by 1"));
        EngineHost.ApplicationPause(true);
        Start();
        Wait(5);
        // The row of 3 survives the relaunch because the pause saved it.
        Assert.Equal(3, Steps(A.five_rows));
        Click("SignInButton");
        Wait(0.2f);
        // Only the rise over what the service had is sent: it held 2, the local count is 3, so "by
        // 1".
        Assert.True(Logged("increment achievement " + A.five_rows + " by 1"));
        NewInstall(); // signed in at the start: the service's steps come back
        // The service's count comes back into the local table and into the saved "achievements"
        // pref as id:count.
        Assert.Equal(3, Steps(A.ten_rows));
        Assert.Contains(A.ten_rows + ":3", ObscuredPrefs.GetString("achievements"));

        Click("AchievementsButton");
        Assert.True(Logged("showing achievements"));
        // Touching the shark unlocks a hidden achievement, which counts as one step.
        EngineHost.Collide(Find("Shark"), Find("Player"));
        Wait(0.2f);
        Assert.True(Logged("unlock achievement " + A.sharkair));
        Assert.Equal(1, Steps(A.sharkair));
    }

    [Fact]
    public void AchievementsClampToTheMaxSendOnlyTheRiseAndTakeServiceUnlocks()
    {
        ToGame();
        Click("SignInButton");
        Wait(0.2f);
        // A tap with no rope to catch lets the monkey fall fast enough for turbomonkey.
        Tap();
        Wait(1.5f); // falling too fast
        Assert.True(Logged("unlock achievement " + A.turbomonkey));
        NewInstall();
        Assert.Equal(1, Steps(A.turbomonkey));
        Assert.Equal(0, Steps(A.inmortal));
        // Reporting a hidden achievement that is already unlocked sends nothing again (one unlock
        // line in all).
        AchievementsManager.instance.ReportHiddenAchievement(A.turbomonkey);
        // Traced: 12 sends 12; 25 is clamped to the maximum 20, so only the rise of 8 is sent; 10
        // is under 20 and sends nothing.
        AchievementsManager.instance.ProgressiveAchievement(A.twenty_rows, 12, 20);
        AchievementsManager.instance.ProgressiveAchievement(A.twenty_rows, 25, 20);
        AchievementsManager.instance.ProgressiveAchievement(A.twenty_rows, 10, 20);
        Assert.Equal(1, Count("unlock achievement " + A.turbomonkey));
        Assert.Equal(20, Steps(A.twenty_rows));
        lock (log) Assert.Equal(new[] { 12, 8 }, log.Where(l => l.Contains("increment achievement " + A.twenty_rows)).Select(l => int.Parse(l.Split(' ').Last())));

        // A second manager, as from its scene loaded again, neither stays nor saves its stale counts.
        new GameObject("AchievementsManager").AddComponent<AchievementsManager>();
        Wait(0.1f);
        EngineHost.ApplicationPause(true);
        Start();
        // Still 20 after the pause and relaunch, so the second manager saved nothing over the
        // first.
        Assert.Equal(20, Steps(A.twenty_rows));
    }

    [Fact]
    public void SignInSubmitsTheBestTakesAHigherBoardScoreShowsTheBoardAndSignOutSwitchesButtons()
    {
        ToGame();
        JumpTo(1);
        JumpTo(2);
        Die();
        Start();
        Wait(5);
        // The leaderboard button appears only once signed in.
        Assert.False(Shown("LeaderboardButton"));
        Click("SignInButton");
        Wait(0.2f);
        Assert.True(Logged("submit score 2 to " + A.leaderboard_score));
        Assert.False(Shown("SignInButton"));

        // Cleared so the check below sees the new install's own lines.
        lock (log) log.Clear();
        NewInstall(); // the board's higher score restores the best
        // After a new install the best is 0, so the board's raw score of 2 becomes the best and
        // the label.
        Assert.True(Logged("rawScore -> 2"));
        Assert.Equal(2, ObscuredPrefs.GetInt("best"));
        Assert.Equal("2", Get<Text>("Best").text);
        Click("LeaderboardButton");
        Assert.True(Logged("showing leaderboard " + A.leaderboard_score));
        Assert.True(Shown("AchievementsButton"));

        SignOut();
        Assert.True(Shown("SignInButton"));
        Assert.False(Shown("LeaderboardButton"));
        // Signing out deletes playauth, so the next start does not sign in by itself.
        Assert.False(PlayerPrefs.HasKey("playauth"));
        Click("SignInButton");
        Wait(0.2f);
        Assert.True(Shown("LeaderboardButton"));
    }

    [Fact]
    public void DueGiftIsPaidThePromptAsksOnceAndPauseSchedulesWhenAllowed()
    {
        // A gift tick a minute in the past makes the gift due at the next game over.
        ObscuredPrefs.SetLong("giftTick", DateTime.Now.AddMinutes(-1).Ticks);
        ToGame();
        EngineHost.ApplicationPause(true);
        // Pausing before notifications are allowed schedules none.
        Assert.Empty(NativeNotification.Scheduled);
        Gift();
        Assert.InRange((int)ScoreScript.coin, 50, 100);
        // The next gift moves about five hours ahead, beyond 4.9 hours from now.
        Assert.True(ObscuredPrefs.GetLong("giftTick") > DateTime.Now.AddHours(4.9).Ticks);
        // The notifications prompt shows in place of the game-over screen until it is answered.
        Assert.False(Shown("GameOver"));
        Click("NotifyYes");
        Assert.True(Shown("GameOver"));
        Assert.Equal(1, PlayerPrefs.GetInt("notify"));

        EngineHost.ApplicationPause(true);
        Assert.Equal((int)ScoreScript.coin, ObscuredPrefs.GetInt("coin")); // the gift is kept on leaving
        Assert.True(Logged("cancelled"));
        // Leaving cancels what was scheduled and then schedules ids 0 to 3; id 0 lands at the next
        // gift, about 18000 seconds (five hours) off.
        Assert.Equal(new[] { 0, 1, 2, 3 }, NativeNotification.Scheduled.Select(n => n.id).OrderBy(i => i));
        Assert.InRange(NativeNotification.Scheduled.First(n => n.id == 0).seconds, 17900u, 18000u);

        int coins = ScoreScript.coin;
        // Set on the manager directly, so a second gift is due without the save.
        NotificationManager.instance.giftTick = DateTime.Now.Ticks;
        Click("RetryButton");
        Gift();
        Assert.InRange((int)ScoreScript.coin - coins, 50, 100);
        Assert.True(Shown("GameOver"));
        // The prompt was answered once, so this gift goes straight to the game-over screen.
        Assert.False(Shown("Notifications"));
    }

    [Fact]
    public void CrossPromotionOnTheFirstLoadAfterTheFirstStartAndTheBannerRefreshedEveryMinute()
    {
        ToGame();
        Assert.False(Logged("ChartboostAd: showing"));
        Start();
        Wait(8);
        // The first start shows no cross-promotion, and the second start shows one.
        Assert.Equal(1, Count("ChartboostAd: showing an interstitial"));
        Assert.True(Logged("show_cross_interstitial_Android"));
        Assert.True(Logged("AdmobAd: banner SmartBanner"));
        Assert.True(Shown("EventSystem"));
        Click("ShopButton");
        Click("Back");
        Wait(1);
        Assert.Equal(1, EngineHost.SceneIndex);
        // Going to the shop and back shows no second interstitial.
        Assert.Equal(1, Count("ChartboostAd: showing"));
        // Time since the Start: 8 + 0.3 + 0.3 + 1 + 48 is about 57.6 seconds with no refresh, and
        // 3 more (60.6) gives the first, about a minute in.
        Wait(48);
        Assert.Equal(0, Count("banner refreshed"));
        Wait(3);
        Assert.Equal(1, Count("banner refreshed"));
        Wait(60);
        Assert.Equal(2, Count("banner refreshed"));
    }

    [Fact]
    public void IosSignInKeepsTheUserIdAndGoesOnToTheGameOnceBothItAndTheSplashAreDone()
    {
        ObscuredPrefs.SetString("userid", "IOSold");
        ObscuredPrefs.SetBool("tutorial", false); // no games-service sign-in of its own
        Start();
        // A failed sign-in keeps the saved user id and waits for the splash before the game scene.
        Find("Loader").SendMessage("Login", false);
        Wait(0.1f);
        Assert.Equal(0, EngineHost.SceneIndex);
        Assert.Equal("IOSold", StaticVars.userId);
        Wait(1.5f);
        Assert.Equal(1, EngineHost.SceneIndex);
        Tap();
        Wait(4); // the game is loaded once: the run goes on
        Assert.True(StaticVars.gameStarted);

        Start();
        Wait(2);
        Assert.Equal(0, EngineHost.SceneIndex);
        // Two seconds in, the splash is already done, so the successful sign-in goes on to the
        // game at once.
        Find("Loader").SendMessage("Login", true);
        Wait(0.1f);
        Assert.Equal(1, EngineHost.SceneIndex);
        Tap();
        Wait(4); // no second load when the sign-in's wait would have run out
        Assert.True(StaticVars.gameStarted);
        // A successful sign-in replaces the saved id and writes the new one to the prefs.
        Assert.Equal("IOSlocal", StaticVars.userId);
        Assert.Equal("IOSlocal", ObscuredPrefs.GetString("userid"));
    }
}
