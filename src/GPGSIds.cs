/// <summary>
/// String constants naming five Google Play Games achievements and one score leaderboard, so calls
/// use these names instead of literal ids.
/// </summary>
public static class GPGSIds
{
public const string achievement_energy = "ACHIEVEMENT_ENERGY_ID";
public const string leaderboard_score = "LEADERBOARD_SCORE_ID";
public const string achievement_hangar = "ACHIEVEMENT_HANGAR_ID";
public const string achievement_jungle = "ACHIEVEMENT_JUNGLE_ID";
public const string achievement_snow_field = "ACHIEVEMENT_SNOW_FIELD_ID";
public const string achievement_water_fall = "ACHIEVEMENT_WATER_FALL_ID";
}
