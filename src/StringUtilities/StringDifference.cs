using System;
using System.Collections.Generic;
using System.Linq;

namespace TalmeRia.StringUtilities
{
    public static class StringDifference
    {
        public enum LevenshteinDiscount { Exponential, Logarithmic };

        /// <summary>
        /// If one string is a prefix of the other, idx is the shorter length and that side shows
        /// "[]". Example: "abcd" vs "abxd", border 1, gives "At index 2: 'b[c]d' vs 'b[x]d'".
        /// </summary>
        public static string FirstDifference(string s1, string s2, int border = 5)
        {
            var minLen = Math.Min(s1.Length, s2.Length);
            var idx = 0;
            while (idx < minLen)
            {
                if (s1[idx] != s2[idx]) break;
                ++idx;
            }
            return $"At index {idx}: '{GetTextAround(s1, idx, border)}' vs '{GetTextAround(s2, idx, border)}'";
        }

        public static string GetTextAround(string s, int index, int borderSize)
        {
            var textBef = GetTextBeforeIndex(s, index, borderSize);
            var textAt = GetBracketedTextAtIndex(s, index);
            var textAfter = GetTextAfterIndex(s, index, borderSize);
            return textBef + textAt + textAfter;
        }

        public static string GetTextBeforeIndex(string s, int index, int borderSize)
        {
            // Clamped so an index near 0 or past the end still yields a valid substring.
            var start = Math.Max(0, index - borderSize);
            var end = Math.Max(0, Math.Min(index, s.Length));
            return s.Substring(start, end - start);
        }

        public static string GetTextAfterIndex(string s, int index, int borderSize)
        {
            if (s.Length == 0) return "";
            var start = Math.Max(0, Math.Min(index + 1, s.Length));
            // end is inclusive, hence len = end - start + 1; past the end, end falls below start
            // and len is 0.
            var end = Math.Max(0, Math.Min(Math.Max(start, start + borderSize - 1), s.Length - 1));
            var len = end - start + 1;
            return s.Substring(start, len);
        }

        public static string GetBracketedTextAtIndex(string s, int index)
        {
            if (index >= 0 && index < s.Length) return $"[{s[index]}]";
            return "[]";
        }

        /// <summary>
        /// Levenshtein distance after lower-casing, removing non-ASCII characters and applying
        /// StripPunctuationNoSpaces. Example: "Café" is compared as "caf".
        /// </summary>
        public static int ComputeStringDifferenceForCompanyNames(string string1, string string2)
        {

            string1 = string1.ToLower();
            string2 = string2.ToLower();
            string1 = System.Text.RegularExpressions.Regex.Replace(string1, @"[^\u0000-\u007F]+", string.Empty);
            string2 = System.Text.RegularExpressions.Regex.Replace(string2, @"[^\u0000-\u007F]+", string.Empty);
            string1 = string1.StripPunctuationNoSpaces();
            string2 = string2.StripPunctuationNoSpaces();
            // get the letters of the strings separately
            var s1 = string1.ToArray();
            var s2 = string2.ToArray();

            // get the number of letters
            int l1 = s1.Length;
            int l2 = s2.Length;

            // An empty side costs one edit per character of the other.
            if ((l1 == 0) || (l2 == 0))
                return Math.Max(l1, l2);

            // create two work vectors of integer distances
            int curr = 0, next = 1;
            // Only two rows are kept, so memory grows with string2's length only.
            int[][] distances = new int[][] { new int[l2 + 1], new int[l2 + 1] };

            // initialize v0 (the previous row of distances)
            // this row is A[0][i]: edit distance for an empty s
            // the distance is just the number of characters to delete from t
            for (int index = 0; index <= l2; index++)
            {
                distances[curr][index] = index;
            }

            for (int indexi = 1; indexi <= l1; indexi++)
            {
                distances[next][0] = indexi;

                // calculate v1 (current row distances) from the previous row v0
                for (int j = 1; j <= l2; j++)
                {

                    // Delete, insert, and substitute-or-match costs. Example: "kitten" vs
                    // "sitting" gives 3.
                    int cost1 = distances[curr][j] + 1;
                    int cost2 = distances[next][j - 1] + 1;
                    int cost3 = distances[curr][j - 1] + (s1[indexi - 1].Equals(s2[j - 1]) ? 0 : 1);
                    distances[next][j] = new[] { cost1, cost2, cost3 }.Min();

                }

                // swap v1 (current row) and v0 (previous row) for next iteration
                curr = (curr + 1) % 2;
                next = (next + 1) % 2;
            }

            return distances[curr][l2];
        }
        /// <summary>
        /// Same distance on the exact characters, case-sensitive. Example: "abc" vs "abd" gives 1.
        /// </summary>
        public static int ComputeStringDifference(string string1, string string2)
        {
            // get the letters of the strings separately
            var s1 = string1.ToArray();
            var s2 = string2.ToArray();

            // get the number of letters
            int l1 = s1.Length;
            int l2 = s2.Length;

            if ((l1 == 0) || (l2 == 0))
                return Math.Max(l1, l2);

            // create two work vectors of integer distances
            int curr = 0, next = 1;
            int[][] distances = new int[][] { new int[l2 + 1], new int[l2 + 1] };

            // initialize v0 (the previous row of distances)
            // this row is A[0][i]: edit distance for an empty s
            // the distance is just the number of characters to delete from t
            for (int index = 0; index <= l2; index++)
            {
                distances[curr][index] = index;
            }

            for (int indexi = 1; indexi <= l1; indexi++)
            {
                distances[next][0] = indexi;

                // calculate v1 (current row distances) from the previous row v0
                for (int j = 1; j <= l2; j++)
                {

                    int cost1 = distances[curr][j] + 1;
                    int cost2 = distances[next][j - 1] + 1;
                    int cost3 = distances[curr][j - 1] + (s1[indexi - 1].Equals(s2[j - 1]) ? 0 : 1);
                    distances[next][j] = new[] { cost1, cost2, cost3 }.Min();

                }

                // swap v1 (current row) and v0 (previous row) for next iteration
                curr = (curr + 1) % 2;
                next = (next + 1) % 2;
            }

            return distances[curr][l2];
        }

