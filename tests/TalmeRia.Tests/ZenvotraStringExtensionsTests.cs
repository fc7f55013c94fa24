/*
 * Checks the string extension helpers: phone formatting, email and short-date checks, grouping
 * search terms, text cleanup, spacing before capitals, display and method names, and the
 * day-of-week bullet. Checks that depend on culture set CurrentCulture and restore it in finally,
 * so other tests keep their culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using TalmeRia.StringUtilities;
using Xunit;
using static TalmeRia.StringUtilities.ZenvotraStringExtensions;

namespace TalmeRia.Tests
{
    public enum Shade
    {
        [Display(Name = "Red!")]
        Red,
        Blue
    }

    /// <summary>
    /// Its name ends in "Api", which the API name helper drops, giving "Quote/Where".
    /// </summary>
    public class QuoteApi
    {
        public string Where()
        {
            return $"{this.GetMethodName()} {this.GetMethodNameForApi()}";
        }
    }

    public class ZenvotraStringExtensionsTests
    {
        [Fact]
        public void PhoneNumbersAreDotted()
        {
            // Ten digits become 3.3.4 and seven become 3.4. An extension follows after a space,
            // and five digits or null give an empty string.
            Assert.Equal("555.123.4567", FancyAssPhoneNumber("(555) 123-4567"));
            Assert.Equal("123.4567", FancyAssPhoneNumber("123-4567"));
            Assert.Equal("555.123.4567 890", FancyAssPhoneNumber("555-123-4567 ext 890"));
            Assert.Equal("555.123.4567 12", FancyAssPhoneNumber("555-123-4567 ext 12"));
            Assert.Equal("", FancyAssPhoneNumber("12345"));
            Assert.Equal("", FancyAssPhoneNumber(null));
        }

        [Fact]
        public void EmailsAndDatesAreChecked()
        {
            Assert.True("a@b.com".IsValidEmail());
            // A display name with angle brackets and text containing a space are both refused.
            Assert.False("Ann <a@b.com>".IsValidEmail());
            Assert.False("a b".IsValidEmail());
            // Only slash-separated month/day/year parses; dashes or a month of 0 fail.
            Assert.Equal((true, new DateTime(2024, 3, 15)), "3/15/2024".ToDateTimeFromShortDate());
            Assert.False("3-15-2024".ToDateTimeFromShortDate().success);
            Assert.False("0/15/2024".ToDateTimeFromShortDate().success);
            // The date is read in its own offset, so 23:00 at UTC-5 stays the 5th and does not
            // become the 6th in UTC.
            Assert.Equal("03/05/2024", new DateTimeOffset(2024, 3, 5, 23, 0, 0, TimeSpan.FromHours(-5)).ToShortDateString());

            var dotted = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            dotted.DateTimeFormat.DateSeparator = ".";
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = dotted;
            try
            {
                // Even with "." as the culture's date separator the result uses slashes, so the
                // format does not follow the culture.
                Assert.Equal("03/05/2024", new DateTimeOffset(2024, 3, 5, 0, 0, 0, TimeSpan.Zero).ToShortDateString());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SearchTermsAreGroupedAndFound()
        {
            // Short words join the words after them: "a b cat" and "do go" form groups, while
            // "dog" stands alone. The double space produces no empty term.
            Assert.Equal(new[] { "a b cat", "do go", "dog" }, CombineSingleSearchTerms("a  b cat do go dog"));
            // Words that follow "#" are returned without it.
            Assert.Equal(new[] { "tag", "two" }, GetAllWordsWithSameBeginning("see #tag and #two", "#"));
            // Indexes are zero-based.
            Assert.Equal(new[] { 1, 3 }, GetAllIndexes("a.b.c", "."));
            // Matches are counted without overlap: "aaaa" holds "aa" twice, not three times.
            Assert.Equal(2, "aaaa".CountOccurrences("aa"));
            Assert.Equal(1, "aab".CountOccurrences("ab"));
            Assert.Equal(0, "a".CountOccurrences("ab"));
        }

        [Fact]
        public void TextIsCleanedUp()
        {
            // Each reserved character, the dot included, becomes a space.
            Assert.Equal("a b  txt", RemoveFileReservedCharacters("a:b?.txt"));
            // Parts are trimmed, null and empty parts are skipped, and the rest are joined with
            // single spaces.
            Assert.Equal("a b", ConcatWithSpace(" a ", null, "", "b "));
            Assert.Equal("hel", "hello".TruncateLongString(3));
            // The en dash counts as punctuation too.
            Assert.Equal("ABCD", "A.B, C–D".StripPunctuationNoSpaces());
            // The accented letter is dropped, not reduced to its base letter.
            Assert.Equal("a1", "a-1 é".AlphaNumericOnly());
            // Tabs and non-breaking spaces count as whitespace.
            Assert.Equal("abc", "a \tb\u00a0c".RemoveWhitespace());
            Assert.Equal("a b", "  a    b  ".EliminateExcessWhiteSpace());
            Assert.Equal("Acme Inc", RemovePeriod("Acme Inc."));
            // The parenthesised part and the line break are both removed.
            Assert.Equal("Acme Co", "Acme (CGL)\r\nCo".RemoveBadIdentifiers());
            // The currency sign, thousands separator and parentheses are removed.
            Assert.Equal("1200.50", "($1,200.50)".ConvertMoneyToParsableDecimal());
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // Each word gets one capital and the rest lower case; the invariant culture keeps
                // the casing rules fixed.
                Assert.Equal("Hello World", "HELLO world".InitialCap());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// A run of capitals stays together. The space goes before the last capital of a run when
        /// lower case follows, so "HTMLParser" splits before "P". A digit starts no new word, and a
        /// run of capitals that ends the text, as in "MyID", gets no space.
        /// </summary>
        [Theory]
        [InlineData("HTMLParser", "HTML Parser")]
        [InlineData("UserIDNumber", "User ID Number")]
        [InlineData("Version2Beta", "Version2 Beta")]
        [InlineData("IDocument", "I Document")]
        [InlineData("MyID", "MyID")]
        public void SpaceBeforeUppercaseKeepsRunsOfCapitalsTogether(string text, string expected)
        {
            Assert.Equal(expected, SpaceBeforeUppercase(text));
        }

        [Fact]
        public void DisplayAndMethodNames()
        {
            // The Display attribute's Name is used when present, and otherwise the member name.
            Assert.Equal("Red!", Shade.Red.GetDisplayName());
            Assert.Equal("Blue", Shade.Blue.GetDisplayName());
            Assert.Equal("QuoteApi.Where Quote/Where", new QuoteApi().Where());
            // Called straight from the test on a plain object, and on null, each helper returns
            // "Null".
            Assert.Equal("Null", new object().GetMethodNameForApi());
            Assert.Equal("Null", ((object)null).GetMethodName());
        }

        [Fact]
        public void TheBulletFollowsTheDayOfTheWeek()
        {
            // Each weekday has its own bullet, and Saturday and Sunday share a plain dot.
            var bullets = new Dictionary<DayOfWeek, string>
            {
                { DayOfWeek.Monday, "🍦" }, { DayOfWeek.Tuesday, "🌵" }, { DayOfWeek.Wednesday, "💨" },
                { DayOfWeek.Thursday, "🌮" }, { DayOfWeek.Friday, "🦖" }, { DayOfWeek.Saturday, "•" }, { DayOfWeek.Sunday, "•" }
            };

            Assert.Equal(bullets[DateTime.Now.DayOfWeek], UnicodeLibrary.ReturnDayOfWeekBullet());
        }
    }
}
