/*
 * Does digit-wise hex arithmetic on GUIDs and maps a GUID to a nested relative folder path.
 * CombineGuids and SubtractGuids walk the two 36-character "D" strings in step, copying the dashes
 * and adding or subtracting each digit modulo 16. As a result, SubtractGuids(CombineGuids(a, b),
 * b) returns a.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace TalmeRia.DocumentUtilities
{
    public static class GuidMangler
    {
        public static Guid CombineGuids(Guid a, Guid b)
        {
            var aString = a.ToString();
            var bString = b.ToString();

            var result = new StringBuilder();

            // Both strings have their dashes in the same places, so whenever aString[i] is a
            // digit, bString[i] is one too.
            for(var i = 0; i < aString.Length; i++)
            {
                if(aString[i] == '-')
                {
                    result.Append("-");
                    continue;
                }

                result.Append(HexAdd(aString[i], bString[i]));
            }

            return new Guid(result.ToString());
        }

        public static Guid SubtractGuids(Guid a, Guid b)
        {
            var aString = a.ToString();
            var bString = b.ToString();

            var result = new StringBuilder();

            for (var i = 0; i < aString.Length; i++)
            {
                if (aString[i] == '-')
                {
                    result.Append("-");
                    continue;
                }

                result.Append(HexSubtract(aString[i], bString[i]));
            }

            return new Guid(result.ToString());
        }

        public static string HexAdd(char a, char b)
        {
            var aInt = int.Parse(a.ToString(), NumberStyles.HexNumber);
            var bInt = int.Parse(b.ToString(), NumberStyles.HexNumber);

            // Nothing carries into the next digit: 'a' plus '9' is 10 + 9 = 19, which is stored as
            // 3.
            var resultInt = (aInt + bInt) % 16;

            return resultInt.ToString("X");
        }

        public static string HexSubtract(char a, char b)
        {
            var aInt = int.Parse(a.ToString(), NumberStyles.HexNumber);
            var bInt = int.Parse(b.ToString(), NumberStyles.HexNumber);

            // The borrow of 16 stays inside this digit: '3' minus '9' becomes 19 - 9 = 10, written
            // "A".
            if(aInt < bInt)
            {
                aInt += 16;
            }

            var resultInt = (aInt - bInt) % 16;

            return resultInt.ToString("X");
        }

        public static Guid GuidFromInt(int n)
        {
            // Each 0 in the custom format takes one digit of n, so 42 becomes
            // 00000000-0000-0000-0000-000000000042.
            return new Guid(n.ToString("00000000-0000-0000-0000-000000000000"));
        }

        public static string GuidToFolderSet(Guid source)
        {
            var idAsString = source.ToString("N");
            if (idAsString.Length != 32)
            {
                throw new InvalidOperationException(
                    "Conversion failed: should have turned source into 32 character string.");
            }

            // Splits the 32 digits as 2/2/4/24; because every group is named, indexes 1 to 4
            // follow their order. For example, "0123456789abcdef0123456789abcdef" gives the nested
            // folders 01, 23, 4567 and the remaining 24 digits.
            var rx = new Regex("(?<first>..)(?<second>..)(?<third>....)(?<final>.{24})");
            var match = rx.Match(idAsString);
            return Path.Combine(Path.Combine(Path.Combine(
                match.Groups[1].ToString(), match.Groups[2].ToString()), match.Groups[3].ToString()),
                match.Groups[4].ToString());
        }
    }
}
