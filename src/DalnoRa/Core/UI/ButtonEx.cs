using UnityEngine.UI;

namespace DalnoRa.Core.UI
{
    /// <summary>
    /// The game's button type; it adds nothing to Button.
    /// </summary>
    public class ButtonEx : Button
    {
    }
}
