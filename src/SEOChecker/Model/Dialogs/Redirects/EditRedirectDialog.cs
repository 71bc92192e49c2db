/*
 * Describes the single-redirect edit dialog. Each property's attribute sets how it appears as an
 * editor field: its alias, localized label and description keys, property editor and tab. The
 * fields are split over a basic settings tab (old URL, target node, target URL) and an advanced
 * settings tab (wildcard, domain, query string). Only the old URL carries a required-value check.
 */
using Newtonsoft.Json;
using SEOChecker.Model.Fields;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Attributes.ValidationAttributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.ValueConverters;
using System.ComponentModel.DataAnnotations;

namespace SEOChecker.Model.Dialogs.Redirects
{
    public class EditRedirectDialog : PageModel
    {
        /// <summary>
        /// RedirectTo is created up front, so the content picker field and any code reading its
        /// members start from an empty model rather than null.
        /// </summary>
        public EditRedirectDialog()
        {
            RedirectTo = new RedirectInfoModel();
        }

        /// <summary>
        /// Id has no SEOCheckerEditorField attribute, unlike every other property here, so it
        /// travels with the model without being described as an editor field.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The localized key names the error text used when the old URL is left empty. No other
        /// field in this dialog is required.
        /// </summary>
        [LocalizedRequired("seoCheckerRedirectManagerEditDialog/editUrlRequiredError")]
        [SEOCheckerEditorField(Alias = "oldUrl",
            NameKey = "seoCheckerRedirectManagerEditDialog/oldUrl",
            DescriptionKey = "seoCheckerRedirectManagerEditDialog/oldDescription",
            PropertyEditorAlias = "SEOChecker.Textbox",
            TabAlias = "basicSettings",
            TabKey = "seoCheckerRedirectManagerEditDialog/basicSettings")]
        public string OldUrl { get; set; }

        /// <summary>
        /// The target node is picked through a custom view rather than a stock editor. Its value is
        /// a structured RedirectInfoModel (id, name, content type) instead of a plain string like
        /// RedirectToUrl.
        /// </summary>
        [SEOCheckerEditorField(Alias = "redirectToNode",
            NameKey = "seoCheckerRedirectManagerEditDialog/redirectToNode",
            DescriptionKey = "seoCheckerRedirectManagerEditDialog/redirectToNodeDescription",
            PropertyEditorAlias = "SEOChecker.Custom",
            View = "/app_plugins/seochecker/fields/seocontentpicker.html",
            TabAlias = "basicSettings",
            TabKey = "seoCheckerRedirectManagerEditDialog/basicSettings")]
        public RedirectInfoModel RedirectTo { get; set; }

        [SEOCheckerEditorField(Alias = "redirectToUrl",
            NameKey = "seoCheckerRedirectManagerEditDialog/redirectToUrl",
            DescriptionKey = "seoCheckerRedirectManagerEditDialog/redirectToUrlDescription",
            PropertyEditorAlias = "SEOChecker.Textbox",
            TabAlias = "basicSettings",
            TabKey = "seoCheckerRedirectManagerEditDialog/basicSettings")]
        public string RedirectToUrl { get; set; }

        /// <summary>
        /// The TrueFalse editor's value is turned into the bool through TrueFalseValueConverter.
        /// This is the same pairing used by the other checkbox fields in these dialogs.
        /// </summary>
        [SEOCheckerEditorField(Alias = "wildCardUrl",
            NameKey = "seoCheckerRedirectManagerEditDialog/wildcardUrl",
            DescriptionKey = "seoCheckerRedirectManagerEditDialog/wildcardUrlDescription",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            TabAlias = "advancedSettings",
            TabKey = "seoCheckerRedirectManagerEditDialog/advancedSettings",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool WildCardUrl { get; set; }

        [SEOCheckerEditorField(Alias = "domain",
            NameKey = "seoCheckerRedirectManagerEditDialog/domain",
            DescriptionKey = "seoCheckerRedirectManagerEditDialog/domainDescription",
            PropertyEditorAlias = "SEOChecker.Textbox",
            TabAlias = "advancedSettings",
            TabKey = "seoCheckerRedirectManagerEditDialog/advancedSettings")]
        public string Domain { get; set; }

        [SEOCheckerEditorField(Alias = "querystring",
            NameKey = "seoCheckerRedirectManagerEditDialog/querystring",
            DescriptionKey = "seoCheckerRedirectManagerEditDialog/querystringDescription",
            PropertyEditorAlias = "SEOChecker.Textbox",
            TabAlias = "advancedSettings",
            TabKey = "seoCheckerRedirectManagerEditDialog/advancedSettings")]
        public string QueryString { get; set; }
    }
}
