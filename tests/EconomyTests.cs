// Coins, skins and the server: rewarded-video coins, offerwall credits, the shop, the mystery box,
// the store's report of owned items, and the sync of best and skins with the game's server.
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EconomyTests : Play
{
    // A store item id as the store reports it: the app's 24-character prefix, then the item.
    const string Sku = "org.example.swing.store.", User = "ANDROIDlocalplayer";

    // A request to the game server stand-in, as another device or the offerwall provider makes it.
    static string Server(string pathAndQuery)
    {
        using (var c = new HttpClient())
            return c.PostAsync(Environment.GetEnvironmentVariable("GAME_SERVER_URL") + pathAndQuery, null).Result.Content.ReadAsStringAsync().Result;
    }

    static string ServerState() { return Server("/sync?user=" + User); }

    // Frames go on until the condition holds.
    static void Until(Func<bool> done, float seconds = 3)
    {
        for (int f = 0; !done() && f < seconds * 60; f++) EngineHost.Frame();
        Assert.True(done());
    }

    void SignedInGame()
    {
        PlayerPrefs.SetInt("playauth", 1);
        ToGame();
        Until(() => Logged("ServerConnectivity /sync <-"));
    }

    // Drags the shop's scroll view so that the row moves by dx places.
    static void Browse(float dx)
    {
        ScrollRect scroll = Get<ScrollRect>("ScrollView");
        scroll.velocity = new Vector2(dx * 60 / 0.007f / 6, 0);
        EngineHost.Frames(6);
        scroll.velocity = new Vector2(0, 0);
        Wait(0.2f);
    }

    static int Coins { get { return ScoreScript.coin; } }

    [Fact]
    public void RewardedVideoGivesSeventyToEightyNineCoins()
    {
        ToGame();
        Die();
        Click("CoinsButton");
        Assert.True(Logged("Supersonic: showing rewarded video"));
        Until(() => Find("GameOver") != null); // back after the video, to play again
        Wait(0.1f);
        Assert.InRange(Coins, 70, 89);
        Assert.Equal(Coins.ToString(), Get<Text>("Coins").text);
        int coins = Coins;
        EngineHost.ApplicationPause(true); // the player leaves from the game-over screen
        Start();
        Wait(5);
        Assert.Equal(coins, Coins);
    }

    [Fact]
    public void OfferwallCreditsFromTheServerBecomeCoins()
    {
        // Credits fetched at the offerwall's init, for the saved player before any sign-in, arrive
        // during the splash and wait for the game scene and its coin animation.
        Server("/offerwall/credit?user=" + User + "&amount=53");
        ObscuredPrefs.SetString("userid", User);
        ObscuredPrefs.SetBool("tutorial", false);
        Start();
        Until(() => Logged("ServerConnectivity /credits <-"));
        Assert.Equal(0, EngineHost.SceneIndex);
        Wait(6);
        Until(() => Find("GameOver") != null, 6);
        Assert.Equal(53, Coins);

        // Credits earned while the offerwall is open come with its closing and the game-over screen
        // comes back: small credits (up to 50) at once, larger ones through the coin animation.
        foreach (int credit in new[] { 30, 60 })
        {
            int before = Coins;
            Server("/offerwall/credit?user=" + User + "&amount=" + credit);
            Click("OfferwallButton");
            Until(() => Coins == before + credit && Find("GameOver") != null, 6);
            Wait(0.1f);
            Assert.Equal(before + credit, Coins);
            Assert.Equal(Coins.ToString(), Get<Text>("Coins").text);
        }
    }

    [Fact]
    public void ShopBrowseBuyAndPlayWithOwnedSkins()
    {
        SignedInGame();
        Click("ShopButton");
        Browse(-1);
        Assert.Equal("mr gorila", Get<Text>("MonkeyName").text);
        Assert.Equal("$0.99", Get<Text>("Price").text);
        Click("SelectButton");
        Wait(0.2f);
        Assert.True(log.Any(l => System.Text.RegularExpressions.Regex.IsMatch(l, "^SmartIAP: purchase .{24}mrgorila not paid$")));
        Assert.False(StaticVars.playerSkins[Skin.mrgorila]);

        Raise(typeof(SmartIAPAgent), "OnPurchaseCompleted", new SmartIAPReceipt { sku = Sku + "mrgorila" });
        Assert.True(StaticVars.playerSkins[Skin.mrgorila]);
        Assert.Contains("mrgorila:1", ObscuredPrefs.GetString("playerSkins"));
        Assert.Null(Find("Price"));
        Until(() => ServerState().Contains("mrgorila:1"));
        Click("SelectButton");
        Wait(1.5f);
        Assert.Equal(1, EngineHost.SceneIndex);
        Assert.Equal(Skin.mrgorila, StaticVars.skin);
        Assert.Equal("mrgorila", ObscuredPrefs.GetString("skin"));

        Click("ShopButton");
        Browse(1);
        Assert.Equal("random", Get<Text>("MonkeyName").text);
        UnityEngine.Random.InitState(1);
        Click("SelectButton");
        Wait(1.5f);
        Assert.Equal(1, EngineHost.SceneIndex);
        Assert.Equal(Skin.mrmonkey, StaticVars.skin);
    }

    [Fact]
    public void MysteryBoxSellsARandomSkinForTwoHundredCoins()
    {
        ObscuredPrefs.SetInt("coin", 199);
        SignedInGame();
        Click("MysteryButton");
        Click("OpenBox");
        Assert.Equal(199, Coins);
        Assert.Equal("", Get<Text>("MysteryName").text);
        Assert.Equal(1, StaticVars.playerSkins.Count(s => s.Value));

        ScoreScript.coin += 1;
        Click("OpenBox");
        Skin won = StaticVars.playerSkins.Single(s => s.Value && s.Key != Skin.mrmonkey).Key;
        Assert.Equal(0, Coins);
        Assert.Equal(0, (int)ObscuredPrefs.GetInt("coin"));
        Assert.Contains(won + ":1", ObscuredPrefs.GetString("playerSkins"));
        Assert.Equal(StaticVars.MonkeyName(won.ToString()), Get<Text>("MysteryName").text);
        foreach (string sdk in new[] { "Flurry: ", "Analytics: " })
            Assert.True(Logged(sdk + "mystery_earn_Android {skin=" + won + ", coins=0, skin_count=2}"));
        foreach (string id in new[] { AchievementsNames.five_monkeys, AchievementsNames.ten_monkeys, AchievementsNames.twenty_monkeys })
            Assert.True(Logged("increment achievement " + id + " by 2"));
        Until(() => ServerState().Contains(won + ":1"));
        Click("UseButton");
        Wait(1.5f);
        Assert.Equal(won, StaticVars.skin);
        Assert.Equal(won.ToString(), ObscuredPrefs.GetString("skin"));
        Assert.Null(Find("Mystery"));
    }

    [Fact]
    public void SignInMergesBestAndSkinsWithTheServerAndNewBestsAreSent()
    {
        Server("/sync?user=" + User + "&skins=alien:1"); // the player's other device
        ObscuredPrefs.SetString("playerSkins", "mrmonkey:1,zombie:1");
        ToGame();
        Click("SignInButton");
        Until(() => Logged("ServerConnectivity /sync <-"));
        Assert.True(StaticVars.playerSkins[Skin.alien]);
        Assert.Contains("alien:1", ObscuredPrefs.GetString("playerSkins"));
        Assert.Contains("zombie:1", ServerState());

        JumpTo(1);
        Die();
        Until(() => ServerState().Contains("best=1"));

        // A higher best merged in while the shop is open is the game scene's best when it comes back.
        Start();
        Wait(5);
        Click("ShopButton");
        Server("/score?user=" + User + "&best=9");
        ServerConnectivity.instance.SendAndGet();
        Until(() => ObscuredPrefs.GetInt("best") == 9);
        Click("Back");
        Wait(0.1f);
        Assert.Equal("9", Get<Text>("Best").text);
        Die();
        Assert.Equal(9, ObscuredPrefs.GetInt("best"));
    }

    [Fact]
    public void StoreReportOfOwnedItemsUnlocksSkinsAndRemovesAds()
    {
        SignedInGame();
        Click("SettingsButton");
        Raise(typeof(SmartIAPAgent), "OnOwnedItemReported", Sku + "alien");
        Raise(typeof(SmartIAPAgent), "OnOwnedItemReported", Sku + "removeads");
        Assert.True(StaticVars.playerSkins[Skin.alien]);
        Assert.False(Get<Button>("NoAdsButton").interactable);
        Assert.True(ObscuredPrefs.GetBool("removeads"));
        Wait(9);
        Assert.DoesNotContain("alien", ObscuredPrefs.GetString("playerSkins"));
        Wait(1.1f);
        Assert.Contains("alien:1", ObscuredPrefs.GetString("playerSkins"));
        Until(() => ServerState().Contains("alien:1"));
    }

    [Fact]
    public void CoinRewardPaysEachCoinsShareThenTheRemainder()
    {
        ToGame();
        ScoreScript.instance.OfferWallReward(7); // less than one a coin: all of it at the end
        Wait(3);
        Until(() => Find("GameOver") != null);
        Assert.Equal(7, Coins);
    }

    [Fact]
    public void RestoredItemsUnlockSkinsAndRemoveAds()
    {
        ToGame();
        Click("SettingsButton");
        Raise(typeof(SmartIAPAgent), "OnItemAlreadyOwned", Sku + "removeads");
        Assert.False(Get<Button>("NoAdsButton").interactable);
        Click("CloseButton");
        Click("ShopButton");
        Raise(typeof(SmartIAPAgent), "OnItemAlreadyOwned", Sku + "captainjack");
        Assert.True(StaticVars.playerSkins[Skin.captainjack]);
        Assert.Contains("captainjack:1", ObscuredPrefs.GetString("playerSkins"));
    }
}
