/*
 * Checks path building under a root folder that each run creates and deletes. Files go into nested
 * folders built from a GUID, archive and message copies get a timestamp in their names, and search
 * patterns find those copies again.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using TalmeRia.DocumentUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class FilePathingTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so every test gets its own temp root,
        /// and Dispose removes it with its contents.
        /// </summary>
        private readonly string root = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void FilesAreSpreadIntoFoldersMadeFromTheId()
        {
            var id = new Guid("0123abcd-ef01-2345-6789-abcdef012345");
            var pathing = new FilePathing(root);
            // The GUID's hex digits split into folders of 2, 2 and 4 digits, and the remaining 24
            // digits form the last folder before the file name.
            var expected = Path.Combine(root, "01", "23", "abcd", "ef0123456789abcdef012345", "a.txt");

            // Counting before any folder exists returns 0 instead of throwing.
            Assert.Equal(0, pathing.CountFiles(id));
            var created = pathing.CreatePathFromRoot(id, "a.txt");
            // WriteAllText succeeds only because the create call has already made the nested
            // folders; this write is the one file counted below.
            File.WriteAllText(created, "x");

            Assert.Equal(expected, created);
            Assert.Equal(expected, pathing.GetFullPathFromRoot(id, "a.txt"));
            Assert.Equal(1, pathing.CountFiles(id));
            Assert.Equal(Path.Combine(root, "Aspose", "Aspose.Total.lic"), pathing.GetAsposeLicensePath());
            Assert.Equal(Path.Combine(root, "!SourceDocs", "t.docx"), pathing.GetOpenXmlTemplate("t.docx"));
        }

        [Fact]
        public void AnEmptyOrMissingRootIsRefused()
        {
            // A whitespace root throws ArgumentOutOfRangeException, and a root that does not exist
            // throws DirectoryNotFoundException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new FilePathing(" "));
            Assert.Throws<DirectoryNotFoundException>(() => new FilePathing(Path.Combine(root, "missing")));
        }

        [Fact]
        public void ArchiveAndMessageCopiesAreTimestampedAndFoundByTheirPattern()
        {
            var source = Path.Combine(root, "a.txt");

            var archived = FilePathing.GetFullArchivePathName(source);
            var message = FilePathing.GetFullMessagePathName(source);
            // This write succeeds, so asking for the archive name must already have created the
            // "archive" folder next to the source.
            File.WriteAllText(archived, "x");

            Assert.Equal(Path.Combine(root, "archive"), Path.GetDirectoryName(archived));
            // The name is the base name, then " at ", then a timestamp with dashes in place of
            // colons, then the original extension.
            Assert.Matches(@"^a at \d{4}-\d\d-\d\dT\d\d-\d\d-\d\d\.txt$", Path.GetFileName(archived));
            // The "msg" folder exists as soon as the message name has been requested, before
            // anything is written there.
            Assert.True(Directory.Exists(Path.Combine(root, "msg")));
            Assert.Equal(Path.Combine(root, "msg", Path.GetFileName(archived)), message);
            // The pattern "a at*.txt" matches exactly the one timestamped copy.
            Assert.Single(Directory.GetFiles(Path.Combine(root, "archive"), FilePathing.GetArchiveFilePattern("a.txt")));
        }

        [Fact]
        public void FileNameRulesAndPatterns()
        {
            Assert.Equal("r at*.pdf", FilePathing.GetArchiveFilePattern("r.pdf"));
            Assert.Equal("r at*.pdf.up", FilePathing.GetUploadFilePattern("r.pdf"));
            // " copy" is inserted before the extension, in the same folder.
            Assert.Equal(Path.Combine("/d", "a copy.txt"), FilePathing.ExtendFileNameWithCopy("/d/a.txt"));
            // The extension check ignores case: "PDF" passes and "txt" does not.
            Assert.True(FilePathing.AppendRule("R.PDF"));
            Assert.False(FilePathing.AppendRule("r.txt"));
        }

        [Fact]
        public void FindFirstParentDirectoryWithNameCutsAfterTheLastMatch()
        {
            // Returns the path up to and including the matching folder, or an empty string when no
            // folder matches.
            Assert.Equal("/a/b", FilePathing.FindFirstParentDirectoryWithName("b", "/a/b/c/d.txt"));
            Assert.Equal("", FilePathing.FindFirstParentDirectoryWithName("z", "/a/b/c/d.txt"));
        }
    }
}
