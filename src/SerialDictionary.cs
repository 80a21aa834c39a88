/*
 * Saves the owned-skins table as text, "name:1,name:0,...", and reads it back.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SerialDictionary {
	/// <summary>
	/// Each entry becomes the skin's enum name, a colon and 1 or 0, with a comma before every entry
	/// but the first; an empty table gives an empty string.
	/// </summary>
	public static string Serialize(Dictionary<Skin, ObscuredBool> dic) {
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (KeyValuePair<Skin, ObscuredBool> s in dic) {
			if (sb.Length > 0) sb.Append(',');
			sb.Append(s.Key.ToString()).Append(':').Append(s.Value ? '1' : '0');
		}
		return sb.ToString();
	}

	public static object Deserialize(string s) {
		Dictionary<Skin, ObscuredBool> dic = new Dictionary<Skin, ObscuredBool>();
		foreach (string pair in s.Split(',')) {
			string[] kv = pair.Split(':');
			// Only "1" reads as owned, any other text as not owned; a name seen twice keeps its
			// last value.
			dic[(Skin)System.Enum.Parse(typeof(Skin), kv[0])] = kv[1] == "1";
		}
		return dic;
	}
}
