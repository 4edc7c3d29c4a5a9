using DG.Tweening;
using DalnoRa.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
	public class WithdrawPopup : Popup
    {
        [SerializeField] private Text txtGold;
        [SerializeField] private Button btnWD;
        [SerializeField] private Button btnClose;

        protected override void Start()
        {
            base.Start();
            btnWD.onClick.AddListener(OnWd);
            btnClose.onClick.AddListener(OnClose);
            // Two decimals plus the yuan sign, so a balance of 3.5 shows as "3.50元".
            txtGold.text = string.Format("{0}元", MyGameInfo.instance.GameRmb.ToString("f2"));
        }

        void OnWd()
        {
            // This always shows the insufficient-balance message, whatever GameRmb holds.
            parentScene.ShowText("余额不足，继续游戏，赚取红包！");
        }
        public void OnClose()
        {
            Close();
        }
    }
}