        /// <summary>
        /// 1 / log10(10 + n): n = 1 gives about 0.96, n = 90 gives 0.5.
        /// </summary>
        public static double LevenshteinLogDiscount(int discountsTaken)
        {
            if (discountsTaken == 0)
            {
                return 1;
            }
            else
            {
                return 1 / Math.Log((10 + discountsTaken), 10);
            }
        }

        /// <summary>
        /// 1 / (1 + n)^0.4: n = 1 gives about 0.76, n = 31 gives 0.25.
        /// </summary>
        public static double LevenshteinExpDiscount(int discountsTaken)
        {
            if (discountsTaken == 0)
            {
                return 1;
            }
            else
            {
                return 1 / Math.Pow((1 + discountsTaken), 0.4);
            }
        }

        /// <summary>
        /// Weighted edit distance whose edit costs fall once both positions pass startPosition;
        /// only the first matchLength characters of each string count, null meaning all. An empty
        /// side returns the other length at full cost.
        /// </summary>
        public static double ComputeStringDifferenceWithDiscount(string string1, string string2, LevenshteinDiscount discountMethod, int startPosition = 10, int? matchLength = 9999)
        {
            // discounts
            //  startPosition: positions before this reference index are subject to a discount
            //  discountMethod: cost decays as the discount index increases according to this function

            var midDistance = startPosition;
            if (matchLength != null)
            {
                string1 = string1.Substring(0, Math.Min((int)matchLength, string1.Length));
                string2 = string2.Substring(0, Math.Min((int)matchLength, string2.Length));
            }

            // get the letters of the strings separately
            var s1 = string1.ToArray();
            var s2 = string2.ToArray();

            // get the number of letters
            int l1 = s1.Length;
            int l2 = s2.Length;

            if ((l1 == 0) || (l2 == 0))
                return Math.Max(l1, l2);

            // create two work vectors of integer distances
            int curr = 0, next = 1;
            var distances = new double[][] { new double[l2 + 1], new double[l2 + 1] };

            // initialize v0 (the previous row of distances)
            // this row is A[0][i]: edit distance for an empty s
            // the distance is just the number of characters to delete from t
            for (int indexj = 0; indexj <= l2; indexj++)
            {
                distances[curr][indexj] = indexj;
            }

            for (int indexi = 1; indexi <= l1; indexi++)
            {
                distances[next][0] = indexi;

                // calculate v1 (current row distances) from the previous row v0
                for (int indexj = 1; indexj <= l2; indexj++)
                {
                    // Uses the smaller of the two indexes, so both must be past startPosition.
                    // Example: startPosition 10, cell (12, 15) gives 2 discounts.
                    double subCost = CalculateCostFactor(Math.Min(indexi, indexj), midDistance, discountMethod);
                    var distUpper = distances[curr][indexj] + subCost;
                    var distLeft = distances[next][indexj - 1] + subCost;
                    var distUpperLeft = distances[curr][indexj - 1] + (s1[indexi - 1].Equals(s2[indexj - 1]) ? 0 : subCost * 1.5 /* making a change is worse than a delete or insert */);
                    distances[next][indexj] = new[] { distUpper, distLeft, distUpperLeft }.Min();
                }

                // swap v1 (current row) and v0 (previous row) for next iteration
                curr = (curr + 1) % 2;
                next = (next + 1) % 2;
            }

            return distances[curr][l2];
        }

