/*
 * Converts between Unix-epoch seconds and local DateTime values, and turns a timestamp string into
 * a relative, human-readable label. Local time is derived by adding the zone's BaseUtcOffset,
 * which ignores daylight saving. ConvertToShow measures elapsed time in UTC but compares calendar
 * days and formats output using the offset-shifted time.
 */
using System;

namespace CydaLin.Cherry.Framework.Utils
{
    public class TimeHelper
    {
        /// <summary>
        /// 时间戳转化成System.DateTime类型
        /// </summary>
        /// <param name="d">时间戳</param>
        /// <returns>同System.DateTime</returns>
        public static System.DateTime TimeStampToDateTime(double d)
        {
            // With an offset of +8 hours, d = 0 gives 1970-01-01 08:00, and d = 3600 gives 09:00.
            return (new DateTime(1970, 1, 1) + TimeZoneInfo.Local.BaseUtcOffset).AddSeconds(d);
        }

        /// <summary>
        /// 将DateTime转换成时间戳格式   
        /// </summary>
        /// <param name="time">要转换的时间 </param>       
        /// <returns>时间戳</returns>
        public static Double DateTimeToTimeStamp(DateTime time)
        {
            // Inverse of TimeStampToDateTime: at +8 hours, 1970-01-01 08:00 gives 0.
            return (time - new DateTime(1970, 1, 1) - TimeZoneInfo.Local.BaseUtcOffset).TotalSeconds;
        }

        /// <summary>
        /// 转化 yyyy-MM-dd HH:mm:ss
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string ConvertToShow(string time)
        {
            double seconds;
            // Input that does not parse as a number gives an empty string rather than an
            // exception.
            if (!Double.TryParse(time, out seconds))
            {
                return "";
            }
            var currTime = DateTime.UtcNow;
            var currLocalTime = currTime.ToLocalTime();
            // The raw epoch time is treated as UTC and compared with UtcNow for elapsed time; the
            // shifted value below is used only for dates and display.
            var currTimeStamp = new DateTime(1970, 1, 1).AddSeconds(seconds);
            var currTimeStampWithTimeZoneInfo = (new DateTime(1970, 1, 1) + TimeZoneInfo.Local.BaseUtcOffset)
                .AddSeconds(seconds);
            var timeSpan = currTime - currTimeStamp;
            // The checks run in order. A span of 30 s or less, including any future timestamp
            // (negative span), is "just now". 30–60 s is "half a minute ago". Under an hour prints
            // minutes rounded by {0:0}: 125 s is 2.08 minutes, shown as "2".
            if (timeSpan.TotalSeconds <= 30.0)
            {
                return "刚才";
            }
            if (timeSpan.TotalMinutes < 1.0)
            {
                return "半分钟前";
            }
            if (timeSpan.TotalHours < 1.0)
            {
                return string.Format("{0:0}分钟前", timeSpan.TotalMinutes);
            }
            // Beyond an hour the choice goes by local calendar: same day shows "today" plus time,
            // the previous day shows "yesterday", the same year shows month and day, otherwise the
            // full date.
            if (currLocalTime.Date == currTimeStampWithTimeZoneInfo.Date)
            {
                return string.Format("今天{0}", currTimeStampWithTimeZoneInfo.ToShortTimeString());
            }
            // The MaxValue guard keeps AddDays(1) from overflowing past the last representable
            // day.
            if (currTimeStampWithTimeZoneInfo.Date < DateTime.MaxValue.Date && currLocalTime.Date == currTimeStampWithTimeZoneInfo.Date.AddDays(1))
            {
                return string.Format("昨天{0}", currTimeStampWithTimeZoneInfo.ToShortTimeString());
            }
            if (currLocalTime.Year == currTimeStampWithTimeZoneInfo.Year)
            {
                return string.Format("{0}月{1}日{2}", currTimeStampWithTimeZoneInfo.Month, currTimeStampWithTimeZoneInfo.Day, currTimeStampWithTimeZoneInfo.ToShortTimeString());
            }

            return string.Format("{0}-{1}-{2} {3}", currTimeStampWithTimeZoneInfo.Year, currTimeStampWithTimeZoneInfo.Month, currTimeStampWithTimeZoneInfo.Day, currTimeStampWithTimeZoneInfo.ToShortTimeString());
        }
    }
}
