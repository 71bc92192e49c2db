/*
 * When Facebook support is on in configuration, flags a page whose first og:url meta tag has an
 * empty content attribute. It then adds one MetaData error to the shared ValidationResult.
 * Non-empty values are judged by InvalidOGUrlValidator instead.
 */
using HtmlAgilityPack;
using SEOChecker.Core.Config;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Umbraco.Parser;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Social
{
    public class EmptyOGUrlValidator : IPageValidator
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
                // be empty. This is the same query InvalidOGUrlValidator runs, so both look at the
                // same tag.
                HtmlNode descriptionNode = htmlDocument.DocumentNode.SelectSingleNode("//meta[@property='og:url' and (@content)]");

                // Only an empty value is reported here. InvalidOGUrlValidator skips empty values,
                // so a given tag triggers at most one of the two errors.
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
            get { return "EmptyOGUrlProperty"; }
        }
    }
}
