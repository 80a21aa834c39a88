/*
 * Plays runs through the game and asserts on the shared static state in StaticVars and
 * ScoreScript, on named scene objects and on saved prefs. The helpers build on each other:
 * ToGame(seed) turns the tutorial off, starts, seeds Random and waits out the load, then hangs the
 * monkey on Rope0; Fly does the same hang and taps into flight; Reach moves the player under a
 * rope and reports the contact; Retry clicks retry. Because all of this state is static and only
 * moves with Wait and Frame, the order of calls inside each fact matters.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A run, coins, death and game over, continue, the tutorial and the pause, and the rules they rest on:
// obstacle speeds while passable, when an interstitial shows.
public class RunTests : Play
{
    /// <summary>
    /// Looked up by name on every use rather than cached, so after a Retry or Start it resolves to
    /// whichever object now carries the name.
    /// </summary>
    static GameObject Player { get { return Find("Player"); } }
    static float X(string name) { return Find(name).transform.position.x; }
    // Within the monkey's last frame of flight past the point where it was caught.
    static void Near(float x, string name) { Assert.InRange(X(name), x - 0.2f, x + 0.2f); }

    // The flying monkey reaches rope i and catches it, as the physics engine reports the contact there.
    static void Reach(int rope)
    {
        Wait(0.5f);
        // Two units below the rope, so the contact is reported with the monkey where it would meet
        // the rope from beneath.
        Player.transform.position = Find("Rope" + rope).transform.position - Vector3.up * 2;
        // The frame lets the moved position take effect before the collision is reported; without
        // it the contact would be handled at the old position.
        EngineHost.Frame();
        EngineHost.Collide(Player, Find("Rope" + rope));
        Wait(1);
    }

    // ToGame with the random numbers seeded before the game scene is built.
    void ToGame(int seed)
    {
        ObscuredPrefs.SetBool("tutorial", false);
        Start();
        Random.InitState(seed);
        // Eight seconds covers the splash: StartTests finds scene 1 loaded after 1 + 7 seconds.
        Wait(8);
        // Hangs the monkey on the first rope, so the fact's first Tap launches it from there.
        EngineHost.Collide(Player, Find("Rope0"));
        Wait(1);
    }

    static void Fly()
    {
        EngineHost.Collide(Player, Find("Rope0"));
        Wait(1);
        Tap();
        // After 0.2 seconds the monkey is in the air, so whatever the caller collides with next
        // meets it mid-flight.
        Wait(0.2f);
    }

    static void Retry()
    {
        Click("RetryButton");
        Wait(0.1f);
    }

    /// <summary>
    /// Counts the log lines announcing an interstitial, holding log's lock while enumerating it.
    /// </summary>
    int Interstitials() { lock (log) return log.Count(l => l.Contains("AdmobAd: showing an interstitial")); }

    [Fact]
    public void FirstTapStartsAndJumpsCatchesScoreAndTheWorldShiftsBackAndRecycles()
    {
        ToGame(16);
        Assert.NotNull(Find("Menu"));
        Assert.False(StaticVars.gameStarted);
        Click("SettingsButton");
        EngineHost.Frame();
        EngineHost.Key(KeyCode.Escape); // the back key on the settings screen only closes it
        EngineHost.Frame();
        Assert.Null(Find("Config"));
        Assert.Null(Find("ExitPrompt"));
        EngineHost.Key(KeyCode.Escape); // on the menu it asks to close the game
        EngineHost.Frame();
        Assert.NotNull(Find("ExitPrompt"));
        Click("ExitNo");
        Assert.Null(Find("ExitPrompt"));
        Assert.False(EngineHost.HasQuit);
        // Taken before the run because jumpsinaRow is static; the later checks compare against row
        // plus catches rather than against absolute counts.
        int row = StaticVars.jumpsinaRow;
        Tap();
        Assert.True(StaticVars.gameStarted);
        Assert.Null(Find("Menu"));
        Assert.True(StaticVars.jumping);
        Assert.False(Player.GetComponent<Rigidbody>().isKinematic);
        Reach(1);
        Assert.Equal(1, ScoreScript.score);
        Assert.Equal("1", Get<Text>("Score").text);
        Assert.False(StaticVars.jumping);
        // The catch shifts everything back by the player's x: the caught rope is where the first hung.
        Near(0, "Rope1");
        // Ropes are spaced 9 apart, with obstacles halfway between: Rope0 sits one spacing behind
        // the caught rope, and Obstacle1 sits at 4.5.
        Near(-9, "Rope0");
        Near(4.5f, "Obstacle1");
        Near(0, "Player");

        Tap();
        Reach(2);
        // Rope0 fell behind and went ahead, rewound and frozen until caught.
        Near(9, "Rope0");
        Assert.Equal(0, Get<Animator>("Rope0").speed);
        // Obstacle0 was at -4.5 after the first shift and is now at -13.5 after the second.
        Near(-13.5f, "Obstacle0");
        GameObject coin = Find("Obstacle0").GetComponentsInChildren<Transform>().Select(t => t.gameObject).First(g => g.tag == "coin" && g.activeInHierarchy);
        // The coin adds nothing to the score: after three catches the score is 3.
        EngineHost.Trigger(Player, coin);
        Tap();
        Reach(0);
        Assert.Equal(3, ScoreScript.score);
        Assert.Equal(row + 3, StaticVars.jumpsinaRow);
        Assert.Equal(StaticVars.jumpsinaRow, StaticVars.jumpsinaRowBest);
        Near(9, "Rope1");
        // Obstacle0 fell behind: it comes back ahead with its coins again.
        Near(4.5f, "Obstacle0");
        Assert.True(coin.activeInHierarchy);
        // Recycling reactivates every coin on the obstacle, three in all, including the one
        // collected above.
        Assert.Equal(3, Find("Obstacle0").GetComponentsInChildren<Transform>().Count(t => t.tag == "coin" && t.gameObject.activeInHierarchy));
        Wait(0.2f); // hanging on past the swing back breaks the row
        Assert.Equal(0, StaticVars.jumpsinaRow);
        Assert.Equal(row + 3, StaticVars.jumpsinaRowBest);
        // With no drifting prop to tell of it, the world still shifts and the catch counts.
        Find("Clouds").SetActive(false);
        Tap();
        Reach(1);
        Assert.Equal(4, ScoreScript.score);
        Near(0, "Rope1");
    }

    [Fact]
    public void CoinsPickedUpInFlightAreCountedAndKept()
    {
        ToGame(16);
        Tap();
        GameObject coin = EngineHost.Objects().First(g => g.tag == "coin" && g.activeInHierarchy);
        EngineHost.Trigger(Player, coin);
        Wait(0.1f);
        Assert.False(coin.activeSelf);
        // The pickup counts at once in ScoreScript.coin and the Coins label, while the coin object
        // itself is deactivated.
        Assert.Equal(1, (int)ScoreScript.coin);
        Assert.Equal("1", Get<Text>("Coins").text);
        Player.SendMessage("OutOfMap");
        // The death writes the run's coins to the saved coin total.
        Assert.Equal(1, ObscuredPrefs.GetInt("coin"));
    }

    [Fact]
    public void WaterDeathSavesTheBestSubmitsTheScoreShowsGameOverAndRetryReloads()
    {
        // With playauth set, the death's score submission to the leaderboard shows in the log.
        PlayerPrefs.SetInt("playauth", 1);
        ObscuredPrefs.SetBool("apprated", true);
        ToGame();
        JumpTo(1);
        Tap();
        Wait(0.3f);
        EngineHost.Collide(Player, Find("Water"));
        Wait(1);
        Assert.True(StaticVars.dead);
        // A second after the death no GameOver panel is up yet; it is there by 2.2 seconds.
        Assert.Null(Find("GameOver"));
        Wait(1.2f);
        Assert.Equal("1", Get<Text>("GameOverScore").text);
        Assert.Equal("1", Get<Text>("GameOverBest").text);
        Assert.Equal(1, ObscuredPrefs.GetInt("best"));
        Assert.True(Logged("submit score 1 to " + AchievementsNames.leaderboard_score));
        Assert.True(Logged("score=1, killer=water"));
        Retry();
        Assert.Equal(1, EngineHost.SceneIndex);
        Assert.NotNull(Find("Menu"));
        Assert.False(StaticVars.dead);
        Assert.Equal(0, ScoreScript.score);
        // Retry resets the score and the dead flag, but the saved best of 1 is carried into the
        // new menu.
        Assert.Equal("1", Get<Text>("Best").text);
    }

    [Fact]
    public void TooFastStuckOutOfTheMapAndTheSharkEndTheRun()
    {
        ToGame(16);
        Tap();
        Wait(1.3f);
        Assert.False(StaticVars.dead);
        // The fall kills between 1.3 and 1.5 seconds after the tap.
        Wait(0.2f);
        Assert.True(StaticVars.dead); // falling faster than 10
        Wait(1);
        Assert.NotNull(Find("GameOver"));

        Retry();
        Fly();
        GameObject body = EngineHost.Objects().First(g => g.name == "Body" && g.activeInHierarchy);
        EngineHost.Collide(Player, body);
        // A hit on an obstacle's Body kills only between 1.9 and 2.1 seconds later, and the logged
        // killer is the body's parent.
        Wait(1.9f);
        Assert.False(StaticVars.dead);
        Wait(0.2f);
        Assert.True(Logged("killer=" + body.transform.parent.name));
        Assert.NotNull(Find("GameOver"));

        Retry();
        Player.SendMessage("OutOfMap");
        Assert.True(Logged("killer=outofmap"));
        Assert.NotNull(Find("GameOver"));

        Retry();
        Fly();
        EngineHost.Collide(Player, Find("Water"));
        Wait(0.5f);
        EngineHost.Trigger(Player, Find("Shark"));
        Assert.True(StaticVars.goDown);
        Wait(1);
        // Compared to one decimal place.
        Assert.Equal(Find("Mouth").transform.position.x, X("Player"), 1); // in the shark's mouth
        Wait(1);
        Assert.NotNull(Find("GameOver"));

        Retry();
        Fly();
        EngineHost.Collide(Player, Find("Shark")); // it leaps at the monkey in flight
        Assert.True(StaticVars.goDown);
        Wait(3);
        // Hit in flight, the logged killer is SharkHolder rather than water.
        Assert.True(Logged("killer=SharkHolder"));
        Assert.NotNull(Find("GameOver"));
    }

    [Fact]
    public void ContinueRevivesOnTheLastRopeOnceARun()
    {
        ObscuredPrefs.SetBool("apprated", true);
        ToGame();
        JumpTo(1);
        Tap();
        Wait(0.3f);
        EngineHost.Collide(Player, Find("Water"));
        // By 2.5 seconds after hitting the water, the game-over panel with its continue button is
        // up.
        Wait(2.5f);
        Click("ContinueButton");
        Wait(0.1f);
        Assert.Null(Find("GameOver"));
        Assert.False(StaticVars.dead);
        // The revived monkey stands within 0.2 of Spawn1, the spawn point of the last rope caught.
        Assert.InRange((Find("Spawn1").transform.position - Player.transform.position).magnitude, 0, 0.2f);
        EngineHost.Collide(Player, Find("Rope1"));
        Wait(1);
        Assert.False(StaticVars.jumping);
        // The score from before the death is kept through the continue.
        Assert.Equal(1, ScoreScript.score);
        Tap();
        Player.SendMessage("OutOfMap");
        Assert.NotNull(Find("GameOver"));
        // A second death in the same run offers no continue; after Retry the button is back.
        Assert.Null(Find("ContinueButton"));
        Retry();
        Player.SendMessage("OutOfMap");
        Assert.NotNull(Find("ContinueButton"));
    }

    [Fact]
    public void TutorialJumpsAtPassableMomentsWaitsForATapEndsAtGameOverAndSkips()
    {
        ToGame(true);
        Assert.NotNull(Find("Tutorial"));
        Tap();
        Wait(1);
        // In the tutorial a tap does not jump; the jump comes on its own once the obstacle is
        // passable.
        Assert.False(StaticVars.jumping); // a tap does not jump
        EngineHost.Trigger(Player, Find("Obstacle0"));
        // Steps up to 150 frames until the automatic jump begins.
        for (int i = 0; i < 150 && !StaticVars.jumping; i++) EngineHost.Frame();
        Assert.True(StaticVars.jumping);
        Assert.True(Get<ObstacleScript>("Obstacle0").canPass);
        Assert.False(Player.GetComponent<PlayerScript>().canPass); // spent by the jump
        // Time stays stopped, with TapNow shown, until the player taps.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("TapNow"));
        EngineHost.Key(KeyCode.Escape);
        Wait(0.1f);
        Click("ResumeButton");
        // Pausing and resuming leave time stopped while TapNow waits for its tap.
        Assert.Equal(0, Time.timeScale); // still waiting for the tap
        Tap();
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("TapNow"));
        JumpTo(1);
        // Tutorial catches do not score.
        Assert.Equal(0, ScoreScript.score);
        Player.SendMessage("OutOfMap");
        // Dying ends the tutorial, so the next start comes without it.
        Assert.False(StaticVars.tutorial);
        Start();
        Wait(5);
        Assert.Null(Find("Tutorial"));

        ObscuredPrefs.SetBool("tutorial", true);
        Start();
        Wait(5);
        // Skipping turns the tutorial off both for now and in the saved prefs.
        Click("SkipButton");
        Wait(0.1f);
        Assert.False(StaticVars.tutorial);
        Assert.False(ObscuredPrefs.GetBool("tutorial"));
        Assert.Null(Find("Tutorial"));
    }

    [Fact]
    public void TheTopRightCornerOrEscapePausesARunResumeGoesOnAndRetryStartsAfresh()
    {
        ToGame();
        // A tap in the top right corner of the screen, where the pause control lies once a run has
        // begun.
        EngineHost.Tap(1900, 1070);
        EngineHost.Frame();
        Assert.False(StaticVars.paused); // the first tap, even there, starts the run
        Assert.True(StaticVars.gameStarted);
        Assert.True(StaticVars.jumping);
        Assert.Null(Find("Menu"));
        EngineHost.Collide(Player, Find("Rope1"));
        Wait(1);
        EngineHost.Tap(1900, 1070);
        EngineHost.Frame();
        Assert.True(StaticVars.paused);
        // Pausing while hanging leaves the monkey off the jump, and time stands at 0.
        Assert.False(StaticVars.jumping);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("PausePanel"));
        Tap();
        Wait(0.2f);
        // A tap while paused does not jump.
        Assert.False(StaticVars.jumping);
        Click("ResumeButton");
        Assert.False(StaticVars.paused);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("PausePanel"));
        EngineHost.Key(KeyCode.Escape);
        EngineHost.Frame();
        Assert.True(StaticVars.paused);
        Click("ResumeButton");
        Tap();
        Assert.True(StaticVars.jumping);
        EngineHost.Key(KeyCode.Escape);
        EngineHost.Frame();
        Click("PauseRetryButton");
        Wait(0.1f);
        Assert.False(StaticVars.paused);
        Assert.Equal(1, Time.timeScale);
        // PauseRetry goes back to the menu with a score of 0 and time running again.
        Assert.NotNull(Find("Menu"));
        Assert.Equal(0, ScoreScript.score);
        // Escape on the menu asks to quit, and ExitYes quits.
        EngineHost.Key(KeyCode.Escape);
        EngineHost.Frame();
        Click("ExitYes");
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void ObstaclesRunFasterByTheDifficultyWhilePassable()
    {
        ToGame(2);
        StaticVars.difficulty = 2;
        ObstacleScript[] slots = Enumerable.Range(0, 3).Select(i => Get<ObstacleScript>("Obstacle" + i)).ToArray();
        // anim is the first slot with an animator, ring the first with obs7; seed 2 sets which
        // slots these are.
        ObstacleScript anim = slots.First(o => o.ani != null), ring = slots.First(o => o.obs7 != null);
        Tap();
        Wait(0.7f); // past the Passable event
        Assert.True(anim.canPass);
        // While passable the animator runs at the difficulty, 2; otherwise at 1.
        Assert.Equal(2, anim.ani.speed);
        Wait(0.4f); // past NotPassable
        Assert.False(anim.canPass);
        Assert.Equal(1, anim.ani.speed);
        // By 2.4 seconds after the tap the obstacle is passable again.
        Wait(1.3f);
        Assert.Equal(2, anim.ani.speed); // passable again
        EngineHost.Trigger(Player, anim.gameObject); // the monkey reaches it: closed again
        Assert.Equal(1, anim.ani.speed);
        // Recycled as an animated obstacle, the slot drives that variant from its own base speed.
        do ring.MoveAndChange(); while (ring.ani == null);
        ring.canPass = true;
        Assert.Equal(2, ring.ani.speed);
    }

    [Fact]
    public void AnInterstitialEveryFewDeathsUnlessAdsAreRemovedOrNoneIsLoaded()
    {
        ToGame();
        for (int i = 1; i <= 5; i++)
        {
            Player.SendMessage("OutOfMap");
            Assert.NotNull(Find("GameOver"));
            Retry();
        }
        Assert.Equal(0, Interstitials());
        Player.SendMessage("OutOfMap");
        // Five deaths show no ad; the sixth shows one and holds GameOver back until the ad closes,
        // 0.1 seconds later.
        Assert.Equal(1, Interstitials()); // the sixth death
        Assert.Null(Find("GameOver"));
        Wait(0.1f);
        Assert.NotNull(Find("GameOver")); // when it closes
        Retry();
        // Once googleAdTimestamp is 91, a death alone shows no ad: the count stays at 1.
        StaticVars.googleAdTimestamp = 91; // played long enough since the last one
        Player.SendMessage("OutOfMap");
        Retry();
        Assert.Equal(1, Interstitials());
        StaticVars.googleAdTimestamp = 91;
        Player.SendMessage("OutOfMap");
        Assert.Equal(2, Interstitials()); // and two deaths
        Wait(0.1f);
        Retry();
        VideoAdsManager.Instance.canShowAdmob = false; // none loaded
        // With deadCount at 9 and canShowAdmob false, no ad shows and GameOver comes at once.
        VideoAdsManager.Instance.deadCount = 9;
        Player.SendMessage("OutOfMap");
        Assert.Equal(2, Interstitials());
        Assert.NotNull(Find("GameOver"));

        // With removeads set, no ad shows under the same counts.
        ObscuredPrefs.SetBool("removeads", true);
        Start();
        Wait(5);
        VideoAdsManager.Instance.deadCount = 9;
        StaticVars.googleAdTimestamp = 91;
        Player.SendMessage("OutOfMap");
        Assert.Equal(2, Interstitials());
        Assert.NotNull(Find("GameOver"));
    }
}
