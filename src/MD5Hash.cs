/*
 * Returns the MD5 digest of a string's UTF-8 bytes as 32 lowercase hex characters, two per byte
 * through "x2"; any exception, such as from a null input, yields an empty string instead.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace WedgeShots
{
    class MD5Hash
    {
        public const string HASH_KEY = "HASH_KEY_PLACEHOLDER";

        public static string HashCheck(string checkString)
        {
            try
            {
                byte[] data = UTF8Encoding.UTF8.GetBytes(checkString);

                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

                byte[] hash = md5.ComputeHash(data);

                // Clear releases the provider's resources once the digest is taken.
                md5.Clear();

                StringBuilder sb = new StringBuilder();

                foreach (byte tmp in hash)
                {
                    sb.Append(tmp.ToString("x2"));
                }

                return sb.ToString();
            }
            catch
            {
                return "";
            }
        }
    }
}
