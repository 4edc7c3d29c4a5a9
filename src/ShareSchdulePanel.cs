/*
 * Runs a withdrawal panel with one ShareSchduleItem per tier from ShareConfigInfoMgr, a video
 * button that adds progress, a final withdraw button, a daily text and a slider of passed levels.
 * Start wires the buttons and fills the daily and remaining-video texts. It then calls InitPanel,
 * which builds the items keyed by QuotaId and does a first refresh and push, followed by
 * EnterPanelUpdate. Per-tier progress and withdraw counts live in the ShareRedSchduleData
 * singleton, and UpdatreUI reads them back after each video or withdrawal. MyGameInfo.isClickWD is
 * shared with the items: a claim click sets it and each withdrawal result clears it.
 */
using System;
using System.Collections.Generic;
using EasyExcelGenerated;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 三个
/// </summary>
public class ShareSchdulePanel : Popup
{
    [Tooltip("关闭按钮")]
    public Button CloseBtn;
    [Tooltip("问号按钮")]
    public Button QuestionBtn;
    [Tooltip("视频按钮")]
    public Button VideoBtn;
    [Tooltip("Content")]
    public Transform Content;
    [Tooltip("预设体")]
    public Transform Prefab;
    [Tooltip("每日领取")]
    public Text TodayGetText;
    [Tooltip("提现按钮")]
    public Button WithdrawBtn;
    [Tooltip("进度值")]
    public Image SliderValue;
    [Tooltip("进度文本")]
    public Text SliderText;

    /// <summary>
    /// 红包配置文件信息
    /// </summary>
    private Dictionary<int, ShareSchduleItem> mDic_key_redSchduleItem;
    /// <summary>
    /// Tier configs are kept in their loaded order; UpdatePush indexes the first three directly.
    /// </summary>
    private List<ShareRedSchdule> allShareConfigInfo;
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        CloseBtn.onClick.AddListener(OnClose);
        QuestionBtn.onClick.AddListener(OnQuestion);
        VideoBtn.onClick.AddListener(() =>
        {
            // Both counts are sent before the remaining-video check, so they fire even when no
            // videos are left.
            UmengDisMgr.Instance.CountOnPeoples("lhq_video_clickp", (20 - Util.Singleton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.RemainVideos).ToString());
            UmengDisMgr.Instance.CountOnNumber("lhq_video_clicku", (20 - Util.Singleton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.RemainVideos).ToString());

            if (Util.Singleton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.RemainVideos <= 0)
            {
                parentScene.ShowText("今日视频次数已经用完,请明日再来");
                return;
            }

            RedSchduleVirtual.ShareSchdule_VideoBtn((isSuccess) =>
            {
                ShareRedSchduleData.DayData data = Util.Singleton<ShareRedSchduleData>.Instance.mCommonData.MDaydata;
                int allnum = data.MaxVideos - data.RemainVideos;
                UmengDisMgr.Instance.CountOnPeoples("divident_video_click", allnum.ToString());

                if (isSuccess)
                {
                    // Only a successful video adds one unit of progress, after which the
                    // remaining-count text, every item and the pushed values are refreshed.
                    Util.Singleton<ShareRedSchduleData>.Instance.AddVideoNumbers(1);
                    VideoBtn.transform.Find("Remains").GetComponent<Text>().text = string.Format("今日剩余:({0}/{1})", data.RemainVideos, data.MaxVideos);
                    UpdatreUI();

                    //正确结果发送
                    UmengDisMgr.Instance.CountOnPeoples("lhq_video_get", allnum.ToString());

                    //每次都推送一次
                    UpdatePush();

                    //今日提现状态
                    if (Util.Singleton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.RemainVideos < 1)//按钮不闪烁
                    {
                        VideoBtn.gameObject.GetComponent<Animator>().enabled = false;
                    }
                }
                else
                {
                    Debug.Log("视频播放失败");
                }
            });
        });
        string todayValue = Util.Singleton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.TodayRandomValue;
        // Once generated, the daily text is saved in MDaydata.TodayRandomValue, so later openings
        // reuse it while that value is set.
        if (todayValue != null)
        {
            TodayGetText.text = todayValue;
        }
        else
        {
            TodayGetText.text = RedSchduleVirtual.TodayGetInfo();
            Util.Singleton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.TodayRandomValue = TodayGetText.text;
            Util.Singleton<ShareRedSchduleData>.Instance.SaveCommonData();
        }
        WithdrawBtn.onClick.AddListener(() =>
        {
            RedSchduleVirtual.ShareSchdule_WithdrawBtn((isSuccess) =>
            {
                // The result flag is not checked; the full-quota message depends only on Alllevel
                // being at least 500.
                UmengDisMgr.Instance.CountOnPeoples("final_goal", null);

                //判断游戏的关卡是否满级
                if (MyGameInfo.instance.Alllevel >= 500)
                {
                    parentScene.ShowText("今日提现名额已满，请明天再来。");
                }
            });
        });

