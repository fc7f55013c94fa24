using System;
using System.Collections.Generic;
using System.Linq;

namespace TalmeRia.StringUtilities
{
    public class StringLiteralParser
    {
        private const char MyNull = '\0';
        /**
         * A simple parser that finds string literal boundaries.
         * It only parses what is necessary to find the string boundaries.
         * It will not handle sequences like """ or '''.
         * Note that this parser only resolves JavaScript variations. No triple quote strings.
         * Generic string literals (handles non-JS-logical things) also not supported.
         */
        public static List<ParseChunk> FindBoundaries(string source)
        {
            // Output alternates non-string and string chunks, begins with a possibly empty
            // non-string chunk, and ends with the chunk in progress. Example: a='b' gives "a=",
            // "'b'", "".
            var stringBounds = new[] { '\'', '"' };
            var quote = MyNull;
            var isString = false;
            var output = new List<ParseChunk>();
            var curString = new ParseChunk("", isString);
            var isEscaped = false;

            foreach (var c in source)
            {
                // Only ' and " open a string, and only outside one; the other quote kind inside a
                // string is plain text.
                if ((quote == MyNull) && stringBounds.Contains(c))
                {
                    // opening quote: close the current chunk and start a string chunk
                    quote = c;
                    output.Add(curString);
                    isString = true;
                    curString = new ParseChunk(c.ToString(), isString);
                }
                else if (quote == c)
                {
                    if (isEscaped)
                    {
                        // so this is an escaped quote character. It is not a string boundary
                        isEscaped = false;
                        curString.AddChar(c);
                    }
                    else
                    {
                        // we are in a string and hit a closing quote (not escaped)
                        curString.AddChar(c);
                        output.Add(curString);
                        quote = MyNull;
                        isString = false;
                        curString = new ParseChunk("", isString);
                    }
                }
                else
                {
                    // A backslash escapes only the next character and a second one cancels it, so
                    // in 'a\\' the final quote closes the string.
                    isEscaped = !isEscaped && (c == '\\');
                    curString.AddChar(c);
                }
            }
            output.Add(curString);
            return output;
        }
    }
}
