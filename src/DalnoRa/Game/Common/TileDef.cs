namespace DalnoRa.Game.Common
{
    /// <summary>
    /// A cell of the board by column x and row y (row 0 is the top row).
    /// </summary>
    public class TileDef
    {
        public int x;
        public int y;

        public TileDef(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
