using System.Linq;
using System.Text;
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
    /// Inline scripting size validator
    /// </summary>
    public class InlineScriptingValidator : IPageValidator
    {
        /// <summary>
        /// The max size of scripting per page (in bytes)
        /// </summary>
        private const int maxJsSizePerPage = 2048;

        /// <summary>
        /// Parses the specified validation result.
        /// </summary>
        /// <param name="result">The validation result.</param>
        /// <param name="document">The document we are reading.</param>
        /// <param name="htmlDocument">The HTML document.</param>
        /// <param name="contextInfo">The context information.</param>
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // Only scripts whose type attribute is exactly "text/javascript" are selected, so
            // script tags with no type attribute or another type are not measured.
            HtmlNodeCollection nodesWithJs = htmlDocument.DocumentNode.SelectNodes("//script[@type=\"text/javascript\"]");
            // SelectNodes returns null rather than an empty collection when nothing matches, so a
            // page without such scripts adds no warning.
            if (nodesWithJs != null)
            {
                StringBuilder sb = new StringBuilder();

                foreach (HtmlNode jsNode in nodesWithJs)
                {
                    // Whitespace-only scripts are skipped, but kept scripts are appended
                    // untrimmed, so their surrounding whitespace counts toward the limit.
                    if (jsNode != null && jsNode.InnerText.Trim() != string.Empty)
                    {
                        sb.Append(jsNode.InnerText);
                    }
                }

                // The limit applies to the sum of all inline scripts, not to each one; three
                // scripts of 800 bytes each give 2400 bytes, which exceeds 2048.
                if (!ValidationHelper.ValidByteLength(sb.ToString(), maxJsSizePerPage))
                {
                    // At most one warning is raised per page, however many scripts contribute to
                    // the total.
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
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            // This alias is used as the validator alias, the error code and the error key, so
            // changing it changes all three.
            get { return "InlineScriptingValidator"; }
        }
    }
}
