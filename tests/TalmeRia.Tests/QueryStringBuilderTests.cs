/*
 * Checks that parameters are joined after a single question mark with ampersands, and that values
 * are percent-encoded, including &, =, # and a space as %20.
 */
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class QueryStringBuilderTests
    {
        [Fact]
        public void AddJoinsParametersAfterOneQuestionMark()
        {
            Assert.Equal("http://x/api?a=1&b=c", new QueryStringBuilder("http://x/api").Add("a", 1).Add("b", "c").ToString());
            Assert.Equal("http://x/api?q=a%26b%3Dc%23d%20e", new QueryStringBuilder("http://x/api").Add("q", "a&b=c#d e").ToString());
        }
    }
}
