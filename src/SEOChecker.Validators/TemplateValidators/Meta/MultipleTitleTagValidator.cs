/*
 * Warns when head holds more than one title element directly inside it, adding a single
 * MultipleTitleTag warning however many extra titles there are.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.TemplateValidators.Meta
{
    public class MultipleTitleTagValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // This is the same path MissingTitleTagValidator uses, so a title outside head is not
            // counted here either.
            var title = htmlDocument.DocumentNode.SelectNodes("//head/title");
            // SelectNodes gives null for zero matches, so the null test must come first. One title
            // gives Count 1 and no warning, while three titles give Count 3 and exactly one
            // warning.
            if (title != null && title.Count > 1)
            {
                result.ValidationErrors.Add(new ValidationError(){
                    DocumentID = document.DocumentId,
                    ValidatorAlias = Alias,
                    ErrorCode = Alias,
                    Error = Alias,
                    Template = document.TemplateAlias,
                    ErrorDescription = this.FormatErrorDescription(),
                    Category = ValidationErrorCategories.MetaData,
                    ValidationType = ValidationType.Warning
                    });
            }
        }

        public string Alias
        {
            get
            {
                return "MultipleTitleTag";
            }
        }
    }
}
