/*
 * Popup for claiming the piggy bank's stored progress. Start wires the buttons, draws the text and
 * reports show events. It also hides the game UI's redPig when the parent is a GameScene. UpdateUI
 * shows yesterday's amount with a claim button when it is above zero, otherwise today's amount
 * with none. OnGet opens SchduleWD_2 with the progress before and after yesterday's amount, adds
 * that amount and clears it.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UniRx;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Popups;


using DG.Tweening;


using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using UnityEngine.Events;
using ChartAndGraph;
using EasyMobile;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.SceneManagement;
using Spine;
using UnityEngine.Sprites;
using DalnoRa.Game.Scenes;
public class PigMoneyUI : Popup
{
	public Button btnClose;
	public Button btnGet;
	public Text txtIcon;
	protected override void Start()
	{
		base.Start();
		btnClose.onClick.AddListener(OnClose);
		btnGet.onClick.AddListener(OnGet);
		UpdateUI();
		UmengDisMgr.Instance.CountOnPeoples("cqg_showp", MyGameInfo.instance.Alllevel.ToString());
		UmengDisMgr.Instance.CountOnNumber("cqg_showu", MyGameInfo.instance.Alllevel.ToString());
		GameScene scene = parentScene as GameScene;
		if (scene)
		{
			scene.gameUi.redPig.gameObject.SetActive(false);
		}
	}

	void UpdateUI()
	{
		btnGet.gameObject.SetActive(false);
		// Only yesterday's amount can be claimed; today's amount is shown until DayUpdate moves
		// it.
		if (PigMoneyData.instance.LastDayPigMoney > 0)
		{
			btnGet.gameObject.SetActive(true);
			txtIcon.text = $"{PigMoneyData.instance.LastDayPigMoney.ToString("f2")}%<size=30>进度</size>";

		}
		else
		{
			txtIcon.text = $"{PigMoneyData.instance.TodayDayPigMoney.ToString("f2")}%<size=30>进度</size>";

		}
	}

	void OnGet()
	{
		// Read before the popup opens, so the value stays fixed while the callback sets
		// LastDayPigMoney to 0.
		float reward = PigMoneyData.instance.LastDayPigMoney;
		parentScene.OpenPopup<SchduleWD_2>("Popups/SchduleWD_2", delegate(SchduleWD_2 twoPopup)
		{
			// Both values are divided by 100. With NowSchdule at 40 and a reward of 5, the popup
			// runs from 0.40 to 0.45.
			float oldPro = RedSchduleInfoMgr.RedSchdule.NowSchdule.Value / 100f;
			twoPopup.SetPanelInfo(oldPro, oldPro + reward / 100f, delegate(SchduleWD_2.ClickType type)
			{ 
				// Yesterday's amount is already cleared; the redraw hides the claim button.
				PigMoneyData.instance.LastDayPigMoney = 0;
				UpdateUI();
			});
			// Progress is added as soon as the popup opens, and yesterday's amount is cleared with
			// it, so it can be claimed only once.
			RedSchduleInfoMgr.RedSchdule.AddSchdule(reward);
			PigMoneyData.instance.LastDayPigMoney = 0;
		}, true);
		// The redPig entry is hidden again here, as in Start, whether or not the popup has opened
		// yet.
		GameScene scene = parentScene as GameScene;
		if (scene)
		{
			scene.gameUi.redPig.gameObject.SetActive(false);
		}
		UmengDisMgr.Instance.CountOnPeoples("cqg_get");
	}

	void OnClose()
	{
		Close();
	}
}
