/*
 * Animates a number from a start value to a target value over a duration. The value is either
 * written into a UI Text or handed to a callback on each update. Each method builds a DOTween
 * sequence holding one float tween, killed automatically when it finishes, and some of them append
 * a completion action.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public static class DoTweenExtension
{
    /// <summary>
    /// 心跳动效果
    /// </summary>
    /// <param name="mtrans"></param>
    /// <param name="duration"></param>
    /// <param name="skipTimes"></param>
    /// <param name="skipSpeed"></param>
    public static void DoAnimation_heartbeat(this Transform mtrans, float duration, int skipTimes, float skipSpeed)
    {

    }

    /* 跳动文本 */
    public static void TextJump(this Text mtext, float oldtext, float newText, float durtion, Action onComplete)
    {
        Sequence sequence = DOTween.Sequence();
        // The sequence is killed on completion.
        sequence.SetAutoKill(true);
        sequence.Append(DOTween.To((value) =>
        {
            // Each update rewrites the text with the tweened value passed through GetFloat(1).
            mtext.text = value.GetFloat(1).ToString();
        }, oldtext, newText, durtion));
        // AppendCallback runs only after the preceding tween ends, so onComplete fires once the
        // final value has been written.
        sequence.AppendCallback(() =>
        {
            // The null check lets callers pass no completion action.
            if (onComplete != null) onComplete();
        });
    }

    /// <summary>
    /// 数字跳动
    /// </summary>
    /// <param name="startNumber"></param>
    /// <param name="targetNumber"></param>
    /// <param name="durtion"></param>
    public static void NumberJump(int startNumber, int targetNumber, float durtion, Action<int> callbackValue)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.SetAutoKill(true);
        sequence.Append(DOTween.To((value) =>
        {
            // The cast truncates, so 9.7 is reported as 9, and the same integer can reach the
            // callback on several frames in a row.
            callbackValue((int)value);
        }, startNumber, targetNumber, durtion));
    }

    /// <summary>
    /// 数字跳动
    /// </summary>
    public static void NumberJump(int startNumber, int targetNumber, float durtion, Action<int> callbackValue, Action onComplete)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.SetAutoKill(true);
        sequence.Append(DOTween.To((value) =>
        {
            callbackValue((int)value);
        }, startNumber, targetNumber, durtion));
        // Runs after the counting tween, once the last integer has been reported.
        sequence.AppendCallback(() =>
        {
            if (onComplete != null) onComplete();
        });
    }
    /// <summary>
    /// 数字跳动
    /// </summary>
    public static void NumberJump(float startNumber, float targetNumber, float durtion, Action<float> callbackValue)
    {
        // This overload passes unrounded float values and offers no completion hook.
        Sequence sequence = DOTween.Sequence();
        sequence.SetAutoKill(true);
        sequence.Append(DOTween.To((value) =>
        {
            callbackValue(value);
        }, startNumber, targetNumber, durtion));
    }
}
