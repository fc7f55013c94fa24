using System;

namespace TalmeRia.StringUtilities
{
    public static class RemoveNonDashes
    {
        /// <summary>
        /// Replaces each character in the listed dash set with an ASCII hyphen; null input is
        /// returned unchanged.
        /// </summary>
        public static string UnifiedDashes(string input)
        {
            if (input == null) return input;
            foreach (char dash in "-֊־᐀᠆‐‑‒–—―⸗⸚⸺⸻⹀〜〰゠︱︲﹘﹣－─")
            {
                input = input.Replace(dash, '-');
            }
            return input;
        }
    }
}
