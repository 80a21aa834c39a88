// Stand-in for the Unity engine: the host's frame loop, lifecycle calls by reflection, Invoke,
// coroutines, deferred Destroy and scene loading through builders the host registers. Renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Anything a coroutine may yield that it waits on while keepWaiting is true (WWW).
    internal interface IEngineAwaitable { bool keepWaiting { get; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int nextFrame;
        internal bool done;
    }

    public static partial class EngineHost
    {
        class Call { public MonoBehaviour owner; public string method; public double due; public float rate; public bool gone; }

        const float FrameTime = 1f / 60f;
        public static Action<string> Log = Console.WriteLine;
        internal static event Action PhysicsPhase;
        static List<GameObject> objects = new List<GameObject>();
        static List<Component> components = new List<Component>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static List<Call> calls = new List<Call>();
        static List<Coroutine> routines = new List<Coroutine>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static bool building, compact;
        internal static bool quitRequested;
        // Whether the app has quit (Application.Quit or the host's ApplicationQuit).
        public static bool HasQuit { get; private set; }
        internal static int activeScene = -1, pendingScene = -1;

        // ---- host API ----
        public static int SceneIndex { get { return activeScene; } }
        public static void RegisterScene(int index, Action builder) { scenes[index] = builder; }
        public static void Boot() { LoadNow(0, true); }
        public static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed) yield return g;
        }
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Wait(float realSeconds) { Frames(Math.Max(1, (int)Math.Ceiling(realSeconds * 60 - 1e-4))); }
        public static void Tap() { Tap(Screen.width / 2f, Screen.height / 2f); }
        public static void Tap(float x, float y) { Input.nextFire = true; Input.nextMouse = new Vector3(x, y, 0); }
        public static void Key(KeyCode k) { Input.nextKeys.Add(k); }
        public static bool Click(UI.Button b)
        {
            if (b == null || !b.gameObject.activeInHierarchy || !b.enabled || !b.interactable) return false;
            try { b.onClick.Invoke(); } catch (Exception e) { LogException(e); }
            return true;
        }
        public static void ApplicationPause(bool paused)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && c.awoken && !c.destroyed && c.go.activeInHierarchy) CallMethod(c, "OnApplicationPause", paused, true);
        }
        public static void ApplicationQuit()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && c.awoken && !c.destroyed && c.go.activeInHierarchy) CallMethod(c, "OnApplicationQuit", null, false);
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            Compact();
            HasQuit = true;
        }
        // Destroys every object at once without calling scripts (persistent ones too), clears invokes, coroutines, input and time.
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) { c.destroyed = true; c.live = false; } }
            objects.Clear(); components.Clear(); doomed.Clear(); calls.Clear(); routines.Clear();
            building = false; activeScene = -1; pendingScene = -1; quitRequested = HasQuit = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
        }

        // ---- the frame ----
        // A frame takes at least its 1/60 s of real time while a WWW request is on its way, as on a device.
        static System.Diagnostics.Stopwatch frameClock = System.Diagnostics.Stopwatch.StartNew();
        public static void Frame()
        {
            while (WWW.pending > 0 && frameClock.Elapsed.TotalSeconds < FrameTime) System.Threading.Thread.Sleep(1);
            frameClock.Restart();
            Time.frameCount++;
            // deltaTime is always 1/60 s times timeScale, and unscaled time always advances by
            // exactly 1/60 s, however long the frame really took; Unity measures each frame's real
            // duration.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime; Time.unscaledNow += FrameTime;
            Input.Begin();
            foreach (Component c in components.ToArray())
                if (c.live && !c.destroyed) try { c.EnginePhysicsStep(); } catch (Exception e) { LogException(e); }
            if (PhysicsPhase != null) try { PhysicsPhase(); } catch (Exception e) { LogException(e); }
            Component[] snap = components.ToArray();
            foreach (Component c in snap)
                if (c is MonoBehaviour && c.live && !c.started && !c.destroyed) { c.started = true; CallMethod(c, "Start", null, false); }
            foreach (Component c in snap)
                if (c is MonoBehaviour && c.live && c.started && !c.destroyed) CallMethod(c, "Update", null, false);
            RunInvokes();
            RunCoroutines();
            foreach (Component c in components.ToArray())
                if (c.live && !c.destroyed) try { c.EngineLateStep(); } catch (Exception e) { LogException(e); }
            Input.End();
            FlushDestroy();
            if (quitRequested) { quitRequested = false; ApplicationQuit(); return; }
            if (pendingScene >= 0) LoadNow(pendingScene, false);
        }

        // ---- objects and lifecycle ----
        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Register(Component c) { components.Add(c); }
        internal static IEnumerable<Object> Find(Type t)
        {
            if (t == typeof(GameObject)) { foreach (GameObject g in Objects()) if (g.activeInHierarchy) yield return g; yield break; }
            foreach (Component c in components.ToArray())
                if (!c.destroyed && t.IsInstanceOfType(c) && c.go.activeInHierarchy) yield return c;
        }

        static List<GameObject> Subtree(GameObject g, List<GameObject> l = null)
        {
            l = l ?? new List<GameObject>();
            l.Add(g);
            foreach (Transform t in g.transform.children.ToArray()) Subtree(t.go, l);
            return l;
        }
        internal static void RefreshTree(GameObject g)
        {
            if (building) return;
            foreach (GameObject x in Subtree(g)) foreach (Component c in x.comps.ToArray()) Refresh(c);
        }
        // Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity.
        internal static void Refresh(Component c)
        {
            if (building || c.destroyed || c.go == null) return;
            if (!c.awoken && c.go.activeInHierarchy) { c.awoken = true; CallMethod(c, "Awake", null, false); }
            Behaviour b = c as Behaviour;
            bool active = !c.destroyed && c.go.activeInHierarchy;
            bool want = active && c.awoken && (b == null || b.enabled);
            if (want && !c.live) { c.live = true; CallMethod(c, "OnEnable", null, false); }
            else if (!want && c.live) { c.live = false; CallMethod(c, "OnDisable", null, false); }
            if (!active && c is MonoBehaviour m) StopCoroutines(m);
        }

        internal static void QueueDestroy(Object o, float t) { doomed.Add(new KeyValuePair<Object, double>(o, Time.now + t)); }
        static void FlushDestroy()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = new List<Object>();
                doomed.RemoveAll(p => { if (p.Key.destroyed) return true; if (p.Value > Time.now + 1e-6) return false; due.Add(p.Key); return true; });
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
            Compact();
        }
        static void Compact()
        {
            if (!compact) return;
            compact = false;
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            compact = true;
            GameObject g = o as GameObject;
            Component one = o as Component;
            if (one is Transform) { g = one.go; one = null; }
            if (g == null && one == null) { o.destroyed = true; return; }
            List<Component> all = new List<Component>();
            List<GameObject> gos = g != null ? Subtree(g) : new List<GameObject>();
            if (one != null) all.Add(one);
            foreach (GameObject x in gos) all.AddRange(x.comps);
            // Destroyed scripts get OnDisable only; unlike Unity, OnDestroy is never called on
            // them here or anywhere else in this host.
            foreach (Component c in all) if (c.live && !c.destroyed) { c.live = false; CallMethod(c, "OnDisable", null, false); }
            foreach (Component c in all)
            {
                c.destroyed = true; c.live = false;
                if (c is MonoBehaviour m) { CancelInvoke(m, null); StopCoroutines(m); }
            }
            if (one != null) one.go.comps.Remove(one);
            foreach (GameObject x in gos) x.destroyed = true;
            if (g != null && g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }

        // ---- scenes ----
        static void LoadNow(int index, bool boot)
        {
            pendingScene = -1;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.persistent) DestroyNow(g);
            Compact();
            activeScene = index;
            Action builder;
            // An unregistered index is only logged. The old scene is already gone and activeScene
            // still becomes that index, which leaves an empty scene, whereas Unity refuses to load
            // a scene that is not in the build and keeps the current one.
            if (!scenes.TryGetValue(index, out builder)) Log("Scene " + index + " is not registered");
            int firstNew = objects.Count;
            building = true;
            try { if (builder != null) builder(); }
            catch (Exception e) { LogException(e); }
            finally { building = false; }
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null) RefreshTree(g);
            if (!boot) // as in the engine, disabled scripts on active objects get it too
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && c.go.activeInHierarchy) CallMethod(c, "OnLevelWasLoaded", index, true);
        }

        // ---- reflection calls ----
        static MethodInfo Method(Type t, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!methods.TryGetValue(t, out d)) methods[t] = d = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (d.TryGetValue(name, out m)) return m;
            for (Type x = t; x != null && m == null && x != typeof(Component); x = x.BaseType)
                foreach (MethodInfo mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return d[name] = m;
        }
        // Calls a method by name if the component has it; returns whether it has it.
        internal static bool CallMethod(Component c, string name, object arg, bool hasArg)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg == null) args = new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
                else if (pt.IsInstanceOfType(arg)) args = new[] { arg };
                else { Log("Failed to call function " + name + " of class " + c.GetType().Name); return true; }
            }
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            return true;
        }
        internal static bool Send(GameObject g, string method, object arg)
        {
            bool any = false;
            if (!g.activeInHierarchy) return false;
            foreach (Component c in g.comps.ToArray())
                if (!c.destroyed && (c is MonoBehaviour)) any |= CallMethod(c, method, arg, arg != null);
            return any;
        }
        internal static void LogException(Exception e) { Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            if (owner.destroyed) return;
            calls.Add(new Call { owner = owner, method = method, due = Time.now + Math.Max(0, time), rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            calls.RemoveAll(c => { bool hit = c.owner == (object)owner && (method == null || c.method == method); if (hit) c.gone = true; return hit; });
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Call c in calls) if (c.owner == (object)owner && (method == null || c.method == method)) return true;
            return false;
        }
        static void RunInvokes()
        {
            foreach (Call c in calls.ToArray())
            {
                if (c.gone || Time.now + 1e-6 < c.due) continue;
                if (c.rate > 0) c.due += c.rate; else { c.gone = true; calls.Remove(c); }
                if (c.owner.destroyed) { c.gone = true; calls.Remove(c); continue; }
                if (!CallMethod(c.owner, c.method, null, false))
                    Log("Trying to Invoke method: " + c.owner.GetType().Name + "." + c.method + " couldn't be called.");
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in routines) if (co.owner == (object)owner) co.done = true;
        }
        // Runs the routine to its next yield: null or 0 wait for the next frame, a WWW until it is done.
        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); co.done = true; return; }
            if (co.done) return;
            if (!more) { co.done = true; return; }
            co.wait = co.routine.Current;
            co.nextFrame = Time.frameCount + 1;
        }
        static bool Ready(Coroutine co)
        {
            if (Time.frameCount < co.nextFrame) return false;
            // Anything yielded that is not IEngineAwaitable resumes one frame later, including the
            // Coroutine returned by a nested StartCoroutine; Unity waits for a yielded Coroutine
            // to finish.
            return !(co.wait is IEngineAwaitable a) || !a.keepWaiting;
        }
        static void RunCoroutines()
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            routines.RemoveAll(co => co.done);
        }
    }
}
