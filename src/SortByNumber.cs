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
                // Entries with no digits, or with too many digits for an int, count as equal.
                return 0;
            }
        }
    }
}
