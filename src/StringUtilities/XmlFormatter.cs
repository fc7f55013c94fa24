/*
 * Splits a one-line empty element such as "  <Name></Name>" onto two lines that share its indent.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace TalmeRia.StringUtilities
{
    public static class XmlFormatter
    {
        public static string ReformatEmptyTagTwoLines(string s)
        {
            // Only lines that end in \r\n match, and \2 requires the closing tag to repeat the
            // whole text of the opening tag.
            const string pattern = @"^([ \t]*)<(.*)>(<\/\2>.*)\r\n";
            return Regex.Replace(s,
                pattern,
                new MatchEvaluator(ReformatTwoLinesDelegate),
                RegexOptions.Multiline);
        }

        /// <summary>
        /// Anything after the closing tag is dropped, and both lines end with the newline that
        /// AppendLine writes.
        /// </summary>
        static string ReformatTwoLinesDelegate(Match match)
        {
            StringBuilder sb = new StringBuilder(match.Length * 2);

            sb.Append(match.Groups[1]); // indent
            sb.AppendLine(string.Format("<{0}>", match.Groups[2]));
            sb.Append(match.Groups[1]); // indent
            sb.AppendLine(string.Format("</{0}>", match.Groups[2]));
            return sb.ToString();
        }
    }
}
