/*
 * Warns when a page carries CSS in its own markup instead of only in linked files. Parse looks at
 * style elements whose type attribute is exactly text/css and adds a single InlineCSSValidator
 * warning at the first one with non-blank content.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;
using System;

namespace SEOChecker.Validators.TemplateValidators.Code
{
    public class InlineCSSValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // A style element with no type attribute, or with another value or letter case, is not
            // selected here.
            var styleNodes = htmlDocument.DocumentNode.SelectNodes("//style[@type=\"text/css\"]");
            if (styleNodes != null)
            {
                foreach (HtmlNode node in styleNodes)
                {
                    if (node != null && node.InnerText.Trim() != string.Empty)
                    {
                            result.ValidationErrors.Add(new ValidationError()
                            {
                                DocumentID = document.DocumentId,
                                ValidatorAlias = Alias,
                                ErrorCode = Alias,
                                Error = Alias,
                                Template = document.TemplateAlias,
                                ErrorDescription = this.FormatErrorDescription(),
                                Category = ValidationErrorCategories.Markup,
                                ValidationType = ValidationType.Warning
                            });
                            // Stops after the first hit, so a page with five filled style blocks
                            // still gets one warning.
                            break;
                    }
                }
            }
        }

        public string Alias
        {
            get
            {
                return "InlineCSSValidator";
            }
        }
    }
}
