/*
 * Extension and helper methods for cleaning, formatting and parsing strings, plus a class of
 * ready-made symbol strings. Most methods stand alone. The search-term splitter runs a forward
 * merge pass, then a backward one, and then reverses the result. The phone formatter builds on
 * AlphaNumericOnly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using TalmeRia.DocumentUtilities;

namespace TalmeRia.StringUtilities
{
    public static class ZenvotraStringExtensions
    {
        /// <summary>
        /// Null gives ""; otherwise only ASCII letters and digits are kept, and 10 of them format
        /// as 555.123.4567 while 7 format as 123.4567. Other text containing "ex" uses its first
        /// ten characters plus everything from index 13: "555-123-4567 ext 89" strips to
        /// "5551234567ext89" and becomes "555.123.4567 89". Anything else returns "".
        /// </summary>
        public static string FancyAssPhoneNumber(string phone)
        {
            if(phone == null)
            {
                return string.Empty;
            }

            var stripped = AlphaNumericOnly(phone);
            if(stripped.Length == 10)
            {
                return $"{stripped.Substring(0, 3)}.{stripped.Substring(3, 3)}.{stripped.Substring(6, 4)}";
            }
            else if(stripped.Length == 7)
            {
                return $"{stripped.Substring(0, 3)}.{stripped.Substring(3, 4)}";
            }
            else if(stripped.ToLower().Contains("ex"))
            {
                return $"{stripped.Substring(0, 3)}.{stripped.Substring(3, 3)}.{stripped.Substring(6, 4)} {stripped.Substring(13)}";
            }
            else
            {
                return "";
            }
        }

        public static bool IsValidEmail(this string email)
        {
            try
            {
                // MailAddress throws on null or malformed input, and the catch turns that into
                // false.
                var addr = new MailAddress(email);

                // Requiring Address to equal the input rejects display-name forms like "Name
                // <address>", whose Address holds only the part inside the brackets.
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parts are read as month, day and year, and the year is used as written, so "1/2/24"
        /// means year 24. Failure returns (false, default DateTime).
        /// </summary>
        public static (bool success, DateTime date) ToDateTimeFromShortDate(this string shortDate)
        {
            var returnDate = (success: false, date: default(DateTime));
            var dateParts = shortDate.Split('/');
            if (dateParts.Count() != 3)
            {
                return returnDate;
            }

            var datePartInts = new int[3];
            for (var x = 0; x < 3; x++)
            {
                // Non-numbers and values of zero or below are rejected here, but values that are
                // too large are not: "13/1/2020" passes, and the DateTime constructor then throws
                // ArgumentOutOfRangeException.
                if (!int.TryParse(dateParts[x], out datePartInts[x]) || datePartInts[x] <= 0)
                {
                    return returnDate;
                }
            }

            return (success: true, date: new DateTime(datePartInts[2], datePartInts[0], datePartInts[1]));
        }

        /// <summary>
        /// Splits on single spaces and drops empty pieces. For "new york ny", the forward pass
        /// gives "new", "york", "ny", the backward pass joins the trailing short word into "york
        /// ny", and Reverse restores reading order: ["new", "york ny"].
        /// </summary>
        public static List<string> CombineSingleSearchTerms(string searchString)
        {
            var splitSearch = searchString.Split(' ').ToList().Where(s => s.Length > 0).ToList();
            var combined = CombineSearchTermsReverse(CombineSearchTerms(splitSearch));

            combined.Reverse();

            return combined;
        }

        public static List<string> GetAllWordsWithSameBeginning(string source, string startsWith)
        {
            var indexes = GetAllIndexes(source, startsWith);

            var words = new List<string>();

            foreach (var index in indexes)
            {
                var word = "";

                // Reading starts one character past the match and stops at a space, so for a
                // one-character prefix the word after it is returned: ("hi @bob and @amy", "@")
                // gives "bob" and "amy". With a longer prefix, the prefix's later characters stay
                // in the word.
                for (var x = index + 1; x < source.Length; x++)
                {
                    if (source[x] == ' ')
                    {
                        break;
                    }

                    word += source[x];
                }

                words.Add(word);
            }

            return words;
        }

        public static IEnumerable<int> GetAllIndexes(
            string source,
            string matchString)
        {
            var indexes = new List<int>();

            // Escaping makes regex metacharacters literal. Matches do not overlap, so "aa" in
            // "aaa" yields only 0, and an empty matchString matches at every position from 0 to
            // source.Length.
            matchString = Regex.Escape(matchString);
            foreach (Match match in Regex.Matches(source, matchString))
            {
                indexes.Add(match.Index);
            }

            return indexes;
        }

        /// <summary>
        /// Mirrors CombineSearchTerms but walks from the end, so a short word joins the term before
        /// it and the list comes out in reverse order.
        /// </summary>
        private static List<string> CombineSearchTermsReverse(List<string> splitSearch)
        {
            var combined = new List<string>();
            var current = "";
            for (var x = splitSearch.Count - 1; x >= 0; x--)
            {
                var s = splitSearch[x];

                if (current.Length + s.Length < 3)
                {
                    current = current == "" ? s : s + " " + current;
                }
                else
                {
                    if (current == "")
                    {
                        combined.Add(s);
                    }
                    else
                    {
                        combined.Add(s + " " + current);
                    }

                    current = "";
                }
            }

            if (current != "")
            {
                combined.Add(current);
                current = "";
            }

            return combined;
        }

        /// <summary>
        /// The forward pass groups leading short words with the next longer one and leaves trailing
        /// short words as a final entry for the backward pass to attach.
        /// </summary>
        private static List<string> CombineSearchTerms(List<string> splitSearch)
        {
            var combined = new List<string>();
            var current = "";
            foreach (var s in splitSearch)
            {
                // A word is held back only while it and the pending text, spaces included, total
                // fewer than 3 characters. The next word that fails the test is emitted joined to
                // the pending text, so "a b cat" yields the single term "a b cat".
                if (current.Length + s.Length < 3)
                {
                    if (current == "")
                    {
                        current = s;
                    }
                    else
                    {
                        current = current + " " + s;
                    }
                }
                else
                {
                    if (current == "")
                    {
                        combined.Add(s);
                    }
                    else
                    {
                        combined.Add(current + " " + s);
                    }

                    current = "";
                }
            }

            // Short words still pending at the end become their own entry, like "ny" in "new york
            // ny".
            if (current != "")
            {
                combined.Add(current);
                current = "";
            }

            return combined;
        }

        /// <summary>
        /// Every character other than ASCII letters, digits, comma, dash, underscore and ampersand
        /// becomes a space, dots included, so "a.pdf" becomes "a pdf".
        /// </summary>
        public static string RemoveFileReservedCharacters(string fileName)
        {
            return Regex.Replace(fileName, "[^a-zA-Z0-9,\\-_&]", " ");
        }

        /// <summary>
        /// Folds left through the two-argument overload, so blank or null pieces vanish without
        /// leaving doubled spaces: ("a", " ", "b") gives "a b".
        /// </summary>
        public static string ConcatWithSpace(params string[] strings)
        {
            string currentStr = "";

            foreach (string str in strings)
            {
                currentStr = ConcatWithSpace(currentStr, str);
            }

            return currentStr;
        }

        public static string ConcatWithSpace(string a, string b)
        {
            // When one side is blank, the other is trimmed and returned with no separator; a null
            // side adds "", and two nulls give "".
            if (string.IsNullOrWhiteSpace(a) || string.IsNullOrWhiteSpace(b))
            {
                return a?.Trim() + b?.Trim();
            }

            return a.Trim() + " " + b.Trim();
        }

        public static string Normalize(string toNormalize)
        {
            // FormD splits an accented letter into a base letter plus combining marks, and
            // dropping the NonSpacingMark characters leaves the base: "café" becomes "cafe".
            var normalized = toNormalize.Normalize(NormalizationForm.FormD);
            var builder = new StringBuilder(toNormalize.Length);
            for (int i = 0; i < normalized.Length; i++)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(normalized[i]) != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(normalized[i]);
                }
            }

            return builder.ToString();
        }

        public static string TruncateLongString(this string str, int maxLength)
        {
            // Strings shorter than maxLength come back whole; "abcdef" with 3 gives "abc".
            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        public static string StripPunctuationNoSpaces(this string str)
        {
            str = RemoveNonDashes.UnifiedDashes(str);
            // A single-space replacement follows the double-space ones, so every plain space is
            // removed along with the listed punctuation and '#'.
            return str
                .Replace("'", "")
                .Replace(".", "")
                .Replace(",", "")
                .Replace(";", "")
                .Replace("/", "")
                .Replace("&", "")
                .Replace("-", "")
                .Replace("  ", "")
                .Replace("  ", "")
                .Replace("  ", "")
                .Replace(" ", "")
                .Replace("#", "");
        }

        public static string InitialCap(this string str)
        {
            // ToTitleCase leaves all-caps words unchanged, so the text is lowercased first; this
            // way "HELLO WORLD" becomes "Hello World" under the current culture.
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(str.ToLower());
        }

        public static string SpaceBeforeUppercase(string str)
        {
            // Inserts a space before an uppercase letter that starts a lowercase run and before an
            // acronym that is followed by a capitalized word, but never at the start:
            // "myHTMLParser" becomes "my HTML Parser".
            return Regex.Replace(str, @"(\B(?<![A-Z])[A-Z]+?(?=[A-Z][^A-Z])|\B[A-Z](?=[^A-Z]))", " $1");
        }

        public static string AlphaNumericOnly(this string str)
        {
            // Kept characters are compacted to the front of the same array, which is then cut at
            // j. Only ASCII letters and digits survive, so "(555) 123-4567" gives "5551234567" and
            // "é" is dropped.
            var n = str.Length;
            var chars = str.ToCharArray();
            var j = 0;
            for (var i = 0; i < n; i++)
            {
                var c = chars[i];
                if (((c >= '0') && (c <= '9')) || ((c >= 'A') && (c <= 'Z')) || ((c >= 'a') && (c <= 'z')))
                {
                    chars[j++] = c;
                }
            }

            return new string(chars, 0, j);
        }

        public static string RemoveWhitespace(this string str)
        {
            // Uses the same in-place compaction as AlphaNumericOnly and drops every character in
            // the switch list wherever it appears.
            var n = str.Length;
            var chars = str.ToCharArray();
            var j = 0;
            for (var i = 0; i < n; i++)
            {
                var c = chars[i];
                switch(c)
                {
                    case '\u0009':   // HORIZONTAL TAB
                    case '\u000A':   // LINE FEED
                    case '\u000B':   // VERTICAL TAB
                    case '\u000C':   // FORM FEED
                    case '\u000D':   // CARRIAGE RETURN
                    case '\u0020':   // SPACE
                    case '\u0085':   // NEXT LINE
                    case '\u00a0':     // NO-BREAK SPACE
                    case '\u1680':     // OGHAM SPACE MARK
                    case '\u2000':     // EN QUAD
                    case '\u2001':     // EM QUAD    
                    case '\u2002':     // EN SPACE   
                    case '\u2003':     // EM SPACE   
                    case '\u2004':     // THREE-PER-EM SPACE 
                    case '\u2005':     // FOUR-PER-EM SPACE  
                    case '\u2006':     // SIX-PER-EM SPACE   
                    case '\u2007':     // FIGURE SPACE   
                    case '\u2008':     // PUNCTUATION SPACE  
                    case '\u2009':     // THIN SPACE 
                    case '\u200a':     // HAIR SPACE 
                    case '\u2028':     // LINE SEPARATOR 
                    case '\u2029':     // PARAGRAPH SEPARATOR    
                    case '\u202f':     // NARROW NO-BREAK SPACE  
                    case '\u205f':     // MEDIUM MATHEMATICAL SPACE  
                    case '\u3000':     // IDEOGRAPHIC SPACE 
                        continue;
                    default:     
                        chars[j++] = c;
                        break;
                }
            }

            return new string(chars, 0, j);
        }

        public static string EliminateExcessWhiteSpace(this string str)
        {
            var current = str;
            var beforePass = "";
            // Each pass halves every run of spaces, and the loop stops when a pass changes
            // nothing, so "a    b" takes three passes to become "a b". Tabs and other whitespace
            // are left as they are.
            do
            {
                beforePass = current;
                current = current.Replace("  ", " ");
            } while (current != beforePass);

            return current.Trim();
        }

        public static int CountOccurrences(this string source, string substring)
        {
            var occurences = 0;
            var j = 0;
            var substringLength = substring.Length;
            var sourceLength = source.Length;
            if (substringLength == 0 || sourceLength < substringLength) return occurences;

            // Matching is case-sensitive and counts hits that do not overlap: "aaaa" contains "aa"
            // twice.
            for (var i = 0; i < sourceLength; i++)
            {
                if (source[i] == substring[j])
                {
                    if (++j == substringLength)
                    {
                        occurences++;
                        j = 0;
                    }
                }
                else if (j != 0)
                {
                    // After a partial match fails, i steps back so that the loop's increment
                    // restarts one character after the partial match began. In "aaab", this lets
                    // "aab" be found from index 1.
                    i -= j;
                    j = 0;
                }
            }

            return occurences;
        }

        public static string RemovePeriod(string companyName)
        {
            // Only one trailing period is removed: "North Co.." becomes "North Co.".
            if (companyName.EndsWith("."))
            {
                companyName = companyName.Remove(companyName.Count() - 1);
            }

            return companyName;
        }

        public static string RemoveBadIdentifiers(this string source)
        {
            // Removes CR LF pairs and the listed parenthesized tags in exact case, but the spaces
            // around them stay, so "ABC (CGL) Co" becomes "ABC  Co".
            string pattern = "\\r\\n|\\(Common\\)|\\(CGL\\)|\\(CPL\\)|\\(PL\\)|\\(No CGL\\)|\\(TPL\\)";

            return Regex.Replace(source, pattern, "", RegexOptions.Multiline);
        }

        public static string ToShortDateString(this DateTimeOffset source)
        {
            // The invariant culture keeps "/" as a literal slash, and the date printed is the
            // offset's own clock date, not a converted one.
            return source.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Takes GetName from a DisplayAttribute on the enum member and falls back to the member
        /// name when there is no attribute or the name is blank.
        /// </summary>
        public static string GetDisplayName(this Enum enumValue)
        {
            string returnValue = enumValue
                        .GetType()
                        .GetMember(enumValue.ToString())
                        .First()
                        .GetCustomAttribute<DisplayAttribute>()
                        ?.GetName();

            if(string.IsNullOrWhiteSpace(returnValue))
            {
                returnValue = enumValue.ToString();
            }

            return returnValue;
        }

        public static string ConvertMoneyToParsableDecimal(this string money)
        {
            // "$(1,234.50)" becomes "1234.50": the parentheses are removed and no minus sign is
            // added.
            return money
                .Replace("$", "")
                .Replace(",", "")
                .Replace("(", "")
                .Replace(")", "");
        }

        public static string GetMethodName(this object type, [CallerMemberName] string caller = null)
        {
            // CallerMemberName supplies the calling member and GetType gives the runtime type, so
            // a call made inside Save on an OrderService gives "OrderService.Save".
            return type == null ? "Null" : $"{type.GetType().Name}.{caller}";
        }

        public static string GetMethodNameForApi(this object type, [CallerMemberName] string caller = null)
        {
            if(type == null)
            {
                return "Null";
            }

            // The type name must contain "Api" at a word boundary; the group before it becomes the
            // route prefix. When nothing matches, Groups holds only the whole-match group, so the
            // result is "Null".
            string pattern = "(\\w*)Api\\b";
            // The runtime type's name is matched, so a type named OrdersApi called from Get
            // returns "Orders/Get".
            var match = Regex.Match(type.GetType().Name, pattern);
            if(match.Groups.Count > 1)
            {
                return $"{match.Groups[1].Value}/{caller}";
            }

            return "Null";
        }
    }

    /// <summary>
    /// Ready-made symbol strings kept as public static fields without readonly, so any assignment
    /// to one changes it for every caller.
    /// </summary>
    public class UnicodeLibrary
    {
        public static string StarBulletUnicode = "★";
        public static string StandardBulletUnicode = "•";
        public static string UnCheckedBox = "☐"; // 2610
        public static string BallotBoxWithCheck = "☑";
        public static string BallotBoxWithX = "☒";
        public static string BasicTableFlip = "(╯°□°)╯︵ ┻━┻";
        public static string Cookie = "🍪";
        public static string GummyBear = "🧸";
        public static string Unicorn = "🦄";
        public static string Cactus = "🌵";
        public static string AlsoNote = "👉";
        public static string Robot = "🤖";
        public static char HairSpace = '\u200a';
        public static string Interrobang = "‽";
        public static string InvertedInterrobang = "⸘";
        public static string ThumbsUp = "👍";
        public static string Breifcase = "💼";
        public static string Rainbow = "🌈";
        public static string Taco = "🌮";
        public static string IceCream = "🍦";
        public static string Shark = "🦈";
        public static string Mushroom = "🍄";
        public static string tRex = "🦖";
        public static string GoneFast = "💨";
        public static string Wizard = "(∩ ` -´)⊃━━☆ﾟ.*･｡ﾟ";
        public static string Punch = "O=('-'Q)";
        public static string SeriouslyAlsoNote = "(☞ಠ_ಠ)☞";
        public static string HeavyCheck = "✔";

        public static string ReturnDayOfWeekBullet()
        {
            // Reads the local clock; Saturday and Sunday fall through to the standard bullet.
            switch (DateTime.Now.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    return IceCream;
                case DayOfWeek.Tuesday:
                    return Cactus;
                case DayOfWeek.Wednesday:
                    return GoneFast;
                case DayOfWeek.Thursday:
                    return Taco;
                case DayOfWeek.Friday:
                    return tRex;
                default:
                    return StandardBulletUnicode;
            }
        }
    }
}
