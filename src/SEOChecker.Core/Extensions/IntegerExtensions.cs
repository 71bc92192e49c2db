/*
 * Clamps from below: AtLeast(3, 5) gives 5 and AtLeast(7, 5) gives 7.
 */
namespace SEOChecker.Core.Extensions
{
    public static class IntegerExtensions
    {
        public static int AtLeast(this int value, int minimumValue)
        {
            return value < minimumValue ? minimumValue : value;
        }
    }
}
