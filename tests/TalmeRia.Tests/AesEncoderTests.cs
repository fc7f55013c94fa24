/*
 * Checks that encrypting a short string with a password gives one exact Base64 cipher text, that
 * decrypting with the same password restores the text, and that a different password makes
 * decryption throw CryptographicException.
 */
using System.Security.Cryptography;
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class AesEncoderTests
    {
        [Fact]
        public void EncryptGivesAFixedCipherTextThatDecryptReverses()
        {
            var encrypted = AesEncoder.Encrypt("hello world", "pw");

            // Pinning the exact output means any change to how the key or IV is derived breaks
            // this assertion.
            Assert.Equal("1ONFb95fM7bWQAY7CK70eQ==", encrypted);
            Assert.Equal("hello world", AesEncoder.Decrypt(encrypted, "pw"));
        }

        [Fact]
        public void AnotherPasswordDoesNotDecrypt()
        {
            Assert.Throws<CryptographicException>(() => AesEncoder.Decrypt("1ONFb95fM7bWQAY7CK70eQ==", "wrong"));
        }
    }
}
