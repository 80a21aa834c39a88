/// <summary>
/// Holds the achievement and leaderboard ID constants and two lookups on them. MaxValue gives the
/// step count that completes a counted achievement. IsProgressive tells whether an ID is counted in
/// steps or is unlocked once.
/// </summary>
public static class AchievementsNames {
	public const string five_rows = "YOUR_ACHIEVEMENT_ID_FIVE_ROWS";
	public const string ten_rows = "YOUR_ACHIEVEMENT_ID_TEN_ROWS";
	public const string twenty_rows = "YOUR_ACHIEVEMENT_ID_TWENTY_ROWS";
	public const string forty_rows = "YOUR_ACHIEVEMENT_ID_FORTY_ROWS";

	public const string five_monkeys = "YOUR_ACHIEVEMENT_ID_FIVE_MONKEYS";
	public const string ten_monkeys = "YOUR_ACHIEVEMENT_ID_TEN_MONKEYS";
	public const string twenty_monkeys = "YOUR_ACHIEVEMENT_ID_TWENTY_MONKEYS";

	public const string inmortal = "YOUR_ACHIEVEMENT_ID_INMORTAL";
	public const string sharkair = "YOUR_ACHIEVEMENT_ID_SHARKAIR";
	public const string turbomonkey = "YOUR_ACHIEVEMENT_ID_TURBOMONKEY";

	public const string leaderboard_score = "YOUR_LEADERBOARD_ID_SCORE";

    static System.Collections.Generic.Dictionary<string, int> ba;
    static System.Collections.Generic.Dictionary<string, int> bb;

    /// <summary>
    /// Example: ten_monkeys gives 10. The one-shot IDs, leaderboard_score and any unknown string
    /// fall to default and give 0.
    /// </summary>
    static public int MaxValue(string s) {
		switch(s) {
        case five_rows:
		case five_monkeys:
			return 5;
        case ten_rows:
        case ten_monkeys:
			return 10;
        case twenty_monkeys:
        case twenty_rows:
            return 20;
		case forty_rows:
			return 40;
        default:
            return 0;
		}
    }
	/// <summary>
	/// Every ID outside the three one-shot cases counts as progressive, including leaderboard_score
	/// and unknown strings.
	/// </summary>
	static public bool IsProgressive(string s) {
        switch (s) {
        case inmortal:
        case sharkair:
        case turbomonkey:
            return false;
        default:
            return true;
        }
    }

}
