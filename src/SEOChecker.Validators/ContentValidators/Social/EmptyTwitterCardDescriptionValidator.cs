/*
 * When Twitter support is on in configuration, flags a page whose first twitter:description meta
 * tag has empty content. It adds one Social error whose ValidationType depends on whether the page
 * is checked in edit mode.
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
    /// <summary>
    /// Detects Twitter cards that have no description.
    /// </summary>
    public class EmptyTwitterCardDescriptionValidator : IPageValidator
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
                // Twitter tags are matched by name, unlike Open Graph tags, which are matched by
                // property. Content must be present but may be empty, and null means no such tag.
                HtmlNode descriptionNode = htmlDocument.DocumentNode.SelectSingleNode("//meta[@name='twitter:description' and (@content)]");

                // Only an exactly empty value is reported. An absent tag or any non-empty value,
                // even a space, adds nothing.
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
            get { return "EmptyTwitterCardDescription"; }
        }
    }
}
