/*
 * Encrypts a file into a new file with AES using a key derived from a password, and decrypts such
 * a file back. Encrypt writes a fresh random salt, then the IV that Aes.Create generated, then the
 * cipher text. Decrypt reads the salt and IV back in that order and relies on CreateAes deriving
 * the same key from the same password and salt.
 */
using System.IO;
using System.Security.Cryptography;

namespace WedgeShots
{
    /// <summary>
    /// AES-256 file encryption. The key comes from the password by PBKDF2 with a random salt; the
    /// output file starts with the salt and the IV, then the cipher text.
    /// </summary>
    class EncryptionUtil
    {
        const int SALT_SIZE = 16;
        const int ITERATIONS = 10000;

        public static void Encrypt(string inputPath, string outputPath, string password)
        {
            byte[] salt = new byte[SALT_SIZE];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            using (Aes aes = CreateAes(password, salt))
            using (FileStream output = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
            {
                output.Write(salt, 0, salt.Length);
                // The IV is written unencrypted right after the 16 salt bytes, which is the layout
                // Decrypt reads.
                output.Write(aes.IV, 0, aes.IV.Length);
                // Using blocks close innermost first, so the CryptoStream writes its final padded
                // block into output before output is closed.
                using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                using (FileStream input = new FileStream(inputPath, FileMode.Open, FileAccess.Read))
                {
                    input.CopyTo(crypto);
                }
            }
        }

        public static void Decrypt(string inputPath, string outputPath, string password)
        {
            using (FileStream input = new FileStream(inputPath, FileMode.Open, FileAccess.Read))
            {
                byte[] salt = new byte[SALT_SIZE];
                input.Read(salt, 0, salt.Length);
                using (Aes aes = CreateAes(password, salt))
                {
                    // BlockSize is in bits, and AES uses 128, so this reads 16 bytes, the same
                    // length Encrypt wrote.
                    byte[] iv = new byte[aes.BlockSize / 8];
                    input.Read(iv, 0, iv.Length);
                    aes.IV = iv;
                    using (CryptoStream crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                    using (FileStream output = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
                    {
                        crypto.CopyTo(output);
                    }
                }
            }
        }

        private static Aes CreateAes(string password, byte[] salt)
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, salt, ITERATIONS))
            {
                // 32 bytes give a 256-bit key. The same password, salt and iteration count always
                // give the same key.
                aes.Key = derive.GetBytes(32);
            }
            return aes;
        }
    }
}
