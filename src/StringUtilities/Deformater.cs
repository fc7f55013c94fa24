/*
 * Splits a format such as "AB{0:xxx}-{1:yy}" into constant and placeholder rules, then extracts
 * placeholder values from a sample string purely by position. In each placeholder, the text before
 * the colon is its index, and the length of the text after it is how many characters it takes.
 * Deformat walks the rules in order and advances a cursor by every rule's length.
 * LiteralsArePresent checks only that each constant occurs somewhere in its input, not where.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalmeRia.StringUtilities
{
    public class DeformatRule
    {
        private readonly bool m_IsConstant;
        private readonly string m_Template;

        public bool IsConstant
        {
            get { return m_IsConstant; }
        }

        /// <summary>
        /// A placeholder with no colon throws IndexOutOfRangeException here.
        /// </summary>
        public int Length
        {
            get
            {
                if (m_IsConstant)
                    return m_Template.Length;

                var splitter = m_Template.Split(':');
                return splitter[1].Length;
            }
        }

        /// <summary>
        /// int.Parse throws if the text before the colon is not an integer.
        /// </summary>
        public int Index
        {
            get
            {
                if (m_IsConstant)
                    return -1;

                var splitter = m_Template.Split(':');
                return int.Parse(splitter[0]);
            }
        }

        public string Template
        {
            get { return m_Template; }
        }

        public DeformatRule(string template, bool isConstant)
        {
            m_IsConstant = isConstant;
            m_Template = template;
        }

        public override string ToString()
        {
            return String.Format("{0} : '{1}'", m_IsConstant, m_Template);
        }
    }

    public class Deformater
    {
        private readonly string format;
        private readonly List<DeformatRule> parts;
        public string Prefix { get; set; }
        public string Suffix { get; set; }

        /// <summary>
        /// Text before each '{' and after each '}' becomes a constant rule, and text between them
        /// becomes a placeholder. A '{' at the very start still adds an empty constant, so Prefix
        /// can be empty. Trailing text is kept only when it is non-empty, so Suffix can be a
        /// placeholder's template. An empty format leaves no parts, and First() then throws.
        /// </summary>
        public Deformater(string initialFormat)
        {
            parts = new List<DeformatRule>();

            format = initialFormat;

            bool inJunk = true;
            var buffer = "";

            foreach (char c in initialFormat)
            {
                if (c == '{')
                {
                    parts.Add(new DeformatRule(buffer, inJunk));
                    buffer = "";

                    inJunk = false;
                }
                else if (c == '}')
                {
                    parts.Add(new DeformatRule(buffer, inJunk));
                    buffer = "";

                    inJunk = true;
                }
                else
                {
                    buffer += c;
                }
            }

            if (buffer != "")
            {
                parts.Add(new DeformatRule(buffer, true));
            }

            //Gets a reference to the items that will be used as "junk" when trying to find GroNum
            Prefix = parts.First().Template;
            Suffix = parts.Last().Template;
        }

        /// <summary>
        /// For "AB{0:xxx}-{1:yy}" and "AB123-45", the cursor runs 2, 5, 6, 8 and yields {0:"123",
        /// 1:"45"}; the constants are never compared with the input. With "AB12", placeholder 0 is
        /// cut short to "12" and placeholder 1 starts past the end, so it gets "-1". A repeated
        /// index makes Add throw.
        /// </summary>
        public Dictionary<int, string> Deformat(string example)
        {
            var result = new Dictionary<int, String>();

            int cursor = 0;

            foreach (var rule in parts)
            {
                if (!rule.IsConstant)
                {
                    var len = rule.Length;
                    if (cursor >= 0 && cursor < example.Length)
                    {
                        len = Math.Min(len, example.Length - cursor);
                        result.Add(rule.Index, example.Substring(cursor, len));
                    }
                    else
                    {
                        result.Add(rule.Index, "-1");
                    }
                }

                cursor += rule.Length;
            }

            return result;
        }

        /// <summary>
        /// An empty constant, as produced by a leading '{', always matches.
        /// </summary>
        public bool LiteralsArePresent(string zenvotraPolicyNumber)
        {
            foreach (var rule in parts)
            {
                if (rule.IsConstant && !zenvotraPolicyNumber.Contains(rule.Template))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
