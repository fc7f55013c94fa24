/*
 * Checks HTML sanitizing, conversion of HTML to chat text, and inlining images as data URIs. The
 * image test runs a local HTTP listener on a free port. It serves one image and answers 404 to
 * every other path.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class HtmlParserTests
    {
        [Fact]
        public void SanitizeDisarmsScriptsAndUnknownTags()
        {
            var result = HtmlParser.Sanitize("<script>x()</script><p onclick=\"a()\">hi</p>"
                + "<a href=\"javascript:alert(1)\" title=\"t\">l</a><iframe src=\"https://player.vimeo.com/v\"></iframe>"
                + "<iframe src=\"https://evil.test\"></iframe><blink>b</blink>");

            // Output is wrapped in a named div. The script and unknown tags become divs that keep
            // their text, and the onclick and javascript: href are dropped. An iframe keeps its
            // tag only for the allowed video host; the other becomes a div that keeps its src.
            Assert.Equal("<div name=\"wrapper\"><div>x()</div><p>hi</p><a title=\"t\">l</a>"
                + "<iframe src=\"https://player.vimeo.com/v\"></iframe><div src=\"https://evil.test\"></div><div>b</div></div>", result);
        }

        [Fact]
        public void SanitizeUnwrapsAnEarlierWrapper()
        {
            // An existing wrapper and its line breaks are removed before wrapping again, so
            // wrapped output passed back in gets one wrapper, not two.
            Assert.Equal("<div name=\"wrapper\"><b>x</b></div>", HtmlParser.Sanitize("<div name=\"wrapper\">\r\n<b>x</b>\r\n</div>"));
        }

        [Fact]
        public void PullMessageFromHtmlGivesChatText()
        {
            var nl = Environment.NewLine;

            Assert.Equal("**Bold**", HtmlParser.PullMessageFromHtml("<b>Bold</b>"));
            // A backquote before digits becomes "#WRECK-", and an existing lower-case tag of that
            // form is upper-cased.
            Assert.Equal("#WRECK-123 and #WRECK-45", HtmlParser.PullMessageFromHtml("`123 and #wreck-45"));
            // A list starts on a new line, each item is numbered or starred, and the list ends
            // with a blank line.
            Assert.Equal(nl + "1. one" + nl + nl, HtmlParser.PullMessageFromHtml("<ol><li>one</li></ol>"));
            Assert.Equal(nl + "* u1" + nl + "* u2" + nl + nl + ".", HtmlParser.PullMessageFromHtml("<ul><li>u1</li><li>u2</li></ul>."));
            // An image is replaced by its src URL alone.
            Assert.Equal("http://h/p.png", HtmlParser.PullMessageFromHtml("<img class=\"x\" src=\"http://h/p.png\" alt=\"y\">"));
            // br becomes a newline, the closing div adds one more, and the entity is decoded.
            Assert.Equal("a" + nl + "b&c" + nl, HtmlParser.PullMessageFromHtml("<div>a<br>b&amp;c</div>"));
            Assert.Equal("", HtmlParser.PullMessageFromHtml(null));
        }

        /// <summary>
        /// Port 0 lets the OS choose a free port. Stopping at once frees it again, so a port found
        /// this way with nothing started on it refuses connections.
        /// </summary>
        private static int FreePort()
        {
            var finder = new TcpListener(IPAddress.Loopback, 0);
            finder.Start();
            var port = ((IPEndPoint)finder.LocalEndpoint).Port;
            finder.Stop();
            return port;
        }

        [Fact]
        public async Task SearchForImagesInlinesLocalAndServedImages()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var serving = Task.Run(async () =>
            {
                // Answers exactly two requests: the served image and gone.png, which gets 404.
                // Awaiting this task below shows both requests were made.
                for (var i = 0; i < 2; i++)
                {
                    var context = await listener.GetContextAsync();
                    if (context.Request.Url.AbsolutePath == "/b.png")
                        context.Response.OutputStream.Write(new byte[] { 4, 5, 6 });
                    else
                        context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            });
            try
            {
                var file = Path.Combine(dir, "a.png");
                File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
                // These are left unchanged: a 404 answer, a port with no listener, and a local
                // file that does not exist.
                var kept = $"<img src=\"http://127.0.0.1:{port}/gone.png\"><img src=\"http://127.0.0.1:{FreePort()}/c.png\">"
                    + $"<img src=\"{dir}/none.png\">";

                // The local file and the served image become Base64 data URIs of the bytes written
                // above.
                var result = await ($"<img src=\"{file}\"><img src=\"http://127.0.0.1:{port}/b.png\">" + kept).SearchForImages();
                await serving;

                Assert.Equal("<img src=\"data:image/png;base64,AQID\"><img src=\"data:image/png;base64,BAUG\">" + kept, result);
            }
            finally
            {
                // Runs in finally, so the temp folder is removed even when an assertion fails.
                Directory.Delete(dir, true);
            }
        }
    }
}
