/*
 * Serializable settings naming the properties that supply a page's social title, image and
 * description.
 */
using System;

namespace SEOChecker.Core.DataTypeValues
{
    [Serializable]
    public class SEOCheckerSocialDataTypeConfig
    {
        public SEOCheckerSocialDataTypeConfig()
        {
        }

        public string TitleMappingAlias { get; set; }

        public string ImageMappingAlias { get; set; }

        public string DescriptionMetaAlias { get; set; }
    }
}
