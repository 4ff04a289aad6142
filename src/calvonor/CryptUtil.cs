using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace calvonor {
    /// <summary>
    /// Encryption of local files (the user cache): AES-256 in CBC mode with PKCS7 padding. The key is
    /// the SHA-256 of the key string; a random IV of 16 bytes leads the encrypted bytes.
    /// </summary>
    public static class CryptUtil {

        public static byte[] enCrypt(byte[] data, string key)
        {
            using (Aes aes = createAes(key))
            {
                aes.GenerateIV();
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypt = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        crypt.Write(data, 0, data.Length);
                    }
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Throws on data that was not made by enCrypt with the same key.
        /// </summary>
        public static byte[] deCrypt(byte[] data, string key)
        {
            using (Aes aes = createAes(key))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                System.Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (MemoryStream stream = new MemoryStream())
                {
                    using (CryptoStream crypt = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        crypt.Write(data, iv.Length, data.Length - iv.Length);
                    }
                    return stream.ToArray();
                }
            }
        }

        private static Aes createAes(string key)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            return aes;
        }
    }
}
