/// <summary>
/// Collects the PlayerPrefs key strings in one place so every read and write of a setting uses the
/// same spelling. The per-level score keys are built at runtime from an island id and a level
/// index.
/// </summary>
public class PlayerPrefsKeys 
{
    public static readonly string IS_PAYING_USER                    = "IsPayingUser";
    public static readonly string IS_MUSIC_ENABLED                  = "music-on";
    public static readonly string IS_SOUND_ENABLED                  = "sfx-on";
    public static readonly string PLAYTIME                          = "playtime";
    public static readonly string LAST_BOX_TUTORIAL_PAGE            = "lastTutorialPageRead";
    public static readonly string FINISHED_THE_GAME                 = "endgame";
    public static readonly string FINISHED_THE_GAME_ADVANCED_LEVELS = "FinishedAdvancedLevels";
    public static readonly string SELECTED_LANGUAGE                 = "lang";
  
    public static readonly string CURRENTLY_SELECTED_ISLAND_ID = "curr_isl";
    /// <summary>
    /// The stored level index is 1-based, matching Level.Index and the default of 1 that
    /// Progression.LoadState falls back to.
    /// </summary>
    public static readonly string CURRENTLY_SELECTED_LEVEL_1BASED_INDEX = "curr_lvl";

    // STATISTICS ///////////////////////////////
    public static readonly string DEATH_COUNT = "death-count";
    public static readonly string SWEEP_COUNT = "sweep-count";
    /////////////////////////////////////////////

    public static string GetLevelScoreKey(string islandID, int levelIndex)
    {
        // Joins the island id and level index with a colon, so island "A", level 3 gives "A:3".
        // The value stored there is a star score: above 0 means the level is completed and 3 means
        // all stars.
        return $"{islandID}:{levelIndex}";    
    }
}
