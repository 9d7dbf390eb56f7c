/*
 * Extension form of string.IsNullOrEmpty, callable even on a null reference.
 */
namespace TELVOVIO
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string p_string)
        {
            return string.IsNullOrEmpty(p_string);
        }
    }
}
