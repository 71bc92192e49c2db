/*
 * Reads nullable booleans as definite answers, so both IsTrue and IsFalse return false when the
 * value is null.
 */
using System;

namespace SEOChecker.Core.Extensions
{
    public static class BooleanExtensions
    {
        public static bool IsTrue(this Boolean? value)
        {
            return value.HasValue && value.Value;
        }

        public static bool IsFalse(this Boolean? value)
        {
            return value.HasValue && value.Value == false;
        }
    }
}
