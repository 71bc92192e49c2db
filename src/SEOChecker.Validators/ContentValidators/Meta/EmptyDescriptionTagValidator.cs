/*
 * Flags a page whose first meta description tag is present but has an empty content attribute. In
 * that case it adds one MetaData error to the shared ValidationResult. Pages with no such tag, or
 * with non-empty content, add nothing.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Umbraco.Parser;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Meta
{
    public class EmptyDescriptionTagValidator : IPageValidator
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
            // The predicate only requires the content attribute to exist, so content="" still
            // matches. SelectSingleNode yields null when no tag matches, and otherwise the first
            // match in document order.
            HtmlNode descriptionNode = htmlDocument.DocumentNode.SelectSingleNode("//meta[@name='description' and (@content)]");

            // Null means the tag is absent, which this check does not report. The attribute lookup
            // cannot miss because the XPath required the attribute. A value of a single space is
            // not empty to string.IsNullOrEmpty and passes.
            if (descriptionNode != null && string.IsNullOrEmpty(descriptionNode.Attributes["content"].Value))
            {
                // ErrorType and ValidationType are not set here. Property is filled by
                // PropertyValueParser from this validator's alias and the document.
                result.ValidationErrors.Add(
                        new ValidationError
                        {
                            DocumentID = document.DocumentId,
                            ValidatorAlias = Alias,
                            ErrorCode = Alias,
                            Error = Alias,
                            ErrorDescription = this.FormatErrorDescription(),
                            Category = ValidationErrorCategories.MetaData,
                            Template = document.TemplateAlias,
                            Property =
                                PropertyValueParser.GetPropertyAliasForError(Alias, document)
                        });
            }
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            // The alias serves as validator alias, error code and error text alike.
            get { return "EmptyDescriptionTag"; }
        }
    }
}
