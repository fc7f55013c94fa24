/*
 * Converts HTML in three ways. Sanitize reparses markup inside one wrapper div, strips
 * script-bearing attributes and renames any element outside the allow lists to div.
 * PullMessageFromHtml turns HTML into plain text with markdown-style markers through an ordered
 * series of regex passes (images, bold, wreck references, lists, then line breaks and tag
 * removal), each pass rewriting the whole string before the next one searches it. SearchForImages
 * inlines img sources as base64 data URIs. The message passes share the two regex fields and the
 * private enum, which picks the branch in the main replacement overload.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace TalmeRia.StringUtilities
{
    public static class HtmlParser
    {
        /// <summary>
        /// Element names Sanitize keeps as they are; the check is an exact List.Contains on the
        /// node name.
        /// </summary>
        private static readonly List<string> whiteList = new List<string>
        {
            "a",
            "p",
            "br",
            "hr",
            "em",
            "strong",
            "b",
            "i",
            "u",
            "div",
            "h1",
            "h2",
            "h3",
            "h4",
            "h5",
            "h6",
            "ul",
            "ol",
            "li",
            "font",
            "img",
            "style",
            "table",
            "tr",
            "td",
            "th",
            "span",
            "button"
        };

        /// <summary>
        /// Elements kept only conditionally: an iframe survives only when its src starts with the
        /// one allowed https player prefix, otherwise it is renamed like any unlisted element.
        /// </summary>
        private static readonly List<string> grayList = new List<string>
        {
            "iframe",
        };

        /// <summary>
        /// Matches a backtick followed by digits, or '#', word characters, '-' and digits; the
        /// digits land in group 1 or group 2 depending on the alternative, e.g. "`42" gives group 1
        /// = 42 and "#abc-42" gives group 2 = 42.
        /// </summary>
        private static readonly string wreckRegex = "`(\\d*)|#\\w*-(\\d*)";

        /// <summary>
        /// Lazy match of one tag from '&lt;' to the nearest '&gt;', used to strip tags that remain
        /// after the formatting passes.
        /// </summary>
        private static readonly string generalTagRegex = "<.*?>";

        /// <summary>
        /// Selects the branch of the main replacement overload; NumberedList and UnorderedList
        /// share one branch and differ only in the prefix passed in.
        /// </summary>
        private enum RyverMessageParser
        {
            Image,
            Bold,
            Wreck,
            NumberedList,
            UnorderedList
        }

        /// <summary>
        /// Disallowed tags keep their content and their remaining attributes but become div
        /// elements, so their text survives in the returned markup.
        /// </summary>
        public static string Sanitize(string source)
        {
            var doc = new HtmlDocument();
            // When the input already holds wrapper divs, e.g. output of an earlier call, each is
            // unwrapped first so the final wrap does not nest them.
            if (source.CountOccurrences("<div name=\"wrapper\">") > 0)
            {
                doc.LoadHtml(source);
                // Finds the first div element with an attribute name="wrapper"; the negated "count
                // < 1" means at least one such attribute exists.
                var wrapper = doc.DocumentNode.Descendants().FirstOrDefault(n => n.NodeType == HtmlNodeType.Element &&
                                                                            n.Name == "div" &&
                                                                            !(n.Attributes.Count(nd => {
                                                                                return nd.Name == "name" &&
                                                                                    nd.Value == "wrapper";
                                                                            }) < 1));
                while (wrapper != null)
                {
                    // Only one CRLF pair is trimmed from each end of the wrapper's inner HTML.
                    if (wrapper.InnerHtml.StartsWith("\r\n"))
                    {
                        wrapper.InnerHtml = wrapper.InnerHtml.Remove(0, 2);
                    }
                    if (wrapper.InnerHtml.EndsWith("\r\n"))
                    {
                        wrapper.InnerHtml = wrapper.InnerHtml.Remove(wrapper.InnerHtml.Length - 2);
                    }

                    // Passing true keeps the wrapper's children in its place, so only the div
                    // disappears; the search is then rerun on the changed tree.
                    wrapper.ParentNode.RemoveChild(wrapper, true);
                    wrapper = doc.DocumentNode.Descendants().FirstOrDefault(n => n.NodeType == HtmlNodeType.Element &&
                                                                            n.Name == "div" &&
                                                                            !(n.Attributes.Count(nd => {
                                                                                return nd.Name == "name" &&
                                                                                    nd.Value == "wrapper";
                                                                            }) < 1));
                }
                // The unwrapped document is wrapped once and reparsed, so both branches continue
                // with the same single outer wrapper.
                var html = "<div name=\"wrapper\">" + doc.DocumentNode.OuterHtml + "</div>";
                doc = new HtmlDocument();
                doc.LoadHtml(html);
            }
            else
            {
                doc.LoadHtml("<div name=\"wrapper\">" + source + "</div>");
            }

            var toConvert = new List<HtmlNode>();
            foreach (var node in doc.DocumentNode.Descendants())
            {
                if (node.NodeType == HtmlNodeType.Element)
                {
                    // ToList snapshots the matching attributes before removal, so the live
                    // attribute collection is not modified while it is being enumerated.
                    foreach (var attribute in node.Attributes.Where(IsScriptAttribute).ToList())
                    {
                        attribute.Remove();
                    }

                    // Unlisted elements are queued here and renamed only after the walk over
                    // Descendants has finished.
                    if (!whiteList.Contains(node.Name) && !grayList.Contains(node.Name))
                    {
                        toConvert.Add(node);
                    }

                    if (grayList.Contains(node.Name))
                    {
                        // An iframe without a src yields "" from GetAttributeValue, fails the
                        // prefix check and is queued for renaming.
                        if (node.Name == "iframe" && !node.GetAttributeValue("src", "").StartsWith("https://player.vimeo.com"))
                        {
                            toConvert.Add(node);

                        }
                    }
                }

            }



            foreach (var node in toConvert)
            {
                // Renaming keeps children and attributes, e.g. <custom a="1">x</custom> becomes
                // <div a="1">x</div>.
                node.Name = "div";
            }


            var stream = new MemoryStream();
            doc.Save(stream, Encoding.Unicode);
            StreamReader reader = new StreamReader(stream);
            // Save leaves the stream positioned at its end; rewinding lets the reader start at the
            // first written byte.
            stream.Position = 0;
            return reader.ReadToEnd();
        }

        /// <summary>
        /// Returns "" for null input; otherwise the passes run in a fixed order, and later patterns
        /// see the text produced by earlier replacements.
        /// </summary>
        public static string PullMessageFromHtml(string html)
        {
            if (html == null) { return ""; }
            // E.g. <img alt="x" src="a.png" /> is replaced by just a.png.
            MatchCollection images = Regex.Matches(html, @"<img.+?src=[\""'](.+?)[\""'].+?>");
            html = ReplaceMatchesWithRyverFormatting(html, images, RyverMessageParser.Image);

            //bold
            MatchCollection boldedText = Regex.Matches(html, "<b>(.+?)[<].+?>");
            // E.g. <b>hi</b> becomes **hi**; bold text containing a wreck-pattern match is left
            // for the next pass.
            html = ReplaceMatchesWithRyverFormatting(html, boldedText, RyverMessageParser.Bold, "**", "**");

            //wreck
            MatchCollection wreck = Regex.Matches(html, wreckRegex);
            // E.g. "#abc-42" or "`42" becomes "#WRECK-42".
            html = ReplaceMatchesWithRyverFormatting(html, wreck, RyverMessageParser.Wreck, "#WRECK-");

            // Each alternative captures an ol or ul body lazily up to the first closing tag of
            // that kind, so a nested list of the same kind ends the match at the inner close.
            var listParser = @"<ol.*?>((?s:.+?))<\/ol.+?|<ul.*?>((?s:.+?))<\/ul.+?";
            MatchCollection lists = Regex.Matches(html, listParser);
            foreach (Match match in lists)
            {
                MatchCollection listItems = Regex.Matches(match.ToString(), @"<li.*?>((?s:.+?))<\/li.+?");
                // The three-argument overload picks numbered or bulleted formatting by whether the
                // list match contains </ol>.
                html = ReplaceMatchesWithRyverFormatting(html, listItems, match);
            }

            // Here &nbsp; becomes a line break, whereas inside list items it was already turned
            // into a space.
            html = html.Replace("</div>", Environment.NewLine).Replace("<br>", Environment.NewLine).Replace("&nbsp;", Environment.NewLine);
            html = Regex.Replace(html, generalTagRegex, "");
            // Entities are decoded last, after tag stripping, so decoded '<' characters are not
            // removed as tags.
            return HttpUtility.HtmlDecode(html);
        }

        #region Helpers

        /// <summary>
        /// Any name beginning with "on" counts, which covers event handlers such as onclick. Values
        /// are decoded and stripped of whitespace and control characters before the prefix check:
        /// href="java&amp;#9;script:x" decodes to a tab inside the word, compacts to "javascript:x"
        /// and is flagged.
        /// </summary>
        private static bool IsScriptAttribute(HtmlAttribute attribute)
        {
            if (attribute.Name.StartsWith("on", StringComparison.OrdinalIgnoreCase) ||
                attribute.Name.Equals("srcdoc", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            var value = HttpUtility.HtmlDecode(attribute.Value ?? "");
            var compact = new string(value.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());
            return compact.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase) ||
                   compact.StartsWith("vbscript:", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Every branch replaces a match's full text with string.Replace, so all identical
        /// occurrences in html change at once; sb and parentMatch are read only by the list branch
        /// and come from the three-argument overload.
        /// </summary>
        private static string ReplaceMatchesWithRyverFormatting(string html, MatchCollection matches, RyverMessageParser parseType, string prepend = "", string append = "", StringBuilder sb = null, Match parentMatch = null)
        {
            if (parseType == RyverMessageParser.Image)
            {
                var markdownStr = html;
                foreach (Match item in matches)
                {
                    // The last group is the captured src, so the whole img tag is replaced by its
                    // URL alone.
                    var value = item.Groups.Cast<Group>().LastOrDefault().ToString();
                    if (String.IsNullOrWhiteSpace(value) || value == "<br>") continue;
                    markdownStr = markdownStr.Replace(item.ToString(), value);
                }
                return markdownStr;
            }

            if (parseType == RyverMessageParser.NumberedList || parseType == RyverMessageParser.UnorderedList)
            {
                foreach (Match item in matches)
                {
                    // Takes the last non-blank group, normally the li body in group 1; if that
                    // body is blank, group 0, the whole li match, is used instead.
                    var itemText = item.Groups.Cast<Group>().Last(l => !string.IsNullOrWhiteSpace(l.Value)).ToString();

                    if (String.IsNullOrWhiteSpace(itemText) || itemText == "<br>") continue;
                    // When the list markup contains spans, tags are stripped from the item and
                    // whitespace runs collapse to single spaces: "<span>a</span>\n  b" becomes "a
                    // b " before trimming.
                    if (parentMatch.Value.Contains("</span>"))
                    {

                        itemText = Regex.Replace(itemText, generalTagRegex, "");
                        var bulletStrBuilder = new StringBuilder();
                        MatchCollection bullets = Regex.Matches(itemText, @"\S*");
                        foreach (var bullet in bullets)
                        {
                            if (!string.IsNullOrWhiteSpace(bullet.ToString()))
                            {
                                bulletStrBuilder.Append($"{bullet} ");
                            }
                        }
                        itemText = bulletStrBuilder.ToString();
                    }
                    // Every numbered item gets the same "1. " prefix, and append supplies a
                    // newline after each item.
                    sb.Append(prepend + itemText.Trim().Replace("&nbsp;", " ") + append);
                }
                sb.Append(Environment.NewLine);
                // E.g. <ol><li>A</li><li>B</li></ol> is replaced by a newline, "1. A", newline,
                // "1. B", newline, then one more newline.
                return html.Replace(parentMatch.ToString(), sb.ToString());
            }

            if (parseType == RyverMessageParser.Wreck)
            {
                var markdownStr = html;
                foreach (Match item in matches)
                {
                    // The first group that parses as an int is the number: for "#abc-7", group 0
                    // and the unmatched group 1 fail to parse, so group 2 "7" is taken.
                    var wreckId = item.Groups.Cast<Group>().FirstOrDefault(f => Int32.TryParse(f.Value, out _))?.ToString() ?? "";
                    if (String.IsNullOrWhiteSpace(wreckId) || wreckId == "<br>") continue;
                    markdownStr = markdownStr.Replace(item.ToString(), prepend + wreckId.Trim());
                }
                return markdownStr;
            }

            
            else
            {
                var markdownStr = html;
                foreach (Match item in matches)
                {
                    var value = item.Groups.Cast<Group>().LastOrDefault().ToString();
                    // Values matching the wreck pattern are skipped so the later wreck pass can
                    // rewrite them.
                    if (String.IsNullOrWhiteSpace(value) || value == "<br>" || Regex.IsMatch(value, wreckRegex)) continue;
                    markdownStr = markdownStr.Replace(item.ToString(), prepend + value.Trim() + append);
                }
                return markdownStr;
            }
        }


        private static string ReplaceMatchesWithRyverFormatting(string html, MatchCollection matches, Match match)
        {
            // The builder starts with a newline so each formatted list begins on its own line.
            var bulletList = new StringBuilder(Environment.NewLine);
            if (match.ToString().Contains("</ol>"))
            {
                return ReplaceMatchesWithRyverFormatting(html, matches, RyverMessageParser.NumberedList, "1. ", Environment.NewLine, bulletList, match);
            }

            return ReplaceMatchesWithRyverFormatting(html, matches, RyverMessageParser.UnorderedList, "* ", Environment.NewLine, bulletList, match);
        }

        /// <summary>
        /// Sources are converted one at a time, each awaited before the next match is handled.
        /// </summary>
        public static async Task<string> SearchForImages(this string html)
        {
            string pattern = "<img[^>]*\\ssrc\\s*=\\s*['\"]([^'\">]+)['\"][^>]*>";
            foreach (Match m in Regex.Matches(html, pattern).Cast<Match>())
            {
                if (m.Success && m.Groups.Count >= 1)
                {
                    var imageSource = m.Groups[1].Value;
                    // string.Replace rewrites every occurrence of the source text in html,
                    // including any outside the img tag.
                    html = html.Replace(imageSource, await imageSource.ConvertToLocalImage());
                }
            }
            return html;
        }


        /// <summary>
        /// Remote http(s) paths are downloaded and local files read from disk; in either case the
        /// bytes become a data URI whose subtype is the text after the path's last '.'.
        /// </summary>
        private static async Task<string> ConvertToLocalImage(this string imagePath)
        {
            if (imagePath.StartsWith("http"))
            {
                try
                {
                    using (HttpClient httpClient = new HttpClient())
                    {
                        var result = await httpClient.GetAsync(imagePath);

                        if (result.IsSuccessStatusCode)
                        {
                            var image = await result.Content.ReadAsByteArrayAsync();
                            return $"data:image/{imagePath.Split('.').Last()};base64,{Convert.ToBase64String(image)}";
                        }
                        else
                        {
                            return imagePath;
                        }
                    }
                }
                catch
                {
                    // Any exception from the request or read, e.g. an unreachable host, leaves the
                    // path unchanged.
                    return imagePath;
                }
            }

            else if (File.Exists(imagePath))
            {
                var imgArray = File.ReadAllBytes(imagePath);
                return $"data:image/{imagePath.Split('.').Last()};base64,{Convert.ToBase64String(imgArray)}";
            }

            else
            {
                return imagePath;
            }
        }
        #endregion
    }
}
