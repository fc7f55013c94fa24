/*
 * Checks that both accent removers reduce accented letters to their base letters and keep spaces
 * and case.
 */
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class RemoveDiacriticsTests
    {
        [Fact]
        public void AccentsAreDropped()
        {
            Assert.Equal("Creme brulee", RemoveDiacritics.Remove("Crème brûlée"));
            Assert.Equal("Creme brulee", ZenvotraStringExtensions.Normalize("Crème brûlée"));
        }
    }
}
