/*
 * Holds settings handed to a URL rewrite provider; they can only be set through the constructor.
 * The www and trailing-slash options are nullable, so each has a third state besides true and
 * false. The directory-URL and hide-top-level-node flags are plain booleans.
 */
namespace SEOChecker.Extensions.Providers.UrlRewriteProvider
{
    public class UrlRewriteConfiguration
    {
        public UrlRewriteConfiguration(bool? forcewwwUrls, bool? useTrailingslash, bool useDirectoryUrls, bool hideTopLevelNodeFromPath)
        {
            ForcewwwUrls = forcewwwUrls;
            UseTrailingslash = useTrailingslash;
            UseDirectoryUrls = useDirectoryUrls;
            HideTopLevelNodeFromPath = hideTopLevelNodeFromPath;
        }
        public bool? ForcewwwUrls { get; private set; }
        public bool? UseTrailingslash { get; private set; }
        public bool UseDirectoryUrls { get; private set; }
        public bool HideTopLevelNodeFromPath { get; private set; }
    }
}
