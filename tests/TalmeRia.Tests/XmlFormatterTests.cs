/*
 * Checks that an empty element is split so its closing tag goes on a new line with the same
 * indent, joined with Environment.NewLine, while other lines keep their original CRLF endings.
 */
using System;
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class XmlFormatterTests
    {
        [Fact]
        public void AnEmptyElementIsSplitOverTwoLines()
        {
            var nl = Environment.NewLine;

            Assert.Equal("  <a>" + nl + "  </a>" + nl + "<b>x</b>\r\n", XmlFormatter.ReformatEmptyTagTwoLines("  <a></a>\r\n<b>x</b>\r\n"));
        }
    }
}
