/*
 * Returns DBNull.Value for a null reference and any other value unchanged.
 */
using System;

namespace SEOChecker.Core.Extensions
{
    public static class DBNullExtensions
    {
        public static object GetValueOrDBNull(this object value)
        {
            return value == null ? DBNull.Value : value;
        }
    }
}
