/*
 * Holds the sender name, sender address, subject and template used for notification emails. All
 * four editor fields set Required = true and also carry a LocalizedRequired key for the message,
 * and FromAddress adds a LocalizedEmail check. No fields name a tab, unlike the other settings
 * models.
 */
using Newtonsoft.Json;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Attributes.ValidationAttributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.Model.Fields;

namespace SEOChecker.Model.Configuration
{
    public class EmailNotificationSettingsModel : PageModel
    {
        [JsonProperty("intro")]
        public string Intro { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [LocalizedRequired("seoCheckerEmailSettings/fromName")]
        [SEOCheckerEditorField(
            Alias = "fromName",
            NameKey = "seoCheckerEmailSettings/fromName",
            PropertyEditorAlias = "SEOChecker.Textbox",
            Required = true)]
        public string FromName { get; set; }


        /// <summary>
        /// Both validation attributes use the same localization key, so the required and
        /// email-format messages are looked up from one key.
        /// </summary>
        [LocalizedRequired("seoCheckerEmailSettings/fromAddress")]
        [LocalizedEmail("seoCheckerEmailSettings/fromAddress")]
        [SEOCheckerEditorField(
            Alias = "fromAddress",
            NameKey = "seoCheckerEmailSettings/fromAddress",
            PropertyEditorAlias = "SEOChecker.Textbox",
            Required = true)]
        public string FromAddress { get; set; }


        [LocalizedRequired("seoCheckerEmailSettings/emailSubject")]
        [SEOCheckerEditorField(
            Alias = "emailSubject",
            NameKey = "seoCheckerEmailSettings/emailSubject",
            PropertyEditorAlias = "SEOChecker.Textbox",
            Required = true)]
        public string EmailSubject { get; set; }

        /// <summary>
        /// EmailTemplate is never created by this class, so it stays null until set from outside,
        /// unlike the dropdowns in DefinitionSettingsModel.
        /// </summary>
        [LocalizedRequired("seoCheckerEmailSettings/emailTemplate")]
        [SEOCheckerEditorField(
            Alias = "emailTemplate",
            NameKey = "seoCheckerEmailSettings/emailTemplate",
            DescriptionKey = "seoCheckerEmailSettings/emailTemplateDescription",
            PropertyEditorAlias = "SEOChecker.DropDown",
            Required = true)]
        public DropDownSelectorModel EmailTemplate { get; set; }

    }
}
