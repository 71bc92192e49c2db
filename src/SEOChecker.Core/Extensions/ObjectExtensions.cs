using System;

namespace SEOChecker.Core.Extensions
{
    /// <summary>
    /// Conversions of loosely typed values (property values, request items, JSON tokens) that never
    /// throw on null.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Null gives an empty string; a JSON token gives its JSON text.
        /// </summary>
        public static string AsString(this object o)
        {
            return o == null ? string.Empty : o.ToString();
        }

        public static string AsStringOrDefault(this object o, string defaultValue)
        {
            var value = o.AsString();
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
        }

        public static string AsLowerString(this object o)
        {
            return o.AsString().ToLower();
        }

        /// <summary>
        /// 0 when the value is not a number.
        /// </summary>
        public static int ToInt(this object o)
        {
            return o is int i ? i : o.AsString().ToInt(0);
        }

        public static bool ToBoolean(this object o)
        {
            return o is bool b ? b : o.AsString().ToBoolean();
        }

        public static T ToEnum<T>(this object o)
        {
            return o.AsString().ToEnum<T>();
        }
    }
}
