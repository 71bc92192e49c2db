/*
 * Editor settings for the SEO checker field: which inputs to show, the validation mode, length
 * limits and the keyword tool address, serialized with camel-case names. IsTrial is read from the
 * product license when the object is constructed.
 */
using Newtonsoft.Json;
using static SEOChecker.Core.Config.Configuration;
using SEOChecker.Core.Extensions;
using SEOChecker.Licensing;

namespace SEOChecker.DataTypes.Model
{
    public class SEOCheckerConfig
    {
        private string _keywordSelectionTool;

        public SEOCheckerConfig()
        {
            IsTrial = ProductLicense.Instance.IsTrial();
        }

        [JsonProperty("isTrial")]
        public bool IsTrial { get; private set; }

        [JsonProperty("validationMode")]
        public string ValidationMode { get; set; }

        [JsonProperty("showTitle")]
        public bool ShowTitle { get; set; }

        [JsonProperty("sHowKeywords")]
        public bool SHowKeywords { get; set; }

        [JsonProperty("showDescription")]
        public bool ShowDescription { get; set; }

        /// <summary>
        /// Fixed at 65 and, like MinDescriptionLength, not taken from configuration, whereas
        /// MaxDescriptionLength comes from ValidationConfig.
        /// </summary>
        [JsonProperty("maxTitleLength")]
        public int MaxTitleLength
        {
            get { return 65; }
        }

        [JsonProperty("minDescriptionLength")]
        public int MinDescriptionLength
        {
            get { return 50; }
        }

        [JsonProperty("maxDescriptionLength")]
        public int MaxDescriptionLength
        {
            get { return ValidationConfig.MetaDescriptionMaxLength; }
        }

        [JsonProperty("keywordSelectionTool")]
        public string KeywordSelectionTool
        {
            // An unset value falls back to a built-in keyword planner address through
            // AsStringOrDefault, so assigning null does not remove the link.
            get { return _keywordSelectionTool.AsStringOrDefault("https://adwords.google.com/ko/KeywordPlanner/Home"); }
            set { _keywordSelectionTool = value; }
        }
    }
}
