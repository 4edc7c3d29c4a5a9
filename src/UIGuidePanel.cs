/*
 * Popup that runs one tutorial step: a hole overlay around a target, a bouncing finger pointer and
 * a line of text. Awake finds the GuideView among the children, inactive ones included, and
 * records hintObj's local position. Start gives the finger its own canvas sorting. The show and
 * close methods toggle the overlay and finger, sharing one looping tween that OnDestroy kills.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UniRx;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using UnityEngine.Events;
using ChartAndGraph;
using EasyMobile;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Popups;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.SceneManagement;
using Spine;
using UnityEngine.Sprites;
using Debug = UnityEngine.Debug;
using Toggle = UnityEngine.UI.Toggle;

/// <summary>
/// 正式关等弹窗用面板
/// </summary>
public class UIGuidePanel : Popup
{
    public GuideView guideView;
    public Image finger;
    public Tween tween;

    public RectTransform defultRect;

    public Text txtStr;


    public GameObject clickGoOn;

    public GameObject hintObj;
    [HideInInspector] public Vector3 posy;

    protected override void Awake()
    {
        base.Awake();
        // Passing true also finds the GuideView while it is inactive, which it is until
        // ShowGuideView runs.
        guideView = GetComponentInChildren<GuideView>(true);
        posy = hintObj.transform.localPosition;
    }

    protected override void Start()
    {
        base.Start();
        // The finger must carry a Canvas, since the result is used unchecked.
        Canvas _guideMiniCanvas = finger.gameObject.GetComponent<Canvas>();
        // With overrideSorting on the UI layer at order 20, the finger draws above canvases on
        // that layer with lower orders.
        _guideMiniCanvas.overrideSorting = true;
        _guideMiniCanvas.sortingLayerName = "UI";
        _guideMiniCanvas.sortingOrder = 20;
    }

    public void ShowGuideView(RectTransform rect)
    {
        guideView.gameObject.SetActive(true);
        guideView.SetTargetRect(rect);
    }

    public void CloseGuideView()
    {
        guideView.gameObject.SetActive(false);
    }

    public void StartFingerAnim(Transform transform, Vector3 offset = default)
    {
        // Uses the transform's world position, so the pointer does not follow the target if it
        // moves later.
        StartFingerAnim(transform.position, offset);
    }

    public void StartFingerAnim(Vector3 pos, Vector3 offset = default)
    {
        finger.gameObject.SetActive(true);
        finger.transform.position = pos + offset;
        // Kills the old loop first, so only one tween moves the finger. The new tween bounces 0.2
        // right and 0.2 down from the placed point every 0.5 s.
        tween?.Kill();
        tween = finger.transform.DOMove(finger.transform.position + new Vector3(0.2f, -0.2f), 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    public void CloseFingerAnim()
    {
        if (!finger.gameObject.activeSelf) return;
        finger.gameObject.SetActive(false);
        tween?.Kill();
    }

    public void SetText(string str)
    {
        txtStr.text = str;
    }

    private void OnDestroy()
    {
        tween?.Kill();
    }
}
