/*
 * Holds the per-document-type SEO defaults edited in the back office: which properties supply the
 * default title, description and social image, the title templates, the Twitter card type, robots
 * directives and XML sitemap options. Each editable property carries an SEOCheckerEditorField
 * attribute with its alias, localization keys, editor, tab and optional view, configuration or
 * converter, and the dropdown fields also carry a LocalizedRequired message key. The constructor
 * creates all five dropdown models up front. RenderField decides by alias which fields to show,
 * and it reads the global social settings in Core.Config.Configuration rather than any value held
 * on this model.
 */
using Newtonsoft.Json;
using SEOChecker.Model.FieldConfiguration.DefinitionSettings.Propertyselector;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Attributes.ValidationAttributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.Model.Fields;
using SEOChecker.UI.ValueConverters;

namespace SEOChecker.Model.Configuration
{
    public class DefinitionSettingsModel : PageModel
    {
        /// <summary>
        /// Every DropDownSelectorModel property gets a fresh instance here, so code reading
        /// TwitterCardType, the robots fields or the sitemap dropdowns gets an object rather than
        /// null before any value is assigned.
        /// </summary>
        public DefinitionSettingsModel()
        {
            TwitterCardType = new DropDownSelectorModel();
            RobotsIndex = new DropDownSelectorModel();
            RobotsFollow = new DropDownSelectorModel();
            XmlSitemapPriority = new DropDownSelectorModel();
            XmlSitemapChangeFrequency = new DropDownSelectorModel();
        }

        /// <summary>
        /// Alias has only a JsonProperty attribute and no SEOCheckerEditorField attribute, unlike
        /// the settings below, so it travels in the JSON under "alias" without its own editor field
        /// metadata.
        /// </summary>
        [JsonProperty("alias")]
        public string Alias { get; set; }

