/*
 * Checks Progression's setup and unlock rules on the sample islands, the current level it saves,
 * and the PlayerPrefsWrapper store behind them. Initialized adds a GameManager before calling
 * Initialize, since the current island and level live on GameManager.Instance. Score writes a star
 * count under the key PlayerPrefsKeys builds from an island id and a 1-based level index, which is
 * how the unlock tests advance the game.
 */
using System;
using UnityEngine;
using Xunit;

public class ProgressionTests : SceneTest
{
    /// <summary>
    /// xUnit makes a new class instance for each test, so every test gets its own Progression.
    /// </summary>
    readonly Progression progression = SampleScene.Progression();

    Island[] Initialized()
    {
        SampleScene.Add<GameManager>("GameManager", null);
        progression.Initialize();
        return progression.Islands;
    }

    /// <summary>
    /// Keys take the form "A:3" for island A, level 3, as the wrapper test checks.
    /// </summary>
    static void Score(string island, int index, int stars) => PlayerPrefsWrapper.SetInt(PlayerPrefsKeys.GetLevelScoreKey(island, index), stars);

    [Fact]
    public void Initialize_links_each_island_to_its_mother_and_lists_tutorials()
    {
        var islands = Initialized();
        // The sample islands form a chain in which each island's mother is the one before it.
        Assert.Null(islands[0].GetMotherIsland());
        Assert.Same(islands[0], islands[1].GetMotherIsland());
        Assert.Same(islands[1], islands[2].GetMotherIsland());
        Assert.Same(islands[2], islands[3].GetMotherIsland());
        Assert.Equal(new[] { 1, 2, 3 }, progression.TutorialIndexList);
        Assert.False(islands[3].Levels[1].GetUnlocked());
    }

    [Fact]
    public void A_special_island_that_no_island_names_stops_Initialize()
    {
        // Blanking island 1's SpecialIslandId makes Initialize look up an id that no island has,
        // and it throws ArgumentOutOfRangeException.
        progression.Islands[1].SpecialIslandId = "";
        Assert.Throws<ArgumentOutOfRangeException>(Initialized);
    }

    [Fact]
    public void Islands_open_on_their_mothers_last_level_or_all_three_stars()
    {
        var islands = Initialized();
        Assert.True(islands[0].GetUnlocked());
        Assert.False(islands[1].GetUnlocked());
        // One star on A's third level opens B. Three stars on both of B's levels open C, but a 4
        // on level 2 leaves C shut until it is changed to 3.
        Score("A", 3, 1);
        Assert.True(islands[1].GetUnlocked());
        Score("B", 1, 3);
        Score("B", 2, 4);
        Assert.False(islands[2].GetUnlocked());
        Score("B", 2, 3);
        Assert.True(islands[2].GetUnlocked());
    }

    [Fact]
    public void Levels_open_with_their_island_then_on_the_previous_level()
    {
        var islands = Initialized();
        Assert.True(islands[0].Levels[0].GetUnlocked());
        Assert.False(islands[0].Levels[1].GetUnlocked());
        // One star on A1 opens A2, B's first level waits for A3, and C's first level waits for B2.
        Score("A", 1, 1);
        Assert.True(islands[0].Levels[1].GetUnlocked());
        Assert.False(islands[1].Levels[0].GetUnlocked());
        Score("A", 3, 2);
        Assert.True(islands[1].Levels[0].GetUnlocked());
        Score("B", 1, 3);
        Assert.False(islands[2].Levels[0].GetUnlocked());
        Score("B", 2, 3);
        Assert.True(islands[2].Levels[0].GetUnlocked());
    }

    [Fact]
    public void LoadState_defaults_to_A_1_and_reads_back_SaveState()
    {
        Initialized();
        // Nothing has been saved yet, so Initialize leaves the current level at A, 1.
        Assert.Equal(("A", 1), (GameManager.Instance.CurrentIslandId, GameManager.Instance.CurrentLevelIndex));
        GameManager.Instance.CurrentIslandId = "S";
        GameManager.Instance.CurrentLevelIndex = 2;
        progression.SaveState();
        // Nulling the island id shows that LoadState reads the saved pair back. The index is also
        // stored under the 1-based selected-level key.
        GameManager.Instance.CurrentIslandId = null;
        progression.LoadState();
        Assert.Equal(("S", 2), (GameManager.Instance.CurrentIslandId, GameManager.Instance.CurrentLevelIndex));
        Assert.Equal(2, PlayerPrefsWrapper.GetInt(PlayerPrefsKeys.CURRENTLY_SELECTED_LEVEL_1BASED_INDEX));
    }

    [Fact]
    public void PlayerPrefsWrapper_increments_deletes_and_saves_for_the_next_run()
    {
        // The Inc calls add to the stored value, starting from zero when the key is absent, so 2
        // then 1 gives 3.
        PlayerPrefsWrapper.IncInt(PlayerPrefsKeys.DEATH_COUNT, 2);
        PlayerPrefsWrapper.IncInt(PlayerPrefsKeys.DEATH_COUNT, 1);
        PlayerPrefsWrapper.IncFloat(PlayerPrefsKeys.PLAYTIME, 1.5f);
        PlayerPrefsWrapper.SetString(PlayerPrefsKeys.SELECTED_LANGUAGE, "pt");
        Assert.Equal("pt", PlayerPrefsWrapper.GetString(PlayerPrefsKeys.SELECTED_LANGUAGE));
        PlayerPrefsWrapper.DeleteKey(PlayerPrefsKeys.SELECTED_LANGUAGE);
        Assert.False(PlayerPrefsWrapper.HasKey(PlayerPrefsKeys.SELECTED_LANGUAGE));
        Assert.Equal("A:3", PlayerPrefsKeys.GetLevelScoreKey("A", 3));

        // Keys erased by DeleteAll after Save come back once Engine.Clear runs, as the next run
        // would find them: DEATH_COUNT 3 and PLAYTIME 1.5.
        PlayerPrefsWrapper.Save();
        PlayerPrefsWrapper.DeleteAll();
        Assert.False(PlayerPrefsWrapper.HasKey(PlayerPrefsKeys.DEATH_COUNT));
        Engine.Clear();
        Assert.Equal(3, PlayerPrefsWrapper.GetInt(PlayerPrefsKeys.DEATH_COUNT));
        Assert.Equal(1.5f, PlayerPrefsWrapper.GetFloat(PlayerPrefsKeys.PLAYTIME));
    }
}
