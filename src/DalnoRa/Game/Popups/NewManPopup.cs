using DalnoRa.Core;

namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// 新人任务弹窗
    /// </summary>
    public class NewManPopup : Popup
    {
    }
}
