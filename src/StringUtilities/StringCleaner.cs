/*
 * Reformats a raw error string character by character into PrettyString, adding spaces around some
 * characters and dropping braces, brackets, double quotes and commas.
 */
using System.Collections.Generic;

namespace TalmeRia.StringUtilities
{
    public class StringCleaner
    {
        private static readonly List<char> addSpaceAfter = new List<char>
        {
            ':'
        };

        private static readonly List<char> addSpaceBefore = new List<char>
        {
            '#'
        };

        private static readonly List<char> deleteCharacter = new List<char>
        {
            '{',
            '}',
            '[',
            ']',
            '"',
            ','
        };

        /// <summary>
        /// E.g. {"error":"bad"} becomes "error: bad": braces and quotes are dropped and ':' gains a
        /// trailing space.
        /// </summary>
        public StringCleaner(string uglyError)
        {
            string prettyString = "";

            foreach (char currentchar in uglyError)
            {
                if (addSpaceAfter.Contains(currentchar))
                {
                    prettyString += string.Format("{0} ", currentchar);
                }
                else if (addSpaceBefore.Contains(currentchar))
                {
                    prettyString += string.Format(" {0}", currentchar);
                }
                else if (deleteCharacter.Contains(currentchar))
                {
                    // Dropped characters append nothing; prettyString is never null at this point,
                    // so this line leaves it unchanged.
                    prettyString = prettyString ?? "";
                }
                else
                {
                    prettyString += string.Format("{0}", currentchar);
                }

            }

            PrettyString = prettyString;
        }

        public string PrettyString { get; set; }
    }
}
