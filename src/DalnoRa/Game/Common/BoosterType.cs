namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The types of boosters. The number stored under num_boosters_{(int)type} is the player's stock
    /// of that booster.
    /// </summary>
    public enum BoosterType
    {
        HorizontalBomb,
        VerticalBomb,
        Dynamite,
        ColorBomb
    }
}
