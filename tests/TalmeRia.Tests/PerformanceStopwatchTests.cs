/*
 * Checks that timing an action, and a function that returns a value, each gives at least the 30
 * slept, so the result is in milliseconds.
 */
using System.Threading;
using Xunit;

namespace TalmeRia.Tests
{
    public class PerformanceStopwatchTests
    {
        [Fact]
        public void TimeThisMeasuresActionsAndFunctions()
        {
            Assert.True(PerformanceStopwatch.TimeThis(() => Thread.Sleep(30)) >= 30);
            Assert.True(PerformanceStopwatch.TimeThis(() => { Thread.Sleep(30); return 1; }) >= 30);
        }
    }
}
