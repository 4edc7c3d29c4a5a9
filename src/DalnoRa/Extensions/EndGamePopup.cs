using DalnoRa.Core;

namespace DalnoRa.Extensions
{
    /// <summary>
    /// Base class of the popups shown when a level ends (WinPopup).
    /// </summary>
    public class EndGamePopup : Popup
    {
    }
}