        ShareRedSchduleData.DayData mdata = Util.Singleton<ShareRedSchduleData>.Instance.mCommonData.MDaydata;
        VideoBtn.transform.Find("Remains").GetComponent<Text>().text = string.Format("今日剩余:({0}/{1})", mdata.RemainVideos, mdata.MaxVideos);
        //更新视图
        InitPanel();
        EnterPanelUpdate();

        UmengDisMgr.Instance.CountOnPeoples("lhq_showp", MyGameInfo.instance.levelAndTurn.ToString());
        UmengDisMgr.Instance.CountOnNumber("lhq_showu", MyGameInfo.instance.levelAndTurn.ToString());
    }

    private void InitPanel()
    {
        allShareConfigInfo = ShareConfigInfoMgr.GetInfoList();
        mDic_key_redSchduleItem = new Dictionary<int, ShareSchduleItem>(allShareConfigInfo.Count);
        foreach (var item in allShareConfigInfo)
        {
            var schduleItem = Instantiate(Prefab, Content, false).GetComponent<ShareSchduleItem>();
            // Dictionary.Add throws on a repeated key, so each config entry needs its own QuotaId.
            mDic_key_redSchduleItem.Add(item.QuotaId, schduleItem);

            schduleItem.SetClickTypeCall(() =>
            {
                Debug.Log("提现回调方法调用");
                // Only a click from the claim button, which sets isClickWD, gets past this check.
                // The withdraw key is then the GetMoneyKey entry at the tier's current withdraw
                // count.
                if (!MyGameInfo.isClickWD)
                {
                    return;
                }
                var times = Util.Singleton<ShareRedSchduleData>.Instance.GetWDTimes(item.QuotaId);
                RedSchduleVirtual.PushWithdraw(item.GetMoneyKey[times], (b) =>
                {
                    //可能存在多次请求后后来的提现成功覆盖了前一次状态
                    if (!MyGameInfo.isClickWD)
                    {
                        return;
                    }
                    if (b)
                    {
                        //全局标识
                        MyGameInfo.isClickWD = false;
                        // On success the tier is stored as withdrawn, the total withdrawal count
                        // rises, and the items redraw from the stored data.
                        Util.Singleton<ShareRedSchduleData>.Instance.UpdateWithdrawInfo(item.QuotaId, true);
                        MyGameInfo.instance.AllWithDraw += 1;
                        UmengDisMgr.Instance.CountOnPeoples("lhq_withdraw_get", (item.Value + "_" + MyGameInfo.instance.levelAndTurn).ToString());
                        UpdatreUI();
                        parentScene.ShowText("提现成功，请留意微信信息！");
                    }
                    else
                    {
                        // A refusal clears the flag and shows the claim button again.
                        MyGameInfo.isClickWD = false;
                        UpdatreUI();
                    }
                });
            }, () =>
            {
                Debug.Log(item.Value + ":还未达到领取条件");
            });
        }
        // The first refresh and push run only after every item is in the dictionary.
        UpdatreUI();
        UpdatePush();
    }

    /// <summary>
    /// 需要推送
    /// </summary>
    private void UpdatePush()
    {
        // This assumes at least three config entries and only pushes the first three. A tier that
        // has used every GetMoneyKey entry is skipped.
        for (int i = 0; i < 3; i++)
        {
            //拿到提领取状态和时间
            var wdTimes = Util.Singleton<ShareRedSchduleData>.Instance.GetWDTimes(allShareConfigInfo[i].QuotaId);
            if (wdTimes >= allShareConfigInfo[i].GetMoneyKey.Length)
            {
                continue;
            }
            var moneyKey = allShareConfigInfo[i].GetMoneyKey[wdTimes];
            // Progress within the current round is the stored schedule minus the withdrawals. For
            // example, 2.4 with 2 withdrawals pushes 0.4 × 100 = 40.
            var sliderValue = Util.Singleton<ShareRedSchduleData>.Instance.GetNowSchdule(allShareConfigInfo[i].QuotaId) - wdTimes;
            WeChatContral.Instance.PushCoins(moneyKey, sliderValue * 100, 0, (b) =>
            {
            });
            if (sliderValue >= 1)
            {
                UmengDisMgr.Instance.CountOnPeoples("lhq_withdraw_achieve", (allShareConfigInfo[i].Value + "_" + MyGameInfo.instance.levelAndTurn).ToString());
            }
        }
    }

    private void UpdatreUI()
    {
        // Each item redraws from the stored data rather than cached values, so this can run after
        // any change. For example, a schedule of 1.0 with no withdrawal gives 1 and shows the
        // claim button.
        foreach (var item in mDic_key_redSchduleItem)
        {
            int wdTimes = Util.Singleton<ShareRedSchduleData>.Instance.GetWDTimes(item.Key);
            var tempInfo = ShareConfigInfoMgr.GetInfo(item.Key);
            var sliderValue = Util.Singleton<ShareRedSchduleData>.Instance.GetNowSchdule(item.Key) - wdTimes;
            var isWD = Util.Singleton<ShareRedSchduleData>.Instance.IsWithdrawed(item.Key);
            item.Value.UpdateUI(sliderValue, tempInfo.Value, isWD, string.Format("{0}元奖励进度", tempInfo.Value));
            Debug.Log("index:" + wdTimes);
            Debug.Log("info:" + tempInfo.Value);
            Debug.Log("sliderValue:" + sliderValue);
            Debug.Log("itemkey:" + item.Key);
            Debug.Log("isWD:" + isWD.ToString());
        }
    }

    private void EnterPanelUpdate()
    {
        int scenelevel;
        int level;
        var sliderValue = RedSchduleVirtual.ShareSchdule_SliderValue(out scenelevel, out level);
        // The bar takes the returned fraction and the text shows scenelevel.
        SliderValue.fillAmount = sliderValue;//新的设置
        SliderText.text = string.Format("已通过{0}关", scenelevel);
    }

    public void OnClose()
    {
        // An interstitial is shown first only when HaveIntAd allows it for the current total
        // level; the panel closes either way.
        if (PuzzleMatchManager.instance.HaveIntAd("lhq_half_int", MyGameInfo.instance.Alllevel))
        {
            AdControl.Instance.ShowIntAd("lhq_half_int", null, null);
        }
        Close();
    }

    public void OnQuestion()
    {
        // The rules popup is filled with four fixed lines and given an empty callback, so the
        // button chosen there has no effect here.
        parentScene.OpenPopup<RedSchdule_Rule>("Popups/RulePanel", (popup) =>
        {
            List<string> mlist = new List<string>();
            mlist.Add("1.“零花钱”是《消星星极速版》给予玩家的广告收益回馈，玩家可通过观看广告领取奖励进度(100%可提现)；");
            mlist.Add("2.阶段目标的奖励进度达到100%时，可提现当前档位的奖励金额；");
            mlist.Add("3.阶段目标所有档位的金额可重复提现，不会消失；");
            mlist.Add("4.通过500关后，每天都可以提现一次终极目标奖励(无需看广告，可直接领取)");
            popup.EnterPanelUpdate(mlist, (t) =>
            {
            });
        }, true);
    }
}