        /// <summary>
        /// How far location lies past startPosition, never negative.
        /// </summary>
        public static double CalculateCostFactor(int location, int startPosition, LevenshteinDiscount discountMethod)
        {
            var discounts = Math.Max(0, location - startPosition);
            return discountMethod == LevenshteinDiscount.Logarithmic ? LevenshteinLogDiscount(discounts) : LevenshteinExpDiscount(discounts);
        }

        /// <summary>
        /// Lower-casing first lets "RE:" and "Fwd:" be removed too; they are removed anywhere in
        /// the text, not just at the start.
        /// </summary>
        public static string NormalizeStringForInsuredCompare(string string1)
        {
            string1 = string1.ToLower();
            string1 = System.Text.RegularExpressions.Regex.Replace(string1, @"[^\u0000-\u007F]+", string.Empty);
            string1 = string1.Replace("re:", "");
            string1 = string1.Replace("fwd:", "");
            string1 = string1.StripPunctuationNoSpaces();
            return string1;
        }

        public static string CleanUpEmailSubjectText(string inputString)
        {
            var wordsToRemove = new List<string>
            {
            "RE", "FW", "Automatic", "Reply", "Forward", "BIND", "Request", "Quote",
            "Quotes", "Renewal", "Quarter", "Letter", "Expiring", "Soon", "External","Bor",
            "New", "Voicemail", "From", "Your", "Submission", "For", "has", "been", "assigned",
            "to", "Referral", "Account", "Project", "Specific", "Business", "Effective", "PathID",
            "No", "Losses", "Received", "Policy","1st", "2nd", "3rd", "4th", "First",
            "Second", "Third", "Fourth","january", "february", "march", "april", "may", "june",
            "july", "august", "september", "october", "november", "december",
            };
            // Replace separator characters with spaces
            inputString = System.Text.RegularExpressions.Regex.Replace(inputString, @"[\-\|\:\/\.]", " ");
            inputString = System.Text.RegularExpressions.Regex.Replace(inputString, @"(\b\d{1,2}[\/\-]\d{1,2}[\/\-]\d{2,4}\b)", ""); // Remove dates
            inputString = System.Text.RegularExpressions.Regex.Replace(inputString, @"(\b\d+(\.\d+)?\b)", ""); // Remove standalone numbers
            inputString = System.Text.RegularExpressions.Regex.Replace(inputString, @"(\b([A-Za-z]+\d+|\d{3}-\d{2}-\d{4})\b)", ""); // ID Numbers
            // Drops tokens mixing word characters with symbols other than apostrophes, e.g. "a&b".
            inputString = System.Text.RegularExpressions.Regex.Replace(inputString, @"\b\w*[^\w\s']+\w*\b", "");
            // Split the input string into words
            string[] words = System.Text.RegularExpressions.Regex.Split(inputString, @"[^\w'#&]+");
            // Filter and join the words to keep only those not in the wordsToRemove list
            var wordsList = new List<string>();
            for (int i = 0; i < words.Length; i++)
            {
                // Neither the '#' word nor the word after it is kept.
                if (words[i].StartsWith("#"))
                {
                    i++; // Skip the next word if it starts with "#"
                }
                else
                {
                    wordsList.Add(words[i]);
                }
            }
            // Case-insensitive, whole-word comparison.
            wordsList = wordsList.Where(w => !wordsToRemove.Contains(w, StringComparer.OrdinalIgnoreCase)).ToList();
            return string.Join(" ", wordsList).Trim(); // Trim excess whitespace and join the filtered words
        }
    }
}
