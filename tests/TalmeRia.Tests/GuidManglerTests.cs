/*
 * Checks digit-by-digit GUID arithmetic, turning an int into a GUID, and the folder path made from
 * a GUID.
 */
using System;
using System.IO;
using TalmeRia.DocumentUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class GuidManglerTests
    {
        [Fact]
        public void SubtractingAGuidUndoesCombiningIt()
        {
            var a = new Guid("0123abcd-ef01-2345-6789-abcdef012345");
            var b = new Guid("fedcba98-7654-3210-fedc-ba9876543210");

            // Combining adds hex digits pairwise, and subtracting the same second GUID reverses
            // it, giving back the first.
            Assert.Equal(a, GuidMangler.SubtractGuids(GuidMangler.CombineGuids(a, b), b));
            // 42 is placed as the decimal digits "42" at the end of the GUID, not converted to hex
            // "2a".
            Assert.Equal(new Guid("00000000-0000-0000-0000-000000000042"), GuidMangler.GuidFromInt(42));
            Assert.Equal(Path.Combine("01", "23", "abcd", "ef0123456789abcdef012345"), GuidMangler.GuidToFolderSet(a));
        }

        [Fact]
        public void HexDigitsWrapWithoutCarry()
        {
            // Digits add modulo 16 with no carry: 9 + 8 = 17, and only 1 is kept.
            Assert.Equal("1", GuidMangler.HexAdd('9', '8'));
            // Subtraction wraps too: 3 − A (10) = −7, and adding 16 gives 9.
            Assert.Equal("9", GuidMangler.HexSubtract('3', 'A'));
            // Lower-case digits are read as well: b (11) − 9 = 2.
            Assert.Equal("2", GuidMangler.HexSubtract('b', '9'));
        }

        [Fact]
        public void GuidFromIntRefusesNegativeNumbers()
        {
            // A negative number throws FormatException.
            Assert.Throws<FormatException>(() => GuidMangler.GuidFromInt(-1));
        }
    }
}
