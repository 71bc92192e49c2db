/*
 * Checks that the page contains at least one h1 element anywhere in the document, and adds one
 * MissingH1TagValidator entry in the Markup category when there is none.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.TemplateValidators.Meta
{
    public class MissingH1TagValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // An empty h1, or one outside body, still satisfies the check. SelectNodes returns
            // null rather than an empty collection when nothing matches.
            var description = htmlDocument.DocumentNode.SelectNodes("//h1");
            if (description == null)
            {
                    // ValidationType is not set here, so the entry carries whatever default
                    // ValidationError gives it.
                    result.ValidationErrors.Add(new ValidationError()
                    {
                        DocumentID = document.DocumentId,
                        ValidatorAlias = Alias,
                        ErrorCode = Alias,
                        Error = Alias,
                        Template = document.TemplateAlias,
                        ErrorDescription = this.FormatErrorDescription(),
                        Category = ValidationErrorCategories.Markup
                });
            }
        }

        public string Alias
        {
            get
            {
                return "MissingH1TagValidator";
            }
        }
    }
}
