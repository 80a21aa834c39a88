using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using A = AchievementsNames;

// Settings, rate us, the games service, notifications, analytics, cross-promotion and the iOS sign-in.
public class MetaTests : Play
{
    static bool Shown(string name) { return Find(name) != null; }
    int Count(string part) { lock (log) return log.Count(l => l.Contains(part)); }
    static int Steps(string id) { return AchievementsManager.instance.achievements[id]; }

    // What the games service already holds (from another device): achievement steps or unlocks, board scores.
    static object Service(string field) { return typeof(GoogleGPGS).GetProperty(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
    static void Held(string id, int steps, long unlocked = 0)
    {
        ((Dictionary<string, GoogleAchievementInfo>)Service("Achievements"))[id] = new GoogleAchievementInfo { achievementId = id, currentSteps = steps, lastUpdatedTimestamp = unlocked };
    }

    // A game over with a due gift: the reward coins fly to the counter, then a screen follows.
    void Gift()
    {
        Die();
        for (int i = 0; i < 1200 && !Shown("Notifications") && !Shown("GameOver"); i++) EngineHost.Frame();
    }

    [Fact]
    public void SettingsKeepVolumesToggleNotificationsBuyNoAdsAndSwitchLanguage()
    {
        ToGame();
        Click("SettingsButton");
        Get<Slider>("MusicSlider").value = 0.4f;
        Get<Slider>("SoundSlider").value = -20;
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
        Raise(typeof(SmartIAPAgent), "OnPurchaseCompleted", new SmartIAPReceipt { sku = "org.example.swing.store.removeads" });
        Assert.True(VideoAdsManager.Instance.removeAds);
        Assert.True(ObscuredPrefs.GetBool("removeads"));
        Assert.False(Get<Button>("NoAdsButton").interactable);
        Assert.True(Logged("banner hidden"));

        Click("CloseButton");
        Assert.False(Shown("Config"));
        Click("SettingsButton");
        Click("LanguageButton");
        Click("SpanishButton");
        Wait(0.1f);
        Assert.Equal(1, EngineHost.SceneIndex);
        Assert.Equal("tienda", Get<Text>("ShopLabel").text);
        Assert.False(Shown("Config"));

        Start();
        Wait(5);
        Assert.Equal(0.4f, MusicScript.volume);
        Click("SettingsButton");
        Assert.Equal(0.4f, Get<Slider>("MusicSlider").value);
        Assert.Equal(-20f, Get<Slider>("SoundSlider").value);
        Assert.False(Get<Button>("NoAdsButton").interactable);
        Assert.Equal("tienda", Get<Text>("ShopLabel").text);
    }

    [Fact]
    public void RateUsNoClosesToGameOverYesOpensTheStoreAndIsRemembered()
    {
        ToGame();
        JumpTo(1);
        Die();
        Assert.True(Shown("RateUs"));
        Click("RateNo");
        Assert.False(Shown("RateUs"));
        Assert.True(Shown("GameOver"));
        Assert.False(Logged("OpenURL"));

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
        ToGame();
        JumpTo(1);
        Die();
        Assert.False(Logged("increment achievement"));
        EngineHost.ApplicationPause(true);
        Start();
        Wait(5);
        Assert.Equal(2, Steps(A.five_rows));
        Held(A.five_rows, 0);
        Held(A.ten_rows, 6);
        Click("SignInButton");
        Wait(0.2f);
        Assert.True(Logged("increment achievement " + A.five_rows + " by 2"));
        Assert.Equal(2, Steps(A.five_rows));
        Assert.Equal(6, Steps(A.ten_rows));
        Assert.Contains(A.ten_rows + ":6", ObscuredPrefs.GetString("achievements"));

        Click("AchievementsButton");
        Assert.True(Logged("showing achievements"));
        EngineHost.Collide(Find("Shark"), Find("Player"));
        Wait(0.2f);
        Assert.True(Logged("unlock achievement " + A.sharkair));
        Assert.Equal(1, Steps(A.sharkair));
    }

    [Fact]
    public void AchievementsClampToTheMaxSendOnlyTheRiseAndTakeServiceUnlocks()
    {
        ToGame();
        Held(A.inmortal, 0, 1);
        Held(A.turbomonkey, 0);
        Click("SignInButton");
        Wait(0.2f);
        Assert.Equal(1, Steps(A.inmortal));
        Assert.Equal(0, Steps(A.turbomonkey));
        AchievementsManager.instance.ReportHiddenAchievement(A.inmortal);
        AchievementsManager.instance.ProgressiveAchievement(A.twenty_rows, 12, 20);
        AchievementsManager.instance.ProgressiveAchievement(A.twenty_rows, 25, 20);
        AchievementsManager.instance.ProgressiveAchievement(A.twenty_rows, 10, 20);
        Assert.False(Logged("unlock achievement " + A.inmortal));
        Assert.Equal(20, Steps(A.twenty_rows));
        lock (log) Assert.Equal(new[] { 12, 8 }, log.Where(l => l.Contains("increment achievement " + A.twenty_rows)).Select(l => int.Parse(l.Split(' ').Last())));
    }

    [Fact]
    public void SignInSubmitsTheBestTakesAHigherBoardScoreShowsTheBoardAndSignOutSwitchesButtons()
    {
        ObscuredPrefs.SetInt("best", 7);
        ToGame();
        Assert.False(Shown("LeaderboardButton"));
        ((Dictionary<string, long>)Service("Scores"))[A.leaderboard_score] = 50;
        Click("SignInButton");
        Wait(0.2f);
        Assert.True(Logged("submit score 7 to " + A.leaderboard_score));
        Assert.Equal(50, ObscuredPrefs.GetInt("best"));
        Assert.Equal("50", Get<Text>("Best").text);
        Assert.False(Shown("SignInButton"));
        Click("LeaderboardButton");
        Assert.True(Logged("showing leaderboard " + A.leaderboard_score));
        Assert.True(Shown("AchievementsButton"));

        Raise(typeof(GoogleGPGSAgent), "OnUserLoggedOut");
        Assert.True(Shown("SignInButton"));
        Assert.False(Shown("LeaderboardButton"));
        Assert.False(PlayerPrefs.HasKey("playauth"));
    }

    [Fact]
    public void DueGiftIsPaidThePromptAsksOnceAndPauseSchedulesWhenAllowed()
    {
        ObscuredPrefs.SetLong("giftTick", DateTime.Now.AddMinutes(-1).Ticks);
        ToGame();
        EngineHost.ApplicationPause(true);
        Assert.Empty(NativeNotification.Scheduled);
        Gift();
        Assert.InRange((int)ScoreScript.coin, 50, 100);
        Assert.True(ObscuredPrefs.GetLong("giftTick") > DateTime.Now.AddHours(4.9).Ticks);
        Assert.False(Shown("GameOver"));
        Click("NotifyYes");
        Assert.True(Shown("GameOver"));
        Assert.Equal(1, PlayerPrefs.GetInt("notify"));

        EngineHost.ApplicationPause(true);
        Assert.Equal((int)ScoreScript.coin, ObscuredPrefs.GetInt("coin")); // the gift is kept on leaving
        Assert.True(Logged("cancelled"));
        Assert.Equal(new[] { 0, 1, 2, 3 }, NativeNotification.Scheduled.Select(n => n.id).OrderBy(i => i));
        Assert.InRange(NativeNotification.Scheduled.First(n => n.id == 0).seconds, 17900u, 18000u);

        int coins = ScoreScript.coin;
        NotificationManager.instance.giftTick = DateTime.Now.Ticks;
        Click("RetryButton");
        Gift();
        Assert.InRange((int)ScoreScript.coin - coins, 50, 100);
        Assert.True(Shown("GameOver"));
        Assert.False(Shown("Notifications"));
    }

    [Fact]
    public void MysteryEarnIsLoggedWithThePlatformAndReportsTheSkinsAchievements()
    {
        ObscuredPrefs.SetInt("coin", 200);
        ToGame();
        Click("SignInButton");
        Wait(0.2f);
        Click("MysteryButton");
        Click("OpenBox");
        Skin won = StaticVars.playerSkins.First(p => p.Key != Skin.mrmonkey && p.Value).Key;
        string ev = "mystery_earn_Android {skin=" + won + ", coins=0, skin_count=2}";
        Assert.True(Logged("Flurry: " + ev));
        Assert.True(Logged("Analytics: " + ev));
        foreach (string id in new[] { A.five_monkeys, A.ten_monkeys, A.twenty_monkeys })
        {
            Assert.True(Logged("increment achievement " + id + " by 2"));
            Assert.Equal(2, Steps(id));
        }
    }

    [Fact]
    public void CrossPromotionOnTheFirstLoadAfterTheFirstStartAndTheBannerRefreshedEveryMinute()
    {
        ToGame();
        Assert.False(Logged("ChartboostAd: showing"));
        Start();
        Wait(5);
        Assert.Equal(1, Count("ChartboostAd: showing an interstitial"));
        Assert.True(Logged("show_cross_interstitial_Android"));
        Assert.True(Logged("AdmobAd: banner SmartBanner"));
        Assert.True(Shown("EventSystem"));
        Click("ShopButton");
        Click("Back");
        Wait(1);
        Assert.Equal(1, EngineHost.SceneIndex);
        Assert.Equal(1, Count("ChartboostAd: showing"));
        Wait(51);
        Assert.Equal(0, Count("banner refreshed"));
        Wait(3);
        Assert.Equal(1, Count("banner refreshed"));
        Wait(60);
        Assert.Equal(2, Count("banner refreshed"));
    }

    [Fact]
    public void IosSignInKeepsTheUserIdAndGoesOnToTheGame()
    {
        ObscuredPrefs.SetString("userid", "IOSold");
        ObscuredPrefs.SetBool("tutorial", false); // no games-service sign-in of its own
        Start();
        Find("Loader").SendMessage("Login", false);
        Wait(0.1f);
        Assert.Equal(1, EngineHost.SceneIndex);
        Assert.Equal("IOSold", StaticVars.userId);

        Start();
        Find("Loader").SendMessage("Login", true);
        Wait(0.1f);
        Assert.Equal(1, EngineHost.SceneIndex);
        Assert.Equal("IOSlocal", StaticVars.userId);
        Assert.Equal("IOSlocal", ObscuredPrefs.GetString("userid"));
    }
}
