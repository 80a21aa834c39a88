// Scene 1, the game, as its scene file lays it out (see Scenes.cs).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Scenes
{
    static Texture2D[] Textures(int n) { return Enumerable.Range(0, n).Select(i => new Texture2D(4, 4)).ToArray(); }

    static GameObject Rope(int i, float x)
    {
        GameObject rope = Obj("Rope" + i, null, true, "rope");
        rope.transform.position = new Vector3(x, 4, 0);
        CapsuleCollider c = rope.AddComponent<CapsuleCollider>();
        c.center = new Vector3(0, -2, 0); c.height = 4; c.radius = 0.3f;
        Animator ani = rope.AddComponent<Animator>();
        ani.HostClip(2f, true);
        Transform joint = rope.transform; // a chain of joints down to the bottom one
        for (int j = 1; j <= 4; j++) joint = Obj("Joint" + i + "_" + j, joint, new Vector3(0, -1, 0)).transform;
        Add<RopeScript>(rope, "animator", ani, "colliders", new[] { c }, "spawnPoint", Obj("Spawn" + i, rope.transform, new Vector3(0, -4, 0)).transform);
        GameObject mesh = Obj("RopeMesh" + i, rope.transform);
        mesh.AddComponent<SkinnedMeshRenderer>();
        Add<RopeMeshColor>(mesh, "colors", SceneColors());
        return rope;
    }

    static GameObject Obstacle(int i, float x)
    {
        GameObject slot = Obj("Obstacle" + i, null, true, "obs");
        slot.transform.position = new Vector3(x, 1, 0);
        BoxCollider zone = slot.AddComponent<BoxCollider>();
        zone.isTrigger = true; zone.size = new Vector3(1, 12, 2);
        string[] variants = { "spikes", "hammer", "coconuts", "parrot", "log", "swing", "blade", "ring" };
        for (int v = 0; v < variants.Length; v++)
        {
            GameObject variant = Obj(variants[v] + i, slot.transform, false);
            GameObject coins = Obj("Coins" + i + "_" + v, variant.transform);
            for (int f = 0; f < 2; f++)
            {
                GameObject form = Obj("CoinForm" + f, coins.transform, false);
                for (int k = 0; k < 3; k++)
                {
                    GameObject coin = Obj("Coin", form.transform, true, "coin");
                    coin.transform.localPosition = new Vector3(k - 1, 2 + f * (k == 1 ? 1 : 0), 0);
                    coin.AddComponent<BoxCollider>().isTrigger = true;
                    coin.AddComponent<Coin>();
                }
            }
            coins.AddComponent<RandomCoinForm>();
            if (v < variants.Length - 1)
            {
                Obj("Body", variant.transform).AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
                variant.AddComponent<Animator>().HostClip(2f, true, (0.6f, "Passable"), (1.4f, "NotPassable"));
                variant.AddComponent<ObsEventListener>();
            }
            else
            {
                for (int p = 1; p <= 4; p++) Obj("Part" + p, variant.transform).AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
                variant.AddComponent<Obs7>();
            }
        }
        slot.AddComponent<ObstacleScript>();
        return slot;
    }

    static void Game()
    {
        GameObject camera = Obj("Main Camera", null, true, "MainCamera");
        camera.transform.position = new Vector3(5.4f, 0, -20);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        GameObject[] ropes = { Rope(0, 0), Rope(1, 9), Rope(2, 18) };
        for (int i = 0; i < 3; i++) Obstacle(i, 4.5f + 9 * i);

        // The monkey: child 0 is its animated mesh, child 1 the splash; the camera's place rides on it.
        GameObject player = Obj("Player", null, true, "Player");
        player.transform.position = new Vector3(0, 0.5f, 0);
        Rigidbody rig = player.AddComponent<Rigidbody>();
        rig.isKinematic = true;
        player.AddComponent<AudioSource>();
        GameObject monkey = Obj("Monkey", player.transform, true, "Player");
        monkey.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1, 0.6f);
        Animator monkeyAni = monkey.AddComponent<Animator>();
        // The swing while the monkey hangs (its "grabbing" state): the passable moment, then the swing back.
        monkeyAni.HostClip("grabbing", 1.2f, true, (0.4f, "CanPass"), (0.8f, "CantPass"), (1.1f, "InBack"));
        monkey.AddComponent<MonkeyAnimatorEvent>();
        GameObject skins = Obj("Skins", monkey.transform);
        for (int s = 0; s < SkinCount; s++) Obj(((Skin)s).ToString(), skins.transform, s == 0);
        skins.transform.GetChild((int)Skin.rawr).gameObject.AddComponent<Animator>().HostClip(1f, true);
        skins.transform.GetChild((int)Skin.rawr).gameObject.AddComponent<SkinCustomAnimation>();
        Obj("Splash", player.transform, false);
        GameObject trail = Obj("Trail", player.transform);
        Add<MonkeyTrailScript>(player, "trail", trail);
        GameObject coinSound = Obj("CoinSound");
        GameObject gm = Obj("GameManager");
        GameManager manager = Add<GameManager>(gm, "cam", camera.transform, "ropes", ropes);
        Add<CameraFollow>(camera, "target", player.transform);
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        Audio(canvas);
        GameObject tapNow = Obj("TapNow", canvas.transform, false);
        Add<PlayerScript>(player, "gameManager", manager, "ani", monkeyAni, "deadBurla", Clip("deadBurla", 1f),
            "waterEffect", Obj("WaterEffect", null, false), "tapNow", tapNow, "coinSound", Audio(coinSound),
            "coinParticleSystem", Obj("CoinParticles", null, false));
        object library = Enumerable.Range(0, SkinCount).Select(s => new SoundsLibrary
        {
            sounds = new[] { Clip("jump" + s + "a", 0.5f), Clip("jump" + s + "b", 0.5f) },
            coinCollectSound = Clip("coin" + s, 0.5f), collisionSound = Clip("hit" + s, 0.5f), select = Clip("select" + s, 1f)
        }).ToArray();
        Add<SkinScript>(player, "soundsLibrary", library);
        player.AddComponent<FloatingPhysicsCSharp>().enabled = false;

        GameObject water = Obj("Water", null, true, "ground");
        water.transform.position = new Vector3(0, -6.5f, 0);
        water.AddComponent<BoxCollider>().size = new Vector3(4000, 1, 60);
        MeshRenderer waterMesh = water.AddComponent<MeshRenderer>();
        for (int b = 0; b < 2; b++)
        {
            GameObject back = Obj("Background" + b, null, new Vector3(33.6f * b, 5, 20));
            back.AddComponent<MeshRenderer>();
            Add<BackgroundTexture>(back, "textures", Textures(SceneCount), "waterColor", SceneColors(), "waterMesh", waterMesh);
            back.AddComponent<SceneScript>();
        }
        GameObject light = Obj("Directional Light");
        light.AddComponent<Light>();
        LightScript lightScript = Add<LightScript>(light, "colors", new[] { Color.white }.Concat(SceneColors().Skip(1)).ToArray());

        // Themed props: one child per Scene value, in enum order; the clouds drift in every theme.
        GameObject theme = Obj("SceneSkin");
        for (int s = 0; s < SceneCount; s++) Obj(((Scene)s).ToString(), theme.transform, s == 0);
        Transform city = theme.transform.GetChild((int)Scene.city), haunted = theme.transform.GetChild((int)Scene.hauntedjungle);
        GameObject car = Obj("Car", city, new Vector3(0, -4, 8));
        car.AddComponent<MeshRenderer>();
        Add<MovingSceneObject>(car, "rot", true, "movement", Movement.none, "carTextures", Textures(2));
        Add<SquashScript>(Obj("Bat", haunted, new Vector3(3, 6, 10)), "speed", 3f);
        Add<RandomRotation>(Obj("Planet", theme.transform.GetChild((int)Scene.space), new Vector3(10, 12, 30)));
        Add<MovingSceneObject>(Obj("Cow", theme.transform.GetChild((int)Scene.farm), new Vector3(-5, -4, 10)), "movement", Movement.jump, "view", camera.transform);
        theme.AddComponent<SceneSkin>();
        Add<MovingSceneObject>(Obj("Clouds", null, new Vector3(0, 9, 25)), "view", camera.transform);
        AudioSource ambience = Audio(Obj("CityAmbience"), 10f);
        ambience.playOnAwake = true;
        ambience.loop = true;
        ambience.gameObject.AddComponent<AmbienceExtraSound>();

        GameObject shark = Obj("Shark", Obj("SharkHolder").transform, true, "shark");
        shark.transform.position = new Vector3(0, -5.503f, 2);
        shark.AddComponent<Rigidbody>().isKinematic = true;
        shark.AddComponent<Animator>().HostClip(1f, true);
        shark.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        GameObject[] sharkMesh = { Obj("SharkBody", shark.transform), Obj("SharkFin", shark.transform) };
        Obj("Bubbles", shark.transform).AddComponent<ParticleSystem>();
        Obj("Mouth", shark.transform, new Vector3(1, 0.3f, 0));
        GameObject onWater = Obj("MonkeyOnWater");
        Add<MonkeyOnWaterPS>(onWater, "player", player.transform);
        Add<SharkScript>(shark, "player", player.transform, "monkeyOnWater", onWater.AddComponent<ParticleSystem>(), "sharkMesh", sharkMesh, "monkeyMesh", Obj("SharkMonkey", shark.transform, false));

        UI(canvas, tapNow, lightScript, camera);
        GameObject shotRig = Obj("ShotRig");
        GameObject shot = Obj("ShotCamera", shotRig.transform, false);
        Add<ScreenshotCamera>(shot, "photo", new Texture2D(512, 512), "score", Obj("ShotScore", shot.transform).AddComponent<TextMesh>(),
            "scoreShadow", Obj("ShotShadow", shot.transform).AddComponent<TextMesh>(), "cam", shot.AddComponent<Camera>());
        Add<GeneralSharing>(Obj("Sharing"), "screenshotCamera", shot.GetComponent<ScreenshotCamera>());
        Obj("EventSystem").AddComponent<EventSystem>();
    }

    static void UI(GameObject canvas, GameObject tapNow, LightScript lightScript, GameObject camera)
    {
        Transform c = canvas.transform;
        AudioSource click = canvas.GetComponent<AudioSource>();
        Text[] texts = new Text[33];
        Action<int, string, Transform> T = (i, name, parent) => texts[i] = Label(name, parent);

        GameObject hud = Obj("HUD", c);
        Text coins = Label("Coins", hud.transform);
        coins.transform.localPosition = new Vector3(8, 4, 0); // the counter sits top right: reward coins fly there

        GameObject menu = Obj("Menu", c);
        Button shop = Btn("ShopButton", menu.transform), settings = Btn("SettingsButton", menu.transform), mystery = Btn("MysteryButton", menu.transform);
        Button signIn = Btn("SignInButton", menu.transform), board = Btn("LeaderboardButton", menu.transform), achievements = Btn("AchievementsButton", menu.transform);
        T(9, "MysteryLabel", mystery.transform); T(10, "ShopLabel", shop.transform); T(32, "TryLabel", menu.transform);
        GameObject tutorial = Obj("Tutorial", c);
        Button skip = Btn("SkipButton", tutorial.transform);
        T(14, "TutorialLabel", tutorial.transform); T(16, "SkipLabel", skip.transform); T(15, "TapNowLabel", tapNow.transform);

        GameObject pause = Obj("Pause", c), panel = Obj("PausePanel", pause.transform);
        Button pauseRetry = Btn("PauseRetryButton", panel.transform);
        Add<PauseScreenScript>(pause, "panel", panel, "resume", Btn("ResumeButton", panel.transform), "retry", pauseRetry, "au", click);
        T(4, "PauseRetryLabel", pauseRetry.transform);
        GameObject exit = Obj("ExitPrompt", c, false);
        Button exitYes = Btn("ExitYes", exit.transform), exitNo = Btn("ExitNo", exit.transform);
        T(11, "ExitQuestion", exit.transform); T(12, "ExitYesLabel", exitYes.transform); T(13, "ExitNoLabel", exitNo.transform);

        GameObject over = Obj("GameOver", c);
        GameObject notifications = Obj("Notifications", c, false);
        Button yes = Btn("NotifyYes", notifications.transform), no = Btn("NotifyNo", notifications.transform);
        T(21, "NotifyQuestion", notifications.transform); T(22, "NotifyInfo", notifications.transform);
        T(23, "NotifyYesLabel", yes.transform); T(24, "NotifyNoLabel", no.transform);
        Button cont = Btn("ContinueButton", over.transform), more = Btn("CoinsButton", over.transform), retry = Btn("RetryButton", over.transform);
        T(0, "GameOverTitle", over.transform); T(1, "ContinueLabel", cont.transform); T(2, "CoinsLabel", more.transform); T(3, "RetryLabel", retry.transform);
        Add<GameOverScreen>(over, "scoreText", Label("GameOverScore", over.transform), "bestText", Label("GameOverBest", over.transform),
            "continueButton", cont, "coinsButton", more, "offerwallButton", Btn("OfferwallButton", over.transform),
            "shareButton", Btn("ShareButton", over.transform), "retryButton", retry,
            "notificationsUI", notifications, "notifyYes", yes, "notifyNo", no, "au", click);

        GameObject reward = Obj("CoinReward", c, false);
        for (int i = 0; i < 10; i++) Obj("RewardCoin", reward.transform);
        Obj("RewardGlow", reward.transform, false);
        CoinRewardSystem coinReward = Add<CoinRewardSystem>(reward, "coinRect", coins.transform, "au", Audio(Obj("RewardSound", c), 0.3f),
            "gameOverScreen", over, "notificationsUI", notifications);

        GameObject rate = Obj("RateUs", c, false);
        Button rateYes = Btn("RateYes", rate.transform), rateNo = Btn("RateNo", rate.transform);
        T(25, "RateTitle", rate.transform); T(26, "RateQuestion", rate.transform); T(27, "RateYesLabel", rateYes.transform); T(28, "RateNoLabel", rateNo.transform);
        Add<RateUsScreen>(rate, "yes", rateYes, "no", rateNo, "gameOverScreen", over, "au", click);
        Add<ScoreScript>(hud, "scoreText", Label("Score", hud.transform), "coinText", coins, "bestText", Label("Best", hud.transform),
            "rateUsScreen", rate, "coinReward", coinReward);

        GameObject config = Obj("Config", c, false), languages = Obj("LanguageScreen", config.transform, false);
        Slider music = Obj("MusicSlider", config.transform).AddComponent<Slider>(), sound = Obj("SoundSlider", config.transform).AddComponent<Slider>();
        music.value = 1; sound.minValue = -80; sound.maxValue = 0;
        Button language = Btn("LanguageButton", config.transform), restore = Btn("RestorePurchases", config.transform);
        Button noAds = Btn("NoAdsButton", config.transform), notify = Btn("NotificationsToggle", config.transform);
        Button en = Btn("EnglishButton", languages.transform), es = Btn("SpanishButton", languages.transform), pt = Btn("PortugueseButton", languages.transform);
        T(5, "SettingsTitle", config.transform); T(6, "MusicLabel", music.transform); T(7, "SoundsLabel", sound.transform); T(8, "LanguageLabel", language.transform);
        T(17, "EnglishLabel", en.transform); T(18, "SpanishLabel", es.transform); T(19, "PortugueseLabel", pt.transform); T(20, "LanguageTitle", languages.transform);
        T(29, "RestoreLabel", restore.transform); T(30, "NotificationsLabel", notify.transform); T(31, "NoAdsLabel", noAds.transform);
        Add<ConfigScreen>(config, "musicSlider", music, "soundSlider", sound, "closeButton", Btn("CloseButton", config.transform),
            "sounds", UnityEngine.Object.FindObjectOfType<MusicScript>(), "languageButton", language, "languageScreen", languages,
            "restorePurchases", restore, "noAds", noAds, "notificationsToggle", notify, "disabledColor", new Color(0.5f, 0.5f, 0.5f, 1f),
            "english", en, "spanish", es, "portuguese", pt);

        // The mystery box: child 0 opens it (wired to Buy as in the scene), child 1 shows the price.
        GameObject mysteryScreen = Obj("Mystery", c, false);
        Audio(mysteryScreen, 1f);
        Button open = Btn("OpenBox", mysteryScreen.transform);
        Label("MysteryPrice", mysteryScreen.transform, "200");
        GameObject box = Obj("MysteryBox", null, false);
        box.AddComponent<Animator>().HostClip(2f, false);
        Obj("Lid", box.transform); Obj("Base", box.transform);
        GameObject poses = Obj("Poses", box.transform);
        for (int p = 0; p < 2; p++)
        {
            GameObject pose = Obj("Pose" + p, poses.transform);
            for (int s = 0; s < SkinCount; s++) Obj(((Skin)s).ToString(), pose.transform, false);
        }
        MysteryBuy buy = Add<MysteryBuy>(mysteryScreen, "mysteryBox", box.GetComponent<Animator>(), "backButton", Btn("MysteryBack", mysteryScreen.transform),
            "buyButton", Btn("UseButton", mysteryScreen.transform), "use", new Sprite { name = "use" },
            "monkeyName", Label("MysteryName", mysteryScreen.transform), "ligScript", lightScript);
        open.onClick.AddListener(buy.Buy);

        Add<GameButtons>(Obj("Buttons", c), "menu", menu, "tutorialUI", tutorial, "configScreen", config, "mysteryScreen", mysteryScreen,
            "mysteryBox", box, "shop", shop, "settings", settings, "mystery", mystery, "skip", skip, "signIn", signIn,
            "leaderboard", board, "achievements", achievements, "exitPrompt", exit, "exitYes", exitYes, "exitNo", exitNo, "au", click);
        Add<LanguageManager>(Obj("Language", c), "allText", texts);
        Add<UIRippleEffect>(Obj("Ripple", c), "ripple", Obj("RippleImage", c).AddComponent<Image>());
    }
}
