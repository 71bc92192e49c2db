/*
 * Checks that the page has a title element directly inside head, and adds one MissingPageTitleTag
 * entry when it does not. The entry is an error in edit mode and a warning otherwise.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.TemplateValidators.Meta
{
    public class MissingTitleTagValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // The path accepts only a title that is a direct child of head, so a title placed in
            // body or nested deeper counts as missing. An empty title still passes.
            var title = htmlDocument.DocumentNode.SelectNodes("//head/title");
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
                    Category = ValidationErrorCategories.MetaData,
                    ValidationType = contextInfo.EditMode ? ValidationType.Error : ValidationType.Warning
                });
            }
        }

        public string Alias
        {
            get
            {
                return "MissingPageTitleTag";
            }
        }
    }
}
