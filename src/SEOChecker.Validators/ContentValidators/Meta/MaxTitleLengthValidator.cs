using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.PageValidation;
using System.Web;

namespace SEOChecker.Validators.ContentValidators.Meta
{
    /// <summary>
    /// Reports a head title longer than 65 decoded characters.
    /// </summary>
    public class MaxTitleLengthValidator : IPageValidator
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
            // Only the first title under head is measured.
            HtmlNodeCollection titleNode = htmlDocument.DocumentNode.SelectNodes("//head/title");

            // Blank titles are left to the empty-title check; decoding makes "&amp;" count as one
            // character, so 66 characters is reported and 65 is not.
            if (titleNode != null && !titleNode[0].InnerText.IsNullOrWhiteSpace() && HttpUtility.HtmlDecode(titleNode[0].InnerText).Length > 65)
            {
                result.ValidationErrors.Add(new ValidationError
                {
                    DocumentID = document.DocumentId,
                    ValidatorAlias = Alias,
                    ErrorType = ValidationErrorType.High,
                    ErrorCode = Alias,
                    Error = Alias,
                    ErrorDescription = this.FormatErrorDescription(),
                    Category = ValidationErrorCategories.MetaData,
                    Template = document.TemplateAlias,
                    ValidationType = ValidationType.Error
                });
            }
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            // The alias doubles as error code and key.
            get { return "MaxTitleLengthValidator"; }
        }
    }
}
