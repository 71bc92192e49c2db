/*
 * When Facebook support is on, flags a page whose first og:url meta tag has a non-empty value not
 * starting with an http or https scheme. It then adds one MetaData error to the shared
 * ValidationResult. Empty values are left to EmptyOGUrlValidator, so a given tag is reported by at
 * most one of the two.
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
    public class InvalidOGUrlValidator : IPageValidator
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
                // This is the same query EmptyOGUrlValidator runs, matching by property with a
                // content attribute required.
                HtmlNode descriptionNode = htmlDocument.DocumentNode.SelectSingleNode("//meta[@property='og:url' and (@content)]");

                // With the null-conditional, an absent tag yields null, which IsNullOrEmpty treats
                // like an empty string. This one test therefore skips both the missing and the
                // empty case.
                if (!string.IsNullOrEmpty(descriptionNode?.Attributes["content"].Value))
                {
                    string url = descriptionNode.Attributes["content"].Value.ToLowerInvariant();

                    if (!url.StartsWith("http://") && !url.StartsWith("https://"))
                    {
                        // Property is looked up by PropertyValueParser from this alias and the
                        // document.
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
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            // The alias is reused as error code and error text.
            get { return "InvalidOGUrlProperty"; }
        }
    }
}
