/*
 * Displays one reward tier: a fill bar with percentage text, an amount label, a description and
 * two buttons. Button 1 is the claim button; button 0 shows the not-ready or claimed state. The
 * owner passes callbacks through SetClickTypeCall and redraws the item through UpdateUI. A claim
 * click sets MyGameInfo.isClickWD, hides the claim button and runs the yes callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 进度条  （初级  40%）
/// [可领   提现入口]/阶段目标
/// </summary>
public class ShareSchduleItem : MonoBehaviour
{
    /// <summary>
    /// 进度条进度
    /// </summary>
    [Tooltip("进度")]
    public Image SliderValue;
    /// <summary>
    /// 进度值文本
    /// </summary>
    [Tooltip("进度文本")]
    public Text SliderText;
    /// <summary>
    /// 提现按钮
    /// </summary>
    [Tooltip("提现按钮")]
    public Button[] WithdrawBtns;
    /// <summary>
    ///  金额
    /// </summary>
    [Tooltip("金额")]
    public Text RmbText;
    /// <summary>
    /// 进度条 下面的描述
    /// </summary>
    [Tooltip("进度条下方的描述")]
    public Text SliderDownDir;
    private Action clickYes;
    private Action clickNo;
    private const string mFullSlidetText = "100%";
    private void Start()
    {
        WithdrawBtns[0].onClick.AddListener(() =>
        {
            // The index-0 button runs the no callback, so SetClickTypeCall must be called before
            // this button can be clicked.
            clickNo();
        });
        WithdrawBtns[1].onClick.AddListener(() =>
        {
            MyGameInfo.isClickWD = true;
            WithdrawBtns[1].transform.HideCanvasGroup();
            Debug.Log("零花钱提现点击");
            clickYes();
        });
    }

    public void SetClickTypeCall(Action yes, Action no)
    {
        this.clickYes = yes;
        this.clickNo = no;
    }

    public void UpdateUI(float mslidervalue, float mrmb, bool isWithdrawed, string sliderDownDir = null)
    {
        //如果已领取
        if (isWithdrawed)
        {
            // A withdrawn tier hides the whole item; otherwise the item is shown.
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }

        if (isWithdrawed)
        {
            WithdrawBtns[0].transform.ShowCanvasGroup();//做一个已领取的按钮
            WithdrawBtns[1].transform.HideCanvasGroup();
        }
        else
        {
            // A progress of 1 or more makes the claim button the visible one.
            if (mslidervalue >= 1)
            {
                //可领取状态
                WithdrawBtns[1].transform.ShowCanvasGroup();
                WithdrawBtns[0].transform.HideCanvasGroup();
            }
            else
            {
                WithdrawBtns[0].transform.ShowCanvasGroup();
                WithdrawBtns[1].transform.HideCanvasGroup();
            }
        }

        this.SliderValue.DOFillAmount(mslidervalue, 1).SetEase(Ease.Linear);
        if (mslidervalue >= 1)
        {
            SliderText.text = mFullSlidetText;
        }
        else
        {
            // The count starts from the number currently shown, read by dropping the last
            // character, so SliderText must end in one suffix character after a parseable number.
            // For example, "40.000%" at 0.65 counts from 40 to 65 over one second.
            DoTweenExtension.NumberJump(float.Parse(SliderText.text.Substring(0, SliderText.text.Length-1)), mslidervalue * 100, 1, (mvalue) =>
            {
                SliderText.text = string.Format("{0}%", mvalue.ToString("0.000"));
            });
        }
        RmbText.text = string.Format("{0}元", mrmb);

        // An empty or null description leaves the previous text in place.
        if (!string.IsNullOrEmpty(sliderDownDir))
        {
            SliderDownDir.text = sliderDownDir;
        }
    }
}
