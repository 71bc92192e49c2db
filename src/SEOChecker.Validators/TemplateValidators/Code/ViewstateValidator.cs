using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.TemplateValidators.Code
{
    /// <summary>
    /// Long viewstate validator
    /// </summary>
    public class ViewstateValidator : IPageValidator
    {
        /// <summary>
        /// The max viewstate size (in bytes)
        /// </summary>
        private const int maxViewstateSize = 1024;

        /// <summary>
        /// Parses the specified validation result.
        /// </summary>
        /// <param name="result">The validation result.</param>
        /// <param name="document">The document we are reading.</param>
        /// <param name="htmlDocument">The HTML document.</param>
        /// <param name="contextInfo">The context information.</param>
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // The predicate requires a value attribute, so a view state input without one is not
            // selected and the indexer below cannot return null.
            HtmlNodeCollection viewStateNode = htmlDocument.DocumentNode.SelectNodes("//input[@name='__VIEWSTATE' and (@value)]");

            // Only the first matching input is measured; the limit is 1024 bytes of the encoded
            // value as it appears in the page.
            if (viewStateNode != null && !ValidationHelper.ValidByteLength(viewStateNode[0].Attributes["value"].Value, maxViewstateSize))
            {
                result.ValidationErrors.Add(new ValidationError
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
            }
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            // The alias differs from the class name, and error codes and keys are tied to this
            // string.
            get { return "LongViewstateValidator"; }
        }
    }
}
