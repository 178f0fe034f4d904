/// <summary>
/// Holds the achievement identifier as a single compile-time string constant.
/// </summary>
public static class GPGSIds {
	public const string achievement_achievement = "YOUR_ACHIEVEMENT_ID";
}
