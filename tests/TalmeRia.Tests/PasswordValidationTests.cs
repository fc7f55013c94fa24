/*
 * Checks the password pattern: "Passw0rd" and "passw0rd!" each have eight or more characters and
 * three kinds of character, while "password1" has only two kinds and "Pass!" is too short.
 */
using System.Text.RegularExpressions;
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class PasswordValidationTests
    {
        [Theory]
        [InlineData("Passw0rd", true)]
        [InlineData("passw0rd!", true)]
        [InlineData("password1", false)]
        [InlineData("Pass!", false)]
        public void APasswordNeedsThreeClassesAndEightCharacters(string password, bool valid)
        {
            Assert.Equal(valid, Regex.IsMatch(password, PasswordValidation.ValidationRegex));
        }
    }
}
