/*
 * Checks for a Twitter card title while Twitter support is enabled in SocialSettings. Parse adds
 * one MissingTwitterCardTitle entry when head has no such meta element, as an error in edit mode
 * and a warning otherwise.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.TemplateValidators.Social
{
    public class MissingTwitterCardTitleValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // The setting is read on every call. While it is false, no entry is added, whatever
            // the markup.
            if (SEOChecker.Core.Config.Configuration.SocialSettings.TwitterEnabled)
            {
                // Only a meta directly inside head whose name attribute is exactly twitter:title
                // counts. One using property instead of name, or placed in body, is treated as
                // missing.
                var title = htmlDocument.DocumentNode.SelectNodes("//head/meta[@name='twitter:title']");
                if (title == null)
                {
                    result.ValidationErrors.Add(new ValidationError()
                    {
                        DocumentID = document.DocumentId,
                        ValidatorAlias = Alias,
                        ErrorCode = Alias,
                        Error = Alias,
                        Template = document.TemplateAlias,
                        ErrorDescription = this.FormatErrorDescription(),
                        Category = ValidationErrorCategories.Social,
                        ValidationType = contextInfo.EditMode ? ValidationType.Error : ValidationType.Warning
                    });
                }
            }
        }

        public string Alias
        {
            get
            {
                return "MissingTwitterCardTitle";
            }
        }
    }
}
