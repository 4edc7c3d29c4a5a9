using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Runs web GET requests on a behaviour kept across scenes.
/// </summary>
public class MUniRxWWWRequest : MonoBehaviour
{
    public static MUniRxWWWRequest Instance { get; private set; }

    /// <summary>
    /// Makes the shared instance if there is none yet.
    /// </summary>
    public static void AutoInit()
    {
        if (Instance != null)
            return;
        var obj = new GameObject("MUniRxWWWRequest");
        DontDestroyOnLoad(obj);
        Instance = obj.AddComponent<MUniRxWWWRequest>();
    }

    /// <summary>
    /// GETs url; cb(text, true) on success, cb(error, false) on failure.
    /// </summary>
    public void GetWWW(string url, Action<string, bool> cb)
    {
        StartCoroutine(Get(url, cb));
    }

    private IEnumerator Get(string url, Action<string, bool> cb)
    {
        var request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
            cb?.Invoke(request.error, false);
        else
            cb?.Invoke(request.downloadHandler.text, true);
        request.Dispose();
    }
}
