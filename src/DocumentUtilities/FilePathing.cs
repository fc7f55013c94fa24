/*
 * Builds file-system paths under one root folder fixed at construction, spreading files into
 * nested subfolders derived from a GUID by GuidMangler.GuidToFolderSet. Instance methods resolve
 * paths under that root, and only CreatePathFromRoot also creates the GUID folder so a write can
 * follow. The static helpers work on any path: they build search patterns, sibling "archive" and
 * "msg" folders, and timestamped copy names.
 */
using System;
using System.IO;
using System.Linq;

namespace TalmeRia.DocumentUtilities
{
    public class FilePathing
    {
        private readonly string m_rootPath;

        /// <summary>
        /// The root must be non-blank and must already exist; it is checked only here, so later
        /// calls assume it is still present.
        /// </summary>
        public FilePathing(string rootPath)
        {
            if (string.IsNullOrWhiteSpace(rootPath))
            {
                throw new ArgumentOutOfRangeException("Passed an empty string for the root path.");
            }

            if (!Directory.Exists(rootPath))
            {
                throw new DirectoryNotFoundException("Passed a root directory that does not exist.");
            }

            m_rootPath = rootPath;
        }

        private string RootPath => m_rootPath;

        /// <summary>
        /// Unlike GetFullPathFromRoot, this creates the GUID folder chain when it is missing, so
        /// the returned path can be written to at once.
        /// </summary>
        public string CreatePathFromRoot(Guid source, string fileName)
        {
            var folderSubSetPath = GuidMangler.GuidToFolderSet(source);
            var targetDirectory = Path.Combine(RootPath, folderSubSetPath);
            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            return Path.Combine(targetDirectory, fileName);
        }

        public string GetFullPathFromRoot(Guid source, string fileName)
        {
            return ExtendPathFromRoot(Path.Combine(GuidMangler.GuidToFolderSet(source), fileName));
        }

        /// <summary>
        /// Path.Combine returns path unchanged when it is itself rooted, so the root is only
        /// prefixed to relative paths.
        /// </summary>
        public string ExtendPathFromRoot(string path)
        {
            return Path.Combine(RootPath, path);
        }

        public static string GetUploadFilePattern(string fileName)
        {
            // Matches copies named with CreateDirectoryAndGetFullName's timestamp that end with an
            // extra ".up" suffix.
            return Path.GetFileNameWithoutExtension(fileName) + " at*" + Path.GetExtension(fileName) + ".up";
        }

        /// <summary>
        /// True only for a ".pdf" extension in any letter case: "a.PDF" passes, "a.pdf.bak" does
        /// not.
        /// </summary>
        public static bool AppendRule(string fileName)
        {
            return string.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// For "report.docx" this yields "report at*.docx", which matches the timestamped copies
        /// built by CreateDirectoryAndGetFullName.
        /// </summary>
        public static string GetArchiveFilePattern(string fileName)
        {
            return Path.GetFileNameWithoutExtension(fileName) + " at*" + Path.GetExtension(fileName);
        }

        /// <summary>
        /// "C:\docs\a.txt" becomes "C:\docs\a copy.txt", so the copy stays in the same folder.
        /// </summary>
        public static string ExtendFileNameWithCopy(string fileName)
        {
            return Path.Combine(Path.GetDirectoryName(fileName),
                Path.GetFileNameWithoutExtension(fileName) + " copy" + Path.GetExtension(fileName));
        }

        public string GetAsposeLicensePath()
        {
            return Path.Combine(ExtendPathFromRoot("Aspose"), "Aspose.Total.lic");
        }

        public string GetOpenXmlTemplate(string filename)
        {
            return Path.Combine(ExtendPathFromRoot("!SourceDocs"), filename);
        }

        /// <summary>
        /// Counts only the files directly inside the GUID folder, not those in subfolders, and
        /// gives 0 when the folder does not exist yet.
        /// </summary>
        public int CountFiles(Guid id)
        {
            var folderPath = ExtendPathFromRoot(GuidMangler.GuidToFolderSet(id));
            return Directory.Exists( folderPath) ? Directory.EnumerateFiles(folderPath).Count() : 0;
        }

        public static string GetArchivePathFromBase(string basePath)
        {
            return Path.Combine(basePath, "archive");
        }

        public static string GetMessagePathFromBase(string basePath)
        {
            return Path.Combine(basePath, "msg");
        }

        /// <summary>
        /// Places a timestamped name in an "archive" folder beside the file and creates that folder
        /// when it is needed.
        /// </summary>
        public static string GetFullArchivePathName(string fullfileNamePath)
        {
            var basePath = Path.GetDirectoryName(fullfileNamePath);
            var archivePath = GetArchivePathFromBase(basePath);
            return CreateDirectoryAndGetFullName(fullfileNamePath, archivePath);
        }

        static string CreateDirectoryAndGetFullName(string fullfileNamePath, string archivePath)
        {
            if (!Directory.Exists(archivePath))
            {
                Directory.CreateDirectory(archivePath);
            }

            // The "s" format gives local time as yyyy-MM-ddTHH:mm:ss, and the next line turns the
            // colons into dashes because Windows file names cannot contain colons.
            var newName = string.Format("{0} at {1:s}{2}",
                                Path.GetFileNameWithoutExtension(fullfileNamePath),
                                DateTime.Now,
                                Path.GetExtension(fullfileNamePath));
            newName = newName.Replace(":", "-");
            return Path.Combine(archivePath, newName);
        }

        public static string FindFirstParentDirectoryWithName(
            string parentFolderName,
            string originalPath)
        {
            // LastIndexOf finds the deepest occurrence and does not check folder boundaries:
            // ("docs", "C:\docs\x\docs\a.txt") returns "C:\docs\x\docs", and a name that is not
            // found returns "".
            var index = originalPath.LastIndexOf(parentFolderName);
            if(index < 0)
            {
                return "";
            }

            return originalPath.Substring(0, index + parentFolderName.Length);
        }

        public static string GetFullMessagePathName(string target)
        {
            string basePath = Path.GetDirectoryName(target);
            string archivePath = GetMessagePathFromBase(basePath);
            return CreateDirectoryAndGetFullName(target, archivePath);
        }
    }
}
