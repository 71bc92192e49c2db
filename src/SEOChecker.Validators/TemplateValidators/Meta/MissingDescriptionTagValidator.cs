/*
 * Checks that the rendered page has a meta element named description. Parse adds one
 * MissingDescriptionTag entry when there is none, as an error while contextInfo.EditMode is true
 * and as a warning otherwise.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.TemplateValidators.Meta
{
    public class MissingDescriptionTagValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // Any such meta satisfies the check, even with empty or absent content. The name
            // comparison is case-sensitive, so name="Description" does not count.
            var description = htmlDocument.DocumentNode.SelectNodes("//meta[@name='description']");
            // SelectNodes returns null, not an empty list, when nothing matches.
            if (description == null)
            {
                result.ValidationErrors.Add(new ValidationError()
                {
                    DocumentID = document.DocumentId,
                    ValidatorAlias = Alias,
                    ErrorCode = Alias,
                    Error = Alias,
                    Template = document.TemplateAlias,
                    ErrorDescription = this.FormatErrorDescription(),
                    Category = ValidationErrorCategories.MetaData,
                    ValidationType = contextInfo.EditMode ? ValidationType.Error : ValidationType.Warning
                });
            }
        }

        public string Alias
        {
            get
            {
                return "MissingDescriptionTag";
            }
        }
    }
}
