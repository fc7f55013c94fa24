using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using TalmeRia;

namespace TalmeRia.StringUtilities
{
    public class LinkParserHelper
    {
        public Regex LinkParser = new Regex(
            @"\b(?:https?://|www\.)\S+\b",
            RegexOptions.Compiled | RegexOptions.IgnoreCase);


        public List<string> MatchList { get; set; }

        public string UpdatedText { get; set; }

        /// <summary>
        /// Get List of URLs
        /// </summary>
        /// <param name="input"></param>
        public LinkParserHelper(string input)
        {
            MatchList = new List<string>();
            foreach (var item in LinkParser.Matches(input))
            {
                MatchList.Add(item.ToString());
            }


        }

        /// <summary>
        /// Get List of URLs and optionally update text with URL Anchor Tags
        /// </summary>
        /// <param name="input"></param>
        /// <param name="updateText"></param>
        public LinkParserHelper(string input, bool updateText)
        {
            // UpdatedText starts as the input, so it is returned unchanged when there are no
            // matches or updateText is false.
            UpdatedText = input;
            MatchList = new List<string>();
            foreach (var item in LinkParser.Matches(input))
            {
                MatchList.Add(item.ToString());
            }

            if (MatchList.Any() & updateText)
            {
                UpdatedText = LinkParser.Replace(input, match =>
                {
                    var item = WebUtility.HtmlEncode(match.Value);
                    var href = (item.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? "http://" : "") + item;
                    return "<a href=\"" + href + "\" class=\"text-break\" target=\"_blank\" rel=\"noopener noreferrer\">" + item + "</a>";
                });
            }


        }
    }
}
