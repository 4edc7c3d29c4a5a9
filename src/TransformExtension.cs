using UnityEngine;

/// <summary>
/// Shows or hides an object through a CanvasGroup, added when missing.
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// Visible and clickable.
    /// </summary>
    public static void ShowCanvasGroup(this Transform transform)
    {
        SetCanvasGroup(transform, true);
    }

    /// <summary>
    /// Invisible and not clickable.
    /// </summary>
    public static void HideCanvasGroup(this Transform transform)
    {
        SetCanvasGroup(transform, false);
    }

    private static void SetCanvasGroup(Transform transform, bool show)
    {
        var group = transform.GetComponent<CanvasGroup>();
        if (group == null)
            group = transform.gameObject.AddComponent<CanvasGroup>();
        group.alpha = show ? 1 : 0;
        group.interactable = show;
        group.blocksRaycasts = show;
    }
}
