/*
 * Plays a progress-gain popup. SetPanelInfo shows the added percentage, waits half a second, then
 * animates a fill image and its percentage text from the start value to the target, revealing the
 * close button only when the fill ends. Start plays a sound, shows a message ad, hides the banner
 * and sets MyGameInfo.isOpenRed. Closing clears that flag, closes the popup, reports
 * ClickType.Close to the stored callback and hides the message ad.
 */
using DG.Tweening;
using DalnoRa.Core;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SchduleWD_2 : Popup
{
    /// <summary>
    /// 进度增加值
    /// </summary>
    [Tooltip("进度增加值")]
    public Text SchduleAddValue;
    /// <summary>
    /// 进度值
    /// </summary>
    [Tooltip("进度值")]
    public Image SliderValue;
    /// <summary>
    /// 进度值文本
    /// </summary>
    [Tooltip("进度值文本")]
    public Text SliderText;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    [Tooltip("关闭按钮")]
    public Button CloseBtn;

    private Action<ClickType> mActive;

    protected override void Start()
    {
        base.Start();
        //按钮添加监听
        CloseBtn.onClick.AddListener(() =>
        {
            MyGameInfo.isOpenRed = false;
            Close();
            if (mActive != null)
            {
                mActive(ClickType.Close);
            }
            HintAD();
        });
        SoundManager.instance.PlaySound("Red", false);

        ShowAD();

        //红包页面弹出标识
        MyGameInfo.isOpenRed = true;
    }

    public enum ClickType
    {
        Close = 0,
    }

    public void SetPanelInfo(float startValue, float targetValue, Action<ClickType> clickType)
    {
        this.mActive = clickType;

        // The gain is taken before any wrapping, so it shows the full difference: 1.8 to 2.1
        // displays +30.00%.
        var addValue = targetValue - startValue;
        // Values above 1 are wrapped into a single bar. If the wrapped target falls below the
        // start, as when 1.8 and 2.1 become 0.8 and 0.1, the bar fills only up to 1.
        if (startValue > 1)
        {
            startValue %= 1;//取余
            targetValue %= 1;
        }
        if (startValue > targetValue)
        {
            targetValue = 1;
        }
        SchduleAddValue.text = string.Format("+{0}%", (addValue * 100).ToString("0.00"));

        // At half a bar per second, the 0.8 to 1 run lasts 0.4 s.
        float fillSpeed = 0.5f;
        var durTime = (targetValue - startValue) / fillSpeed;
        SliderValue.fillAmount = startValue;
        SliderText.text = string.Format("{0}%", (startValue * 100).ToString("0.00"));
        CloseBtn.transform.HideCanvasGroup();
        // AddTo(this) ties the delayed subscription to this component, so it is disposed when the
        // popup is destroyed.
        Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
        {
            SliderValue.DOFillAmount(targetValue, durTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                CloseBtn.transform.ShowCanvasGroup();
            });

            //数值变化
            DoTweenExtension.NumberJump(startValue * 100, targetValue * 100, durTime, (mvalue) =>
            {
                // The text is clamped at 100% because a start not above 1 skips wrapping, and a
                // target such as 1.2 would then count past 100.
                if (mvalue > 100)
                {
                    mvalue = 100;
                }
                SliderText.text = string.Format("{0}%", mvalue.ToString("0.00"));
            });
        }).AddTo(this);

    }
    void ShowAD()
    {
        AdControl.Instance.ShowMessageAd("msg", 0, 0, null, null, null);
        AdControl.Instance.HideBanner();
    }

    void HintAD()
    {
        AdControl.Instance.HideMessageAd();
    }
}
