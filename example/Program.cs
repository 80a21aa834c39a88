// The start: registers the scene builders with the engine stand-in, starts the game server stand-in
// (unless GAME_SERVER_URL points elsewhere), loads scene 0 and then plays typed commands, one a line,
// from a file given as argument or from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.StartServer();
        Scenes.Register();
        EngineHost.Boot();
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while (!EngineHost.HasQuit && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        if (!EngineHost.HasQuit) EngineHost.ApplicationQuit();
        Scenes.StopServer();
        return 0;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Run(string[] a)
    {
        switch (a[0])
        {
            case "wait": EngineHost.Wait(F(a[1])); break;
            case "tap": if (a.Length > 2) EngineHost.Tap(F(a[1]), F(a[2])); else EngineHost.Tap(); EngineHost.Frame(); break;
            case "key": EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); EngineHost.Frame(); break;
            case "click":
                Button b = Find(a[1])?.GetComponent<Button>();
                if (b == null) Console.WriteLine("no button " + a[1]);
                else if (!EngineHost.Click(b)) Console.WriteLine("button " + a[1] + " is not clickable");
                EngineHost.Frame();
                break;
            case "slide": // a slider's value, or a scroll view's swipe speed
                GameObject slid = Find(a[1]);
                Slider s = slid?.GetComponent<Slider>();
                ScrollRect r = slid?.GetComponent<ScrollRect>();
                if (s != null) s.value = F(a[2]);
                else if (r != null) r.velocity = new Vector2(F(a[2]), 0);
                else Console.WriteLine("no slider " + a[1]);
                EngineHost.Frame();
                break;
            case "collide": case "release": case "trigger":
                GameObject x = Find(a[1]), y = Find(a[2]);
                if (x == null || y == null) { Console.WriteLine("no object " + (x == null ? a[1] : a[2])); break; }
                if (a[0] == "collide") EngineHost.Collide(x, y);
                else if (a[0] == "release") EngineHost.Release(x, y);
                else EngineHost.Trigger(x, y);
                EngineHost.Frame();
                break;
            case "send": // what the engine or a platform plugin calls by name: public methods only
                GameObject o = Find(a[1]);
                if (o == null) { Console.WriteLine("no object " + a[1]); break; }
                if (!o.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethods().Any(m => m.Name == a[2])))
                {
                    Console.WriteLine("no public method " + a[2] + " on " + a[1]);
                    break;
                }
                if (a.Length > 3) o.SendMessage(a[2], Arg(a[3])); else o.SendMessage(a[2]);
                EngineHost.Frame();
                break;
            case "app":
                if (a[1] == "pause") EngineHost.ApplicationPause(true);
                else if (a[1] == "resume") EngineHost.ApplicationPause(false);
                else if (a[1] == "quit") EngineHost.ApplicationQuit();
                else Console.WriteLine("unknown app command " + a[1]);
                break;
            case "signout": GoogleGPGS.SignOutInServiceScreen(); EngineHost.Frame(); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command " + a[0]); break;
        }
    }

    static object Arg(string s)
    {
        int i; float f; bool b;
        if (int.TryParse(s, out i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        if (bool.TryParse(s, out b)) return b;
        return s;
    }

    // An active object by name, as the engine's Find gives it.
    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    // What the screen shows: the scene, then every visible text and button.
    public static void Show()
    {
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        foreach (GameObject g in EngineHost.Objects().Where(g => g.activeInHierarchy).ToList())
        {
            Text t = g.GetComponent<Text>();
            if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) Console.WriteLine("  text " + g.name + ": " + t.text.Replace("\n", " "));
            Button b = g.GetComponent<Button>();
            Image look = g.GetComponent<Image>();
            if (b != null && b.enabled && (look == null || look.enabled)) Console.WriteLine("  button " + g.name + (b.interactable ? "" : " (disabled)"));
        }
    }
}
