namespace Sweeper
{
    /// <summary>
    /// Tile kinds; the walk sounds name them blue, final and special tiles.
    /// </summary>
    public enum Types { Plain, End, Special }
}
