/*
 * Holds the global settings, grouped by TabAlias into URL rewriting, redirects, social,
 * robots.txt, XML sitemap and validation tabs. Each property's SEOCheckerEditorField attribute
 * gives its alias, localization keys, editor and, where needed, a view, field configuration or
 * value converter. RenderField hides dependent fields using this instance's own toggle values, so
 * the visible set depends on the values already loaded into the model when it is called. For
 * example, all five redirect options disappear while EnableRedirectmodule is false.
 */
using SEOChecker.Core.Config;
using SEOChecker.Model.FieldConfiguration;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Attributes.ValidationAttributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.ValueConverters;
using SEOChecker.ValueConverters;

namespace SEOChecker.Model.Configuration
{
    public class GeneralSettingsModel : PageModel
    {
        /// <summary>
        /// Master switch for rewriting: while it is false, RenderField hides both wwwPrefixOption
        /// and trailingSlashOption.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "enableUrlRewriting",
            NameKey = "seoCheckerConfigSettings/enableUrlRewriting",
            DescriptionKey = "seoCheckerConfigSettings/enableUrlRewritingDescription",
            TabAlias = "rewriteTab",
            TabKey = "seoCheckerConfigSettings/urlRewritingSettingsTab",
            PropertyEditorAlias = "SEOChecker.BooleanCheckBox")]
        public bool EnableUrlRewriting { get; set; }


        /// <summary>
        /// A BooleanEnum edited as a radio button list whose options come from
        /// WWWRewriteConfiguration; IgnoreBooleanValueConverter converts between the selected
        /// button and this property.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "wwwPrefixOption",
            NameKey = "seoCheckerConfigSettings/rewriteWWWPrefix",
            DescriptionKey = "seoCheckerConfigSettings/rewriteWWWPrefixDescription",
            TabAlias = "rewriteTab",
            TabKey = "seoCheckerConfigSettings/urlRewritingSettingsTab",
            PropertyEditorAlias = "Umbraco.RadioButtonList",
            View = "/app_plugins/seochecker/fields/radiobuttonlist.html",
            FieldConfiguration = typeof(WWWRewriteConfiguration),
            FieldValueConverter = typeof(IgnoreBooleanValueConverter))]
        public BooleanEnum WWWPrefixOption { get; set; }

        /// <summary>
        /// Set up like the www option, but its choices come from TrailingSlashConfiguration; it is
        /// hidden along with that option when rewriting is off.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "trailingSlashOption",
            NameKey = "seoCheckerConfigSettings/rewriteTrailingSlash",
            DescriptionKey = "seoCheckerConfigSettings/rewriteTrailingSlashDescription",
            TabAlias = "rewriteTab",
            TabKey = "seoCheckerConfigSettings/urlRewritingSettingsTab",
            PropertyEditorAlias = "Umbraco.RadioButtonList",
            View = "/app_plugins/seochecker/fields/radiobuttonlist.html",
            FieldConfiguration = typeof(TrailingSlashConfiguration),
            FieldValueConverter = typeof(IgnoreBooleanValueConverter))]
        public BooleanEnum TrailingSlashOption { get; set; }



        /// <summary>
        /// Master switch for the redirect tab; each of the five TrueFalse options below is hidden
        /// by RenderField while this is false.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "enableRedirectmodule",
            NameKey = "seoCheckerConfigSettings/enableRedirectmodule",
            DescriptionKey = "seoCheckerConfigSettings/enableRedirectmoduleDescription",
            TabAlias = "redirectTab",
            TabKey = "seoCheckerConfigSettings/redirectSettingsTab",
            PropertyEditorAlias = "SEOChecker.BooleanCheckBox")]
        public bool EnableRedirectmodule { get; set; }


        /// <summary>
        /// The alias ends in "Option" while the property name does not; RenderField matches the
        /// alias string, so renaming an alias here also means changing the matching literal there.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "enableUrlHistoryTrackingOption",
            NameKey = "seoCheckerConfigSettings/enableUrlHistoryTracking",
            DescriptionKey = "seoCheckerConfigSettings/enableUrlHistoryTrackingDescription",
            TabAlias = "redirectTab",
            TabKey = "seoCheckerConfigSettings/redirectSettingsTab",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool EnableUrlHistoryTracking { get; set; }

        [SEOCheckerEditorField(
            Alias = "storeDomainRedirectOption",
            NameKey = "seoCheckerConfigSettings/redirectStoreDomain",
            DescriptionKey = "seoCheckerConfigSettings/redirectStoreDomainDescription",
            TabAlias = "redirectTab",
            TabKey = "seoCheckerConfigSettings/redirectSettingsTab",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool StoreDomainRedirectOption { get; set; }

        [SEOCheckerEditorField(
            Alias = "storeQueryStringRedirectOption",
            NameKey = "seoCheckerConfigSettings/redirectStoreQueryString",
            DescriptionKey = "seoCheckerConfigSettings/redirectStoreQueryStringDescription",
            TabAlias = "redirectTab",
            TabKey = "seoCheckerConfigSettings/redirectSettingsTab",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool StoreQueryStringRedirectOption { get; set; }

        [SEOCheckerEditorField(
            Alias = "forwardQueryStringRedirectOption",
            NameKey = "seoCheckerConfigSettings/redirectForwardQueryString",
            DescriptionKey = "seoCheckerConfigSettings/redirectForwardQueryStringDescription",
            TabAlias = "redirectTab",
            TabKey = "seoCheckerConfigSettings/redirectSettingsTab",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool ForwardQueryStringRedirectOption { get; set; }

        [SEOCheckerEditorField(
            Alias = "redirectWhenNodeExistsOption",
            NameKey = "seoCheckerConfigSettings/redirectWhenNodeExists",
            DescriptionKey = "seoCheckerConfigSettings/redirectWhenNodeExistsDescription",
            TabAlias = "redirectTab",
            TabKey = "seoCheckerConfigSettings/redirectSettingsTab",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool RedirectWhenNodeExistsOption { get; set; }




        /// <summary>
        /// While UseFaceBook is false, RenderField hides fbAppId; the checkbox itself is always
        /// shown.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "useFaceBook",
            NameKey = "seoCheckerConfigSettings/useFaceBook",
            DescriptionKey = "seoCheckerConfigSettings/useFaceBookDescription",
            TabAlias = "socialTab",
            TabKey = "seoCheckerConfigSettings/socialTab",
            PropertyEditorAlias = "SEOChecker.BooleanCheckBox")]
        public bool UseFaceBook { get; set; }


        [SEOCheckerEditorField(
            Alias = "fbAppId",
            NameKey = "seoCheckerConfigSettings/fbAppId",
            DescriptionKey = "seoCheckerConfigSettings/fbAppIdDescription",
            TabAlias = "socialTab",
            TabKey = "seoCheckerConfigSettings/socialTab",
            PropertyEditorAlias = "SEOChecker.Textbox")]
        public string FBAppId { get; set; }


        /// <summary>
        /// While UseTwitter is false, RenderField hides twitterAccount.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "useTwitter",
            NameKey = "seoCheckerConfigSettings/useTwitter",
            DescriptionKey = "seoCheckerConfigSettings/useTwitterDescription",
            TabAlias = "socialTab",
            TabKey = "seoCheckerConfigSettings/socialTab",
            PropertyEditorAlias = "SEOChecker.BooleanCheckBox")]
        public bool UseTwitter { get; set; }


        [SEOCheckerEditorField(
            Alias = "twitterAccount",
            NameKey = "seoCheckerConfigSettings/twitterAccount",
            DescriptionKey = "seoCheckerConfigSettings/twitterAccountDescription",
            TabAlias = "socialTab",
            TabKey = "seoCheckerConfigSettings/socialTab",
            PropertyEditorAlias = "SEOChecker.Textbox")]
        public string TwitterAccount { get; set; }




        /// <summary>
        /// Controls only whether the robots.txt preview field is rendered; the preview is hidden
        /// while this is false.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "robotsTxtEnabled",
            NameKey = "seoCheckerConfigSettings/robotsTxtEnabled",
            DescriptionKey = "seoCheckerConfigSettings/robotsTxtEnabledDescription",
            TabAlias = "robotsTxt",
            TabKey = "seoCheckerConfigSettings/robotsTab",
            PropertyEditorAlias = "SEOChecker.BooleanCheckBox")]
        public bool RobotsTxtEnabled { get; set; }

        /// <summary>
        /// A display-only preview using a custom view with its label hidden and empty name and
        /// description keys; it is shown only while RobotsTxtEnabled is true.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "robotsPreview",
            NameKey = "",
            DescriptionKey = "",
            TabAlias = "robotsTxt",
            TabKey = "seoCheckerConfigSettings/robotsTab",
            PropertyEditorAlias = "SEOChecker.Custom",
            View = "/app_plugins/seochecker/fields/robotstxtpreview.html",
            HideLabel = true)]
        public string RobotsPreview { get; set; }




        /// <summary>
        /// Gates two fields: while this is false, RenderField hides both the navihide exclusion
        /// option and the sitemap preview.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "xmlSitemapEnabled",
            NameKey = "seoCheckerConfigSettings/xmlSitemapEnabled",
            DescriptionKey = "seoCheckerConfigSettings/xmlSitemapEnabledDescription",
            TabAlias = "xmlSitemapTab",
            TabKey = "seoCheckerConfigSettings/xmlSitemapSettingsTab",
            PropertyEditorAlias = "SEOChecker.BooleanCheckBox")]
        public bool XmlSitemapEnabled { get; set; }


        [SEOCheckerEditorField(
            Alias = "excludeUmbracoNaviHideXmlSitemap",
            NameKey = "seoCheckerConfigSettings/excludeUmbracoNaviHideXmlSitemap",
            DescriptionKey = "seoCheckerConfigSettings/excludeUmbracoNaviHideXmlSitemapDescription",
            TabAlias = "xmlSitemapTab",
            TabKey = "seoCheckerConfigSettings/xmlSitemapSettingsTab",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool ExcludeUmbracoNaviHideXmlSitemap { get; set; }

        /// <summary>
        /// The sitemap preview works like the robots.txt preview, with a custom view, hidden label
        /// and empty keys, and appears only when XmlSitemapEnabled is true.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "xmlSitemapPreview",
            NameKey = "",
            DescriptionKey = "",
            TabAlias = "xmlSitemapTab",
            TabKey = "seoCheckerConfigSettings/xmlSitemapSettingsTab",
            PropertyEditorAlias = "SEOChecker.Custom",
            View = "/app_plugins/seochecker/fields/xmlsitemappreview.html",
            HideLabel = true)]
        public string XmlSitemapPreview { get; set; }



        /// <summary>
        /// The validation tab fields have no dependency in RenderField and are always shown.
        /// </summary>
        [SEOCheckerEditorField(
            Alias = "validatePageWhenPublished",
            NameKey = "seoCheckerConfigSettings/validateAfterPublish",
            DescriptionKey = "seoCheckerConfigSettings/validateAfterPublishDescription",
            TabAlias = "validationTab",
            TabKey = "seoCheckerConfigSettings/validationSettingsTab",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool ValidatePageWhenPublished { get; set; }


        [SEOCheckerEditorField(
            Alias = "validateALtAttributes",
            NameKey = "seoCheckerConfigSettings/validateEmptyAltAttributeOnImages",
            DescriptionKey = "seoCheckerConfigSettings/validateEmptyAltAttributeOnImagesDescription",
            TabAlias = "validationTab",
            TabKey = "seoCheckerConfigSettings/validationSettingsTab",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool ValidateALtAttributes { get; set; }


        /// <summary>
        /// The number is typed into a textbox, so LocalizedNumeric supplies the message for
        /// non-numeric input and IntegerValueConverter converts between the text and this int,
        /// which is 0 until assigned.
        /// </summary>
        [LocalizedRequired("seoCheckerConfigSettings/maxDescriptionRequired")]
        [LocalizedNumeric("seoCheckerConfigSettings/maxDescriptionRequiredMustBeNumeric")]
        [SEOCheckerEditorField(
            Alias = "maxDescriptionLength",
            NameKey = "seoCheckerConfigSettings/maxDescriptionLength",
            DescriptionKey = "seoCheckerConfigSettings/maxDescriptionLengthDescription",
            TabAlias = "validationTab",
            TabKey = "seoCheckerConfigSettings/validationSettingsTab",
            PropertyEditorAlias = "SEOChecker.Textbox",
            FieldValueConverter = typeof(IntegerValueConverter))]
        public int MaxDescriptionLength { get; set; }


        /// <summary>
        /// Each check pairs one alias with the toggle it depends on and returns false when that
        /// toggle is off; any other alias, including every toggle itself, returns true. The ==
        /// comparison lets a null alias fall through to true. With EnableRedirectmodule false,
        /// "storeDomainRedirectOption" gives false while "enableRedirectmodule" still gives true.
        /// </summary>
        public override bool RenderField(string alias)
        {
            // The social detail fields follow their own checkbox on this model, not the global
            // social configuration read by DefinitionSettingsModel.
            if (alias == "fbAppId" && UseFaceBook == false)
            {
                return false;
            }

            if (alias == "twitterAccount" && UseTwitter == false)
            {
                return false;
            }

            if (alias == "robotsPreview" && RobotsTxtEnabled == false)
            {
                return false;
            }

            // Both sitemap-dependent fields, the navihide exclusion and the preview, are keyed to
            // the same XmlSitemapEnabled toggle.
            if (alias == "excludeUmbracoNaviHideXmlSitemap" && XmlSitemapEnabled == false)
            {
                return false;
            }

            if (alias == "xmlSitemapPreview" && XmlSitemapEnabled == false)
            {
                return false;
            }

            // The www and trailing slash options are each checked on their own against
            // EnableUrlRewriting, so adding a rewrite option needs its own check here.
            if (alias == "wwwPrefixOption" && EnableUrlRewriting == false)
            {
                return false;
            }

            if (alias == "trailingSlashOption" && EnableUrlRewriting == false)
            {
                return false;
            }

            // These five checks cover every redirect option on the redirect tab; a new redirect
            // option stays visible unless another check is added.
            if (alias == "enableUrlHistoryTrackingOption" && EnableRedirectmodule == false)
            {
                return false;
            }


            if (alias == "storeDomainRedirectOption" && EnableRedirectmodule == false)
            {
                return false;
            }

            if (alias == "storeQueryStringRedirectOption" && EnableRedirectmodule == false)
            {
                return false;
            }

            if (alias == "forwardQueryStringRedirectOption" && EnableRedirectmodule == false)
            {
                return false;
            }

            if (alias == "redirectWhenNodeExistsOption" && EnableRedirectmodule == false)
            {
                return false;
            }

            return true;
        }
    }
}
