// Test helper: every test starts a fresh world, as a new start of the app: the statics of the game and
// its stand-ins back to their initial values, an empty save folder, the start's scenes, scene 0
// loaded, and an empty game server stand-in (a new one for each test, so that no player's best,
// skins or credits pass from one test to the next; not when GAME_SERVER_URL named an outside server).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    static string serverUrl;
    static bool ownServer;
    protected readonly string saves;
    protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();

    protected Play()
    {
        if (serverUrl == null) ownServer = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL"));
        if (serverUrl == null || ownServer)
        {
            Scenes.StopServer();
            if (ownServer) Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Scenes.StartServer();
            serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        }
        saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saves);
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saves);
        Start();
    }

    // A new start of the app on the same save (statics and engine state as the OS would leave them).
    protected void Start()
    {
        EngineHost.Reset();
        ResetStatics();
        EngineHost.Log = s => { lock (log) log.Add(s); };
        Scenes.Register();
        EngineHost.Boot();
    }

    // Every static back to its initial value: the type initializers run again, those that read
    // another type's statics after it.
    static void ResetStatics()
    {
        Type[] types = typeof(StaticVars).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.IsInterface).ToArray();
        foreach (Type t in types) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
        foreach (Type t in types)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        var pending = types.Where(t => t.TypeInitializer != null).ToList();
        for (int pass = 0; pending.Count > 0 && pass < 5; pass++)
            pending = pending.Where(t =>
            {
                try { Initializer(t)(); return false; }
                catch (Exception) { return true; }
            }).ToList();
    }

    // Reflection will not run a type initializer twice; a call from IL does.
    static Action Initializer(Type t)
    {
        var dm = new System.Reflection.Emit.DynamicMethod("init_" + t.Name, null, Type.EmptyTypes, t, true);
        var il = dm.GetILGenerator();
        il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
        il.Emit(System.Reflection.Emit.OpCodes.Ret);
        return (Action)dm.CreateDelegate(typeof(Action));
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(saves, true); } catch (IOException) { }
    }

    protected static void Wait(float s) { EngineHost.Wait(s); }
    protected static GameObject Find(string name) { return Program.Find(name); }
    protected static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
    protected bool Logged(string part) { lock (log) return log.Any(l => l.Contains(part)); }

    protected static void Click(string button)
    {
        Xunit.Assert.True(EngineHost.Click(Get<Button>(button)), "button " + button + " is not clickable");
        Wait(0.3f); // the ripple, then the action
    }

    protected static void Tap() { EngineHost.Tap(); EngineHost.Frame(); }

    // The monkey falls into the water; the game over follows.
    protected static void Die() { EngineHost.Collide(Find("Player"), Find("Water")); Wait(3); }

    // A stand-in SDK's event, raised as the native side would (only test code raises a paid purchase).
    protected static void Raise(Type sdk, string ev, params object[] args)
    {
        ((Delegate)sdk.GetField(ev, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).DynamicInvoke(args);
    }

    // Past the splash, into the game scene, with the monkey hanging at the bottom of the first rope.
    protected void ToGame(bool tutorial = false)
    {
        if (!tutorial) CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("tutorial", false);
        Start();
        Wait(8);
        Xunit.Assert.Equal(1, EngineHost.SceneIndex);
        EngineHost.Collide(Find("Player"), Find("Rope0"));
        Wait(1);
    }

    // Jumps from the rope it hangs on and catches rope i.
    protected static void JumpTo(int rope)
    {
        Tap();
        Wait(0.5f);
        EngineHost.Collide(Find("Player"), Find("Rope" + rope));
        Wait(1);
    }
}
