/*
 * When Facebook support is on in configuration, flags a page whose first og:description meta tag
 * has an empty content attribute. It then adds one MetaData error to the shared ValidationResult.
 * With the setting off, the markup is not queried at all.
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
    public class EmptyOGDescriptionValidator : IPageValidator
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
                // Open Graph tags are matched by their property attribute, not by name. The
                // content attribute must exist, so content="" matches while a tag without content
                // does not.
                HtmlNode descriptionNode = htmlDocument.DocumentNode.SelectSingleNode("//meta[@property='og:description' and (@content)]");

                // An absent tag is not reported, and only an empty string counts. Content of a
                // single space passes.
                if (descriptionNode != null && string.IsNullOrEmpty(descriptionNode.Attributes["content"].Value))
                {
                    // The category is MetaData, not Social as in the Twitter checks. Property
                    // comes from PropertyValueParser using this alias.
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
            // The alias doubles as error code and error text.
            get { return "EmptyOGDescriptionProperty"; }
        }
    }
}
