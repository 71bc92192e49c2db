/*
 * Conversion and inspection helpers for strings that may be null or badly formed. Most conversions
 * fall back to a default or to the type's zero value instead of throwing. The ToEnum overloads are
 * the exception, because Enum.Parse throws on text it cannot match. Several members route the
 * input through AsString before using it. The URL members only forward to Helpers.UrlHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace SEOChecker.Core.Extensions
{
    #region "String extensions"
    public static class StringExtensions
    {
        /// <summary>
        /// Uses 0 as the default, so a failed parse and a literal "0" give the same result.
        /// </summary>
        public static int ToInt(this string s)
        {
            return s.ToInt(0);
        }

        public static int ToInt(this string s, int defaultValue)
        {
            int res;
            // TryParse fails on null, empty, non-numeric or out-of-range text such as
            // "3000000000", and each of these returns defaultValue.
            if (!int.TryParse(s, out res))
                return defaultValue;
            return res;
        }

        public static double ToDouble(this string s)
        {
            double res;
            // The TryParse result is ignored, so a failed parse leaves res at 0.
            double.TryParse(s, out res);
            return res;
        }
        public static Guid ToGuid(this string s)
        {
            Guid res;
            // On failure res keeps its default, Guid.Empty.
            Guid.TryParse(s.AsString(), out res);
            return res;
        }

        /// <summary>
        /// Returns an empty string rather than null, this allows us to pass the string value directly to razor and
        /// it will be auto html encoded and not throw YSOD.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ValueOrEmptyString(this string value)
        {
            return !string.IsNullOrEmpty(value) ? value : string.Empty;
        }

        /// <summary>
        /// Checks if the string contains the specifed value using the given comparison type
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        /// <param name="comparison"></param>
        /// <returns></returns>
        public static bool Contains(this string s, string value, StringComparison comparison)
        {
            if (s == null)
                return false;

            if (value == null)
                return false;

            return s.IndexOf(value, comparison) >= 0;
        }

        public static bool IsNullOrWhiteSpace(this string s)
        {
            // Whitespace-only text such as " \t" counts as blank because Trim reduces it to an
            // empty string.
            return String.IsNullOrEmpty(s) || (String.IsNullOrEmpty((s.Trim())));
        }
        public static string RemoveCRLF(this string s)
        {
            // Blank input is returned unchanged. "\r" is removed before "\n" becomes a space, so a
            // Windows "\r\n" turns into one space and not two.
            if (!s.IsNullOrWhiteSpace())
            {
                s = s.Replace("\r", "");
                s = s.Replace("\n", " ");
            }
            return s;
        }

        public static string RemoveCRLFAndWhiteSpace(this string s)
        {
            string res = s.RemoveCRLF();
            if (!res.IsNullOrWhiteSpace())
            {
                // Trim only runs when non-whitespace content is left.
                return res.Trim();
            }
            return res;
        }
        public static string ReplaceCaseInsensitive(this string s, string oldString, string newString)
        {
            // oldString is used as a regular expression, not as literal text, so characters such
            // as "." or "(" carry regex meaning.
            return Regex.Replace(s.AsString(), oldString, newString, RegexOptions.IgnoreCase);
        }

        public static bool ToBoolean(this string s)
        {
            // Only "true" in any case, or exactly "1", gives true. Padded text such as " true" or
            // words such as "yes" give false.
            return (!s.IsNullOrWhiteSpace() && (s.Equals("true", StringComparison.CurrentCultureIgnoreCase) || s.Equals("1")));
        }

        public static string EnsureRelativeUrl(this string url) => Helpers.UrlHelper.EnsureRelativeUrl(url);
        public static string EnsureFirstSlash(this string url) => Helpers.UrlHelper.EnsureFirstSlash(url);
        public static string StripLastSlash(this string url) => Helpers.UrlHelper.StripLastSlash(url);
        public static string StripFirstAndLastSlash(this string url) => Helpers.UrlHelper.StripFirstAndLastSlash(url);
        public static string CombineUrlAndQueryString(this string url, string queryString) => Helpers.UrlHelper.CombineUrlAndQueryString(url, queryString);

        public static bool ToBoolean(this string s, bool defaultValue)
        {
            // Blank input gives defaultValue, but any other unrecognised text such as "abc" gives
            // false, not the default.
            return s.IsNullOrWhiteSpace() ? defaultValue : s.ToBoolean();
        }

        public static T ToEnum<T>(this string s)
        {
            // Matching ignores case. Null or unknown names throw.
            return (T)Enum.Parse(typeof(T), s, true);
        }

        public static T ToEnum<T>(this string s, Enum defaultValue)
        {
            // The blank check comes first, so defaultValue is returned without calling Enum.Parse.
            // Non-blank unknown names still throw.
            return (T)(string.IsNullOrWhiteSpace(s) ? defaultValue : Enum.Parse(typeof(T), s, true));
        }

        public static DateTime? ToDate(this string s)
        {
            DateTime dt = DateTime.MinValue;
            // Parses with the current culture and returns null instead of DateTime.MinValue when
            // parsing fails.
            if (DateTime.TryParse(s, out dt))
            {
                return dt;
            }
            return null;
        }

        public static List<int> ToNumericList(this string s)
        {
            // Items that don't parse, or that parse to 0, are dropped, and each kept item is
            // parsed twice. For example "1,x,0,3" gives [1, 3].
            return s.AsString().Split(',').Where(item => item.ToInt() != 0)
                                         .Select(item => item.ToInt())
                                         .ToList();
        }

        public static List<string> ToList(this string s)
        {
            // Items are not trimmed, so "a, b" gives "a" and " b".
            return s.AsString().Split(',').ToList();
        }

        public static string HtmlDecode(this string s)
        {
            return string.IsNullOrWhiteSpace(s) ? string.Empty : HttpUtility.HtmlDecode(s);
        }

        public static char ToChar(this string s)
        {
            char ch;
            // Only a one-character string parses. Anything else yields '\0'.
            char.TryParse(s, out ch);
            return ch;
        }

        /// <summary>
        /// Example: "hello world foo" with max 8 is cut to "hello wo". It is then cut back to the
        /// last space, giving "hello", and the suffix is appended. Without a space in the cut part,
        /// the word is split. Text within the limit gets no suffix.
        /// </summary>
        public static string WordBreakAfterChars(this string s, int maxCharacters, string appendWhenStripped)
        {
            if (s.Length > maxCharacters)
            {
                s = s.Substring(0, maxCharacters);
                if (s.Contains(' '))
                {
                    s = s.Substring(0, s.LastIndexOf(' '));
                }

                return $"{s}{appendWhenStripped}";
            }
            return s;
        }

        public static bool IsJSON(this string s)
        {
            var jsonCandidate = s.AsString().Trim();
            // A surface check on the braces only. The content is never parsed.
            return (jsonCandidate.StartsWith("{") && jsonCandidate.EndsWith("}"));
        }

        public static bool IsJSONArray(this string s)
        {
            var jsonCandidate = s.AsString().Trim();
            // Requires an array of objects, so "[]" or "[1,2]" give false.
            return (jsonCandidate.StartsWith("[{") && jsonCandidate.EndsWith("}]"));
        }

        public static bool InVariantContains(this string s, string valueToCheck)
        {
            // Either side blank gives false. Otherwise the match ignores case and culture.
            return !string.IsNullOrWhiteSpace(s) && !string.IsNullOrWhiteSpace(valueToCheck) && s.IndexOf(valueToCheck, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        public static string Append(this string s, char charToAdd, int nr)
        {
            StringBuilder sb = new StringBuilder(s);
            // Adds nr copies of the character. For example, "ab" with '-' and 3 gives "ab---".
            sb.Append(charToAdd, nr);
            return sb.ToString();
        }
    }
    #endregion
}
