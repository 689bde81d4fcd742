using System;
using UnityEngine;

/// <summary>
/// Level settings from the asset; Index counts from 1 inside its island.
/// </summary>
[Serializable]
public class Level
{
    private Island myIsland;
    public bool IsTutorial;
    public int TutorialId;

	[Space] public int Index;

	[Space] public int Width;
	     public int Height;

	[Space] public int Moves;

    public bool BlockRadials;
    public bool ForceRadial;

	[Space] public int Throw;

    public int MoveLine;
    public int MoveBoard;
    public int Swap;
    
    public void SetIsland ( Island island ) 
    {
        myIsland = island;
    }

    /// <summary>
    /// SetIsland must have run first, or myIsland is null and this throws.
    /// </summary>
    public bool GetUnlocked()
    {
        // Parent island
        Island mother_island = myIsland.GetMotherIsland();

        // First level: unlocked if the previous island has been completed
        if ( Index == 1 )
        {
            if (mother_island == null) // unlock no matter what if no mother island
                return true;

            if (!myIsland.IsSpecial)
            {
                Level last_level = mother_island.Levels [ mother_island.Levels.Length - 1 ];
                var score = PlayerPrefsWrapper.GetInt(PlayerPrefsKeys.GetLevelScoreKey( mother_island.Id, last_level.Index), 0 );

				return score > 0;
            } else {
                return myIsland.GetUnlocked();
            }
        }
        else
        // Any other level: unlocked if the previous level has been completed
        {
            // Example: level 4 unlocks once key "A:3" holds a score above 0, so Index values must
            // be consecutive.
            return PlayerPrefsWrapper.GetInt(PlayerPrefsKeys.GetLevelScoreKey(myIsland.Id, Index - 1), 0 ) > 0;
        }
    }
}
