namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The types of blocks. Block1–Block6 are the six colours and come first, so (int)type is the
    /// colour index 0–5 that GamePools and the level config use.
    /// </summary>
    public enum BlockType
    {
        Block1,
        Block2,
        Block3,
        Block4,
        Block5,
        Block6,
        Empty,
        Stone,
        Ball,
        Collectable
    }
}
