/*
 * Warns about images without alt text. For each img lacking a non-empty alt, Parse looks up the
 * content property holding that image's src. A match gives a Content warning tied to that
 * property. With no match, it gives a Template warning only if
 * Configuration.ValidationConfig.ValidateAltAttributesOnTemplate is set.
 */
using HtmlAgilityPack;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Validation.PageValidation;
using SEOChecker.Core.Config;
using SEOChecker.Core.Umbraco.Parser;

namespace SEOChecker.Validators.ContentValidators.Media
{
    public class MissingAltTagValidator : IPageValidator
    {
        public string Alias
        {
            get
            {
                return "MissingAltOnImages";
            }
        }

        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            var imageNodes = htmlDocument.DocumentNode.SelectNodes("//img");
            if (imageNodes != null)
            {
                foreach (var imageNode in imageNodes)
                {
                    // An absent attribute and alt="" are treated alike, so an image marked up with
                    // an empty alt is also reported.
                    if (imageNode.Attributes["alt"] == null || string.IsNullOrEmpty(imageNode.Attributes["alt"].Value))
                    {
                        var urlValue = imageNode.Attributes["src"] != null ? imageNode.Attributes["src"].Value : string.Empty;

                        // The search key is src="url" built from the raw attribute; an img without
                        // src searches for src="".
                        var errorProperty = PropertyValueParser.GetPropertyAliasForError(urlValue, "src=\"{0}\"", document);

                        // An image whose src appears in a property value is always reported
                        // against that property. One with no matching property is reported only
                        // when the template option is enabled, and then with a null Property.
                        if (errorProperty != null || Configuration.ValidationConfig.ValidateAltAttributesOnTemplate)
                        {
                            result.ValidationErrors.Add(new ValidationError
                            {
                                DocumentID = document.DocumentId,
                                Template = document.TemplateAlias,
                                Error = urlValue,
                                ErrorType = Extensions.Validation.ValidationErrorType.Warning,
                                ErrorDescription = GetErrorDescription(urlValue),
                                ValidatorAlias = Alias,
                                ErrorCode = Alias,
                                Category = Core.Constants.ValidationErrorCategories.Content,
                                ValidationType = errorProperty != null ? ValidationType.Content : ValidationType.Template,
                                Property = errorProperty
                            });
                        }
                    }
                }
            }
        }

        private string GetErrorDescription(string image)
        {
            return string.Format(((IPageValidator)this).FormatErrorDescription(), image);
        }
    }
}
