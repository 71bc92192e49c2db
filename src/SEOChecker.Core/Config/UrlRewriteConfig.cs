/*
 * Settings for URL rewriting. The parameterless constructor turns on directory URLs and reads
 * HideTopLevelNodeFromPath from the app setting of that name through ToBoolean. The second
 * constructor takes both values directly. Both values stay fixed afterwards because their setters
 * are private.
 */
using System.Configuration;
using System.Xml.Serialization;
using SEOChecker.Core.Extensions;

namespace SEOChecker.Core.Config
{
    public class UrlRewriteConfig
    {
        public UrlRewriteConfig()
        {
            UseDirectoryUrls = true;
            HideTopLevelNodeFromPath = ConfigurationManager.AppSettings["Umbraco.Core.HideTopLevelNodeFromPath"].ToBoolean();
        }
        public UrlRewriteConfig(bool useDirectoryUrls, bool hideTopLevelNodeFromPath)
        {
            UseDirectoryUrls = useDirectoryUrls;
            HideTopLevelNodeFromPath = hideTopLevelNodeFromPath;
        }

        public BooleanEnum ForcewwwUrls { get; set; }

        public BooleanEnum UseTrailingslash { get; set; }
    
        public bool EnableUrlRewriting { get; set; }

        public bool UseDirectoryUrls { get; private set; }
        
        public bool HideTopLevelNodeFromPath { get; private set; }      
    }

  
}
