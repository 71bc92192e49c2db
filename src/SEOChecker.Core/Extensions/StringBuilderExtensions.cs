/*
 * Appends a value to a StringBuilder. A delimiter, comma by default, comes first only when the
 * builder already holds text, so joined lists have no leading separator. A null builder is
 * ignored.
 */
using System.Text;

namespace SEOChecker.Core.Extensions
{
    public static class StringBuilderExtensions
    {
        public static void AddCommaSeperatedString(this StringBuilder sb, string value)
        {
            AddCommaSeperatedString(sb, value, ",");
        }

        public static void AddCommaSeperatedString(this StringBuilder sb, string value, string delimiter)
        {
            if (sb != null)
            {
                if (sb.Length > 0)
                {
                    sb.Append(delimiter);
                }
                sb.Append(value);
            }
        }
    }
}
