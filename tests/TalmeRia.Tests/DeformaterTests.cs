/*
 * Checks that a pattern made of literal text and width-marked fields parses input back into
 * numbered field values.
 */
using System.Collections.Generic;
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class DeformaterTests
    {
        /// <summary>
        /// "AB", "-" and "Z" are literals. Each field's width is the length of its format text: two
        /// characters for field 0 and three for field 1.
        /// </summary>
        private readonly Deformater deformater = new Deformater("AB{0:xx}-{1:yyy}Z");

        [Fact]
        public void DeformatReadsEachFieldByItsWidth()
        {
            Assert.Equal(new Dictionary<int, string> { { 0, "12" }, { 1, "345" } }, deformater.Deformat("AB12-345Z"));
            Assert.Equal("AB", deformater.Prefix);
            Assert.Equal("Z", deformater.Suffix);
        }

        [Fact]
        public void ShortInputCutsOneFieldAndMarksTheRest()
        {
            // With only "AB1", field 0 takes the one remaining character, and field 1, with
            // nothing left, gets "-1".
            Assert.Equal(new Dictionary<int, string> { { 0, "1" }, { 1, "-1" } }, deformater.Deformat("AB1"));
        }

        [Fact]
        public void LiteralsArePresentNeedsEveryConstantPart()
        {
            Assert.True(deformater.LiteralsArePresent("AB12-345Z"));
            // Without the dash the digits still fit their widths, but a literal is missing, so the
            // check fails.
            Assert.False(deformater.LiteralsArePresent("AB12345Z"));
        }
    }
}
