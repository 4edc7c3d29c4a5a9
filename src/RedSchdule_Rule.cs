/*
 * Shows a rules popup whose text lines come from the caller, reusing the Text children under
 * Content and cloning more when needed. EnterPanelUpdate stores a one-shot callback and fills the
 * lines. The close and know buttons wired in Start report which one was pressed, then close the
 * popup.
 */
using DalnoRa.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 规则说明
/// </summary>
public class RedSchdule_Rule : Popup
{
    /// <summary>
    /// 关闭
    /// </summary>
    [Tooltip("关闭按钮")]
    public Button CloseBtn;
    /// <summary>
    /// 我知道了
    /// </summary>
    [Tooltip("我知道了")]
    public Button KnowBtn;
    /// <summary>
    /// 文本内容
    /// </summary>
    [Tooltip("文本Content")]
    public Transform Content;
    /// <summary>
    /// 按钮类型
    /// </summary>
    public enum BtnClickType
    {
        Close = 0,
        Know = 1
    }

    /// <summary>
    /// 关闭回调事件
    /// </summary>
    private Action<BtnClickType> CloseActive;

    protected override void Start()
    {
        base.Start();
        // The know button is shown or hidden through the transform's canvas-group helpers,
        // depending on RedSchduleVirtual.IsShowKnowBtn.
        if (RedSchduleVirtual.IsShowKnowBtn)
        {
            KnowBtn.transform.ShowCanvasGroup();
        }
        else
        {
            KnowBtn.transform.HideCanvasGroup();
        }

        CloseBtn.onClick.AddListener(() =>
        {
            if (CloseActive != null)
            {
                CloseActive(BtnClickType.Close);
                // Clearing the callback after its first call means it fires at most once per
                // EnterPanelUpdate, whichever button is pressed.
                CloseActive = null;
            }
            Close();
        });
        KnowBtn.onClick.AddListener(() =>
        {
            if (CloseActive != null)
            {
                CloseActive(BtnClickType.Know);
                CloseActive = null;
            }
            Close();
        });
    }

    public void EnterPanelUpdate(List<string> mlist,Action<BtnClickType> closeClick)
    {
        CloseActive = closeClick;
        int count = Content.childCount;
        // Every existing line is hidden first, so an empty list leaves no lines visible.
        for (int i = 0; i < count; i++)
        {
            Content.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < mlist.Count; i++)
        {
            if (i < count)
            {
                Content.GetChild(i).gameObject.SetActive(true);
                Content.GetChild(i).GetComponent<Text>().text = mlist[i];
            }
            else
            {
                // Extra lines clone child 0, which was reactivated at index 0, so Content needs at
                // least one Text child. For example, 3 children and 5 lines reuse children 0–2 and
                // add two clones that remain for later calls.
                var go = Instantiate(Content.GetChild(0), Content, false);
                go.GetComponent<Text>().text = mlist[i];
            }
        }
    }
}
