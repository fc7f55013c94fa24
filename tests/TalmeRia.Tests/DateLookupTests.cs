/*
 * Checks each fixed-day lookup against one reference moment, and checks that the between-dates
 * test looks only at calendar days. Results are compared as text that includes the offset, so each
 * assertion also proves that the input's offset is kept.
 */
using System;
using UtilityParsers;
using Xunit;

namespace TalmeRia.Tests
{
    public class DateLookupTests
    {
        /// <summary>
        /// Reference moment for every lookup: the 10th of a 30-day month at 08:00, with a UTC-5
        /// offset.
        /// </summary>
        private static readonly DateTimeOffset Day = new DateTimeOffset(2024, 6, 10, 8, 0, 0, TimeSpan.FromHours(-5));

        /// <summary>
        /// Formats with the offset ("zzz") instead of comparing DateTimeOffset values, because
        /// DateTimeOffset equality compares only the instant. A result at the same instant in
        /// another offset would pass an equality check but fails this text comparison.
        /// </summary>
        private static string Text(DateTimeOffset date)
        {
            return date.ToString("yyyy-MM-ddTHH:mm:sszzz");
        }

        [Fact]
        public void LookupsGiveTheirDayInTheInputsOffset()
        {
            // From the 10th at 08:00, each day lookup returns midnight of its target day, still at
            // UTC-5.
            Assert.Equal("2024-06-15T00:00:00-05:00", Text(DateLookup.GetMidMonth(Day)));
            Assert.Equal("2024-06-11T00:00:00-05:00", Text(DateLookup.GetEleventhOfTheMonth(Day)));
            Assert.Equal("2024-06-10T00:00:00-05:00", Text(DateLookup.GetTenthOfTheMonth(Day)));
            Assert.Equal("2024-06-25T00:00:00-05:00", Text(DateLookup.GetTwentyFifthOfTheMonth(Day)));
            // Next-month and month-before lookups cross the month boundary: the 10th gives the
            // 20th of the following month and the 26th of the previous one.
            Assert.Equal("2024-07-20T00:00:00-05:00", Text(DateLookup.GetTwentiethOfNextMonth(Day)));
            Assert.Equal("2024-05-26T00:00:00-05:00", Text(DateLookup.GetTwentySixthOfMonthBefore(Day)));
            // The month end is the 30th because this month has 30 days.
            Assert.Equal("2024-06-30T00:00:00-05:00", Text(DateLookup.GetEndOfMonth(Day)));
            Assert.Equal("2024-06-01T00:00:00-05:00", Text(DateLookup.GetStartOfMonth(Day)));
            // Unlike the other lookups, the year-end and October-end lookups return 23:59:59 of
            // their last day, not midnight.
            Assert.Equal("2024-12-31T23:59:59-05:00", Text(DateLookup.GetEndOfTheYear(Day)));
            Assert.Equal("2024-10-31T23:59:59-05:00", Text(DateLookup.GetEndOfOctoberThisYear(Day)));
            // The last-year lookup moves back one whole year, to the 1st of November.
            Assert.Equal("2023-11-01T00:00:00-05:00", Text(DateLookup.GetBeginningOfNovemeberLastYear(Day)));
            Assert.Equal("2024-01-01T00:00:00-05:00", Text(DateLookup.GetBeginningOfTheYear(Day)));
            // The default date is a plain DateTime with no offset.
            Assert.Equal(new DateTime(1977, 1, 1), DateLookup.GetADefaultDate());
        }

        [Fact]
        public void DateIsBetweenDatesComparesWholeDays()
        {
            // Start and end are both at 10:00.
            var start = new DateTimeOffset(2024, 3, 15, 10, 0, 0, TimeSpan.Zero);
            var end = new DateTimeOffset(2024, 3, 18, 10, 0, 0, TimeSpan.Zero);

            // 12:00 on the start day and 15:00 on the end day both pass, so time of day is ignored
            // and both ends are inclusive. The day before and the day after fail.
            Assert.True(DateLookup.DateIsBetweenDates(new DateTimeOffset(2024, 3, 15, 12, 0, 0, TimeSpan.Zero), start, end));
            Assert.True(DateLookup.DateIsBetweenDates(new DateTimeOffset(2024, 3, 18, 15, 0, 0, TimeSpan.Zero), start, end));
            Assert.False(DateLookup.DateIsBetweenDates(new DateTimeOffset(2024, 3, 14, 12, 0, 0, TimeSpan.Zero), start, end));
            Assert.False(DateLookup.DateIsBetweenDates(new DateTimeOffset(2024, 3, 19, 0, 0, 0, TimeSpan.Zero), start, end));
        }
    }
}
