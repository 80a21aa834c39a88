/*
 * Checks the launch and the loading of saved state. The splash, scene 0, still shows after one
 * second, and by eight the game scene has replaced it with the tutorial on. After prefs are saved
 * and the game restarted, the skin, scene, tutorial flag, owned skins, rating flag and Spanish
 * shop label come back.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void SplashThenGameSceneWithTheSavedStateBack()
    {
        Wait(1);
        Assert.Equal(0, EngineHost.SceneIndex);
        Wait(7);
        Assert.Equal(1, EngineHost.SceneIndex);
        Assert.Null(GameObject.Find("LogoContainer"));
        Assert.True(StaticVars.tutorial);

        ObscuredPrefs.SetString("skin", "zombie");
        ObscuredPrefs.SetBool("tutorial", false);
        // Skins are saved as name:flag pairs separated by commas; alien, which is absent, reads as
        // not owned.
        ObscuredPrefs.SetString("playerSkins", "mrmonkey:1,zombie:1");
        ObscuredPrefs.SetBool("apprated", true);
        PlayerPrefs.SetString("lang", "Spanish");
        Start();
        Wait(5);
        Assert.Equal(Skin.zombie, StaticVars.skin);
        // The zombie skin brings the hauntedjungle scene with it.
        Assert.Equal(Scene.hauntedjungle, StaticVars.scene);
        Assert.False(StaticVars.tutorial);
        Assert.True(StaticVars.playerSkins[Skin.zombie]);
        Assert.False(StaticVars.playerSkins[Skin.alien]);
        Assert.True(StaticVars.appRated);
        Assert.Equal("tienda", Get<Text>("ShopLabel").text);
    }
}
