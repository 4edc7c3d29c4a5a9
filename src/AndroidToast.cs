/*
 * Shows an Android toast through Unity's Java bridge. The text is logged first, so it still
 * appears in the log when a Java call throws and the empty catch drops the error.
 */
using UnityEngine;

/// <summary>
/// Android Toast
/// </summary>
public class AndroidToast
{
    public enum eToastType
    {
        /// <summary>
        /// These values are passed as the makeText duration argument, matching Android's
        /// LENGTH_SHORT (0) and LENGTH_LONG (1).
        /// </summary>
        eShort = 0,
        eLong = 1
    }

    /// <summary>
    /// Toast
    /// </summary>
    /// <param name="str"></param>
    /// <param name="type"></param>
    public static void Toast(string str, eToastType type)
    {
        Debug.Log("Toast:" + str);

        try
        {
            AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            // makeText needs a Context, so the current activity's application context is passed,
            // and the returned Toast is shown at once.
            toast.CallStatic<AndroidJavaObject>("makeText", activity.Call<AndroidJavaObject>("getApplicationContext"),str, (int)type).Call("show");
        }
        catch (System.Exception)
        {
        }
    }
}
