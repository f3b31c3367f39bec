/*
 * Tracks a server-supplied current time without asking the server again. UpdateNowDate stores the
 * parsed date together with the realtime clock reading at that moment. GetNowDate adds the
 * realtime seconds that have passed since then. Until the first update, the base date is
 * DateTime's default.
 */
using System;
using UnityEngine;

public static class TimeUtil
{
    // 前回の時間
    static float last_since_time;
    static DateTime lastDate;
    static bool isChangeDate;

    //APIのタイムスタンプ
    public static string postTimeStamp = "0";


    /// <summary>
    /// 現在時刻取得
    /// </summary>
    public static DateTime GetNowDate()
    {
        //何秒経ったか取得
        double sub_time = Time.realtimeSinceStartup - last_since_time;
        // Example: 90 s of realtime after the last update, this returns the stored date plus 90 s.
        DateTime nowDate = lastDate.AddSeconds(sub_time);
        return nowDate;
    }

    /// <summary>
    /// 時間の更新
    /// </summary>
    public static bool UpdateNowDate(string date)
    {
        if (lastDate.Equals(date))
        {
            //時間が更新されていなければなにもしない
            return false;
        }

        // DateTime.Parse throws on text it cannot parse, before any state changes.
        DateTime newDate = DateTime.Parse(date);
        isChangeDate = CheckUpdateDay(lastDate, newDate);
        
        //UI更新が起こらない処理がしたいため、ここでcalendarをいじる処理を行わない
        last_since_time = Time.realtimeSinceStartup;
        lastDate = DateTime.Parse(date);

        return isChangeDate;
    }

    private static bool CheckUpdateDay(DateTime oldDate,DateTime newDate)
    {
        // The default DateTime has Year 1, so the first sync never reports a day change.
        if (oldDate.Year <= 1)
        {
            return false;
        }

        // Compares only the day of the month, e.g. the 5th followed by the 6th gives true.
        if (oldDate.Day != newDate.Day)
        {
            return true;
        }

        return false;
    }

    public static int GetWeekNum()
    {
        DayOfWeek weekNum = GetNowDate().DayOfWeek;
        switch (weekNum)
        {
            case DayOfWeek.Sunday:
                return 0;
            case DayOfWeek.Monday:
                return 1;
            case DayOfWeek.Tuesday:
                return 2;
            case DayOfWeek.Wednesday:
                return 3;
            case DayOfWeek.Thursday:
                return 4;
            case DayOfWeek.Friday:
                return 5;
            case DayOfWeek.Saturday:
                return 6;
            default:
                return -1;
        }
    }

    public static void UpdateApiTimeStamp()
    {
        // Device-local time to the millisecond, as 17 digits with the year first.
        postTimeStamp = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
    }
}
