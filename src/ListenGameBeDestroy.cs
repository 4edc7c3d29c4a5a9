/*
 * Each AutoInit call creates a new persistent GameObject carrying this component. The static
 * GameIsBeDestroy flag starts false, and nothing in this class changes it.
 */
using UniRx;
using UnityEngine;

public class ListenGameBeDestroy : MonoBehaviour
{
    public static ReactiveProperty<bool> GameIsBeDestroy = new ReactiveProperty<bool>(false);

    public static void AutoInit()
    {
        GameObject gameObject = new GameObject("ListenGameBeDestroy");
        gameObject.AddComponent<ListenGameBeDestroy>();
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
    }
}
