namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The "+score" of a whole cleared group, shown on the canvas at the tapped tile. GameScene
    /// takes it from its pool, sets the text and the anchored position, then calls StartAnimation.
    /// </summary>
    public class ShowText : ScoreText
    {
        /// <summary>
        /// Floats the text up 150 canvas units in 1 s while it fades out, then returns it to its pool.
        /// </summary>
        public void StartAnimation()
        {
            Animate(150f, 1.0f, 1f);
        }
    }
}
