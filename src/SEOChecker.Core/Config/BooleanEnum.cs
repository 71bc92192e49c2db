/*
 * A three-valued switch, used by ForcewwwUrls and UseTrailingslash in UrlRewriteConfig.
 */
namespace SEOChecker.Core.Config
{
    public enum BooleanEnum
    {
        True,
        False,
        Ignore

    }
}
