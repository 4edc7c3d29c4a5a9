using System;
using System.Threading;
using UniRx;
using UnityEngine;

/// <summary>
/// GetGameTime reads NowTime from another clock type, not the fields this component advances.
/// </summary>
public class GameClock : MonoBehaviour
{
    /// <summary>
    /// 获取服务器时间
    /// </summary>
    public static DateTime GetGameTime
    {
        get
        {
            return Tool.Utils.Time.GameClock2.GameClock.NowTime;
        }
    }

    /// <summary>
    /// 是否用本地时间
    /// </summary>
    static bool IsUseLocalTime = true;

    static Thread mClockThread;

    /// <summary>
    /// 服务器时间戳
    /// </summary>
    static DateTime mServerTime;

    /// <summary>
    /// 时间回调
    /// </summary>
    static System.Action<bool> dele;

    /// <summary>
    /// 初始化时间
    /// </summary>
    /// <param name="isComplete"></param>
    [System.Obsolete("已弃用")]
    public static void Init(System.Action<bool> isComplete=null)
    {
        // Each instance advances the same static fields, so a second Init doubles the rate at
        // which the clock runs.
        GameObject gameObject = new GameObject("GameClock");
        gameObject.AddComponent<GameClock>();
        DontDestroyOnLoad(gameObject);
        CheckServerTime(isComplete);
    }
    /// <summary>
    /// 检查时间
    /// </summary>
    /// <param name="isComplete"></param>
    [System.Obsolete("已弃用")]
    public static void CheckServerTime(System.Action<bool> isComplete=null)
    {
        GetServerTime((time, mBool) =>
        {
            Debug.LogError("异常:" + time + "//" + mBool.ToString());
            // On failure only ServerTimeFaild is set. ServerTimeSuccess keeps its previous value.
            if (mBool == false)
            {
                isRun = false;
                ServerTimeFaild.Value = true;
                if (isComplete != null)
                    isComplete(false);
                return;
            }

            isRun = true;
            Debug.Log("当前时间戳: " + time);
            // An empty response sets ServerTimeFaild and reaches isComplete(false).
            if (!time.IsNullOrEmpty())
            {
                mServerTime = (time).AutoCheckString().TryParseDouble().TimestampToDateTimeOnMillisecons();
                Debug.LogError(mServerTime);
                InitGameTime();
                // This is set after InitGameTime, so FixedUpdate never ticks with unset fields.
                ServerTimeSuccess.Value = true;
            }
            else
            {
                ServerTimeFaild.Value = true;
            }

            if (isComplete != null)
                isComplete(!time.IsNullOrEmpty());
           
        });
    }
    /// <summary>
    /// 状态
    /// </summary>
    public static ReactiveProperty<bool> ServerTimeSuccess = new ReactiveProperty<bool>(false);
    /// <summary>
    /// 失败
    /// </summary>
    public static ReactiveProperty<bool> ServerTimeFaild = new ReactiveProperty<bool>(false);
    /// <summary>
    /// 从服务器当中获取当前时间
    /// </summary>
    /// <param name="netSuccessed"></param>
    [System.Obsolete("已弃用")]
    static void GetServerTime(Action<string,bool> netSuccessed)
    {
        MUniRxWWWRequest.AutoInit();
        MUniRxWWWRequest.Instance.GetWWW("http://clock.example/api/apps/game/timestamp.action", netSuccessed);
    }

    /// <summary>
    /// 游戏内时间定时器
    /// </summary>
    static bool isRun = false;


    /// <summary>
    /// 初始化启动时间
    /// </summary> 
    [System.Obsolete("已弃用")]
    static void InitGameTime()
    {
        // Copies the parts into separate counters. mServerTime itself is never advanced.
        millisecond = mServerTime.Millisecond;//2.将系统时间的毫秒赋值给变量millisecond;
        second = mServerTime.Second; //3.将系统时间的秒赋值给变量second;
        minute = mServerTime.Minute;//4.将系统时间的分钟赋值给变量minute;
        hour = mServerTime.Hour;//5.将系统时间的小时赋值给变量hour;
        day = mServerTime.Day;//6.将系统时间的日赋值给变量day;
        month = mServerTime.Month;//7.将系统时间的月赋值给变量month;
        year = mServerTime.Year;//8.将系统时间的年赋值给变量year;
    }
    /// <summary>
    /// 毫秒
    /// </summary>
    static int millisecond;
    /// <summary>
    /// 秒
    /// </summary>
    static int second;
    /// <summary>
    /// 分钟
    /// </summary>
    static int minute;
    /// <summary>
    /// 小时
    /// </summary>
    static int hour;
    /// <summary>
    /// 天
    /// </summary>
    static int day;
    /// <summary>
    /// 月
    /// </summary>
    static int month;
    /// <summary>
    /// 年
    /// </summary>
    static int year;

    void FixedUpdate()
    {
        // Nothing advances until a timestamp has been parsed.
        if (ServerTimeSuccess.Value == false)
            return;

        // Assumes the default 20 ms fixed step. Dividing by timeScale keeps real-time pace: at
        // timeScale 2 there are 100 steps of 10 ms per real second, at 0.5 25 steps of 40 ms. While
        // paused (timeScale 0) no step advances it.
        if (Time.timeScale > 0)
            millisecond += (int)(20 / Time.timeScale);
        if (millisecond >= 1000)
        {//如果满1000毫秒，则进位;
            // Subtracting keeps the overflow, so 990 + 20 gives 10, not 0.
            millisecond -= 1000;
            second++;
            if (second >= 60)
            {//如果满60秒，则进位;
                second = 0; minute++;
                if (minute >= 60)
                {//如果满60分钟，则进位;
                    minute = 0; hour++;
                    if (hour >= 24)
                    {//如果满24小时，则进位;
                        hour = 0; day++;
                        // Past the last day of the month, e.g. day 29 of a 28-day February, it
                        // rolls to day 1 of the next month.
                        if (day > DateTime.DaysInMonth(year, month))
                        { //如果过了本月最后一天，则进位;
                            day = 1; month++;
                            // Month 12 rolls to month 1 of the next year.
                            if (month >= 13)
                            {//如果满12月，则进位;
                                month = 1; year++;
                            }
                        }
                    }
                }
            }
        }
    }
}
