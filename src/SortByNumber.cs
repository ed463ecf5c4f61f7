using System.Collections;

namespace WedgeShots
{
    class SortByNumber : IComparer
    {
        public int Compare(object x, object y)
        {
            string a = (string)x;
            string b = (string)y;
            var r = new System.Text.RegularExpressions.Regex("[^0-9]");
            // All digits are joined before parsing, so "shot1_v2" compares as 12.
            a = r.Replace(a, "");
            b = r.Replace(b, "");

            try
            {
                int ia = int.Parse(a);
                int ib = int.Parse(b);
                return ia - ib;
            }
            catch
            {
                // No digits counts as 0, and more digits than fit an int are compared by length,
                // then digit by digit, so the order stays that of the numbers.
                a = a.TrimStart('0');
                b = b.TrimStart('0');
                return a.Length != b.Length ? a.Length - b.Length : string.CompareOrdinal(a, b);
            }
        }
    }
}
