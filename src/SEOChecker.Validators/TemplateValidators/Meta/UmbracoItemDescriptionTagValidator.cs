/*
 * Warns when the page's description meta content contains the text umbraco:Item in any letter
 * case, adding one UmbracoItemDescriptionTag entry in the MetaData category.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.TemplateValidators.Meta
{
    public class UmbracoItemDescriptionTagValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // The @content predicate keeps only elements that carry a content attribute, so the
            // attribute lookup below always finds one.
            var description = htmlDocument.DocumentNode.SelectNodes("//meta[@name='description' and (@content)]");
            if (description != null)
            {
                // Only the first matching meta element is examined, and later description tags are
                // ignored. Example: content of <umbraco:ITEM field='x'/> matches because the
                // comparison ignores case.
                if (description[0].Attributes["content"].Value.Contains("umbraco:Item", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    result.ValidationErrors.Add(new ValidationError()
                        {
                            DocumentID = document.DocumentId,
                            ValidatorAlias = Alias,
                            ErrorCode = Alias,
                            Error = Alias,
                            Template = document.TemplateAlias,
                            ErrorDescription = this.FormatErrorDescription(),
                            Category = ValidationErrorCategories.MetaData
                        });
                }
            }
        }

        public string Alias
        {
            get
            {
                return "UmbracoItemDescriptionTag";
            }
        }
    }
}
