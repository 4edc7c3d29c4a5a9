/*
 * Mirrors the app's pause state into a static reactive flag. AutoInit spawns a persistent host
 * object, and OnApplicationPause sets the flag false on pause and true on resume.
 */
using UniRx;
using UnityEngine;

public class ListenGameRunState : MonoBehaviour
{
    public static ReactiveProperty<bool> GameStatue_RunForward = new ReactiveProperty<bool>(true);

    public static void AutoInit()
    {
        GameObject gameObject = new GameObject("ListenGameRunState");
        gameObject.AddComponent<ListenGameRunState>();
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationPause(bool isPaused)
    {
        GameStatue_RunForward.Value = !isPaused;
    }
}
