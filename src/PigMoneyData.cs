/*
 * Keeps the piggy bank's amounts for today and yesterday in PlayerPrefs, behind a singleton
 * created on first access. DayUpdate moves today's amount into yesterday's and clears today. It
 * reports an event to UmengDisMgr when the moved amount is above zero.
 */
using UnityEngine;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Scenes;

public class PigMoneyData
{
    private static PigMoneyData _instance;

    public static PigMoneyData instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PigMoneyData();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Cap for today's amount. The setter clamps larger values, so storing 18 saves 15.
    /// </summary>
    float dayMax = 15f;

    public void DayUpdate()
    {
        // Must come before today is cleared; swapping the two lines would always store 0.
        LastDayPigMoney = TodayDayPigMoney;
        TodayDayPigMoney = 0;
        if (LastDayPigMoney > 0)
        {
            UmengDisMgr.Instance.CountOnPeoples("cqg_achieve");
        }
    }

    /// <summary>
    /// 昨日猪存入的钱
    /// </summary>
    public float LastDayPigMoney
    {
        get { return PlayerPrefs.GetFloat("LastDayPigMoney", 0); }
        set { PlayerPrefs.SetFloat("LastDayPigMoney", value); }
    }

    /// <summary>
    /// 今日猪存入的钱
    /// </summary>
    public float TodayDayPigMoney
    {
        get { return PlayerPrefs.GetFloat("TodayDayPigMoney", 0); }
        set
        {
            if (value > dayMax)
            {
                value = dayMax;
            }

            PlayerPrefs.SetFloat("TodayDayPigMoney", value);
        }
    }
}
