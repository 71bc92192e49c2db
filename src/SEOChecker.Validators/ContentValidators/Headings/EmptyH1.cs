/*
 * Reports pages whose H1 headings carry no text. Parse gathers every h1 element and joins their
 * inner text. It adds one HeadingIssues error when the result is empty or only whitespace.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Umbraco.Parser;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;
using System.Text;

namespace SEOChecker.Validators.ContentValidators.Headings
{
    public class EmptyH1 : IPageValidator
    {
        public string Alias
        {
            get
            {
                return "H1Empty";
            }
        }

        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            var h1Nodes = htmlDocument.DocumentNode.SelectNodes("//h1");
            // SelectNodes returns null when nothing matches, so a page without any h1 gets no
            // error here.
            if (h1Nodes != null)
            {
                var builder = new StringBuilder();
                foreach (var headerNode in h1Nodes)
                {
                    builder.Append(headerNode.InnerText);
                }

                // All headings are judged together. An empty h1 next to one reading "Welcome"
                // passes, while two headings holding only spaces give a single error.
                if (string.IsNullOrWhiteSpace(builder.ToString()))
                {
                    result.ValidationErrors.Add(new ValidationError
                    {
                        DocumentID = document.DocumentId,
                        Template = document.TemplateAlias,
                        ValidatorAlias = Alias,
                        ErrorType = Extensions.Validation.ValidationErrorType.Error,
                        ErrorCode = Alias,
                        Error = Alias,
                        ErrorDescription = ((IPageValidator)this).FormatErrorDescription(), 
                        Category = ValidationErrorCategories.HeadingIssues,
                        Property = PropertyValueParser.GetPropertyAliasForError(Alias, document)
                    });
                }
            }
        }
    }
}
