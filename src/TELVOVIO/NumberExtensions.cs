/*
 * Groups digits in threes with commas under the invariant culture, whatever the locale.
 */
using System.Globalization;

namespace TELVOVIO
{
    public static class NumberExtensions
    {
        // 1234567 -> "1,234,567"
        public static string MakeThousandSeparations(long p_number)
        {
            return p_number.ToString("#,0", CultureInfo.InvariantCulture);
        }
    }
}
