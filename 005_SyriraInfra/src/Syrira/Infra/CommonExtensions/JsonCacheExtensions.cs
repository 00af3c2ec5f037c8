using Newtonsoft.Json;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Syrira.Infra.CommonExtensions
{
    public static class JsonCacheExtensions
    {
        #region Encrypted file format

        // The file holds the salt, then the AES initialization vector, then the AES-CBC cipher text of
        // the UTF-8 JSON; the key is derived from the password and the salt.
        public const int SaltLength = 16;
        /// <summary>
        /// Reading must derive the key with the same salt length, iterations and key size, so
        /// changing any of them makes earlier files unreadable.
        /// </summary>
        public const int KeyDerivationIterations = 10000;

        #endregion Encrypted file format

        public static void JsonEncryptToFile(object obj, string path, string password)
        {
            var json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj));
            var salt = new byte[SaltLength];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }

            using (var keyDerivation = new Rfc2898DeriveBytes(password, salt, KeyDerivationIterations))
            using (var aes = Aes.Create())
            {
                aes.Key = keyDerivation.GetBytes(32);
                // Each file gets a new IV, stored in clear after the salt, because the cipher text
                // cannot be decrypted without it.
                aes.GenerateIV();

                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (var file = File.Create(path))
                {
                    file.Write(salt, 0, salt.Length);
                    file.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(file, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        // Disposing the CryptoStream writes the final padded block and closes the
                        // file stream.
                        crypto.Write(json, 0, json.Length);
                    }
                }
            }
        }
    }
}
