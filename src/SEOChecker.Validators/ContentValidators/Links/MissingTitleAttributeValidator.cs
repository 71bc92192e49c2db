/*
 * Declares an internal class with no members; it implements no validator interface and adds no
 * checks.
 */
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using HtmlAgilityPack;
using SEOChecker.Extensions.Validation.PageValidation;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;

namespace SEOChecker.Validators.ContentValidators.Links
{
    class MissingTitleAttributeValidator
    {
    }
}
