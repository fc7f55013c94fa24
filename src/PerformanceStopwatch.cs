using System;
using System.Diagnostics;

namespace TalmeRia
{
    public static class PerformanceStopwatch
    {
        private static readonly Stopwatch Stopwatch = new Stopwatch();

        public static long TimeThis<T>(Func<T> func)
        {
            Stopwatch.Start();
            func();
            Stopwatch.Stop();
            var result = Stopwatch.ElapsedMilliseconds;
            Stopwatch.Reset();
            return result;
        }

        public static long TimeThis(Action action)
        {
            Stopwatch.Start();
            action();
            Stopwatch.Stop();
            var result = Stopwatch.ElapsedMilliseconds;
            Stopwatch.Reset();
            return result;        
        }
    }
}
