/*
 * Checks that quotes, braces and commas are removed from JSON-like text and that spacing is added
 * after colons.
 */
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class StringCleanerTests
    {
        [Fact]
        public void JsonPunctuationIsDroppedAndSpacesAdded()
        {
            Assert.Equal("error: badcode:  #5", new StringCleaner("{\"error\":\"bad\",\"code\":#5}").PrettyString);
        }
    }
}
