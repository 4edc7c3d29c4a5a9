using System;
using System.Collections.Generic;
using EasyExcelGenerated;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

/// <summary>
/// 红包进度: the red-envelope progress in percent, 100 a line. Line n (row n of the
/// RedSchduleTabel table) runs from n*100-100 to n*100, so a total of 250 is half of line 3.
/// Progress stops at the end of the first line not yet withdrawn. Everything is kept in
/// PlayerPrefs as one JSON string, read again whenever that string changed (e.g. after
/// PlayerPrefs.DeleteAll).
/// </summary>
public class RedSchduleInfoMgr
{
    private const string SaveKey = "RedSchduleInfo";

    private static RedSchduleInfoMgr mRedSchdule;
    public static RedSchduleInfoMgr RedSchdule
    {
        get
        {
            if (mRedSchdule == null)
            {
                mRedSchdule = new RedSchduleInfoMgr();
            }
            return mRedSchdule;
        }
    }

    /// <summary>
    /// 保存的数据
    /// </summary>
    public class CommonData
    {
        /// <summary>
        /// 总进度 (percent, 100 a line)
        /// </summary>
        public float Schdule;
        /// <summary>
        /// 提现次数: the number of lines withdrawn
        /// </summary>
        public int WDTimes;
        /// <summary>
        /// 已通关数, as last told by UpdateLevel
        /// </summary>
        public int Level;
        /// <summary>
        /// linesId of the lines withdrawn
        /// </summary>
        public List<int> WithdrawedLines = new List<int>();
    }

    /// <summary>
    /// The total before the last AddSchdule.
    /// </summary>
    public float startSchdule;
    /// <summary>
    /// What the last AddSchdule really added (less than asked when it reached the end of a line).
    /// </summary>
    public float addSchdule;

    private readonly ReactiveProperty<float> nowSchdule = new ReactiveProperty<float>();
    private CommonData data;
    private string loadedJson;

    /// <summary>
    /// 当前总进度, pushed after every change.
    /// </summary>
    public ReactiveProperty<float> NowSchdule
    {
        get
        {
            Load();
            return nowSchdule;
        }
    }

    public CommonData MCommonData
    {
        get { return Load(); }
    }

    /// <summary>
    /// Adds v percent, but not past the end of the first line not yet withdrawn. Example: 90 plus
    /// 25 with line 1 not withdrawn stops at 100 (startSchdule 90, addSchdule 10); at 100 nothing
    /// more is added until line 1 is withdrawn.
    /// </summary>
    public void AddSchdule(float v)
    {
        CommonData d = Load();
        startSchdule = d.Schdule;
        float target = Mathf.Min(d.Schdule + v, LineEnd());
        if (target < d.Schdule)
        {
            target = d.Schdule;
        }
        addSchdule = target - d.Schdule;
        d.Schdule = target;
        Save();
        nowSchdule.Value = d.Schdule;
    }

    /// <summary>
    /// The progress of line linesId, 0..1: 250 gives 1 for line 2, 0.5 for line 3, 0 for line 4.
    /// </summary>
    public float GetSchdule(int linesId)
    {
        float v = (Load().Schdule - (linesId - 1) * 100f) / 100f;
        return Mathf.Clamp01(v);
    }

    /// <summary>
    /// The RedSchduleTabel rows, in table order.
    /// </summary>
    public List<RedSchduleTabel> GetTabelAllInfo()
    {
        return ConfigMgr.Instance.GetCongigLsit<RedSchduleTabel>();
    }

    public bool IsWithdrawed(int linesId)
    {
        return Load().WithdrawedLines.Contains(linesId);
    }

    /// <summary>
    /// Marks (true) or unmarks (false) line linesId as withdrawn; WDTimes is the number of lines
    /// marked.
    /// </summary>
    public void UpdateWithdrawInfo(int linesId, bool isWithdrawed)
    {
        CommonData d = Load();
        if (isWithdrawed)
        {
            if (!d.WithdrawedLines.Contains(linesId))
            {
                d.WithdrawedLines.Add(linesId);
            }
        }
        else
        {
            d.WithdrawedLines.Remove(linesId);
        }
        d.WDTimes = d.WithdrawedLines.Count;
        Save();
    }

    /// <summary>
    /// 记录通关数 (called when MyGameInfo.Alllevel changes).
    /// </summary>
    public void UpdateLevel(int level)
    {
        Load().Level = level;
        Save();
    }

    /// <summary>
    /// The end (percent) of the first line not yet withdrawn; the end of the last line when all
    /// are withdrawn.
    /// </summary>
    private float LineEnd()
    {
        List<RedSchduleTabel> lines = GetTabelAllInfo();
        for (int i = 0; i < lines.Count; i++)
        {
            if (!IsWithdrawed(lines[i].linesId))
            {
                return lines[i].linesId * 100f;
            }
        }
        return lines.Count > 0 ? lines[lines.Count - 1].linesId * 100f : 0f;
    }

    private CommonData Load()
    {
        string json = PlayerPrefs.GetString(SaveKey, "");
        if (data == null || json != loadedJson)
        {
            data = string.IsNullOrEmpty(json) ? new CommonData() : JsonConvert.DeserializeObject<CommonData>(json);
            loadedJson = json;
            nowSchdule.Value = data.Schdule;
        }
        return data;
    }

    private void Save()
    {
        loadedJson = JsonConvert.SerializeObject(data);
        PlayerPrefs.SetString(SaveKey, loadedJson);
    }
}
