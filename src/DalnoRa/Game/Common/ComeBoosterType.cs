namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The combination a tapped booster makes with the boosters next to it (see Booster.ClickResolve).
    /// </summary>
    public enum ComeBoosterType
    {
        /// <summary>No neighbouring booster: the booster goes off alone.</summary>
        None,
        /// <summary>Color bomb and horizontal bomb: every tile of the colour turns into a line bomb.</summary>
        BombHColorBomb,
        /// <summary>Color bomb and vertical bomb: every tile of the colour turns into a line bomb.</summary>
        BombVColorBomb,
        /// <summary>Color bomb and dynamite: every tile of the colour turns into dynamite.</summary>
        DynamiteColorBomb,
        /// <summary>Two color bombs: every tile on the board.</summary>
        ColorBombDouble,
        /// <summary>Two line bombs: the whole row and the whole column.</summary>
        BombDouble,
        /// <summary>Dynamite and a line bomb: three rows and three columns.</summary>
        DynamiteBomb,
        /// <summary>Two dynamites: the 5 × 5 square around the tapped cell.</summary>
        DynamiteDouble
    }
}
