/*
 * Estimates current server time by pairing a server timestamp with the local real-time clock at
 * the moment that timestamp arrived, then reports countdowns to an end time. Set must run first,
 * because GetNowTime and every countdown derive from the two values it stores. StartTimeLeft runs
 * a coroutine on the given MonoBehaviour that recomputes the remaining time each frame and passes
 * it to a callback until the result reports the end.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Cute
{
    public class TimeData
    {
        private long serverTime;

        // Unity起動をしてから計測されている時間
        private float connectClientTime;

        public TimeData()
        {
        }

        public void Set(long setServerTime)
        {
            serverTime = setServerTime;
            // Taking both readings together lets later calls add the client time elapsed since
            // this moment to serverTime.
            connectClientTime = Time.realtimeSinceStartup;    // realtimeSinceStartup は OS からシステムが起動してから
                                                               // アプリケーション起動するまでの時間も含まれます。
        }

        // MEMO: Timezoneの対応は行っていないです。必要に応じてサーバーの値を操作してください。
        public DateTime GetNowTime()
        {
            return TimeUtil.GetNowTime(serverTime, connectClientTime);
        }


        // 減致的に減っていく経過時間を返してくれる

        public IEnumerator StartTimeLeft(MonoBehaviour obj, long endTime, Action<TimeUtil.TimeLeftParam> callback)
        {
            var enumerator = timeLeftCoroutine(callback, endTime);
            // The same enumerator is returned so the caller can hand it to StopCoroutine.
            obj.StartCoroutine(enumerator);
            return enumerator;
        }

        public IEnumerator StartTimeLeft(MonoBehaviour obj, long endTime, long consumingTime, Action<TimeUtil.TimeLeftParam> callback)
        {
            var enumerator = timeLeftCoroutine(callback, endTime, consumingTime);
            obj.StartCoroutine(enumerator);
            return enumerator;
        }

        public string GetNowTimeString()
        {
            DateTime d = GetNowTime();
            return string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
        }

        private TimeUtil.TimeLeftParam GetTimeLeft(long endTime, long consumingTime = 0)
        {
            return TimeUtil.GetTimeLeft(TimeUtil.ToUnixTime(GetNowTime()), endTime, consumingTime);
        }
        private IEnumerator timeLeftCoroutine(Action<TimeUtil.TimeLeftParam> callback, long endTime, long consumingTime = 0)
        {
            while (true)
            {
                var timeLeftParam = GetTimeLeft(endTime, consumingTime);
                callback(timeLeftParam);
                // The callback also receives the final result with isEnd set before the loop
                // stops; otherwise the loop waits one frame and recomputes.
                if (timeLeftParam.isEnd)
                {
                    yield break;
                }
                yield return null;
            }
        }
    }
}
