/*
 * Shows one level-clear reward row and pays it out when claimed. SetItem hides the badge, lock
 * mark, progress bar and button, then shows what the flags and progress call for. It also stores
 * the config and callback that OnGet uses. OnGet adds the config value through MyGameInfo and then
 * runs the callback, so SetItem must be called before the button can work.
 */
using System;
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
using EasyExcelGenerated;
public class OverLevelItem : MonoBehaviour
{
	public Image imgPro;
	public Image imgHaveGet;
	public GameObject mark;
	public GameObject pro;
	public Button btnGet;
	public Text txtReward;
	public Text txtPro;
	public Text txtLevel;
	/// <summary>
	/// Holds the progress shown last time and is the start value for the next count animation, so a
	/// repeated SetItem counts up from the old figure.
	/// </summary>
	float oldPro = 0;
	OverLevelConfig cof = null;
	System.Action get;
	// Start is called before the first frame update
	void Start()
	{
		btnGet.onClick.AddListener(OnGet);
	}
	void OnGet()
	{
		MyGameInfo.instance.CGRmb += cof.value;
		MyGameInfo.instance.SetCGGet(cof.value);
		get();
	}
	public void SetItem(OverLevelConfig config, float pros, bool isUnlock, bool isGet, System.Action onGet)
	{
		get = onGet;
		cof = config;
		imgHaveGet.gameObject.SetActive(false);
		mark.SetActive(false);
		pro.SetActive(false);
		btnGet.gameObject.SetActive(false);
		txtReward.text = $"{config.value}<size=15>元</size>";
		if (!isUnlock)
		{
			mark.SetActive(true);
			txtLevel.text = $"{config.unlock}关解锁";
		}
		// Claimable only when progress reached 100 and isUnlock is true; otherwise the progress bar
		// shows.
		if (pros >= 100 && isUnlock)
		{
			if (isGet)
			{
				imgHaveGet.gameObject.SetActive(true);
				return;
			}
			btnGet.gameObject.SetActive(true);
		}
		else
		{
			pro.SetActive(true);
			// This branch is reached when progress is below 100 or the row is locked. A locked row
			// at 120 shows a full bar and counts to 100.00%.
			if (pros > 100)
			{
				pros = 100;
			}
			imgPro.DOFillAmount(pros / 100, 1f).SetEase(Ease.Linear);
			// Counts the label from oldPro to the new value over the same second as the bar fill,
			// with two decimals.
			DoTweenExtension.NumberJump(oldPro, pros, 1f, (mvalue =>
			{
				txtPro.text = $"{mvalue.ToString("0.00")}%";
			}));
			oldPro = pros;
		}
	}
}
