/*
 * Decomposes text to FormD, drops nonspacing marks and recomposes, so "é" becomes "e" followed by
 * a combining accent and then just "e".
 */
using System;
using System.Globalization;
using System.Text;

namespace TalmeRia.StringUtilities
{
    public class RemoveDiacritics
    {
        public static string Remove(string text)
        {
            string formD = text.Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder();

            foreach (var ch in formD)
            {
                var uc = CharUnicodeInfo.GetUnicodeCategory(ch);
                if (uc != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(ch);
                }
            }

            return sb.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
