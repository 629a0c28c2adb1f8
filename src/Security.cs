using System;
using System.Security.Cryptography;
using System.Text;

namespace Brasanix
{
    /// <summary>
    /// AES-GCM encryption of text with a key derived from a passphrase; salt, nonce and tag lead
    /// the Base64 output. A wrong passphrase or damaged text fails the tag check and throws.
    /// </summary>
    static class Security
    {
        const int SaltSize = 16, NonceSize = 12, TagSize = 16, Head = SaltSize + NonceSize + TagSize;

        static byte[] Key(string passphrase, byte[] salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(passphrase, salt, 10000, HashAlgorithmName.SHA256, 32);
        }

        public static string Encrypt(string text, string passphrase)
        {
            byte[] plain = Encoding.UTF8.GetBytes(text);
            byte[] data = new byte[Head + plain.Length];
            RandomNumberGenerator.Fill(data.AsSpan(0, SaltSize + NonceSize));
            using (var aes = new AesGcm(Key(passphrase, data[..SaltSize]), TagSize))
            {
                aes.Encrypt(data.AsSpan(SaltSize, NonceSize), plain, data.AsSpan(Head), data.AsSpan(SaltSize + NonceSize, TagSize));
            }
            return Convert.ToBase64String(data);
        }

        public static string Decrypt(string text, string passphrase)
        {
            byte[] data = Convert.FromBase64String(text);
            byte[] plain = new byte[data.Length - Head];
            using (var aes = new AesGcm(Key(passphrase, data[..SaltSize]), TagSize))
            {
                aes.Decrypt(data.AsSpan(SaltSize, NonceSize), data.AsSpan(Head), data.AsSpan(SaltSize + NonceSize, TagSize), plain);
            }
            return Encoding.UTF8.GetString(plain);
        }
    }
}
