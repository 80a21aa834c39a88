// Stand-in for the Unity engine: Application, Screen, SystemInfo, QualitySettings, Debug, PlayerPrefs,
// Input, attributes and yield instructions. Renders nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum SystemLanguage { English = 10, Portuguese = 28, Spanish = 34 }

    public enum KeyCode { Escape = 27, Space = 32 }

    public static class Application
    {
        /// <summary>
        /// Always Android here, whatever machine runs it; in Unity this reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// A plain assignable field that starts at English; in Unity systemLanguage is a read-only
        /// property taken from the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>
        /// Comes from GAME_SAVE_DIR, or else a .saves folder under the current directory, and the
        /// folder is created on every read; Unity gives a fixed per-platform folder for the app.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), ".saves");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Only logs the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        // The app quits at the end of the frame, as the host's quit does.
        public static void Quit() { EngineHost.quitRequested = true; }
        /// <summary>
        /// Writes a blank white 16 by 9 PNG and ignores superSize, whereas Unity saves the rendered
        /// frame enlarged by superSize.
        /// </summary>
        public static void CaptureScreenshot(string file, int superSize)
        {
            string path = Path.Combine(persistentDataPath, file);
            File.WriteAllBytes(path, EngineHost.BlankPng(16, 9));
            Debug.Log("CaptureScreenshot: " + path);
        }
    }

    public static partial class EngineHost
    {
        // A blank (white, opaque) PNG image of the given size: the stand-in's placeholder picture.
        public static byte[] BlankPng(int width, int height)
        {
            MemoryStream raw = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int i = 1; i < row.Length; i++) row[i] = 255;
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            Be(ihdr, 0, width); Be(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            Be(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            byte[] tail = new byte[4];
            Be(tail, 0, (int)~crc);
            s.Write(head, 0, 8); s.Write(data, 0, data.Length); s.Write(tail, 0, 4);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080; Unity reports the real screen resolution.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class SystemInfo
    {
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] h = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes("device:" + Environment.MachineName));
                return Convert.ToHexString(h).ToLowerInvariant();
            }
        }
    }

    public static class QualitySettings
    {
        public static void SetQualityLevel(int index) { } // nothing is rendered, so quality changes nothing
    }

    public static class Debug
    {
        public static void Log(object m) { if (EngineHost.Log != null) EngineHost.Log(m == null ? "Null" : m.ToString()); }
    }

    // Kept as lines "type<TAB>key<TAB>value" (i, f or s; backslash escapes) in prefs.txt under persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> data;

        static Dictionary<string, KeyValuePair<char, string>> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, KeyValuePair<char, string>>();
                string file = FilePath;
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3 && p[0].Length == 1) data[Unescape(p[1])] = new KeyValuePair<char, string>(p[0][0], Unescape(p[2]));
                    }
                return data;
            }
        }
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
                b.Append(c);
            }
            return b.ToString();
        }
        internal static void Reload() { data = null; }
        /// <summary>
        /// Every Set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the app quits.
        /// </summary>
        static void Set(string key, char type, string value) { Data[key] = new KeyValuePair<char, string>(type, value); Save(); }
        static string Get(string key, char type)
        {
            KeyValuePair<char, string> v;
            return Data.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
        }

        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            string s = Get(key, 'i');
            return s != null ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string s = Get(key, 'f');
            return s != null ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (var p in Data) b.Append(p.Value.Key).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value.Value)).Append('\n');
            File.WriteAllText(FilePath, b.ToString());
        }
    }

    // Set by the host for one frame (EngineHost.Tap / Key); the pointer stays where it last touched.
    public static class Input
    {
        internal static bool fire, nextFire;
        internal static List<KeyCode> keys = new List<KeyCode>(), nextKeys = new List<KeyCode>();
        internal static Vector3 mouse = new Vector3(960, 540, 0), nextMouse = new Vector3(960, 540, 0);
        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only the name Fire1 can ever be down here, and only after a host tap; Unity reads button
        /// names from its input settings.
        /// </summary>
        public static bool GetButtonDown(string button) { return fire && button == "Fire1"; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        internal static void Begin()
        {
            fire = nextFire; nextFire = false; mouse = nextMouse;
            List<KeyCode> t = keys; keys = nextKeys; nextKeys = t; nextKeys.Clear();
        }
        internal static void End() { fire = false; keys.Clear(); }
        internal static void Reset()
        {
            fire = nextFire = false; keys.Clear(); nextKeys.Clear();
            mouse = nextMouse = new Vector3(960, 540, 0);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type t) { m_Type0 = t; }
    }

    public class YieldInstruction { }
}
