/*
 * Loads the generated spreadsheet tables once and turns them into random reward amounts. A lazily
 * created singleton reads every table it needs in its constructor, so the first access to Instance
 * performs the load; the piggy bank row is fetched only on first use. The roll methods read player
 * state from MyGameInfo and progress state from RedSchduleInfoMgr, map it onto a config row, then
 * draw a whole number of hundredths from one shared System.Random and divide by 100. MyGameInfo
 * also reads further tables through the generic list accessor.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;

using EasyExcel;
using EasyExcelGenerated;

public  class ConfigMgr
{


    private static ConfigMgr mInstace; 
    /// <summary>
    /// The first read constructs the instance, which runs mConfigData.Load(); later reads return
    /// that same object.
    /// </summary>
    public static ConfigMgr Instance {
        get {
            if (mInstace == null)
            { 
                 mInstace = new ConfigMgr();

            }
             return mInstace;
        }
    }

    private List<float> fixedReds = new List<float>()
       {  
        //1-10
        8.88f,12.24f,6.21f,
         //10-30
        8.88f,5.68f,3.16f,10.33f,
        //30-60
        2.99f,3.68f,6.61f,2.18f,
      //60-100
       4.13f, 1.69f };

    public static float extirAdd = 0.03f;


    public EasyExcel.EEDataManager mConfigData;
    List<RedSection> mlist;
    List<RedIconConfig> redIconList;
    PiggyBankConfig pigConfig;
    List<DampingConfig> dampingList;

    public List<OverLevelConfig> overLevelList;
    public List<LevelConfig> levelConfigs;

    public List<ScoreConfig> scoreConfigs;


    public ConfigMgr()
    {
        random = new System.Random(); 
        mConfigData = new EasyExcel.EEDataManager();

        // Load must run before the GetList calls below, which cache each table's rows in fields
        // for the lookup methods.
        mConfigData.Load();
        mlist= mConfigData.GetList<RedSection>();
        redIconList = mConfigData.GetList<RedIconConfig>();
        redSchduleConfigs = mConfigData.GetList<RedSchduleSection>();

        dampingList = mConfigData.GetList<DampingConfig>();

        overLevelList = mConfigData.GetList<OverLevelConfig>();
        levelConfigs = mConfigData.GetList<LevelConfig>();
        scoreConfigs = mConfigData.GetList<ScoreConfig>();
    }

    [RuntimeInitializeOnLoadMethod]
    public  void Init()
    {

    }

    /// <summary>
    /// 通知自动领取红包币的类型
    /// </summary>
    /// <param name="type"></param>
    public int GetFreeIcon(int type )
    {
        // Takes the first row whose type equals the argument; an unknown type logs a warning and
        // yields 0.
        var targetOne = redIconList.Find(x => x.type == type);
        if (targetOne != null)
        {
             return targetOne.reward;
        }
        else
        {
            Debug.LogWarning("获取红包币失败，请检查红包类型是否配置。");
            return 0;
        }
    }

    /// <summary>
    /// 通知领取红包币的类型
    /// </summary>
    /// <param name="type"></param>
    public int GetVideoIcon(int type)
    {
         


        // While isNew is 0 the fixed amount 88888 is returned and the table is not consulted.
        if (MyGameInfo.instance.isNew == 0)
        {
            return 88888;
        }



        var targetOne = redIconList.Find(x => x.type == type);
        if (targetOne != null)
        {
            return targetOne.video_reward;
        }
        else
        {
            Debug.LogWarning("获取红包币失败，请检查红包类型是否配置。");
            return 0;
        }
    }

    System.Random random;
    /// <summary>
    /// 获取红包余额
    /// </summary>
    /// <returns></returns>

    public float GetRedVoucher2(float haveVoucher)
    {

        // Picks the first row whose half-open Section [from, to) contains the balance and rolls
        // between its Min and Max inclusive, in hundredths: Min 0.5 and Max 1.2 give Next(50,
        // 121), so 0.50 to 1.20. If no row matches, both bounds stay 0, Next(0, 1) returns 0 and
        // the floor below lifts it to 0.01.
        float rtMin = 0;
        float rtMax = 0;

        float[] section;
        for (int i = 0; i < mlist.Count; i++)
        {
            section = mlist[i].Section;
            if (section[0] <= haveVoucher && haveVoucher < section[1])
            {
                rtMin = mlist[i].Min;
                rtMax = mlist[i].Max ;

                break;
            }

        }

        // The (int) casts truncate, and the +1 makes Max itself reachable; Random.Next throws if
        // the lower bound exceeds the upper.
        int rtV = random.Next((int)(rtMin * 100), (int)(rtMax * 100) + 1);
        if (rtV < 1)
        {
            rtV = 1;
        }
        return rtV / 100f;
    }


    public void OnOpenLevelRed()
    {
    }

    /// <summary>
    /// Row key 1 is read once and cached. Unlike GetRedVoucher2 the upper bound is exclusive, so
    /// min 1 and max 2 give 1.00 to 1.99, and equal bounds return min.
    /// </summary>
    public float GetPigIcon()
    {
        if (pigConfig == null)
        {
            pigConfig = mConfigData.Get<PiggyBankConfig>(1);
        }

        return random.Next((int)(pigConfig.min * 100), (int)(pigConfig.max * 100)) / 100f;
    }

    /// <summary>
    /// Pass-through so callers can read other tables from the already loaded manager.
    /// </summary>
    public List<T> GetCongigLsit<T>() where T : EasyExcel.EERowData
    {
        return mConfigData.GetList<T>();
    }

    public List<RedSchduleSection> redSchduleConfigs;
    /// <summary>
    /// 获取增加关卡进度红包的随机
    /// </summary>
    /// <returns></returns>
    public float GetLevelRedPro()
    {
        int linesId = (int)(RedSchduleInfoMgr.RedSchdule.MCommonData.Schdule / 100f) + 1;
        // FindAll returns a new list, so the sort below reorders only this copy, ascending by
        // threshold.
        List<RedSchduleSection> curConfig = redSchduleConfigs.FindAll(x =>x.linesId==linesId );
        if (curConfig.Count <= 0) return 0;
        curConfig.Sort(delegate (RedSchduleSection x, RedSchduleSection y) { 
            return x.progressAlue.CompareTo(y.progressAlue); 
        });
        // Progress within the line scaled by 100, so 0.42 becomes 42.
        float curSchdule = RedSchduleInfoMgr.RedSchdule.GetSchdule(linesId) * 100;

        float min = 0;
        float max = 0;
        // If progress is below every threshold, min and max stay 0 and the roll below returns 0.
        for (int i = curConfig.Count-1; i>=0; i--  )
        {
            // Scanning downward, the first threshold at or below progress wins: with thresholds 0,
            // 30 and 60 and progress 42, the row at 30 supplies min_a and max_a.
            if (curSchdule >= curConfig[i].progressAlue)
            {
                 
                min = curConfig[i].min_a;
                max = curConfig[i].max_a;

                break;
            }
        }

        float dampingNum = GetDamping();

        // Exclusive upper bound: min 0.3 and max 0.8 give 0.30 to 0.79 before damping.
        float v = random.Next((int)(min * 100), (int)(max * 100)) / 100f;

        return dampingNum * v;

    }
    /// <summary>
    /// Scales rewards by today's video count: the first row with min &lt;= TodayVideo &lt; max
    /// returns scale/100, so scale 80 gives 0.8; with no matching row the factor is 1.
    /// </summary>
    float GetDamping()
    {
        int todayVedoTimes = MyGameInfo.instance.TodayVideo;
        for (int i = 0; i < dampingList.Count; i++)
        {
            if (dampingList[i].min <= todayVedoTimes && todayVedoTimes < dampingList[i].max)
            {
                return dampingList[i].scale/100f;
            }
        }
        return 1;
    }



    /// <summary>
    /// 获取消除红包的随机
    /// </summary>
    /// <returns></returns>
    public float GetEliminateRedPro()
    {
        // Same line and threshold selection as GetLevelRedPro, but it reads min_b and max_b and
        // applies no damping; progress below every threshold leaves both bounds 0 and returns 0.
        int linesId = (int)(RedSchduleInfoMgr.RedSchdule.MCommonData.Schdule / 100f) + 1;
        List<RedSchduleSection> curConfig = redSchduleConfigs.FindAll(x => x.linesId == linesId);
        if (curConfig.Count <= 0) return 0;

        curConfig.Sort(delegate (RedSchduleSection x, RedSchduleSection y) {
            return x.progressAlue.CompareTo(y.progressAlue);
        });

        float curSchdule = RedSchduleInfoMgr.RedSchdule.GetSchdule(linesId) * 100;

        float min = 0;
        float max = 0;
        for (int i = curConfig.Count - 1; i >= 0; i--)
        {
            if (curSchdule >= curConfig[i].progressAlue)
            {

                min = curConfig[i].min_b;
                max = curConfig[i].max_b;

                break;
            }
        }

        float v = random.Next((int)(min * 100), (int)(max * 100)) / 100f;
        return v;

    }

    /// <summary>
    /// For each OverLevelConfig row, adds its max to the progress stored under its value key;
    /// SetCGPro skips rows whose max is not positive.
    /// </summary>
    public void AddCGPros()
    {
        if (overLevelList.Count < 1)
        {
            return;
        }

        for (int i = 0; i < overLevelList.Count; i++)
        {
            float maxlevel = overLevelList[i].max;

            MyGameInfo.instance.SetCGPro(overLevelList[i].value, maxlevel);
        }
    }
}
