using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Umbraco.Parser;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators
{
    /// <summary>
    /// Test keywords validator
    /// </summary>
    public class TestContentValidator : IPageValidator
    {
        /// <summary>
        /// Parses the specified validation result.
        /// </summary>
        /// <param name="result">The validation result.</param>
        /// <param name="document">The document we are reading.</param>
        /// <param name="htmlDocument">The HTML document.</param>
        /// <param name="contextInfo">The context information.</param>
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // Look if the body contains the string that's not supposed to be
            if (htmlDocument.DocumentNode.InnerText.Contains(this.LoremString, System.StringComparison.CurrentCultureIgnoreCase))
            {
                // Look up the document and see if we can map it to this template and property
                var prop = PropertyValueParser.GetPropertyAliasForError(
                    "ipsum dolor sit amet",
                    document);

                // A single error is added per page, no matter how many times the text occurs.
                result.ValidationErrors.Add(new ValidationError
                {
                    DocumentID = document.DocumentId,
                    Template = document.TemplateAlias,
                    Error = LoremString,
                    ErrorDescription = this.FormatErrorDescription(),
                    ValidatorAlias = Alias,
                    ErrorCode = Alias,
                    Category = ValidationErrorCategories.Content,
                    ErrorType = ValidationErrorType.High,
                    Property = prop,
                    ValidationType =
                        prop != null ? ValidationType.Error : ValidationType.Warning
                });
            }
        }

        /// <summary>
        /// Gets the lorem string.
        /// </summary>
        /// <value>The lorem string.</value>
        private string LoremString
        {
            // The match is case-insensitive and searches the text of the whole document, including
            // script and style contents that InnerText returns.
            get { return "Lorem ipsum"; }
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            // The alias doubles as error code and ValidatorAlias.
            get { return "TestContentValidator"; }
        }
    }
}
