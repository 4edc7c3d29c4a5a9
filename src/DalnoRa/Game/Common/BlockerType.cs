namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The types of blockers that can cover a tile.
    /// </summary>
    public enum BlockerType
    {
        Ice
    }
}
