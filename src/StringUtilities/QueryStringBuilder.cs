/*
 * Builds a URL by appending query parameters to a base endpoint, inserting '?' before the first
 * and '&' before each later one.
 */
using System;
using System.Text;

namespace TalmeRia.StringUtilities
{
    public class QueryStringBuilder
    {
        protected bool addedQuestionMark;
        protected StringBuilder builder = new StringBuilder();

        public QueryStringBuilder(string baseClassEndpoint)
        {
            builder.Append(baseClassEndpoint);
        }

        public void Append(string s)
        {
            builder.Append(addedQuestionMark ? "&" : "?");
            builder.Append(s);
            addedQuestionMark = true;
        }

        public override string ToString()
        {
            return builder.ToString();
        }
    }

    public static class QueryStringBuilderExtension
    {
        public static QueryStringBuilder Add<T>(this QueryStringBuilder qb, string paramName, T value)
        {
            // E.g. new QueryStringBuilder("api/items").Add("q", "a b") yields "api/items?q=a%20b";
            // only the value is escaped.
            qb.Append(string.Format("{0}={1}", paramName, Uri.EscapeDataString(Convert.ToString(value))));

            return qb;
        }
    }
}
