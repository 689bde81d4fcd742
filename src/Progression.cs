using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset listing islands in map order; Initialize links each island to the island it unlocks from
/// and each level to its island.
/// </summary>
[CreateAssetMenu(menuName = "Sweeper: Progression")] 
public class Progression : ScriptableObject 
{
	/// <summary>
	/// Unlock rules live in Island and Level; this asset only wires them up and saves the selected
	/// level.
	/// </summary>
	public bool EnableFlag;

    // the number of non special islands. It is used when drawing the islands on the map/select screen
    // So that special island positions are overriden by configured ones and seemingly float on the top layer
    public int NormalIslandsCount;

    public Island[] Islands;

    public List<int> TutorialIndexList { get; private set; }

		public void Initialize() 
	{
		// Loads the saved selection into GameManager, so GameManager.Instance must exist before
		// this runs.
		LoadState();

        TutorialIndexList = new List<int>();

        for ( int i = 0; i < Islands.Length; i++ )
        {
            Island island = Islands[i];

            // The first island never has a mother, so it is always unlocked.
            if ( i == 0 ) // first island can't be special
            {
                island.SetMotherIsland(null);
            }
            else if ( !island.IsSpecial )
            {
                // A regular island unlocks from the island listed right before it, whether or not
                // that one is special.
                island.SetMotherIsland( Islands[ i - 1 ] ); // otherwise mother is the preceding island
            }
            else
            { // seek special island's mother by matching their ids
                // A special island's mother is the island whose SpecialIslandId equals its Id;
                // with no match ElementAt throws, with several the first wins.
                Island mother = Islands.Where( (ilha) => ilha.SpecialIslandId.Equals( island.Id ) ).ElementAt(0);
                
                island.SetMotherIsland( mother );
            }

            // Link each level to its island and collect the tutorial ids
            for ( int j = 0; j < island.Levels.Length; j++ )
            {
                var level = island.Levels[j];

                level.SetIsland( island );

				// Tutorial ids are collected in island then level order, and duplicates are kept.
				if( level.IsTutorial ) {
	                TutorialIndexList.Add ( level.TutorialId );
				}
            }
        }
	}
	
	public void LoadState()
	{
        // With nothing saved, selection defaults to island "A", level 1.
        var lastIslandId = PlayerPrefsWrapper.GetString(PlayerPrefsKeys.CURRENTLY_SELECTED_ISLAND_ID, "A" /* default */);
        var lastLevelIndex = PlayerPrefsWrapper.GetInt(PlayerPrefsKeys.CURRENTLY_SELECTED_LEVEL_1BASED_INDEX, 1 /*default*/);

        GameManager.Instance.CurrentIslandId = lastIslandId;
        GameManager.Instance.CurrentLevelIndex = lastLevelIndex;
    }
	
		[ContextMenu("Save State")]
    public void SaveState()
    {
        // Save last played level
        PlayerPrefsWrapper.SetString(PlayerPrefsKeys.CURRENTLY_SELECTED_ISLAND_ID, GameManager.Instance.CurrentIslandId);
        PlayerPrefsWrapper.SetInt(PlayerPrefsKeys.CURRENTLY_SELECTED_LEVEL_1BASED_INDEX, GameManager.Instance.CurrentLevelIndex);
    }
}
