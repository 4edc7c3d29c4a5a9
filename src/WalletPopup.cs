/*
 * Withdrawal popup for red-packet progress. Awake loads the schedule table through
 * RedSchduleInfoMgr and draws the UI. Start wires the buttons and toggles, selects the 0.3 amount,
 * shows an ad and redraws on every GameRmbUpdate. UpdateUI unlocks at most one of three small
 * amounts by withdrawal count and picks the first line not yet withdrawn. OnWD checks the balance
 * and the selected amount against that line, then sends the withdrawal and marks the line done on
 * success.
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

using EasyExcelGenerated;
using DalnoRa.Game.Scenes;
using Object = UnityEngine.Object;

public class WalletPopup : Popup
{
    [Tooltip("关闭按钮")]
    public Button CloseBtn; // 关闭按钮

    [Tooltip("问号按钮")]
    public Button QuestionBtn; // 问号按钮

    public Text txtIcon;
    public Text txtCondition;
    public Text txtPro;

    public Toggle tgl20;
    public Toggle tgl50;
    public Toggle tgl100;

    public Toggle tgl03;
    public Toggle tgl04;
    public Toggle tgl05;
    public Button btnWD;
    public Button btnUser;
    public Button btnProtocol;
    public Image imgPro;
    /// <summary>
    /// Selected amount, set by the toggle handlers to 0.3, 0.4, 0.5, 100, 150 or 200. OnWD compares
    /// it with the balance and with info.lines.
    /// </summary>
    float icon = 0;
    List<RedSchduleTabel> allConfigInfos;
    /// <summary>
    /// Set by UpdateUI to the first line in table order that is not withdrawn. If none is left, it
    /// keeps the last line the loop looked at.
    /// </summary>
    RedSchduleTabel info;

    protected override void Start()
    {
        base.Start();

        CloseBtn.onClick.AddListener(CloseBtnLogic); //关闭按钮监听
        QuestionBtn.onClick.AddListener(QuestionBtnLogic);
        btnWD.onClick.AddListener(OnWD);
        tgl20.onValueChanged.AddListener(OnTgl20);
        tgl50.onValueChanged.AddListener(OnTgl50);
        tgl100.onValueChanged.AddListener(OnTgl100);
        tgl03.onValueChanged.AddListener(OnTgl03);
        tgl04.onValueChanged.AddListener(OnTgl04);
        tgl05.onValueChanged.AddListener(OnTgl05);
        btnUser.onClick.AddListener(OnUser);
        btnProtocol.onClick.AddListener(OnProtocol);
        txtCondition.gameObject.SetActive(false);
        txtIcon.text = $"{MyGameInfo.instance.GameRmb.ToString("f2")}<size=22>元</size>";
        // Switching off and then on raises a change event even when the toggle started on, so the
        // toggle's listeners run.
        tgl03.isOn = false;
        tgl03.isOn = true;
        icon = 0.3f;
        ShowAD();

        // AddTo(this) ends the subscription when this popup is destroyed.
        MyGameInfo.instance.GameRmbUpdate.Subscribe(b =>
        {
            UpdateUI();
        }).AddTo(this);


        UmengDisMgr.Instance.CountOnPeoples("withdraw_showp", MyGameInfo.instance.levelAndTurn.ToString());
        UmengDisMgr.Instance.CountOnNumber("withdraw_showu", MyGameInfo.instance.levelAndTurn.ToString());
    }
    void OnProtocol()
    {
        AdControl.Instance.ShowProtocol();
        HintVideo();
    }
    /// <summary>
    /// Sets isVedioing for two seconds after the user or protocol page opens. The timer is not tied
    /// to this popup, so it still clears the flag after the popup closes.
    /// </summary>
    void HintVideo()
    {
        MyGameInfo.instance.isVedioing = true;
        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ =>
        {
            MyGameInfo.instance.isVedioing = false;
        });
    }
    void OnUser()
    {
        AdControl.Instance.ShowUser();
        HintVideo();
    }
    protected override void Awake()
    {
        base.Awake();
        // Runs in Awake, before Start wires anything, so the first draw uses the table as loaded.
        InitPanel(); //红包进度面板
    }


    private void QuestionBtnLogic()
    {
        parentScene.OpenPopup<RedSchdule_Rule>("Popups/RulePanel", delegate(RedSchdule_Rule popup)
        {
            List<string> demandStr = new List<string>();
            demandStr.Add("1.通过指定关卡可解锁相应的红包；");
            demandStr.Add("2.观看视频广告、通关、消除方块都可以增长红包进度；");
            demandStr.Add("3.红包进度达到100%时可提现；");
            demandStr.Add("4.当前红包进度达到100%时，下一档红包进度才会增加。");
            popup.EnterPanelUpdate(demandStr, delegate(RedSchdule_Rule.BtnClickType type) { });

        }, true);
    }

    private void CloseBtnLogic()
    {
        // ShowIntAd is called only when PuzzleMatchManager allows the "tx_half_int" slot for the
        // current total level.
        if (PuzzleMatchManager.instance.HaveIntAd("tx_half_int", MyGameInfo.instance.Alllevel))
        {
            AdControl.Instance.ShowIntAd("tx_half_int",null,null);
        }

        Close(); //关闭面板
        
        
        
        
        
        // Hides the message ad that ShowAD opened in Start.
        HintAD();
    }

    private void InitPanel()
    {
        allConfigInfos = RedSchduleInfoMgr.RedSchdule.GetTabelAllInfo();
        if (allConfigInfos == null)
        {
            UnityEngine.Debug.LogError("红包进度配置为空");
            return;
        }

        UpdateUI();
    }

    void SendWDInfo(RedSchduleTabel info, int nowLevel)
    {
        // Does nothing for a withdrawn line or one with a null key. Otherwise it sends the line's
        // progress as a percent, so 0.85 becomes 85, and reports withdraw_achieve once the
        // progress reaches 1. UpdateUI calls it on every redraw.
        bool isWDed = RedSchduleInfoMgr.RedSchdule.IsWithdrawed(info.linesId);
        string iconStr = info.withDrawKey;
        if (!isWDed && iconStr != null)
        {
            float nowSchdule = RedSchduleInfoMgr.RedSchdule.GetSchdule(info.linesId);
            //记录用户提现
            WeChatContral.Instance.PushCoins(info.withDrawKey, nowSchdule * 100, nowLevel, (b) =>
            {
            });
            string condStr = $"{info.linesId}_{info.lines}_{MyGameInfo.instance.levelAndTurn.ToString()}";
            if (nowSchdule >= 1)
            {
                UmengDisMgr.Instance.CountOnPeoples("withdraw_achieve", condStr);
            }
        }
        
    }

    void SetTgl(Toggle tgl, bool active)
    {
        // Each toggle needs the children imgLock, imgTimes and imgTimes/txtTimes, since Find
        // results are used unchecked.
        tgl.transform.Find("imgLock").gameObject.SetActive(!active);
        tgl.transform.Find("imgTimes").gameObject.SetActive(active);
    }

    public void UpdateUI()
    {
        var wdTimes = RedSchduleInfoMgr.RedSchdule.MCommonData.WDTimes;
        // The withdrawal count opens one tier for each ten: 0 to 9 opens 0.3, 10 to 19 opens 0.4,
        // 20 to 29 opens 0.5, and 30 or more opens none. For example, 13 opens 0.4 and shows 7
        // remaining.
        if (wdTimes < 10)
        {
            SetTgl(tgl03, true);
            SetTgl(tgl04, false);
            SetTgl(tgl05, false);
            tgl03.transform.Find("imgTimes/txtTimes").GetComponent<Text>().text =
                $"剩余{10 - wdTimes}次";
        }
        else if (wdTimes >= 10 && wdTimes < 20)
        {
            SetTgl(tgl03, false);
            SetTgl(tgl04, true);
            SetTgl(tgl05, false);
            tgl04.transform.Find("imgTimes/txtTimes").GetComponent<Text>().text =
                $"剩余{20 - wdTimes}次";
        }
        else if (wdTimes >= 20 && wdTimes < 30)
        {
            SetTgl(tgl03, false);
            SetTgl(tgl04, false);
            SetTgl(tgl05, true);
            tgl05.transform.Find("imgTimes/txtTimes").GetComponent<Text>().text =
                $"剩余{30 - wdTimes}次";
        }
        else
        {
            SetTgl(tgl03, false);
            SetTgl(tgl04, false);
            SetTgl(tgl05, false);
        }

        // Stays 0 when every line is withdrawn, so the bar and label then show empty.
        float nowSchdule = 0;
        for (int i = 0; i < allConfigInfos.Count; i++)
        {
            info = allConfigInfos[i];
            if (!RedSchduleInfoMgr.RedSchdule.IsWithdrawed(info.linesId))
            {
                // Progress is a fraction: fillAmount uses it as is, and the label multiplies it by
                // 100, so 0.756 shows as 75.60%.
                nowSchdule = RedSchduleInfoMgr.RedSchdule.GetSchdule(info.linesId);
                SendWDInfo(info, MyGameInfo.instance.Alllevel);
                break;
            }
        }

        imgPro.fillAmount = nowSchdule;

        txtPro.text = $"{(nowSchdule * 100).ToString("f2")}%";
    }

    void OnWD()
    {
        // The balance is checked first for every amount, the large ones included.
        if (MyGameInfo.instance.GameRmb < icon)
        {
            this.parentScene.ShowText("余额不足。");
            return;
        }

        // A withdrawal goes ahead only when the selected amount equals the current line's amount
        // and that line's progress is full.
        if (icon == info.lines)
        {
            if (RedSchduleInfoMgr.RedSchdule.GetSchdule(info.linesId) < 1)
            {
                this.parentScene.ShowText("提现进度不足。");
                return;
            }

            if (info.withDrawKey != null && info.withDrawKey.Length > 0)
            {
                // The line is marked withdrawn only after a successful push; a failure leaves the
                // state unchanged. The button waits for the answer, so one tap sends one request.
                btnWD.interactable = false;
                RedSchduleVirtual.PushWithdraw(info.withDrawKey, delegate(bool pushState)
                {
                    btnWD.interactable = true;
                    if (pushState)
                    {
                        // 提现成功的Log
                        parentScene.ShowText("提现成功，请留意微信信息！");
                        // Marking the line withdrawn and redrawing moves info on to the next line
                        // that is not withdrawn.
                        RedSchduleInfoMgr.RedSchdule.UpdateWithdrawInfo(info.linesId, true);
                        MyGameInfo.instance.AllWithDraw += 1;

                        string condStr = $"{info.linesId}_{info.lines}_{MyGameInfo.instance.levelAndTurn.ToString()}";
                        UmengDisMgr.Instance.CountOnPeoples("withdraw_get", condStr);
                        UpdateUI();
                    }
                });
            }
        }
        else
        {
            // A mismatched amount of 100 opens WDHintPopup on PuzzleMatchManager's scene; any
            // other mismatch only shows a text message.
            if (icon == 100)
            {
                PuzzleMatchManager.instance.scene.OpenPopup<WDHintPopup>("Popups/WDHintPopup", null, true);
                
            }
            else
            {
                this.parentScene.ShowText("请先提现上一额度。");
            }
        }
    }

    /// <summary>
    /// Sets 100 when switched on; hides txtCondition only when switched off.
    /// </summary>
    void OnTgl20(bool arg0)
    {
        if (arg0)
        {
            icon = 100;
        }
        else
        {
            txtCondition.gameObject.SetActive(false);
        }
    }

    void OnTgl50(bool arg0)
    {
        if (arg0)
        {
            icon = 150;
            txtCondition.gameObject.SetActive(false);
        }
    }

    void OnTgl100(bool arg0)
    {
        if (arg0)
        {
            icon = 200;
            txtCondition.gameObject.SetActive(false);
        }
    }

    void OnTgl05(bool arg0)
    {
        if (arg0)
        {
            icon = 0.5f;
            // Picking 0.5 before 20 withdrawals shows a message and switches tgl03 off and on, so
            // OnTgl03 sets icon back to 0.3.
            if (RedSchduleInfoMgr.RedSchdule.MCommonData.WDTimes < 20)
            {
                this.parentScene.ShowText("请先提现上一档额度。");
                tgl03.isOn = false;
                tgl03.isOn = true;
            }
        }
    }

    void OnTgl04(bool arg0)
    {
        if (arg0)
        {
            icon = 0.4f;
            // The same rule as OnTgl05 with a limit of 10: picking 0.4 earlier falls back to 0.3
            // through tgl03.
            if (RedSchduleInfoMgr.RedSchdule.MCommonData.WDTimes < 10)
            {
                this.parentScene.ShowText("请先提现上一档额度。");
                tgl03.isOn = false;
                tgl03.isOn = true;
            }
        }
    }

    void OnTgl03(bool arg0)
    {
        if (arg0)
        {
            icon = 0.3f;
        }
    }

    void ShowAD()
    {
        // Shows the "msg" message ad and hides the banner while the popup is open. The banner is
        // not shown again in HintAD.
        AdControl.Instance.ShowMessageAd("msg");
        AdControl.Instance.HideBanner();
    }

    void HintAD()
    {
        AdControl.Instance.HideMessageAd();
    }
}
