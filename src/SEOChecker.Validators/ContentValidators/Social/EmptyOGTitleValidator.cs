/*
 * When Facebook support is on in configuration, flags a page whose first og:title meta tag has an
 * empty content attribute. It then adds one MetaData error to the shared ValidationResult. With
 * the setting off, nothing is read from the page.
 */
using HtmlAgilityPack;
using SEOChecker.Core.Config;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Umbraco.Parser;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Social
{
    public class EmptyOGTitleValidator : IPageValidator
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
            // Checking the setting first keeps sites without Facebook support free of Open Graph
            // errors.
            if (Configuration.SocialSettings.FaceBookEnabled)
            {
                // Tags are matched by property rather than name. Content must be present but may
                // be empty. Null means no og:title tag with a content attribute exists.
                HtmlNode descriptionNode = htmlDocument.DocumentNode.SelectSingleNode("//meta[@property='og:title' and (@content)]");

                // A missing tag adds nothing, and only an exactly empty value is reported. A value
                // of a single space passes.
                if (descriptionNode != null && string.IsNullOrEmpty(descriptionNode.Attributes["content"].Value))
                {
                    // The category is MetaData rather than Social. Property is looked up by
                    // PropertyValueParser from this alias and the document.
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
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            // The alias is reused as error code and error text.
            get { return "EmptyOGTitleProperty"; }
        }
    }
}
