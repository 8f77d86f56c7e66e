/// <summary>
/// Holds one string constant: the highest-level leaderboard identifier.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_highest_level = "LEADERBOARD_ID_PLACEHOLDER";
}
