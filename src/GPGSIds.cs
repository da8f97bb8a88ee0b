/// <summary>
/// Holds the string identifiers for Play Games achievements and leaderboards: twelve achievement
/// constants and five leaderboard constants. Each is a const, so its value is compiled into every
/// caller, and a change takes effect only after those callers are rebuilt.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Achievement and leaderboard constants are interleaved rather than grouped, so the field-name
    /// prefix is what tells which kind each one is.
    /// </summary>
    public const string achievement_expert_cleaning = "ACHIEVEMENT_ID_EXPERT_CLEANING";
    public const string leaderboard_the_number_of_destroyed_asteroids = "LEADERBOARD_ID_DESTROYED_ASTEROIDS";
    public const string achievement_skilled_grinder = "ACHIEVEMENT_ID_SKILLED_GRINDER";
    public const string achievement_the_beginning_of_a_career = "ACHIEVEMENT_ID_BEGINNING_OF_A_CAREER";
    public const string achievement_clean_master = "ACHIEVEMENT_ID_CLEAN_MASTER";
    public const string leaderboard_the_number_of_cleared_space_stations = "LEADERBOARD_ID_CLEARED_SPACE_STATIONS";
    public const string leaderboard_scores = "LEADERBOARD_ID_SCORES";
    public const string achievement_successful_cleaning = "ACHIEVEMENT_ID_SUCCESSFUL_CLEANING";
    public const string achievement_the_first_fight = "ACHIEVEMENT_ID_FIRST_FIGHT";
    public const string leaderboard_the_number_of_destroyed_enemies = "LEADERBOARD_ID_DESTROYED_ENEMIES";
    public const string achievement_a_fierce_fighter = "ACHIEVEMENT_ID_FIERCE_FIGHTER";
    public const string leaderboard_the_number_of_completed_missions = "LEADERBOARD_ID_COMPLETED_MISSIONS";
    public const string achievement_persistent_destroyer = "ACHIEVEMENT_ID_PERSISTENT_DESTROYER";
    public const string achievement_the_king_of_destruction = "ACHIEVEMENT_ID_KING_OF_DESTRUCTION";
    public const string achievement_avenger = "ACHIEVEMENT_ID_AVENGER";
    public const string achievement_veteran = "ACHIEVEMENT_ID_VETERAN";
    public const string achievement_an_experienced_contractor = "ACHIEVEMENT_ID_EXPERIENCED_CONTRACTOR";
}
