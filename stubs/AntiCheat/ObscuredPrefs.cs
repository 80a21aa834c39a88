// Stand-in for the anti-cheat kit's ObscuredPrefs (and its CodeStage.AntiCheat.Storage namespace):
// values are kept unencrypted in UnityEngine.PlayerPrefs under the same key, bools as 0/1 ints,
// longs as strings.
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.Storage
{
	// Only imported by the callers; it holds nothing.
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
		public static void Save() { PlayerPrefs.Save(); }

		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
		public static string GetString(string key) { return PlayerPrefs.GetString(key); }

		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }

		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
		public static bool GetBool(string key) { return PlayerPrefs.GetInt(key) != 0; }

		public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static long GetLong(string key)
		{
			long v;
			return long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
		}
	}
}
