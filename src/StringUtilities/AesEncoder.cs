/*
 * Encrypts a string with a password into Base64 text and decrypts it back, using a symmetric
 * cipher in CBC mode. Both directions derive the key the same way: PasswordDeriveBytes combines
 * the password, the fixed salt, the hash name and the iteration count. Both also use the same
 * fixed initialization vector. Decrypt therefore reverses Encrypt only when both calls use the
 * same cipher type and password. The non-generic overloads use AesManaged.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TalmeRia.StringUtilities
{
    public static class AesEncoder
    {
        private static readonly int _iterations = 2;
        private static readonly int _keySize = 256;

        private static readonly string _hash = "SHA256";
        private static readonly string _salt = "b5fksjji7a5siu0p";
        private static readonly string _vector = "yp2ze073qrq1heu0";

        public static string Encrypt(string value, string password)
        {
            return Encrypt<AesManaged>(value, password);
        }
        public static string Encrypt<T>(string value, string password)
                where T : SymmetricAlgorithm, new()
        {
            // The value is encoded as UTF-8 while the salt and vector are ASCII; Decrypt must
            // encode them in the same way.
            var vectorBytes = Encoding.ASCII.GetBytes(_vector);
            var saltBytes = Encoding.ASCII.GetBytes(_salt);
            var valueBytes = Encoding.UTF8.GetBytes(value);

            byte[] encrypted;
            using (var cipher = new T())
            {
                var passwordBytes =
                    new PasswordDeriveBytes(password, saltBytes, _hash, _iterations);
                // A 256-bit key size gives 32 key bytes, which is a valid AES key length.
                var keyBytes = passwordBytes.GetBytes(_keySize / 8);

                cipher.Mode = CipherMode.CBC;

                using (var encryptor = cipher.CreateEncryptor(keyBytes, vectorBytes))
                {
                    using (var to = new MemoryStream())
                    {
                        using (var writer = new CryptoStream(to, encryptor, CryptoStreamMode.Write))
                        {
                            writer.Write(valueBytes, 0, valueBytes.Length);
                            // FlushFinalBlock writes the padded last block into the buffer;
                            // calling ToArray before it would miss those bytes.
                            writer.FlushFinalBlock();
                            encrypted = to.ToArray();
                        }
                    }
                }
                cipher.Clear();
            }
            return Convert.ToBase64String(encrypted);
        }

        public static string Decrypt(string value, string password)
        {
            return Decrypt<AesManaged>(value, password);
        }
        public static string Decrypt<T>(string value, string password) where T : SymmetricAlgorithm, new()
        {
            var vectorBytes = Encoding.ASCII.GetBytes(_vector);
            var saltBytes = Encoding.ASCII.GetBytes(_salt);
            // Input that is not valid Base64 throws FormatException here. A wrong password
            // typically surfaces later as a CryptographicException on bad padding while reading.
            var valueBytes = Convert.FromBase64String(value);

            using (var cipher = new T())
            {
                var passwordBytes = new PasswordDeriveBytes(password, saltBytes, _hash, _iterations);
                var keyBytes = passwordBytes.GetBytes(_keySize / 8);

                cipher.Mode = CipherMode.CBC;

                using (var decryptor = cipher.CreateDecryptor(keyBytes, vectorBytes))
                {
                    using (var from = new MemoryStream(valueBytes))
                    {
                        using (var reader = new CryptoStream(from, decryptor, CryptoStreamMode.Read))
                        {
                            // StreamReader decodes the plaintext as UTF-8 by default, which
                            // matches the encoding used in Encrypt.
                            return new StreamReader(reader).ReadToEnd();
                        }
                    }
                }
            }
        }
    }
}
