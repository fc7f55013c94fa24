/*
 * Times one run of a delegate with Stopwatch and returns the elapsed time in whole milliseconds,
 * rounded down.
 */
using System;
using System.Diagnostics;

namespace TalmeRia
{
    public static class PerformanceStopwatch
    {
        /// <summary>
        /// The Func result is discarded; an exception from the delegate propagates and no time is
        /// returned.
        /// </summary>
        public static long TimeThis<T>(Func<T> func)
        {
            var stopwatch = Stopwatch.StartNew();
            func();
            stopwatch.Stop();
            return stopwatch.ElapsedMilliseconds;
        }

        public static long TimeThis(Action action)
        {
            var stopwatch = Stopwatch.StartNew();
            action();
            stopwatch.Stop();
            return stopwatch.ElapsedMilliseconds;
        }
    }
}
