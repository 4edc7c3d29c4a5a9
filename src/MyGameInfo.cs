/*
 * Holds the player's saved progress, currency and daily counters, almost all kept in PlayerPrefs
 * behind properties, so each read and write goes straight to storage. Init must run once the
 * server clock is available: it marks a first launch or, on a new calendar day, resets the daily
 * counters, and in both cases draws five daily tasks. Many setters cascade: raising AllVideo or
 * Alllevel also bumps the matching daily count, whose setter reruns the daily task check, while
 * video, claim and withdrawal totals rerun the newcomer milestone check. Both checks publish
 * through ReactiveProperty hints, and the red amount methods delegate rolling to ConfigMgr.
 */
using System;
using System.Collections.Generic;
using EasyExcelGenerated;
using DalnoRa.Core;
using DalnoRa.Game.UI;
using GameClock2 = Tool.Utils.Time.GameClock2;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyGameInfo 
{
    /// <summary>
    /// 是否属于刚刚开游戏，还没登陆
    /// </summary>
    public static bool isClickWD = false;
    /// <summary>
    /// 是否属于在登录界面就过引导领取了红包
    /// </summary>
    public static bool isOpenRed = false;

    public string levelAndTurn;


    private static MyGameInfo _instance;
    /// <summary>
    /// Created lazily on first read; the constructor stamps today with the local clock, which Init
    /// later replaces with server time.
    /// </summary>
    public static MyGameInfo instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MyGameInfo();
            }
            return _instance;
        }
    }
    public System.DateTime today;
    public MyGameInfo()
    {    
        today = System.DateTime.Now;
        // Created here because the GameRmb setter writes to it; it starts at 0 rather than the
        // saved balance.
        GameRmbUpdate = new ReactiveProperty<float>();
    }
    public bool isFirstLoging = false;
    /// <summary>
    /// 广告是否在加载
    /// </summary>
    public bool isVedioing = true;

    public void Init()
    {
        today = GameClock2.GameClock.ServerDateTime.Value;

        // The default MinValue text means the date was never saved, which marks a first launch.
        if (OnlineDataTime == System.DateTime.MinValue.ToString())
        {
            isFirstLoging = true;
            // Writing OnlineDataTime also sends an analytics event carrying SiginTimes.
            OnlineDataTime = today.ToString();
            FristDataTime = today.ToString();

            // No UpdataDay call here because every counter still holds its default.
            SetTodayTasks();
            UmengDisMgr.Instance.CountOnPeoples("FirstEnterGameLoading",null);

            isVedioing = true;
            // isVedioing stays true for 10 seconds on a first launch and 5 seconds otherwise, then
            // a UniRx timer clears it.
            Observable.Timer(TimeSpan.FromSeconds(10)).Subscribe(_ =>
            {
                isVedioing = false;
            });
        }
        else
        {
            isFirstLoging = false;
            // The saved date string is parsed back and compared by calendar day only, so a second
            // launch on the same date skips the reset.
            if (!IsOneDay(today, Convert.ToDateTime(OnlineDataTime)))
            {
                // Counters are reset before the new date is saved and before new tasks replace the
                // old slots.
                UpdataDay();
                OnlineDataTime = today.ToString();
                SetTodayTasks();
            }

            Util.Singleton<AdControl>.Instance.ShowSplash();

            isVedioing = true;
            Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(_ =>{
                isVedioing = false;
            });
        }
    }

    public List< string> wdHistory;

    /// <summary>
    /// 更新一天
    /// </summary>
    private void UpdataDay()
    {
        DayLotteryTime = 0;
        TodayLottery = 0;
        Todaylevel = 0;
        TodayVideo = 0;
        CompoundBomb = 0;
        CompoundColorBomb = 0;
        CompoundDynamite = 0;
        RemoveTile1 = 0;
        RemoveTile2 = 0;
        RemoveTile3 = 0;
        RemoveTile4 = 0;
        OnLineDays += 1;
        isFirstRed = 0;
        PigMoneyData.instance.DayUpdate();
        todayCGVideos = 0;
        TodayVideoSigins = 0;
    }
    /// <summary>
    /// The MinValue text default doubles as the never-launched marker tested in Init.
    /// </summary>
    public string OnlineDataTime
    {
        get
        {
            return PlayerPrefs.GetString("OnlineDataTime", System.DateTime.MinValue.ToString());
        }
        set
        {
            PlayerPrefs.SetString("OnlineDataTime", value);
            UmengDisMgr.Instance.CountOnPeoples("achieve_daily", SiginTimes.ToString());
        }
    }

    public string FristDataTime
    {
        get
        {
            // Unlike OnlineDataTime, its setter sends no analytics event.
            return PlayerPrefs.GetString("FristDataTime", System.DateTime.MinValue.ToString());
        }
        set
        {
            PlayerPrefs.SetString("FristDataTime", value);
        }
    }

    /// <summary>
    /// 刚刚开游戏，是否属于第一次赢取红包币
    /// </summary>
    public int isFirstRed
    {
        get
        {
            // Reads 1 on a fresh install; each daily reset sets it to 0.
            return PlayerPrefs.GetInt("isFirstRed", 1);
        }
        set
        {
            PlayerPrefs.SetInt("isFirstRed", value);


        }
    }
    /// <summary>
    /// 在线天数
    /// </summary>
    public int OnLineDays
    {
        get
        {
            return PlayerPrefs.GetInt("OnLineDays", 1);
        }
        set
        {
            PlayerPrefs.SetInt("OnLineDays", value);


        }
    }

    /// <summary>
    /// 被杀游戏，重新开始玩的次数，
    /// </summary>
    public int ReStartGameTimes
    {
        get
        {
            return PlayerPrefs.GetInt("ReStartGameTimes", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ReStartGameTimes", value);


        }
    }


    public float GameRmb
    {
        get
        {
            return PlayerPrefs.GetFloat("RMB", 0);


        }
        set
        {
            // Every write also pushes the value to GameRmbUpdate so subscribers see the new
            // balance.
            PlayerPrefs.SetFloat("RMB", value);
            GameRmbUpdate.Value = value;
        }
    }

    public int GameScore
    {
        get
        {
            return PlayerPrefs.GetInt("GameScore", 0);
        }
        set
        {
            PlayerPrefs.SetInt("GameScore", value);

        }
    }
    public int GameMaxScore
    {
        get
        {
            return PlayerPrefs.GetInt("GameMaxScore", 0);
        }
        set
        {
            PlayerPrefs.SetInt("GameMaxScore", value);

        }
    }

    public int AllWithDraw
    {
        get
        {
            return PlayerPrefs.GetInt("AllWithDraw", 0);
        }
        set
        {
            PlayerPrefs.SetInt("AllWithDraw", value);
            // A change to the withdrawal count rechecks the newcomer cash milestones.
            UpdateNewWD();

        }
    }

    public int bigRed
    {
        get
        {
            return PlayerPrefs.GetInt("bigRed", 0);
        }
        set
        {
            PlayerPrefs.SetInt("bigRed", value);
        }
    }
    public ReactiveProperty<float> GameRmbUpdate;

    public float GetRed()
    {
        // While isNew is 0 the fixed newRed amount is returned; otherwise the roll uses level
        // progress with video damping.
        if (isNew == 0)
        {
            return newRed;
        }      
        return  ConfigMgr.Instance.GetLevelRedPro();        
    }

    public float newRed=66.66f;
    public float GetRed2()
    {
        if (isNew == 0)
        {
            return newRed;
        }
        // The balance used to pick a section includes the pending HaveNotGet amount: GameRmb 1.5
        // with the default 3 gives 4.5.
        float testRmb = GameRmb + HaveNotGet;
        return ConfigMgr.Instance.GetRedVoucher2(testRmb); 
    }
    public float GetRed3()
    { 
        // Same balance-based roll as GetRed2, but without the isNew check.
        float testRmb = GameRmb + HaveNotGet;
        return ConfigMgr.Instance.GetRedVoucher2(testRmb);
    }
    public float GetEliminateRed()
    {
        return ConfigMgr.Instance.GetEliminateRedPro();
    }



    /// <summary>
    /// 是否已经兑换
    /// </summary>
    public int isNew
    {
        get
        {
            return PlayerPrefs.GetInt("isNew", 0);
        }

        // Any assignment stores 1 whatever value is given, so this property can move isNew from 0
        // to 1 but never back.
        set
        {
            //没存了，再也不需要兑换了
            PlayerPrefs.SetInt("isNew", 1); 
        }
    }

    public int isPb
    {
        get
        {
            return PlayerPrefs.GetInt("isPb", 0);
        }

        set
        {
            PlayerPrefs.SetInt("isPb", value);
        }
    }

    public int PBMax = 2;
    public int PBPro = 0;


    /// <summary>
    /// -----是否有可以领取的红包
    /// </summary>
    public ReactiveProperty<bool> HaveClickRedHint = new ReactiveProperty<bool>(false);



    public List<int> debrisList = new List<int>() { 5,10,5,10,5,10,20};


    /// <summary>
    /// 红包碎片
    /// </summary>
    public int haveDebris = 65;
    public int HaveClickRed
    {
        get
        {
            return PlayerPrefs.GetInt("HaveClickRed", 0);
        }

        set
        {
            PlayerPrefs.SetInt("HaveClickRed", value);

            // The hint mirrors whether the count is positive, but only when this setter runs;
            // after a launch it stays false until the first assignment, even if a positive count
            // is saved.
            if (value > 0)
            {
                HaveClickRedHint.Value = true;
            }
            else
            {
                HaveClickRedHint.Value = false;
            }
        }
    }


    /// <summary>
    /// 有没有免费领取幸运红包
    /// </summary>
    public int HaveDebris
    {
        get
        {
            return PlayerPrefs.GetInt("HaveDebris", 0);
        }

        set
        {
            PlayerPrefs.SetInt("HaveDebris", value);
        }
    }



    public int PhoneSiginTime
    {
        get
        {
            return PlayerPrefs.GetInt("PhoneSiginTime", 0);
        }

        set
        {
            PlayerPrefs.SetInt("PhoneSiginTime", value);
        }
    }


    public string  PhoneDataTime
    {
        get
        {
            return PlayerPrefs.GetString("PhoneDataTime", System.DateTime.MinValue.ToString());
        }

        set
        {
            PlayerPrefs.SetString("PhoneDataTime", value); 
        }
    }

    public bool IsPhoneSigin()
    {
        // True only when the date saved in PhoneDataTime falls on today's calendar date.
        return IsOneDay(today, Convert.ToDateTime(PhoneDataTime));
    }


    public bool IsOneDay(System.DateTime day1, System.DateTime day2)
    {
        // Time of day is ignored: 23:59 and 00:01 on the next day count as different days, while
        // 00:01 and 23:59 on one date match.
        return day1.Year == day2.Year && day1.Month == day2.Month && day1.Day == day2.Day;
    }


    public int maxLottery = 10;

    /// <summary>
    /// 抽奖次数
    /// </summary>
    public int DayLotteryTime
    {
        get
        {
            return PlayerPrefs.GetInt("DayLotteryTime", 0);
        }

        set
        {
            PlayerPrefs.SetInt("DayLotteryTime", value);
            // Turns the lottery hint off once the count reaches maxLottery; nothing in this class
            // sets it back to true.
            if (value >= maxLottery)
            {
                LotteryHint.Value = false;
            }
        }
    }

    /// <summary>
    /// 是否有可以抽奖的提示
    /// </summary>
    public ReactiveProperty<bool> LotteryHint = new ReactiveProperty<bool>(true);



    /// <summary>
    /// 日签累计
    /// </summary>
    public int SiginTimes
    {
        get
        {
            return PlayerPrefs.GetInt("SiginTimes", 0);
        }

        set
        {
            PlayerPrefs.SetInt("SiginTimes", value);

        }
    }
    public ReactiveProperty<bool> SiginHint = new ReactiveProperty<bool>(false);

    public string SiginDataTime
    {
        get
        {
            return PlayerPrefs.GetString("SiginDataTime", System.DateTime.MinValue.ToString());
        }

        set
        {
            PlayerPrefs.SetString("SiginDataTime", value);
            // Setting false then true forces a notification even when the hint was already true,
            // since ReactiveProperty skips repeated equal values.
            SiginHint.Value = false;
            SiginHint.Value = true;

            // Rechecks daily tasks so a sign-in task, ID 5, can light the hint.
            UpdateDayTasks();
        }
    }

    public bool IsDaySigin()
    {
        return IsOneDay(today, Convert.ToDateTime(SiginDataTime));
    }




    public ReactiveProperty<bool> NewWdHint = new ReactiveProperty<bool>();

    public int NewWDPro
    {
        get
        {
            return PlayerPrefs.GetInt("NewWDPro", 0);
        }

        set
        {
            PlayerPrefs.SetInt("NewWDPro", value);
        }

    }

    public  List<NewMenConfig> newMenConfigs;

    public int currPropDay = 1;

    public int onlineDays = 30;
    public int wdLevel = 5000;
    public int daySiginTimes = 20;
    /// <summary>
    /// The first loop unlocks one more day for each fully completed config row, but never beyond
    /// OnLineDays. currPropDay is not saved, so the count is rebuilt from 1 on each call.
    /// </summary>
    public void UpdateNewWD()
    {
        if (newMenConfigs == null)
        {
            newMenConfigs = ConfigMgr.Instance.GetCongigLsit<NewMenConfig>();
        }

        // The hint is cleared and recomputed from scratch; currPropDay is rebuilt from 1 in the
        // same way.
        NewWdHint.Value = false;
        currPropDay = 1;
         

        // Completed rows need not be consecutive: with OnLineDays 3 and rows 0 and 2 complete,
        // currPropDay goes 1, 2, 3; with OnLineDays 2 it stops at 2.
        for (int i=0;i<newMenConfigs.Count;i++)
        {
            bool isLevelFinish = IsNewWDGet(i, "levelTask");
            bool isVideoFinish = IsNewWDGet(i, "videoTask");
            bool isCashFinish = IsNewWDGet(i, "cashTask");
            bool isPropFinish = IsNewWDGet(i, "propTask");

            if (isLevelFinish && isVideoFinish && isCashFinish && isPropFinish)
            {
                if (OnLineDays > currPropDay)
                {
                    currPropDay += 1;
                }
              
            }
        }
          
        // Only unlocked rows are checked, each against the first entry of its task arrays. The
        // else-if chain reports at most one ready task per row, tried in level, video, prop, cash
        // order, and the event is sent again on every call while that task stays unfinished.
        for (int i = 0; i < currPropDay && i < newMenConfigs.Count; i++)
        {
            bool isLevelFinish = IsNewWDGet(i, "levelTask");
            bool isVideoFinish = IsNewWDGet(i, "videoTask");
            bool isCashFinish = IsNewWDGet(i, "cashTask");
            bool isPropFinish = IsNewWDGet(i, "propTask");

            if (!isLevelFinish && Alllevel >= newMenConfigs[i].levelTask[0])
            {
                NewWdHint.Value = true;
                UmengDisMgr.Instance.CountOnPeoples("new_achieve", string.Format("{0}_是_通关{1}关"
                    ,(i+1), newMenConfigs[i].levelTask[0]));
            }
            else if (!isVideoFinish && AllVideo  >= newMenConfigs[i].videoTask[0])
            {
                NewWdHint.Value = true;
                UmengDisMgr.Instance.CountOnPeoples("new_achieve", string.Format("{0}_是_视频{1}次"
                    , (i+1), newMenConfigs[i].videoTask[0]));
            }
            else if (!isPropFinish && TodayHaveGetTasks >= newMenConfigs[i].propTask[0]) 
            {
                NewWdHint.Value = true;
                UmengDisMgr.Instance.CountOnPeoples("new_achieve", string.Format("{0}_是_领取{1}次任务奖励"
                    , (i+1), newMenConfigs[i].propTask[0]));
            }
            else if (!isCashFinish && AllWithDraw >= newMenConfigs[i].cashTask[0])
            {
                NewWdHint.Value = true;
                UmengDisMgr.Instance.CountOnPeoples("new_achieve", string.Format("{0}_是_累计提现{1}次"
                    , (i+1), newMenConfigs[i].cashTask[0]));
            }
   
        }

        // currPropDay minus one reaches the row count only when every row is complete and
        // OnLineDays exceeds that count.
        if (currPropDay - 1 >= newMenConfigs.Count)
        {
            UmengDisMgr.Instance.CountOnPeoples("new_all", null);
        }
    }

    public bool IsNewWDGet(int id,string type)
    {
        // Keys look like "2-videoTask"; GetNewTask writes 1 there to mark that row's task
        // finished.
        return PlayerPrefs.GetInt(string.Format("{0}-{1}",id,type),0)==1;
    }
    public void GetNewTask(int id, string type)
    {
        PlayerPrefs.SetInt(string.Format("{0}-{1}", id, type), 1);
    }




    /// <summary>
    /// 当天看视频签到次数
    /// </summary>
    public int TodayVideoSigins
    {
        get
        {
            return PlayerPrefs.GetInt("TodayVideoSigins", 0);
        }

        set
        {
            PlayerPrefs.SetInt("TodayVideoSigins", value);
        }
    }
    /// <summary>
    /// 连续登陆天数
    /// </summary>
    public int HaveOnlineDays
    {
        get
        {
            return PlayerPrefs.GetInt("HaveOnlineDays", 0);
        }

        set
        {
            PlayerPrefs.SetInt("HaveOnlineDays", value);
        }
    }

    /// <summary>
    /// 当天，领奖次数
    /// </summary>
    public int TodayLottery
    {
        get
        {
            return PlayerPrefs.GetInt("TodayLottery", 0);
        }

        set
        {
            PlayerPrefs.SetInt("TodayLottery", value);
            UpdateDayTasks();
        }
    }
    /// <summary>
    /// 当天使用道具次数
    /// </summary>
    public int UseProp
    {
        get
        {
            return PlayerPrefs.GetInt("UseProp", 0);
        }
        set
        { 
            PlayerPrefs.SetInt("UseProp", value);
        }
    }

    /// <summary>
    /// 当天，领奖视频次数
    /// </summary>
    public int TodayVideo
    {
        get
        {
            return PlayerPrefs.GetInt("TodayVideo", 0);
        }

        set
        {
            PlayerPrefs.SetInt("TodayVideo", value);
            UpdateDayTasks();
        }
    }

    /// <summary>
    /// 总的，领奖视频次数
    /// </summary>
    public int AllVideo
    {
        get
        {
            return PlayerPrefs.GetInt("AllVideo", 0);
        }

        set
        {
            PlayerPrefs.SetInt("AllVideo", value);
            // Each assignment, whatever the value, adds exactly 1 to TodayVideo, whose setter
            // reruns the daily task check, so raising AllVideo by more than one still counts a
            // single daily video.
            TodayVideo += 1;
            DalnoRa.Game.Common.PuzzleMatchManager.instance.AddPigMoney();
            // UpdateNewWD runs last so the video milestone sees the saved total.
            UpdateNewWD();
        }
    }






    /// <summary>
    /// 当天，通关关卡个数
    /// </summary>
    public int Todaylevel
    {
        get
        {
            return PlayerPrefs.GetInt("Todaylevel", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Todaylevel", value);
            UpdateDayTasks();
        }
    }

    /// <summary>
    ///总的，通关关卡个数
    /// </summary>
    public int Alllevel
    {
        get
        {
            return PlayerPrefs.GetInt("Alllevel", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Alllevel", value);
            // Each assignment adds one to Todaylevel, which reruns the daily task check, before
            // the progress and lock updates receive the new total.
            Todaylevel += 1; 

            RedSchduleInfoMgr.RedSchdule.UpdateLevel(value);

            DalnoRa.Game.Common.PuzzleMatchManager.instance.CheckLock(value);
        }
    }


   





    public int CompoundBomb
    {
        get
        {
            return PlayerPrefs.GetInt("CompoundBomb", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CompoundBomb", value);
        }
    }

    public int CompoundDynamite
    {
        get
        {
            return PlayerPrefs.GetInt("CompoundDynamite", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CompoundDynamite", value);
        }
    }
    public int CompoundColorBomb
    {
        get
        {
            return PlayerPrefs.GetInt("CompoundColorBomb", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CompoundColorBomb", value);
        }
    }


    /// <summary>
    /// RemoveTile1 to RemoveTile4 feed daily task IDs 1 to 4, but their setters do not rerun
    /// UpdateDayTasks, so the hint catches up only on the next check triggered elsewhere.
    /// </summary>
    public int RemoveTile1
    {
        get
        {
            return PlayerPrefs.GetInt("RemoveTile1", 0);
        }
        set
        {
            PlayerPrefs.SetInt("RemoveTile1", value);
        }
    }

    public int RemoveTile2
    {
        get
        {
            return PlayerPrefs.GetInt("RemoveTile2", 0);
        }
        set
        {
            PlayerPrefs.SetInt("RemoveTile2", value);
        }
    }

    public int RemoveTile3
    {
        get
        {
            return PlayerPrefs.GetInt("RemoveTile3", 0);
        }
        set
        {
            PlayerPrefs.SetInt("RemoveTile3", value);
        }
    }

    public int RemoveTile4
    {
        get
        {
            return PlayerPrefs.GetInt("RemoveTile4", 0);
        }
        set
        {
            PlayerPrefs.SetInt("RemoveTile4", value);
        }
    }
  

    public bool IsGetTodayTask(int id)
    {
        // id is the slot index 0 to 4, not the task's config ID.
        return PlayerPrefs.GetInt("IsGetTodayTask" + id, 0) == 1;
    }

    /// <summary>
    /// Claiming a task also adds to TodayHaveGetTasks, which re-checks the newcomer milestones.
    /// UpdataDay does not reset that count; a slot's claim flag is cleared when a new day's task is set in it.
    /// </summary>
    public void SetTodayTask(int id)
    {
        PlayerPrefs.SetInt("IsGetTodayTask" + id, 1);
        TodayHaveGetTasks += 1;
      
    }


    public int TodayHaveGetTasks
    {
        get
        {
            return PlayerPrefs.GetInt("TodayHaveGetTasks", 0);
        }

        set
        {
            // This total feeds the newcomer prop milestone, so each change reruns UpdateNewWD.
            PlayerPrefs.SetInt("TodayHaveGetTasks", value);
            UpdateNewWD();

        }
    }


    public int GetTodayTaskId(int id)
    {
        // Maps a slot to its config ID; a slot never filled reads 0.
        return PlayerPrefs.GetInt("TodayTaskId" + id, 0);
    }

    public void SetTodayTaskId(int id,int v)
    {
        PlayerPrefs.SetInt("TodayTaskId" + id, v);
    }


    /// <summary>
    /// Stores five distinct numbers from 1 to the table's row count in slots 0 to 4 and clears each
    /// slot's claim flag. UpdateDayTasks looks each number up by ID and reads the row without a
    /// null check, so the table's IDs must cover 1 to its row count.
    /// </summary>
    private void SetTodayTasks()
    {
        if (dayTaskConfigs == null)
        {
            dayTaskConfigs = ConfigMgr.Instance.GetCongigLsit<DayTaskConfig>();
        }


        List<int> fives = GetFiveRandom(dayTaskConfigs.Count);

        for (int i = 0; i < fives.Count; i++)
        {
            SetTodayTaskId(i,fives[i]);
            PlayerPrefs.SetInt("IsGetTodayTask" + i, 0);
        }
          
    }


    public List<int> GetFiveRandom(int max)
    {
        System.Random o = new System.Random();
        List<int> r = new List<int>();
        while (r.Count < 5)
        {
            // IDs run from 1 to max. This loop never ends if fewer than five distinct values exist,
            // which happens when max is below 5.
            int rNum = o.Next(1, max + 1);

            if (!r.Contains(rNum))
            {
                r.Add(rNum);
            }
        }
        return r;
    }
    public ReactiveProperty<bool> DayTaskHint = new ReactiveProperty<bool>();

    public List<DayTaskConfig> dayTaskConfigs;

    public void UpdateDayTasks()
    {
        if (dayTaskConfigs == null)
        {
            dayTaskConfigs = ConfigMgr.Instance.GetCongigLsit<DayTaskConfig>();
        }

        // Cleared first and then recomputed, so subscribers may see false before true within one
        // call.
        DayTaskHint.Value = false;

        for (int i = 0; i < 5; i++)
        {
            // The hint goes true if any slot's task meets its goal and is unclaimed: IDs 1 to 4
            // compare RemoveTile1 to RemoveTile4 with num, 5 needs today's sign-in, and 6, 7 and 8
            // compare TodayLottery, TodayVideo and Todaylevel; any other ID never lights it.
            DayTaskConfig curOne = dayTaskConfigs.Find(x => x.ID == GetTodayTaskId(i));

            if (curOne.ID == 1 && RemoveTile1 >= curOne.num && !IsGetTodayTask(i))
            {
                DayTaskHint.Value = true;

            }
            else if (curOne.ID == 2 && RemoveTile2 >= curOne.num && !IsGetTodayTask(i))
            {

                DayTaskHint.Value = true;
            }
            else if (curOne.ID == 3 && RemoveTile3 >= curOne.num && !IsGetTodayTask(i))
            {

                DayTaskHint.Value = true;
            }
            else if (curOne.ID == 4 && RemoveTile4 >= curOne.num && !IsGetTodayTask(i))
            {

                DayTaskHint.Value = true;
            }

            else if (curOne.ID == 5 && IsDaySigin()   && !IsGetTodayTask(i))
            {

                DayTaskHint.Value = true;
            }
            else if (curOne.ID == 6 && TodayLottery >= curOne.num && !IsGetTodayTask(i))
            {

                DayTaskHint.Value = true;
            }
            else if (curOne.ID == 7 && TodayVideo >= curOne.num && !IsGetTodayTask(i))
            {

                DayTaskHint.Value = true;
            }
            else if (curOne.ID == 8 && Todaylevel >= curOne.num && !IsGetTodayTask(i))
            {

                DayTaskHint.Value = true;
            }
        }
    }
    public string LimitClickDataTime
    {
        get
        {
            return PlayerPrefs.GetString("LimitClickDataTime", System.DateTime.MinValue.ToString());
        }

        set
        {
            PlayerPrefs.SetString("LimitClickDataTime", value);
        }
    }

    /// <summary>
    /// 限时消除关联的背包里是否有图纸展示
    /// </summary>
    public int HaveBottonCollect
    {
        get
        {
            return PlayerPrefs.GetInt("HaveBottonCollect", 0);
        }

        set
        {
            PlayerPrefs.SetInt("HaveBottonCollect", value);
        }
    }



    public string ActivityDataTime1
    {
        get
        {
            return PlayerPrefs.GetString("ActivityDataTime1", System.DateTime.MinValue.ToString());
        }

        set
        {
            PlayerPrefs.SetString("ActivityDataTime1", value);
        }
    }



    public string ActivityDataTime2
    {
        get
        {
            return PlayerPrefs.GetString("ActivityDataTime2", System.DateTime.MinValue.ToString());
        }

        set
        {
            PlayerPrefs.SetString("ActivityDataTime2", value);
        }
    }
    public int IsActivity1Get
    {
        get
        {
            return PlayerPrefs.GetInt("IsActivity1Get", 0);
        }

        set
        {
            PlayerPrefs.SetInt("IsActivity1Get", value);
            // Each nonzero assignment subtracts again; starting from the default HaveNotGet of 3,
            // claiming activity 1 (minus 1) and activity 2 (minus 2) brings it to 0.
            if (value!=0)
            {
                HaveNotGet -= 1; 
            }
        }
    }
    public int IsActivity2Get
    {
        get
        {
            return PlayerPrefs.GetInt("IsActivity2Get", 0);
        }

        set
        {
            PlayerPrefs.SetInt("IsActivity2Get", value);
            if (value != 0)
            {
                HaveNotGet-= 2;
            }
        }
    }
    /// <summary>
    /// Pending amount, 3 on a fresh install, added to GameRmb when GetRed2 and GetRed3 pick a
    /// balance section; the activity claim setters reduce it.
    /// </summary>
    public float HaveNotGet
    {
        get
        {
            return PlayerPrefs.GetFloat("HaveNotGet", 3);
        }

        set
        {
            PlayerPrefs.SetFloat("HaveNotGet", value);

        }
    }




    /// <summary>
    /// 当天看视频次数
    /// </summary>
    public int todayCGVideos
    {
        get
        {
            return PlayerPrefs.GetInt("todayCGVideos", 0);
        }

        set
        {
            PlayerPrefs.SetInt("todayCGVideos", value);
        }
    }

    public int limitTime = 60;


    public float CGRmb
    {
        get
        {
            return PlayerPrefs.GetFloat("CGRmb", 0);
        }

        set
        {
            PlayerPrefs.SetFloat("CGRmb", value);
        }
    }


    public float GetCGPro(float v)
    {
        // The key is the float's text plus a suffix, so 5f reads "5-CGPro", and the key depends on
        // how the value prints.
        return PlayerPrefs.GetFloat(v.ToString() + "-CGPro", 0);
    }

    public void SetCGPro(float v,float add)
    {
        // Zero or negative amounts are ignored, so stored progress only grows.
        if (add > 0)
        {
            float total = GetCGPro(v) + add;

            PlayerPrefs.SetFloat(v.ToString() + "-CGPro", total);
        }
    }

    public bool IsCGGet(float v)
    {
        // A separate "-CGGet" flag under the same float text records the done state; SetCGGet
        // writes 1 there.
        return PlayerPrefs.GetInt(v.ToString() + "-CGGet", 0) != 0;
    }

    public void SetCGGet(float v)
    {
        PlayerPrefs.SetInt(v.ToString() + "-CGGet",1) ;
    }
    public int maxCGVideos = 12;


}
