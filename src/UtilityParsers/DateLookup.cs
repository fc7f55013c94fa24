/*
 * Builds dates relative to a given DateTimeOffset: fixed days of its month, month and year bounds,
 * and a range check. The builders keep the input's offset and drop its time of day. They return
 * midnight, except GetEndOfTheYear and GetEndOfOctoberThisYear, which use 23:59:59.
 */
using System;

namespace UtilityParsers
{
    public static class DateLookup
    {
        /// <summary>
        /// Compares calendar dates only, each in its own offset, and both ends are inclusive. For
        /// example, a reference on the 5th at 23:00 lies between a start of the 5th at 08:00 and an
        /// end of the 5th at 09:00. A start after the end always gives false.
        /// </summary>
        public static bool DateIsBetweenDates(DateTimeOffset referenceDate, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            return startDate.Date <= referenceDate.Date && endDate.Date >= referenceDate.Date;
        }

        public static DateTimeOffset GetMidMonth(DateTimeOffset monthDate)
        {
            return new DateTimeOffset(monthDate.Year, monthDate.Month, 15, 0, 0, 0, monthDate.Offset);            
        }

        public static DateTimeOffset GetEleventhOfTheMonth(DateTimeOffset monthDate)
        {
            return new DateTimeOffset(monthDate.Year, monthDate.Month, 11, 0, 0, 0, monthDate.Offset);
        }

        public static DateTimeOffset GetTenthOfTheMonth(DateTimeOffset monthDate)
        {
            return new DateTimeOffset(monthDate.Year, monthDate.Month, 10, 0, 0, 0, monthDate.Offset);
        }

        public static DateTimeOffset GetTwentyFifthOfTheMonth(DateTimeOffset monthDate)
        {
            return new DateTimeOffset(monthDate.Year, monthDate.Month, 25, 0, 0, 0, monthDate.Offset);
        }

        /// <summary>
        /// AddMonths clamps the day, so 31 January first becomes the last day of February and then
        /// yields 20 February.
        /// </summary>
        public static DateTimeOffset GetTwentiethOfNextMonth(DateTimeOffset today)
        {
            var nextMonth = today.AddMonths(1);
            return new DateTimeOffset(nextMonth.Year, nextMonth.Month, 20, 0, 0, 0, today.Offset);
        }


        /// <summary>
        /// The 26th is built in endDate's month and then moved back one month, so 3 January gives
        /// 26 December of the previous year.
        /// </summary>
        public static DateTimeOffset GetTwentySixthOfMonthBefore(DateTimeOffset endDate)
        {
            var result = new DateTimeOffset(endDate.Year, endDate.Month, 26, 0, 0, 0, endDate.Offset);
            result = result.AddMonths(-1);
            return result;
        }

        /// <summary>
        /// DaysInMonth accounts for leap years, so February gives the 28th or 29th. The result is
        /// midnight at the start of that last day, not its end.
        /// </summary>
        public static DateTimeOffset GetEndOfMonth(DateTimeOffset monthDate)
        {
            var newDate = new DateTimeOffset(
                monthDate.Year,
                monthDate.Month,
                DateTime.DaysInMonth(monthDate.Year, monthDate.Month),
                0,
                0,
                0,
                monthDate.Offset
            );

            return newDate;
        }

        public static DateTimeOffset GetStartOfMonth(DateTimeOffset monthDate)
        {
            return new DateTimeOffset(monthDate.Year, monthDate.Month, 1, 0, 0, 0, monthDate.Offset);
        }

        public static DateTimeOffset GetEndOfTheYear(DateTimeOffset date)
        {
            // Milliseconds are zero, so a time later within the final second falls after this
            // value.
            return new DateTimeOffset(date.Year, 12, 31, 23, 59, 59, date.Offset);        
        }

        public static DateTimeOffset GetEndOfOctoberThisYear(DateTimeOffset date)
        {
            return new DateTimeOffset(date.Year, 10, 31, 23, 59, 59, date.Offset);
        }

        /// <summary>
        /// Uses the previous year, so together with GetEndOfOctoberThisYear it bounds a
        /// twelve-month span from 1 November to 31 October.
        /// </summary>
        public static DateTimeOffset GetBeginningOfNovemeberLastYear(DateTimeOffset date)
        {
            return new DateTimeOffset(date.Year - 1, 11, 1, 0, 0, 0, date.Offset);
        }

        public static DateTimeOffset GetBeginningOfTheYear(DateTimeOffset date)
        {
            return new DateTimeOffset(date.Year, 1, 1, 0, 0, 0, date.Offset);
        }            

        /// <summary>
        /// Unlike the other methods, this returns a fixed DateTime with unspecified kind and no
        /// offset.
        /// </summary>
        public static DateTime GetADefaultDate()
        {
            return new DateTime(1977, 1, 1, 0, 0, 0);
        }
    }
}
