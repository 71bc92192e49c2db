using HtmlAgilityPack;
using SEOChecker.Core.Config;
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
    /// Reports a meta description longer than the configured maximum, measured after HTML decoding.
    /// </summary>
    public class MetaDescriptionMaxLengthValidator : IPageValidator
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
            // Only the first description tag is measured, even if several are present.
            HtmlNodeCollection descriptionNode = htmlDocument.DocumentNode.SelectNodes("//meta[@name='description' and (@content)]");

            // The length is measured after decoding, so "&amp;" counts as one character; empty
            // content is left to the empty-description check.
            if (descriptionNode != null && !string.IsNullOrEmpty(descriptionNode[0].Attributes["content"].Value) && descriptionNode[0].Attributes["content"].Value.HtmlDecode().Length > Configuration.ValidationConfig.MetaDescriptionMaxLength)
            {
                result.ValidationErrors.Add(new ValidationError
                {
                    DocumentID = document.DocumentId,
                    ValidatorAlias = Alias,
                    ErrorCode = Alias,
                    ErrorType = ValidationErrorType.High,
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
            // The alias differs from the class name.
            get { return "DescriptionMaxLengthValidator"; }
        }
    }
}
