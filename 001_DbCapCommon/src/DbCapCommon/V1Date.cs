/*
 * Static date helpers: parsing that falls back to the current time, conversion between DateTime
 * and seconds since the Unix epoch, and construction that reports invalid parts with a false
 * result.
 */
using System;

namespace DbCapCommon
{
    public class V1Date
    {
        public static DateTime SetDateTime(string strvalue)
        {
            DateTime objdate;

            if (DateTime.TryParse(strvalue, out objdate))
            {
                return objdate;
            }

            objdate = DateTime.Now;
            return objdate;
        }

        public static double ConvertDateToSeconds(DateTime objdate)
        {
            // The epoch has unspecified kind and no time-zone shift is applied, so a local time
            // converts as if it were UTC. The tick division is integer division, so fractions are
            // dropped toward zero: 1.9 s becomes 1 and -1.9 s becomes -1.
            DateTime onejan1970 = new DateTime(1970, 01, 01, 0, 0, 0);
            TimeSpan span = objdate - onejan1970;
            double retval = span.Ticks / 10000000;

            return retval;
        }

        public static DateTime ConvertSecondsToDate(double dateseconds)
        {
            DateTime onejan1970 = new DateTime(1970, 01, 01, 0, 0, 0);

            // Fractional seconds are kept down to 100 ns ticks, and Convert.ToInt64 rounds to the
            // nearest tick.
            long dateticks = Convert.ToInt64(dateseconds * 10000000);
            TimeSpan span = new TimeSpan(dateticks);
            DateTime retdate = onejan1970.Add(span);

            return retdate;
        }

        public static bool TryCreate(int year, int month, int day, int hour, int min, int second, out DateTime objdate)
        {
            try
            {
                // The constructor throws ArgumentOutOfRangeException for impossible values such as
                // month 13; that becomes false, with the current time in objdate.
                objdate = new DateTime(year, month, day, hour, min, second);
                return true;
            }
            catch (Exception)
            {
                objdate = DateTime.Now;
                return false;
            }
        }
    }
}
