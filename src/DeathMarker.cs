/// <summary>
/// The marker left on the cell where the player died; pooled as "Death Marker".
/// </summary>
public class DeathMarker : PoolElement
{
}
