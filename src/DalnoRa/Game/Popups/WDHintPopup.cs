using DG.Tweening;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using UnityEngine;
using UnityEngine.UI;
using Util;

namespace DalnoRa.Game.Popups
{
	public class WDHintPopup : Popup
	{
		public Text txtHint;

		public Button btnVideo;
		protected override void Start()
		{
			base.Start();
			btnVideo.onClick.AddListener(OnVideo);
			UpdateUI();
		}

		void UpdateUI()
		{
			// Placeholders fill in order: days signed / days required, then today's videos /
			// videos required per day.
			txtHint.text=string.Format("需连续签到（{0}/{1}）天，\n每日看（{2}/{3}）视频。\n是否立即看视频签到？",
			                           MyGameInfo.instance.HaveOnlineDays,
			                           MyGameInfo.instance.onlineDays,
			                           MyGameInfo.instance.TodayVideoSigins,
			                           MyGameInfo.instance.daySiginTimes
			                          );
		}
		public void OnVideo()
		{
			UmengDisMgr.Instance.CountOnNumber("100_video_click", MyGameInfo.instance.TodayVideoSigins.ToString());
			// Once today's quota is met, no ad is shown and the player is told to come back
			// tomorrow.
			if(MyGameInfo.instance.TodayVideoSigins>=MyGameInfo.instance.daySiginTimes)
			{
				PuzzleMatchManager.instance.scene.ShowText("今日签到已完成，请明日再来。");
				return;
			}
			Singleton<AdControl>.Instance.ShowRwAd("hundred_twenty_video",delegate()
			                                       {
				MyGameInfo.instance.TodayVideoSigins++;
				// The day counter rises only on the view that reaches the daily quota, because
				// further views are refused before the ad plays.
				if(MyGameInfo.instance.TodayVideoSigins>=MyGameInfo.instance.daySiginTimes)
				{
					MyGameInfo.instance.HaveOnlineDays++;
				}
				UpdateUI();
				if (MyGameInfo.instance.HaveOnlineDays >= MyGameInfo.instance.onlineDays) {
					On100();
				}
				
				UmengDisMgr.Instance.CountOnNumber("100_video_get", MyGameInfo.instance.TodayVideoSigins.ToString());
			}
			, null, null);

		}
		/// <summary>
		/// Hiding the video button stops this popup from starting another ad.
		/// </summary>
		void On100()
		{
			MyGameInfo.instance.GameRmb-=100;
			btnVideo.gameObject.SetActive(false);
			txtHint.text = "恭喜您，提现成功！\n将在7个工作日内登记处理。\n如有疑问，请联系客服QQ：123456789";
		}
	}
}
