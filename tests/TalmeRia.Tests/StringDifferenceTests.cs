/*
 * Checks text comparison helpers: showing the first differing character in context, plain and
 * position-discounted edit distance, and cleaning company names and email subjects before they are
 * compared.
 */
using TalmeRia.StringUtilities;
using Xunit;
using static TalmeRia.StringUtilities.StringDifference;

namespace TalmeRia.Tests
{
    public class StringDifferenceTests
    {
        [Fact]
        public void FirstDifferenceShowsTheTextAroundIt()
        {
            // The report gives the index, then up to five characters on each side of the differing
            // character, with that character in brackets on both sides.
            Assert.Equal("At index 7: 'llo w[o]rld' vs 'llo w[u]rld'", FirstDifference("hello world", "hello wurld"));
            // An index at the end of the text gives empty brackets.
            Assert.Equal("[]", GetBracketedTextAtIndex("abc", 3));
        }

        [Fact]
        public void FirstDifferenceAtTheEndRepeatsNoCharacter()
        {
            Assert.Equal("At index 4: 'hell[o]' vs 'hell[x]'", FirstDifference("hello", "hellx"));
            // When one text is a prefix of the other, the shorter side shows empty brackets at its
            // end.
            Assert.Equal("At index 5: 'hello[]' vs 'hello[ ]world'", FirstDifference("hello", "hello world"));
        }

        [Fact]
        public void EditDistanceCountsInsertsDeletesAndChanges()
        {
            // kitten to sitting takes two changes and one insert, 3. From an empty string, each of
            // the four characters is an insert.
            Assert.Equal(3, ComputeStringDifference("kitten", "sitting"));
            Assert.Equal(4, ComputeStringDifference("", "abcd"));
            // Case, punctuation and spaces are removed before comparing, so these two names count
            // as equal.
            Assert.Equal(0, ComputeStringDifferenceForCompanyNames("Acme, Inc.", "ACME Inc"));
        }

        [Theory]
        [InlineData(LevenshteinDiscount.Logarithmic)]
        [InlineData(LevenshteinDiscount.Exponential)]
        public void AChangePastTheStartPositionCostsLess(LevenshteinDiscount method)
        {
            const string word = "abcdefghijklmnopqrst";

            // A change at index 0 costs 1.5, more than a plain change of 1. The same change at
            // index 15 costs between 0.1 and 1.4 under either discount.
            var atStart = ComputeStringDifferenceWithDiscount(word, "Xbcdefghijklmnopqrst", method);
            var later = ComputeStringDifferenceWithDiscount(word, "abcdefghijklmnoXqrst", method);

            Assert.Equal(1.5, atStart);
            Assert.InRange(later, 0.1, 1.4);
            Assert.Equal(0, ComputeStringDifferenceWithDiscount(word, "abcdefghijklmnoXqrst", method, 10, 12));
        }

        [Fact]
        public void CostFactorsFallPastTheStartPosition()
        {
            // Below the start position the factor is 1. At 12 with start 10 it is 1/log10(12),
            // about 0.93, for logarithmic and 1/3^0.4, about 0.64, for exponential.
            Assert.Equal(1, CalculateCostFactor(3, 10, LevenshteinDiscount.Logarithmic));
            Assert.Equal(1 / System.Math.Log10(12), CalculateCostFactor(12, 10, LevenshteinDiscount.Logarithmic), 12);
            Assert.Equal(1 / System.Math.Pow(3, 0.4), CalculateCostFactor(12, 10, LevenshteinDiscount.Exponential), 12);
        }

        [Fact]
        public void SubjectsAndNamesAreCleanedForComparing()
        {
            // Reply and forward prefixes, punctuation, spaces and case are all removed.
            Assert.Equal("acmeinc", NormalizeStringForInsuredCompare("RE: Fwd: Acme, Inc."));
            // The prefix, the words before the dash and the trailing date go. In the second
            // subject, everything from "#" on is dropped.
            Assert.Equal("Acme Widgets", CleanUpEmailSubjectText("RE: Renewal Quote - Acme Widgets 12/01/2024"));
            Assert.Equal("Acme", CleanUpEmailSubjectText("Acme #123 Widgets Policy"));
        }
    }
}
