using System;
using System.Linq;

/// <summary>
/// Unlock state is read from saved star scores each time, never cached.
/// </summary>
[Serializable]
public class Island
{
    public string Id;
    public bool IsSpecial;

    public Island mMotherIsland;

    [UnityEngine.Header( "Has Special Island?" )]
    [UnityEngine.Tooltip("Leave field blank if no special island.")]
    public string SpecialIslandId;

    public Level[] Levels;
	
	public void SetMotherIsland(Island mother) 
	{
        mMotherIsland = mother;
    }

    public Island GetMotherIsland()
    {
        return mMotherIsland;
    }

    public bool GetUnlocked()
    {
        if (mMotherIsland == null) // if no mother, unlock no matter what
            return true;

        if (!IsSpecial) // if regular island, unlock when previous is completed
        {
            // Needs the mother island to have at least one level; its last level must have a score
            // above 0.
            Level mothersLastLevel = mMotherIsland.Levels[mMotherIsland.Levels.Length - 1];
            int score = PlayerPrefsWrapper.GetInt(PlayerPrefsKeys.GetLevelScoreKey(mMotherIsland.Id, mothersLastLevel.Index), 0);
           
            return score > 0;
        }
        else // unlock special island when all levels at mother island are 3-starred
            return mMotherIsland.HasAllStars();
    }

    /// <summary>
    /// True only when every level scored exactly 3 stars; an island with no levels counts as true.
    /// </summary>
    private bool HasAllStars()
    {
        return Levels.ToList().TrueForAll ( (level) => 
                PlayerPrefsWrapper.GetInt( PlayerPrefsKeys.GetLevelScoreKey( Id, level.Index ), 0 ) == 3 );
    }
}
