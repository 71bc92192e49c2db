/*
 * Defines the settings shown when configuring the two SEO data types. Each ConfigurationField
 * attribute gives the key a value is stored under, its label, the view that edits it and its help
 * text. The two empty ConfigurationEditor subclasses let Umbraco build each configuration screen
 * from the attributes on their generic type argument, with no extra code. The text mappings share
 * the property drop-down view, while the image mapping uses its own view.
 */
namespace SEOChecker.DataTypes.PropertyEditors.PrevValueEditors
{
    using Umbraco.Core.PropertyEditors;
    using SEOChecker.Core.Extensions;
    public class SEOCheckerConfiguration
    {
        [ConfigurationField("validationMode", "Automatic validation mode", "~/App_Plugins/SEOChecker/fields/autovalidationoptions.html", Description = "Specify if you want to automatically check for SEO issues when opening the page or after save.")]
        public string ValidationMode { get; set; }

        [ConfigurationField("mapTitle", "Map title against property", "~/App_Plugins/SEOChecker/fields/propertydropdown.html", Description = "When you already using a property for the title tag you can select the property here. SEO Checker needs this information to give good feedback!")]
        public string MapTitleProperty { get; set; }

        /// <summary>
        /// Its stored key is "Keywords", not a name in the mapX pattern its neighbours use.
        /// </summary>
        [ConfigurationField("Keywords", "Map keywords against property", "~/App_Plugins/SEOChecker/fields/propertydropdown.html", Description = "When you already using a property for the keywords tag you can select the property here. SEO Checker needs this information to give good feedback!")]
        public string MapKeywordsProperty { get; set; }

        [ConfigurationField("mapDescription", "Map description tag against property", "~/App_Plugins/SEOChecker/fields/propertydropdown.html", Description = "When you already using a property for the description tag you can select the property here. SEO Checker needs this information to give good feedback!")]
        public string MapDescriptionProperty { get; set; }

        /// <summary>
        /// "boolean" names one of Umbraco's built-in field views, so this setting is edited as an
        /// on/off value rather than through a plugin view.
        /// </summary>
        [ConfigurationField("useKeywordTag", "Use keyword tag", "boolean", Description = "Google does not use the keywords meta tag for web ranking, so only enable this if you want to optimize for other search engines that use the keyword tag.")]
        public bool UseKeywordTag { get; set; }

        [ConfigurationField("keywordSelectionTool", "Focus keyword selection tool", "textstring", Description = "Tool that helps the editor choose keywords for their content, leave blank when using the default Google selection tool")]
        public string KeywordSelectionTool 
        {
            // The fallback is applied on read, not on write: the setter stores whatever it
            // receives, and the getter hands that value along with the Keyword Planner address to
            // AsStringOrDefault.
            get
            {
                return _keywordSelectionTool.AsStringOrDefault("https://adwords.google.com/ko/KeywordPlanner/Home");
            }
            set
            {
                _keywordSelectionTool = value;
            }
        }

        private string _keywordSelectionTool;

    }

    /// <summary>
    /// Settings for the social data type; its mapTitle and mapDescription keys repeat the main
    /// editor's, but they are stored with the social data type's own configuration.
    /// </summary>
    public class SEOCheckerSocialConfiguration
    {
        [ConfigurationField("mapTitle", "Maptitle against property", "~/App_Plugins/SEOChecker/fields/propertydropdown.html", Description = "When you already using a property for the og:title, or twitter:title tag you can select the property here. SEO Checker needs this information to render metatags correctly!")]
        public string MapOGTitleProperty { get; set; }

        [ConfigurationField("mapDescription", "Map description tag against property", "~/App_Plugins/SEOChecker/fields/propertydropdown.html", Description = "When you already using a property for the og:description, or twitter:description tag you can select the property here. SEO Checker needs this information to render metatags correctly!")]
        public string MapOGDescriptionProperty { get; set; }

        [ConfigurationField("mapImage", "Map image tag against property", "~/App_Plugins/SEOChecker/fields/imagepropertydropdown.html", Description = "When you already using a property for the og:image, or twitter:image tag you can select the property here. SEO Checker needs this information to render metatags correctly!")]
        public string MapOGImageProperty { get; set; }

    }

    /// <summary>
    /// Empty on purpose: ConfigurationEditor&lt;T&gt; builds the social configuration fields from
    /// the attributes on SEOCheckerSocialConfiguration.
    /// </summary>
    public class SEOCheckerSocialPreviewPrevalueEditor : ConfigurationEditor<SEOCheckerSocialConfiguration>
    {
   
    }

    public class SEOCheckerPreValueEditor : ConfigurationEditor<SEOCheckerConfiguration>
    {
    }
}
