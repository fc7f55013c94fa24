/*
 * Checks that en and em dashes become plain hyphens and that null comes back as null.
 */
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class RemoveNonDashesTests
    {
        [Fact]
        public void EveryDashBecomesAHyphen()
        {
            Assert.Equal("a-b-c", RemoveNonDashes.UnifiedDashes("a–b—c"));
            Assert.Null(RemoveNonDashes.UnifiedDashes(null));
        }
    }
}
