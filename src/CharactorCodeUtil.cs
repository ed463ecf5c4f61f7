using System.Text;

namespace WedgeShots
{
    class CharactorCodeUtil
    {
        /// <summary>
        /// The reader sends Shift_JIS (code page 932), which also covers plain ASCII codes.
        /// </summary>
        public static string ByteToString(byte[] bytes)
        {
            return Encoding.GetEncoding(932).GetString(bytes);
        }
    }
}
