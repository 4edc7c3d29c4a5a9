// Stand-in for the Umeng analytics service wrapper (own code): logs each event instead of sending it.
using UnityEngine;

public class UmengDisMgr
{
    private static UmengDisMgr instance;

    public static UmengDisMgr Instance
    {
        get
        {
            if (instance == null) instance = new UmengDisMgr();
            return instance;
        }
    }

    /// <summary>Event counted once per user.</summary>
    public void CountOnPeoples(string id, string value = null)
    {
        Debug.Log("[Umeng] CountOnPeoples " + id + (value == null ? "" : " = " + value));
    }

    /// <summary>Event counted each time.</summary>
    public void CountOnNumber(string id, string value)
    {
        Debug.Log("[Umeng] CountOnNumber " + id + (value == null ? "" : " = " + value));
    }
}
