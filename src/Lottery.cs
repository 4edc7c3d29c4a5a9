/*
 * Picks one key from a dictionary at random, with a chance proportional to its integer weight.
 * GetRewardID_Int copies the pairs into a list and sums the weights. It then draws a number below
 * the total and walks the list, adding weights until the running sum passes the draw.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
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
/// <summary>
/// 权重随机
/// </summary>
public class Lottery
{
    // 本类的内部类，


    private class WeightInfo
    {
        public int Weighet;
        public int ID;
    }

    /// <summary>
    /// 返回结果ID
    /// </summary>
    /// <param name="objDic">Key是结果，Value是权重</param>
    /// <returns></returns>
    public static int GetRewardID_Int(Dictionary<int, int> objDic)
    {
        List<WeightInfo> objRateList = new List<WeightInfo>(objDic.Keys.Count);

        foreach (KeyValuePair<int, int> temp in objDic)
        {
            objRateList.Add(new WeightInfo() { ID = temp.Key, Weighet = temp.Value, });
        }

        int nTotalRate = 0;
        for (int i = 0; i < objRateList.Count; i++)
        {
            nTotalRate += objRateList[i].Weighet;
        }

        // 获取一个随机数，并找到对应这个随机数的一个权重区间，
        int nRandRate = UnityEngine.Random.Range(0, nTotalRate);
        int nSumWeight = 0;
        // This 0 is returned when nothing matches. With an empty dictionary or all weights 0, the
        // total is 0, Range(0, 0) returns 0, and no running sum exceeds it.
        int objID = 0;

        for (int i = 0; i < objRateList.Count; i++)
        {
            nSumWeight += objRateList[i].Weighet;
            // The comparison is strict, so an entry with weight 0 can never be picked; its sum
            // equals the previous one, which did not pass the draw.
            if (nSumWeight > nRandRate)
            {
                objID = objRateList[i].ID;
                break;
            }
        }

        return objID;
    }
}
