/*
 * Checks splitting source text into alternating code and literal chunks, with the quotes and
 * escapes kept inside the literal chunks.
 */
using System.Linq;
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class StringLiteralParserTests
    {
        [Fact]
        public void FindBoundariesSplitsCodeFromLiterals()
        {
            var chunks = StringLiteralParser.FindBoundaries("var a = 'it\\'s' + \"b\";");

            // Chunks alternate between code and literal, and the escaped quote inside 'it\'s' does
            // not close the literal.
            Assert.Equal(new[] { "var a = ", "'it\\'s'", " + ", "\"b\"", ";" }, chunks.Select(c => c.ChunkValue));
            Assert.Equal(new[] { false, true, false, true, false }, chunks.Select(c => c.IsLiteral));
        }

        [Fact]
        public void AnEscapedBackslashLeavesTheClosingQuoteAlone()
        {
            var chunks = StringLiteralParser.FindBoundaries("a = 'c:\\\\' + b;");

            // Two backslashes are one escaped backslash, so the quote after them does close the
            // literal.
            Assert.Equal(new[] { "a = ", "'c:\\\\'", " + b;" }, chunks.Select(c => c.ChunkValue));
        }

        [Fact]
        public void TheOtherQuoteDoesNotCloseALiteral()
        {
            var chunks = StringLiteralParser.FindBoundaries("\"it's\"");

            // A literal at the very start and end still has an empty code chunk on each side, and
            // a single quote inside double quotes stays part of the literal.
            Assert.Equal(new[] { "", "\"it's\"", "" }, chunks.Select(c => c.ChunkValue));
        }
    }
}
