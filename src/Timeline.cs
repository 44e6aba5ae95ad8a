using UnityEngine;

/// <summary>
/// Turns game time (the days of TimeMachine's clock) into calendar dates: 365-day years, counted
/// from year 0.
/// </summary>
public class Timeline
{
    public static Timeline Instance = new Timeline();

    static readonly int[] monthDays = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
    static readonly string[] monthNames = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };

    public struct Date
    {
        public int year;
        public int month;
        public int day;
        public int hour;
    }

    /// <summary>
    /// Day 0 is 1 January of year 0; day 59.5 is 1 March, 12:00.
    /// </summary>
    public Date GetDate(float time)
    {
        int wholeDays = Mathf.FloorToInt(time);
        Date date = new Date();
        date.year = Mathf.FloorToInt(wholeDays / 365f);
        int dayOfYear = wholeDays - date.year * 365;
        date.month = 0;
        while (dayOfYear >= monthDays[date.month])
        {
            dayOfYear -= monthDays[date.month];
            date.month++;
        }
        date.month++;
        date.day = dayOfYear + 1;
        date.hour = Mathf.FloorToInt((time - wholeDays) * 24f);
        return date;
    }

    /// <summary>
    /// Date and hour, e.g. "1 March 0, 12:00".
    /// </summary>
    public string ToDate(float time)
    {
        Date date = GetDate(time);
        return date.day + " " + monthNames[date.month - 1] + " " + date.year + ", " + date.hour.ToString("00") + ":00";
    }

    /// <summary>
    /// Date of the nearest whole day, e.g. "2 March 0" for day 59.5.
    /// </summary>
    public string ToDateRoundedToDay(float time)
    {
        Date date = GetDate(Mathf.Round(time));
        return date.day + " " + monthNames[date.month - 1] + " " + date.year;
    }

    public string GetCurrentDate()
    {
        return ToDateRoundedToDay(TimeMachine.time);
    }
}
