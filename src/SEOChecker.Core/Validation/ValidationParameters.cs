/*
 * Fixed length bounds used in validation: titles must be 10 to 60, and meta descriptions 100 to
 * 156.
 */
namespace SEOChecker.Core.Validation
{
    public class ValidationParameters
    {
        public static int MiminmumTitleLength { get { return 10; } }
        public static int MaximumTitleLength { get { return 60; } }

        public static int MinimumMetadescriptionLength { get { return 100; } }
        public static int MaximumMetadescriptionLength { get { return 156; } }
    }
}
