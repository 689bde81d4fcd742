/// <summary>
/// Survives scene loads and holds the selected island and level.
/// </summary>
public class GameManager : MonoBehaviourSingletonPersistent<GameManager>
{
    public string CurrentIslandId;
    public int CurrentLevelIndex;
}
