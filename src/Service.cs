/// <summary>
/// Holds the online leaderboard and achievement identifiers as compile-time string constants, so
/// play results can be reported by name. Four are leaderboards: long play time, gold earned,
/// infinity-map score and monsters killed. The rest are achievement identifiers. Because each is
/// const, its value is copied into every caller at compile time, so changing one means rebuilding
/// everything that uses it.
/// </summary>
public static class Service {
	public const string leaderboard_play_long_time = "YOUR_LEADERBOARD_PLAY_LONG_TIME_ID";
	public const string achievement_L15 = "YOUR_ACHIEVEMENT_L15_ID";
	public const string achievement_P5 = "YOUR_ACHIEVEMENT_P5_ID";
	public const string achievement_AP = "YOUR_ACHIEVEMENT_AP_ID";
	public const string achievement_L10 = "YOUR_ACHIEVEMENT_L10_ID";
	public const string achievement_P10 = "YOUR_ACHIEVEMENT_P10_ID";
	public const string leaderboard_earn_gold = "YOUR_LEADERBOARD_EARN_GOLD_ID";
	public const string achievement_S1 = "YOUR_ACHIEVEMENT_S1_ID";
	public const string achievement_S2 = "YOUR_ACHIEVEMENT_S2_ID";
	public const string achievement_S3 = "YOUR_ACHIEVEMENT_S3_ID";
	public const string achievement_S4 = "YOUR_ACHIEVEMENT_S4_ID";
	public const string achievement_S5 = "YOUR_ACHIEVEMENT_S5_ID";
	public const string achievement_S6 = "YOUR_ACHIEVEMENT_S6_ID";
	public const string achievement_S7 = "YOUR_ACHIEVEMENT_S7_ID";
	public const string achievement_P15 = "YOUR_ACHIEVEMENT_P15_ID";
	public const string leaderboard_infinity_map_score = "YOUR_LEADERBOARD_INFINITY_MAP_SCORE_ID";
	public const string leaderboard_kill_monster = "YOUR_LEADERBOARD_KILL_MONSTER_ID";
	public const string achievement_L5 = "YOUR_ACHIEVEMENT_L5_ID";
	public const string achievement_AC = "YOUR_ACHIEVEMENT_AC_ID";
}
