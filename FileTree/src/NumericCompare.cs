/*
 * Orders two values as 64-bit integers when both strings are all digits, so "9" comes before "10";
 * otherwise it falls back to case-insensitive comparison.
 */
using System.Text.RegularExpressions;
using System.Collections;

public class NumericCompare : IComparer
{
    private CaseInsensitiveComparer ciComparer = new CaseInsensitiveComparer();
    private Regex regex = new Regex(@"^\d+$");

    public int Compare(object x, object y)
    {
        if (regex.Match(System.Convert.ToString(x)).Success && regex.Match(System.Convert.ToString(y)).Success)
        {
            // A digit string beyond the Int64 range makes ToInt64 throw.
            return System.Convert.ToInt64(x).CompareTo(System.Convert.ToInt64(y));
        }
        else
        {
            return ciComparer.Compare(x, y);
        }
    }

}
