/*
 * Holds the per-domain settings: a canonical domain, the robots.txt text, and a not-found page per
 * language, each shown as an editor field on its own tab. RootNodeId, Intro and Alias are plain
 * JSON values without editor-field attributes. Languages starts as an empty list, and its editor
 * value passes through NotfoundSettingsConverter.
 */
using Newtonsoft.Json;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Attributes.ValidationAttributes;
using SEOChecker.UI.Model;
using SEOChecker.ValueConverters;
using System.Collections.Generic;

namespace SEOChecker.Model.Configuration
{
    public class DomainSettingsModel : PageModel
    {
        /// <summary>
        /// Languages starts empty, so a new instance never has a null list to iterate.
        /// </summary>
        public DomainSettingsModel()
        {
            Languages = new List<LanguageField>();
        }

        [JsonProperty("rootNodeId")]
        public int RootNodeId { get; set; }

        [JsonProperty("intro")]
        public string Intro { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [SEOCheckerEditorField(
            Alias = "canonicalDomain",
            NameKey = "seoCheckerDomainSettings/canonicalDomain",
            DescriptionKey = "seoCheckerDomainSettings/canonicalDomainDescription",
            PropertyEditorAlias = "SEOChecker.Textbox",
            TabAlias = "dommainSettings",
            TabKey = "seoCheckerDomainSettings/canonicalDomainTab")]
        public string CanonicalDomain { get; set; }

        [SEOCheckerEditorField(
            Alias = "robotsTxt",
            NameKey = "seoCheckerDomainSettings/robotsTxt",
            DescriptionKey = "seoCheckerDomainSettings/robotsTxtDescription",
            PropertyEditorAlias = "Umbraco.TextArea",
            TabAlias = "robotsSettings",
            TabKey = "seoCheckerDomainSettings/robotsTxtTab")]
        public string RobotsTxt { get; set; }

        /// <summary>
        /// Languages is edited through the custom not-found page selector view with its label
        /// hidden, and NotfoundSettingsConverter handles conversion between the editor value and
        /// the list of LanguageField entries.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "notFoundSettings",
            NameKey = "seoCheckerDomainSettings/notFoundTab",
            DescriptionKey = "seoCheckerDomainSettings/notFoundTab",
            PropertyEditorAlias = "SEOChecker.Custom",
            View = "/app_plugins/seochecker/fields/notfoundpageSelector.html",
            TabAlias = "notFoundTab",
            HideLabel = true,
            TabKey = "seoCheckerDomainSettings/notFoundTab",
            FieldValueConverter = typeof(NotfoundSettingsConverter))]
        public List<LanguageField> Languages { get; set; }
    }




    /// <summary>
    /// Pairs a locale string with the node id of its not-found page; NotfoundNodeId is 0 until
    /// assigned.
    /// </summary>
    public class LanguageField
    {
        public string Locale { get; set; }
        public int NotfoundNodeId { get; set; }
    }

}
