/*
 * Flags a page whose first head title element has blank text, adding one MetaData error to the
 * shared ValidationResult. A page without a head title adds nothing.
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
    public class EmptyTitleValidator : IPageValidator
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
            // SelectNodes returns null rather than an empty collection when nothing matches, and
            // the null test below relies on that. Only title elements directly under head are
            // found.
            HtmlNodeCollection titleNode = htmlDocument.DocumentNode.SelectNodes("//head/title");

            // Only the first title is checked, so a blank second title goes unreported. Blankness
            // is judged by the IsNullOrWhiteSpace extension applied to InnerText.
            if (titleNode != null && titleNode[0].InnerText.IsNullOrWhiteSpace())
            {
                // Property is filled by PropertyValueParser from this validator's alias and the
                // document. Severity fields are left unset.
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
            // The same string is used as validator alias, error code and error text.
            get { return "EmptyTitle"; }
        }
    }
}
