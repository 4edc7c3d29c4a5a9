using System;
using System.Collections.Generic;
using EasyExcelGenerated;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

/// <summary>
/// 零花钱: the video-reward tiers of the ShareRedSchdule table. Every video watched here (at most
/// MaxVideos a day) adds 1/VideoNum of a bar to each tier; a tier's full bar can be withdrawn
/// once per GetMoneyKey entry. Kept in PlayerPrefs as one JSON string, read again whenever that
/// string changed (e.g. after PlayerPrefs.DeleteAll).
/// </summary>
public class ShareRedSchduleData
{
    private const string SaveKey = "ShareRedSchduleData";

    /// <summary>
    /// The same object as Util.Singleton&lt;ShareRedSchduleData&gt;.Instance.
    /// </summary>
    public static ShareRedSchduleData Instance
    {
        get { return Util.Singleton<ShareRedSchduleData>.Instance; }
    }

    /// <summary>
    /// 每日数据, renewed when the day changes.
    /// </summary>
    public class DayData
    {
        /// <summary>
        /// The day these counts are for (yyyy-MM-dd).
        /// </summary>
        public string Day;
        /// <summary>
        /// 今日随机值 text; null until the panel sets it.
        /// </summary>
        public string TodayRandomValue;
        /// <summary>
        /// 今日剩余视频次数
        /// </summary>
        public int RemainVideos = 20;
        /// <summary>
        /// 每日视频次数
        /// </summary>
        public int MaxVideos = 20;
    }

    /// <summary>
    /// 保存的数据
    /// </summary>
    public class CommonData
    {
        public DayData MDaydata = new DayData();
        /// <summary>
        /// 累计视频次数 (all days)
        /// </summary>
        public int AllVideos;
        /// <summary>
        /// 提现次数 by QuotaId
        /// </summary>
        public Dictionary<int, int> WDTimes = new Dictionary<int, int>();
    }

    /// <summary>
    /// Pushed after each change (the value flips; subscribers read the data again).
    /// </summary>
    public ReactiveProperty<bool> PanelNeedUpdate = new ReactiveProperty<bool>();

    private CommonData data;
    private string loadedJson;

    /// <summary>
    /// The saved data, with today's DayData (a new one when MyGameInfo's day changed).
    /// </summary>
    public CommonData mCommonData
    {
        get
        {
            Load();
            string today = MyGameInfo.instance.today.ToString("yyyy-MM-dd");
            if (data.MDaydata == null || data.MDaydata.Day != today)
            {
                data.MDaydata = new DayData();
                data.MDaydata.Day = today;
                Save();
            }
            return data;
        }
    }

    /// <summary>
    /// The bars done in tier quotaId: videos watched / VideoNum, e.g. 24 videos of 10 a bar
    /// give 2.4.
    /// </summary>
    public float GetNowSchdule(int quotaId)
    {
        ShareRedSchdule info = ShareConfigInfoMgr.GetInfo(quotaId);
        if (info == null || info.VideoNum <= 0)
        {
            return 0;
        }
        return mCommonData.AllVideos / (float)info.VideoNum;
    }

    /// <summary>
    /// Uses n of today's videos (no more than remain) and adds their progress.
    /// </summary>
    public void AddVideoNumbers(int n)
    {
        DayData day = mCommonData.MDaydata;
        int used = Mathf.Min(n, day.RemainVideos);
        if (used <= 0)
        {
            return;
        }
        day.RemainVideos -= used;
        data.AllVideos += used;
        SaveCommonData();
    }

    /// <summary>
    /// How often tier quotaId was withdrawn.
    /// </summary>
    public int GetWDTimes(int quotaId)
    {
        int times;
        return mCommonData.WDTimes.TryGetValue(quotaId, out times) ? times : 0;
    }

    /// <summary>
    /// True once every GetMoneyKey of the tier has been used.
    /// </summary>
    public bool IsWithdrawed(int quotaId)
    {
        ShareRedSchdule info = ShareConfigInfoMgr.GetInfo(quotaId);
        if (info == null)
        {
            return false;
        }
        int keys = info.GetMoneyKey == null ? 0 : info.GetMoneyKey.Length;
        return GetWDTimes(quotaId) >= keys;
    }

    /// <summary>
    /// true counts one more withdrawal of tier quotaId; false (a refused withdrawal) changes
    /// nothing.
    /// </summary>
    public void UpdateWithdrawInfo(int quotaId, bool isWithdrawed)
    {
        if (!isWithdrawed)
        {
            return;
        }
        mCommonData.WDTimes[quotaId] = GetWDTimes(quotaId) + 1;
        SaveCommonData();
    }

    /// <summary>
    /// Saves the data and pushes PanelNeedUpdate.
    /// </summary>
    public void SaveCommonData()
    {
        Load();
        Save();
        PanelNeedUpdate.Value = !PanelNeedUpdate.Value;
    }

    private void Load()
    {
        string json = PlayerPrefs.GetString(SaveKey, "");
        if (data == null || json != loadedJson)
        {
            data = string.IsNullOrEmpty(json) ? new CommonData() : JsonConvert.DeserializeObject<CommonData>(json);
            loadedJson = json;
        }
    }

    private void Save()
    {
        loadedJson = JsonConvert.SerializeObject(data);
        PlayerPrefs.SetString(SaveKey, loadedJson);
    }
}
