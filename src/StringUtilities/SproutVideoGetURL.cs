using System;

namespace TalmeRia.StringUtilities
{
    public class SproutVideoGetURL
    {
        /// <summary>
        /// Returns text from the first "http" up to the next single quote, or to the end if there
        /// is none. Throws when "http" is absent.
        /// </summary>
        public string GetURL(string embedCode)
        {
            int urlStartIndex = embedCode.IndexOf("http");
            if (urlStartIndex < 0)
            {
                throw new ArgumentException("The input string does not contain a valid URL.");
            }
            int urlEndIndex = embedCode.IndexOf("'", urlStartIndex);
            if (urlEndIndex < 0)
            {
                urlEndIndex = embedCode.Length;
            }
            return embedCode.Substring(urlStartIndex, urlEndIndex - urlStartIndex);
        }
    }
}
