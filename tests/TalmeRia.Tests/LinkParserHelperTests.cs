/*
 * Checks that links are found in plain text and, when asked, each is wrapped in an anchor that
 * opens in a new tab.
 */
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class LinkParserHelperTests
    {
        private const string Text = "see https://example.com/x and www.foo.org.";

        [Fact]
        public void LinksAreListedAndWrappedInAnchors()
        {
            var helper = new LinkParserHelper(Text, true);

            Assert.Equal(new[] { "https://example.com/x", "www.foo.org" }, helper.MatchList);
            Assert.Equal("see <a href=\"https://example.com/x\" class=\"text-break\" target=\"_blank\" rel=\"noopener noreferrer\">https://example.com/x</a>"
                + " and <a href=\"http://www.foo.org\" class=\"text-break\" target=\"_blank\" rel=\"noopener noreferrer\">www.foo.org</a>.", helper.UpdatedText);
        }

        [Fact]
        public void EachLinkIsWrappedOnceAndEncoded()
        {
            var anchor = "\" class=\"text-break\" target=\"_blank\" rel=\"noopener noreferrer\">";

            // A repeated URL, and a longer URL that begins with it, are each wrapped once, so no
            // link is wrapped again inside another anchor.
            Assert.Equal("<a href=\"https://a.com" + anchor + "https://a.com</a> and <a href=\"https://a.com/x" + anchor + "https://a.com/x</a>, "
                + "<a href=\"https://a.com" + anchor + "https://a.com</a>", new LinkParserHelper("https://a.com and https://a.com/x, https://a.com", true).UpdatedText);
            // The match ends at the space. The quote inside it is encoded as &quot; in both the
            // href and the link text, and the text after the link is left as it is.
            Assert.Equal("find <a href=\"https://x.com/?q=&quot;a" + anchor + "https://x.com/?q=&quot;a</a> b\"",
                new LinkParserHelper("find https://x.com/?q=\"a b\"", true).UpdatedText);
        }

        [Fact]
        public void TextIsLeftAsItIsUnlessAsked()
        {
            // The one-argument constructor still lists matches, and passing false returns the text
            // unchanged.
            Assert.Equal(new[] { "https://example.com/x", "www.foo.org" }, new LinkParserHelper(Text).MatchList);
            Assert.Equal(Text, new LinkParserHelper(Text, false).UpdatedText);
        }
    }
}
