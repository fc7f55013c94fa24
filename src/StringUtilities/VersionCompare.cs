/*
 * Compares dotted numeric versions part by part and returns true only when the user's version is
 * strictly higher.
 */
using System;

namespace TalmeRia.StringUtilities
{
    public static class VersionCompare
    {
        public static bool UserVersionIsNewer(string databaseVersion, string userVersion)
        {
            string[] databaseVersionParts = databaseVersion.Split('.');
            string[] userVersionParts = userVersion.Split('.');

            // Only the database's parts are walked, so userVersion needs at least as many parts
            // and any extra user parts are ignored: "1.2" against "1.2.1" gives false, and "1.4"
            // against "1.10" gives true.
            for (int x = 0; x < databaseVersionParts.Length; x++)
            {
                var uVersionPart = int.Parse(userVersionParts[x]);
                var dbVersionPart = int.Parse(databaseVersionParts[x]);
                if (uVersionPart > dbVersionPart)
                {
                    return true;
                }
                else if (uVersionPart < dbVersionPart)
                {
                    return false;
                }
            }

            return false;
        }
    }

}
