/*
 * Expands {Table.Field} and {Table.Field:format} placeholders in a template, appending literal
 * text and each value produced by the caller's delegate into the given StringBuilder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TalmeRia.StringUtilities
{
    public class MergeTemplate
    {
        public delegate string GetReplacement(object target, string table, string field, Dictionary<string, string> extraData, string formatPart, Dictionary<string, string> templateSnippetsToInclude = null);

        public static void Merge(object target, string template, StringBuilder assembly,
            Dictionary<string, string> extraData, GetReplacement replacement, Dictionary<string, string> templateSnippetsToInclude = null)
        {
            // Splitting on '{' means each part after the first begins with a possible placeholder
            // body.
            var parts = template.Split('{');
            var first = 0;
            foreach (var part in parts)
            {
                first++;
                var close = part.IndexOf('}');
                // A closing brace at index 2 or less, as in "{ab}", is not treated as a
                // placeholder and the text is kept literally.
                if (close > 2)
                {
                    var fieldPart = part.Substring(0, close);
                    var colonParts = fieldPart.Split(':');
                    string format = "{0}";
                    // E.g. "Person.Name:N}!" gives fieldPart "Person.Name" and format "{0:N}"; a
                    // part with more than one ':' keeps the default "{0}" format.
                    if (colonParts.Length == 2)
                    {
                        format = "{0:" + colonParts[1] + "}";
                        fieldPart = colonParts[0];
                    }
                    var fields = fieldPart.Split('.');
                    if (fields.Length == 2)
                    {
                        // Only the templatesnippet table, matched case-insensitively, passes the
                        // snippet dictionary to the delegate.
                        if (fields[0].ToLower() == "templatesnippet")
                        {
                            assembly.Append(replacement(target, fields[0], fields[1], extraData, format, templateSnippetsToInclude: templateSnippetsToInclude));
                        }
                        else
                        {
                            assembly.Append(replacement(target, fields[0], fields[1], extraData, format));
                        }
                        if (close < part.Length - 1)
                        {
                            assembly.Append(part.Substring(close + 1, part.Length - close - 1));
                        }
                        continue;

                    }
                }
                // first is 1 only for the text before any '{', which gets no brace re-added; every
                // later unmatched part has its '{' restored.
                assembly.Append((first == 1 ? "" : "{") + part);
            }
        }
    }
}
