/*
 * Regular-expression validation attribute whose error message is built from localized text when it
 * is constructed. It also gives MVC a client rule of type "regularexpression" carrying the same
 * message.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using SEOChecker.Core.Helpers;

namespace SEOChecker.UI.Attributes.ValidationAttributes
{
    public partial class LocalizeRegularExpressionAttribute : RegularExpressionAttribute, IClientValidatable
    {
        public LocalizeRegularExpressionAttribute(string pattern, string label) : base(pattern)
        {
            var localLabel = TranslationHelper.Localize(label); 
            string invalidSuffix = TranslationHelper.Localize("seoCheckerGeneral/invalidSuffix");
            // The message is the localized label, a space, then the localized invalid suffix; for
            // example, a label "Email" with the suffix "is invalid" gives "Email is invalid".
            this.ErrorMessage = $"{localLabel} {invalidSuffix}";
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            // The base attribute treats null or empty values as valid and needs the whole value to
            // match the pattern.
            yield return new ModelClientValidationRule
            {
                ErrorMessage = ErrorMessage,
                ValidationType = "regularexpression"
            };
        }
    }
}
