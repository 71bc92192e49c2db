/*
 * Flags a page whose first meta description has non-empty content shorter than 50 characters. In
 * that case it adds one high-severity MetaData error to the shared ValidationResult.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Meta
{
    public class MetaDescriptionMinLengthValidator : IPageValidator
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
            // Matches description tags that carry a content attribute. Null means there are none,
            // and only the first match is used below.
            HtmlNodeCollection descriptionNode = htmlDocument.DocumentNode.SelectNodes("//meta[@name='description' and (@content)]");

            // Empty content is skipped because EmptyDescriptionTagValidator reports that case. The
            // length is taken from the HtmlDecode result with a strict less-than, so 49 characters
            // is reported and 50 is not.
            if (descriptionNode != null && !string.IsNullOrEmpty(descriptionNode[0].Attributes["content"].Value) && descriptionNode[0].Attributes["content"].Value.HtmlDecode().Length < 50)
            {
                // This sets ErrorType High and ValidationType Error explicitly and leaves Property
                // unset, unlike the empty-tag checks.
                result.ValidationErrors.Add(new ValidationError
                {
                    DocumentID = document.DocumentId,
                    ValidatorAlias = Alias,
                    ErrorCode = Alias,
                    Error = Alias,
                    ErrorDescription = this.FormatErrorDescription(),
                    Category = ValidationErrorCategories.MetaData,
                    ErrorType = ValidationErrorType.High,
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
            // The alias is reused as error code and error text.
            get { return "SEODescriptionMinLengthValidator"; }
        }
    }
}
