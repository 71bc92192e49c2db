/*
 * Flags a page as empty when its body holds no visible text outside links, scripts and styles.
 * Parse gathers the text of each non-blank text node under body whose direct parent is not an a,
 * script or style element, and adds one EmptyDocument warning if nothing was gathered. Example: a
 * body holding only <a>Home</a> and a script yields no text, so the warning is added.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;
using System.Text;

namespace SEOChecker.Validators.TemplateValidators.Code
{
    public class EmptyDocumentValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            var bodyText = new StringBuilder();
            // When the whole document's text is blank, the XPath query is skipped; bodyText stays
            // empty, so the warning below is still added.
            if (!htmlDocument.DocumentNode.InnerText.RemoveCRLFAndWhiteSpace().IsNullOrWhiteSpace())
            {
                var bodyNodes = htmlDocument.DocumentNode.SelectNodes("//body//text()[normalize-space(.) != '']");
                // SelectNodes returns null when nothing matches, for example on a page with no
                // body element, and that also leads to the warning.
                if (bodyNodes != null)
                {
                    foreach (HtmlNode node in bodyNodes)
                    {
                        // Only the immediate parent is tested, so the text in
                        // <a><span>Home</span></a> still counts as body text.
                        if (node.ParentNode.Name.ToLower() != "a" && node.ParentNode.Name.ToLower() != "script" && node.ParentNode.Name.ToLower() != "style")
                        {
                            bodyText.Append(node.InnerText);
                        }
                    }
                }
            }

            if (bodyText.ToString().IsNullOrWhiteSpace())
            {
                result.ValidationErrors.Add(new ValidationError()
                    {
                        DocumentID = document.DocumentId,
                        ValidatorAlias = Alias,
                        ErrorCode = "EmptyDocument",
                        Error = Alias,
                        Template = document.TemplateAlias,
                        ErrorDescription = this.FormatErrorDescription(),
                        Category = ValidationErrorCategories.Markup,
                        ValidationType = ValidationType.Warning
                    });
            }
        }

        public string Alias
        {
            get
            {
                return "EmptyDocumentValidator";
            }
        }
    }
}
