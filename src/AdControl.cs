using System;

/// <summary>
/// The game's ad calls, handed on to the ad network SDK. A watched rewarded video counts in
/// MyGameInfo.AllVideo before its reward runs.
/// </summary>
public class AdControl
{
    public static AdControl Instance
    {
        get { return Util.Singleton<AdControl>.Instance; }
    }

    /// <summary>
    /// Rewarded video: onReward when it was watched, onFail when not; onClose after either.
    /// </summary>
    public void ShowRwAd(string id, Action onReward, Action onFail = null, Action onClose = null)
    {
        AdNetwork.ShowRewardedVideo(id, watched =>
        {
            if (watched)
            {
                MyGameInfo.instance.AllVideo += 1;
                onReward?.Invoke();
            }
            else
            {
                onFail?.Invoke();
            }
            onClose?.Invoke();
        });
    }

    /// <summary>
    /// Interstitial; onClose runs once it has been shown (onFail is kept for the callers).
    /// </summary>
    public void ShowIntAd(string id, Action onClose = null, Action onFail = null)
    {
        AdNetwork.ShowInterstitial(id);
        onClose?.Invoke();
    }

    public void ShowBanner()
    {
        AdNetwork.ShowBanner();
    }

    public void HideBanner()
    {
        AdNetwork.HideBanner();
    }

    /// <summary>
    /// Native (message) ad at the given place; onShow runs once it is shown.
    /// </summary>
    public void ShowMessageAd(string id, int x = 0, int y = 0, Action onShow = null, Action onClose = null, Action onFail = null)
    {
        AdNetwork.ShowNative(id);
        onShow?.Invoke();
    }

    public void HideMessageAd()
    {
        AdNetwork.HideNative();
    }

    public void ShowSplash()
    {
        AdNetwork.ShowSplash();
    }

    /// <summary>
    /// 隐私协议
    /// </summary>
    public void ShowProtocol()
    {
        AdNetwork.OpenPage("protocol");
    }

    /// <summary>
    /// 用户协议
    /// </summary>
    public void ShowUser()
    {
        AdNetwork.OpenPage("user");
    }
}
