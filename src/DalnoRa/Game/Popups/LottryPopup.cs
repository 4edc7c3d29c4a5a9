using DalnoRa.Core;

namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// 转盘抽奖弹窗
    /// </summary>
    public class LottryPopup : Popup
    {
    }
}
