using System;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;

namespace Tool.Utils.Time.GameClock2
{
    /// <summary>
    /// The server clock: asks the time server (clockUrl in Resources/settings.json) for the
    /// current Unix time in milliseconds.
    /// </summary>
    public static class GameClock
    {
        /// <summary>
        /// The server time at its last answer; default(DateTime) until the server has answered.
        /// </summary>
        public static ReactiveProperty<DateTime> ServerDateTime = new ReactiveProperty<DateTime>(default(DateTime));

        /// <summary>
        /// Real time since the last answer.
        /// </summary>
        private static readonly System.Diagnostics.Stopwatch sinceAnswer = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// The server time plus the real time passed since it arrived; the device time before.
        /// </summary>
        public static DateTime NowTime
        {
            get
            {
                if (ServerDateTime.Value == default(DateTime))
                    return DateTime.Now;
                return ServerDateTime.Value + sinceAnswer.Elapsed;
            }
        }

        /// <summary>
        /// Asks for the server time, unless it has already arrived.
        /// </summary>
        public static void Init()
        {
            if (ServerDateTime.Value == default(DateTime))
                CheckServerTime(null);
        }

        /// <summary>
        /// Asks the time server; sets ServerDateTime and calls cb(true) on an answer, cb(false)
        /// when there is none.
        /// </summary>
        public static void CheckServerTime(Action<bool> cb)
        {
            MUniRxWWWRequest.AutoInit();
            MUniRxWWWRequest.Instance.GetWWW(ClockUrl(), (text, ok) =>
            {
                double ms = ok ? text.AutoCheckString().TryParseDouble() : 0;
                if (ms <= 0)
                {
                    Debug.Log("GameClock: no server time: " + text);
                    cb?.Invoke(false);
                    return;
                }
                sinceAnswer.Restart();
                ServerDateTime.Value = ms.TimestampToDateTimeOnMillisecons();
                cb?.Invoke(true);
            });
        }

        private static string ClockUrl()
        {
            var settings = Resources.Load<TextAsset>("settings");
            return JObject.Parse(settings.text).Value<string>("clockUrl");
        }
    }
}
