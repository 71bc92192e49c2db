/*
 * When Twitter support is on in configuration, flags a page whose first twitter:card meta tag has
 * empty content. It adds one Social error that is an Error in edit mode and a Warning otherwise.
 */
using HtmlAgilityPack;
using SEOChecker.Core.Config;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Social
{
    public class EmptyTwitterCardTypeValidator : IPageValidator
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
            // Skipping the whole check when TwitterEnabled is false means sites without Twitter
            // support get no card errors.
            if (Configuration.SocialSettings.TwitterEnabled)
            {
                // The card type lives in the twitter:card tag, matched by name. Content must be
                // present but may be empty, and null means no such tag.
                HtmlNode descriptionNode = htmlDocument.DocumentNode.SelectSingleNode("//meta[@name='twitter:card' and (@content)]");

                // An absent tag or any non-empty value adds nothing. Only an empty string is
                // reported.
                if (descriptionNode != null && string.IsNullOrEmpty(descriptionNode.Attributes["content"].Value))
                {
                    // EditMode true gives ValidationType Error, and false gives Warning. No
                    // Property is set, unlike the Open Graph checks.
                    result.ValidationErrors.Add(new ValidationError
                    {
                        DocumentID = document.DocumentId,
                        ValidatorAlias = Alias,
                        ErrorCode = Alias,
                        Error = Alias,
                        Template = document.TemplateAlias,
                        ErrorDescription = this.FormatErrorDescription(),
                        Category = ValidationErrorCategories.Social,
                        ValidationType = contextInfo.EditMode ? ValidationType.Error : ValidationType.Warning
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
            get { return "EmptyTwitterCardType"; }
        }
    }
}
