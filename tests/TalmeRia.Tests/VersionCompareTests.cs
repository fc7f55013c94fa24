/*
 * Checks that version strings compare part by part from the left, that the first differing part
 * decides, that equal versions are not newer, and that a user version with fewer parts throws
 * IndexOutOfRangeException.
 */
using System;
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class VersionCompareTests
    {
        [Fact]
        public void TheFirstDifferingPartDecides()
        {
            Assert.True(VersionCompare.UserVersionIsNewer("1.2.3", "1.3.0"));
            Assert.False(VersionCompare.UserVersionIsNewer("1.3.0", "1.2.9"));
            Assert.False(VersionCompare.UserVersionIsNewer("1.2.3", "1.2.3"));
        }

        [Fact]
        public void AShorterUserVersionThrows()
        {
            Assert.Throws<IndexOutOfRangeException>(() => VersionCompare.UserVersionIsNewer("1.2.3", "1.2"));
        }
    }
}
