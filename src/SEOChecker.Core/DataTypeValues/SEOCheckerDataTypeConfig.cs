/*
 * Serializable settings for a property editor: which properties supply the title, keywords and
 * description, whether keywords can be chosen, the keyword selection tool and the validation mode.
 */
using System;

namespace SEOChecker.Core.DataTypeValues
{
    [Serializable]
    public class SEOCheckerDataTypeConfig
    {
        public SEOCheckerDataTypeConfig()
        {
        }

        public string TitleMappingAlias { get; set; }

        public string KeywordsMetaAlias { get; set; }

        public string DescriptionMetaAlias { get; set; }

        public bool ShowKeywordOption { get; set; }

        public string KeywordSelectionTool { get; set; }

        public ValidationMode ValidationMode { get; set; }
    }
}
