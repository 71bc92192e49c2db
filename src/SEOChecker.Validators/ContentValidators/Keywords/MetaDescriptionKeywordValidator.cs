/*
 * Warns, in edit mode only, when the meta description does not contain the focus keyword. Parse
 * takes the first meta element named description that has a content attribute. It decodes that
 * value and checks it with ValidationHelper.ValidateContentContainsKeyword.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Keywords
{
    public class MetaDescriptionKeywordValidator : IPageValidator
    {
        public string Alias
        {
            get
            {
                return "MetaDescriptionKeywordValidator";
            }
        }

        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            if (contextInfo.EditMode && !document.FocusKeyword.IsNullOrWhiteSpace())
            {
                // The XPath requires a content attribute, so the Attributes["content"] lookups
                // below are non-null. The name must be exactly "description", and the tag may sit
                // anywhere in the document, not only in head.
                var metaNodes = htmlDocument.DocumentNode.SelectNodes("//meta[@name='description' and (@content)]");
                // Only the first match is checked. An empty content value is skipped, so a missing
                // description is not reported as a keyword miss.
                if (metaNodes != null && !string.IsNullOrEmpty(metaNodes[0].Attributes["content"].Value))
                {
                    // Entities are decoded so a keyword containing "&" matches "&amp;" in the
                    // markup.
                    var metaContent = metaNodes[0].Attributes["content"].Value.HtmlDecode();

                    if (!metaContent.IsNullOrWhiteSpace() && !ValidationHelper.ValidateContentContainsKeyword(document.FocusKeyword, metaContent, isValidatingBodyContent: true))
                    {
                        result.ValidationErrors.Add(new ValidationError
                        {
                            DocumentID = document.DocumentId,
                            Template = document.TemplateAlias,
                            ValidatorAlias = Alias,
                            ErrorType = Extensions.Validation.ValidationErrorType.Warning,
                            ErrorCode = Alias,
                            Error = Alias,
                            ErrorDescription = ((IPageValidator)this).FormatErrorDescription(), 
                            Category = ValidationErrorCategories.KeywordIssues,
                            ValidationType = Extensions.Validation.PageValidation.ValidationType.Content
                        });
                    }
                }
            }
        }
    }
}
