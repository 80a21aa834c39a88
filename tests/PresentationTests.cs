// The crash photo shared with score and best, the screenshot key, the skin's theme with its props and
// the shark, and the music (rotation, the looping scene, muted around ads and the mystery box).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class PresentationTests : Play
{
    static AudioSource Music { get { return Get<AudioSource>("Music"); } }
    /// <summary>
    /// Reads a private instance field by name; a wrong name leaves GetField with null and the
    /// GetValue call throws.
    /// </summary>
    static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
    /// <summary>
    /// The sound volume is the mixer's exposed "soundVolume" value in decibels, read from
    /// MusicScript's private mixer.
    /// </summary>
    static float Mixer() { float v; ((AudioMixer)Field(UnityEngine.Object.FindObjectOfType<MusicScript>(), "mixer")).GetFloat("soundVolume", out v); return v; }
    /// <summary>
    /// Unlike Find, it looks through EngineHost.Objects() and throws if no object has the name.
    /// </summary>
    static GameObject Any(string name) { return EngineHost.Objects().First(g => g.name == name); }

    [Fact]
    public void CrashPhotoIsSavedAndSharedWithScoreAndBest()
    {
        // A rated app gets no rate-us prompt in the way of the share button.
        ObscuredPrefs.SetBool("apprated", true);
        ToGame();
        JumpTo(1);
        Tap(); Wait(0.3f);
        Transform slot = Find("Obstacle1").transform;
        // Takes the first active obstacle variant under the slot and its second child, the part
        // the monkey can hit.
        GameObject obstacle = Enumerable.Range(0, slot.childCount).Select(i => slot.GetChild(i)).First(t => t.gameObject.activeSelf).GetChild(1).gameObject;
        EngineHost.Collide(Find("Player"), obstacle);
        Wait(0.1f);
        Assert.Equal("1", Any("ShotScore").GetComponent<TextMesh>().text); // the photo taken at the crash
        // The contact is ended so that Die's fall into the water can follow.
        EngineHost.Release(Find("Player"), obstacle);
        Die();
        Click("ShareButton");
        string png = Path.Combine(saves, "share.png");
        Assert.True(File.Exists(png));
        string[] s = StaticVars.allStrings;
        int p = Languages.STARTPOINT;
        // The share text's first format gives score, a phrase and best; with score 1 equal to the
        // best 1 the phrase is s[p + 2].
        Assert.True(Logged("NativeShare: sharing \"" + string.Format(s[p], 1, s[p + 2], 1) + "\" with image " + png));

        // A fall into the water takes no photo: sharing takes one then; under the best it says "was".
        Click("RetryButton");
        Die();
        Click("ShareButton");
        Assert.Equal("0", Any("ShotScore").GetComponent<TextMesh>().text);
        // Score 0 under a best of 1 picks s[p + 1], the "was" phrasing.
        Assert.True(Logged(string.Format(s[p], 0, s[p + 1], 1)));
    }

    [Fact]
    public void SpaceKeySavesAScreenshotInTheSaveFolder()
    {
        ToGame();
        Assert.Empty(Directory.GetFiles(saves, "*.png"));
        // One frame after the key is enough for the file to be written.
        EngineHost.Key(KeyCode.Space); EngineHost.Frame();
        string shot = Assert.Single(Directory.GetFiles(saves, "*.png"));
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d-\d\d-\d\d\.png$", Path.GetFileName(shot));
    }

    [Fact]
    public void SkinThemeSetsBackgroundWaterLightRopeAmbienceMusicMeshAndSounds()
    {
        ToGame();
        Assert.Equal(Color.white, Get<Light>("Directional Light").color);
        Assert.Null(Find("CityAmbience"));
        Assert.Null(Find("Car"));

        // The theme is chosen at startup, so the skin pref needs a relaunch.
        ObscuredPrefs.SetString("skin", "hipstermonkey");
        Start(); Wait(5);
        Color city = new Color(0.5f, 0.5f, 0.5f, 1f);
        // The background shows the textures entry whose index is Scene.city, hipstermonkey's
        // scene.
        Assert.Same(((Texture2D[])Field(Get<BackgroundTexture>("Background0"), "textures"))[(int)Scene.city], Get<MeshRenderer>("Background0").material.mainTexture);
        Assert.Equal(city, Get<MeshRenderer>("Water").material.color);
        Assert.Equal(city, Get<Light>("Directional Light").color);
        Assert.Equal(city, Get<SkinnedMeshRenderer>("RopeMesh0").material.color);
        Assert.NotNull(Find("Car"));
        Wait(10);
        Assert.True(Get<AudioSource>("CityAmbience").isPlaying); // from the scene's start, looping
        Assert.StartsWith("track_city_", Music.clip.name);
        Assert.True(Music.isPlaying);
        Assert.NotNull(Find("hipstermonkey"));
        Assert.Null(Find("mrmonkey"));
        EngineHost.Collide(Find("Player"), Find("Rope0")); Wait(1);
        Tap();
        // The jump clip comes from the skin's own sounds.
        Assert.StartsWith("jump2", Get<AudioSource>("Player").clip.name);

        // The pirate scene also resizes the water.
        ObscuredPrefs.SetString("skin", "captainjack");
        Start(); Wait(5);
        Assert.Equal(new Vector3(37, 1, 13.71f), Find("Water").transform.localScale);
    }

    [Fact]
    public void PropsPatrolAndShiftWithTheWorldAndTheSharkPatrolsBetweenItsLimits()
    {
        ObscuredPrefs.SetString("skin", "hipstermonkey");
        ObscuredPrefs.SetBool("tutorial", false);
        Start();
        // Starting both at 0 means the range checks require the shark to pass below and above 0.
        float lo = 0, hi = 0;
        for (int i = 0; i < 900; i++)
        {
            EngineHost.Frame();
            GameObject shark = Find("Shark");
            // Frames before the shark exists are skipped.
            if (shark == null) continue;
            lo = Math.Min(lo, shark.transform.position.x);
            hi = Math.Max(hi, shark.transform.position.x);
        }
        Assert.InRange(lo, -19.1f, -18.9f);
        Assert.InRange(hi, 5.9f, 6.1f);

        Transform car = Find("Car").transform, rope = Find("Rope1").transform;
        EngineHost.Collide(Find("Player"), Find("Rope0")); Wait(1);
        Assert.Equal(0, car.position.x); // still until the run starts
        Tap(); Wait(0.5f);
        float x = car.position.x, r = rope.position.x;
        EngineHost.Collide(Find("Player"), rope.gameObject); Wait(0.5f);
        float shift = r - rope.position.x; // the world moved back
        Assert.True(shift > 2);
        // Traced: the car's own move of 2.5 in that half second, less the world's shift back,
        // within 0.2.
        Assert.InRange(car.position.x - (x + 2.5f - shift), -0.2f, 0.2f);
        float far = -99;
        // Six seconds of frames: the car reaches about 20, turns and ends below its farthest
        // point.
        for (int i = 0; i < 360; i++) { EngineHost.Frame(); far = Math.Max(far, car.position.x); }
        Assert.InRange(far, 20f, 20.2f);
        Assert.True(car.position.x < far);
        Assert.Equal(Quaternion.Euler(0, -90, 0), car.rotation);
        Assert.NotNull(Get<MeshRenderer>("Car").material.mainTexture);
    }

    [Fact]
    public void MusicLoopsTheSingleTrackSceneAndRotatesTracksInTheNextSkinsScene()
    {
        ObscuredPrefs.SetString("skin", "alien");
        // Exactly the 200 coins the mystery box costs.
        ObscuredPrefs.SetInt("coin", 200);
        ToGame();
        Assert.Equal("track_space_0", Music.clip.name);
        // The space scene has one track, so it loops and still plays after 31 seconds.
        Assert.True(Music.loop);
        Wait(31);
        Assert.True(Music.isPlaying);
        Die();
        Click("RetryButton");

        // The mystery box's skin reloads the game unmuted, with its scene's tracks played one after another.
        UnityEngine.Random.InitState(3);
        Click("MysteryButton");
        Click("OpenBox");
        Click("UseButton");
        Wait(1.5f);
        Assert.NotEqual(Scene.space, StaticVars.scene);
        Assert.StartsWith("track_" + StaticVars.scene + "_", Music.clip.name);
        Assert.Equal(1f, Music.volume);
        Assert.Equal(0f, Mixer());
        Assert.False(Music.loop);
        Wait(31);
        // The next track has started after the first ended, since it no longer loops.
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void MusicIsMutedAroundTheMysteryBoxAndRewardedVideosThenRestored()
    {
        PlayerPrefs.SetFloat("mvol", 0.6f);
        PlayerPrefs.SetFloat("soundVolume", -10f);
        ToGame();
        Assert.Equal(0.6f, Music.volume);
        Assert.Equal(-10f, Mixer());
        Click("MysteryButton");
        // The mystery box mutes both the music and the mixer, which goes to -80.
        Assert.Equal(0f, Music.volume);
        Assert.Equal(-80f, Mixer());
        Click("MysteryBack");
        Assert.Equal(0.6f, Music.volume);
        Assert.Equal(-10f, Mixer());

        Die();
        bool muted = false;
        // Clicked without Click's 0.3 seconds, so the frame loop can catch the short mute during
        // the video.
        EngineHost.Click(Get<Button>("ContinueButton"));
        // Accumulated with |= because the mute may last only some of these frames.
        for (int i = 0; i < 30; i++) { EngineHost.Frame(); muted |= Music.volume == 0 && Mixer() == -80f; }
        Assert.True(muted);
        Assert.Equal(0.6f, Music.volume);
        Assert.Equal(-10f, Mixer());
    }
}