        /// <summary>
        /// The default title, description and social image properties all use the custom
        /// propertyselector.html view, so each value is a string picked through that selector
        /// rather than typed free text.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "defaultMetadataTitle",
            NameKey = "seoCheckerDocumentTypeSettings/defaultTitleProperties",
            DescriptionKey = "seoCheckerDocumentTypeSettings/defaultTitlePropertiesDescription",
            PropertyEditorAlias = "SEOChecker.Custom",
            View = "/app_plugins/seochecker/fields/propertyselector.html",
            TabAlias = "metadataSettings",
            TabKey = "seoCheckerDocumentTypeSettings/metadataSettingsTab")]
        public string DefaultMetaDataTitle { get; set; }

        [SEOCheckerEditorField(
            Alias = "defaultMetadataDescription",
            NameKey = "seoCheckerDocumentTypeSettings/defaultDescriptionProperties",
            DescriptionKey = "seoCheckerDocumentTypeSettings/defaultDescriptionPropertiesDescription",
            PropertyEditorAlias = "SEOChecker.Custom",
            View = "/app_plugins/seochecker/fields/propertyselector.html",
            TabAlias = "metadataSettings",
            TabKey = "seoCheckerDocumentTypeSettings/metadataSettingsTab")]
        public string DefaultMetaDataDescription { get; set; }

        /// <summary>
        /// The title template is free text in a plain textbox, unlike the selector-based defaults
        /// above it, and it is grouped on the same metadataSettings tab.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "titleTemplate",
            NameKey = "seoCheckerDocumentTypeSettings/titleTemplate",
            DescriptionKey = "seoCheckerDocumentTypeSettings/titleTemplateDescription",
            PropertyEditorAlias = "SEOChecker.Textbox",
            TabAlias = "metadataSettings",
            TabKey = "seoCheckerDocumentTypeSettings/metadataSettingsTab")]
        public string MetadataTitleTemplate { get; set; }

        /// <summary>
        /// This is the only field in the model with a FieldConfiguration type,
        /// MediaFilterConfiguration, which is passed along with the same property selector view
        /// used for title and description.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "defaultSocialImage",
            NameKey = "seoCheckerDocumentTypeSettings/defaultSocialImageProperties",
            DescriptionKey = "seoCheckerDocumentTypeSettings/defaultSocialImagePropertiesDescription",
            PropertyEditorAlias = "SEOChecker.Custom",
            View = "/app_plugins/seochecker/fields/propertyselector.html",
            FieldConfiguration = typeof(MediaFilterConfiguration),
            TabAlias = "socialSettings",
            TabKey = "seoCheckerDocumentTypeSettings/socialSettingsTab")]
        public string DefaultSocialImage { get; set; }

        /// <summary>
        /// RenderField hides this Open Graph template whenever Facebook is disabled in the global
        /// social settings, matching on the alias "ogTemplate".
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "ogTemplate",
            NameKey = "seoCheckerDocumentTypeSettings/ogTemplate",
            DescriptionKey = "seoCheckerDocumentTypeSettings/ogtitleTemplateDescription",
            PropertyEditorAlias = "SEOChecker.Textbox",
            TabAlias = "socialSettings",
            TabKey = "seoCheckerDocumentTypeSettings/socialSettingsTab")]
        public string OgTitleTemplate { get; set; }

        [SEOCheckerEditorField(
            Alias = "twitterCardTitleTemplate",
            NameKey = "seoCheckerDocumentTypeSettings/twitterTemplate",
            DescriptionKey = "seoCheckerDocumentTypeSettings/twitterTemplateDescription",
            PropertyEditorAlias = "SEOChecker.Textbox",
            TabAlias = "socialSettings",
            TabKey = "seoCheckerDocumentTypeSettings/socialSettingsTab")]
        public string TwitterCardTitleTemplate { get; set; }

        /// <summary>
        /// The LocalizedRequired key names the message shown when no card type is chosen, and
        /// RenderField hides this field, together with the Twitter title template, when Twitter is
        /// disabled globally.
        /// </summary>
        [LocalizedRequired("seoCheckerDocumentTypeSettings/defaultTwitterCardTypeRequired")]
        [SEOCheckerEditorField(
            Alias = "twitterCardType",
            NameKey = "seoCheckerDocumentTypeSettings/defaultTwitterCardType",
            DescriptionKey = "seoCheckerDocumentTypeSettings/defaultTwitterCardTypeDescription",
            PropertyEditorAlias = "SEOChecker.DropDown",
            TabAlias = "socialSettings",
            TabKey = "seoCheckerDocumentTypeSettings/socialSettingsTab")]
        public DropDownSelectorModel TwitterCardType { get; set; }

        /// <summary>
        /// Robots index and follow are required dropdowns on the robotSettings tab, and RenderField
        /// never hides them, since neither alias is checked there.
        /// </summary>
        [LocalizedRequired("seoCheckerDocumentTypeSettings/robotsIndex")]
        [SEOCheckerEditorField(
            Alias = "robotsIndex",
            NameKey = "seoCheckerDocumentTypeSettings/robotsIndex",
            DescriptionKey = "seoCheckerDocumentTypeSettings/robotsIndexDescription",
            PropertyEditorAlias = "SEOChecker.DropDown",
            TabAlias = "robotSettings",
            TabKey = "seoCheckerDocumentTypeSettings/robotsSettingsTab")]
        public DropDownSelectorModel RobotsIndex { get; set; }

        [LocalizedRequired("seoCheckerDocumentTypeSettings/robotsFollow")]
        [SEOCheckerEditorField(
            Alias = "robotsFollow",
            NameKey = "seoCheckerDocumentTypeSettings/robotsFollow",
            DescriptionKey = "seoCheckerDocumentTypeSettings/robotsFollowDescription",
            PropertyEditorAlias = "SEOChecker.DropDown",
            TabAlias = "robotSettings",
            TabKey = "seoCheckerDocumentTypeSettings/robotsSettingsTab")]
        public DropDownSelectorModel RobotsFollow { get; set; }

        /// <summary>
        /// This is the model's only boolean field; it uses the Umbraco.TrueFalse editor with
        /// TrueFalseValueConverter, which sits between the editor value and this bool property.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "xmlSitemapExcludeUmbracoNavihide",
            NameKey = "seoCheckerDocumentTypeSettings/xmlSitemapExcludeNavihide",
            DescriptionKey = "seoCheckerDocumentTypeSettings/xmlSitemapExcludeNavihideDescription",
            TabAlias = "xmlSitemapTab",
            TabKey = "seoCheckerDocumentTypeSettings/xmlSitemapSettingsTab",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool XmlSitemapExludeUmbracoNavihide { get; set; }

        /// <summary>
        /// Priority and change frequency are required dropdowns on the XML sitemap tab, and each
        /// one's LocalizedRequired key is the same string as its NameKey.
        /// </summary>
        [LocalizedRequired("seoCheckerDocumentTypeSettings/xmlSitemapPriority")]
        [SEOCheckerEditorField(
            Alias = "xmlSitemapPriority",
            NameKey = "seoCheckerDocumentTypeSettings/xmlSitemapPriority",
            DescriptionKey = "seoCheckerDocumentTypeSettings/xmlSitemapPriorityDescription",
            PropertyEditorAlias = "SEOChecker.DropDown",
            TabAlias = "xmlSitemapTab",
            TabKey = "seoCheckerDocumentTypeSettings/xmlSitemapSettingsTab")]
        public DropDownSelectorModel XmlSitemapPriority { get; set; }

        [LocalizedRequired("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequency")]
        [SEOCheckerEditorField(
            Alias = "xmlSitemapChangeFrequency",
            NameKey = "seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequency",
            DescriptionKey = "seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyDescription",
            PropertyEditorAlias = "SEOChecker.DropDown",
            TabAlias = "xmlSitemapTab",
            TabKey = "seoCheckerDocumentTypeSettings/xmlSitemapSettingsTab")]
        public DropDownSelectorModel XmlSitemapChangeFrequency { get; set; }



        /// <summary>
        /// Returns false to hide a field and true to show it, matching the alias strings from the
        /// attributes above. The alias must not be null because Equals is called on it. With
        /// Facebook off and Twitter on, "defaultSocialImage" gives true, "ogTemplate" false, and
        /// both Twitter aliases true; any other alias gives true.
        /// </summary>
        public override bool RenderField(string alias)
        {
            // The social image is shared by both networks, so it is hidden only when Facebook and
            // Twitter are both disabled; either one enabled keeps it visible.
            if (alias.Equals("defaultSocialImage"))
            {
                if (!Core.Config.Configuration.SocialSettings.FaceBookEnabled && !Core.Config.Configuration.SocialSettings.TwitterEnabled)
                {
                    return false;
                }
            }

            // The Open Graph title template depends on Facebook alone; the Twitter setting has no
            // effect on it.
            if (alias.Equals("ogTemplate") && !Core.Config.Configuration.SocialSettings.FaceBookEnabled)
            {
                return false;
            }



            // Both Twitter fields share one check, so enabling or disabling Twitter shows or hides
            // them together.
            if (alias.Equals("twitterCardTitleTemplate") || alias.Equals("twitterCardType"))
            {
                if (!Core.Config.Configuration.SocialSettings.TwitterEnabled)
                {
                    return false;
                }
            }

            // Every alias not named above, including the metadata, robots and sitemap fields, is
            // always rendered.
            return true;
        }
    }
}
