/*
 * Required attribute whose error message is the localized label followed by the localized required
 * suffix. It also gives MVC a client rule of type "required" with that message.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using SEOChecker.Core.Helpers;

namespace SEOChecker.UI.Attributes.ValidationAttributes
{
    public class LocalizedRequiredAttribute : RequiredAttribute,IClientValidatable
    {
        public LocalizedRequiredAttribute(string label)
        {
            var localLabel = TranslationHelper.Localize(label); 
            string requiredSuffix = TranslationHelper.Localize("seoCheckerGeneral/requiredSuffix");
            // The base RequiredAttribute rejects null, empty and whitespace-only strings, so "  "
            // fails with this message.
            this.ErrorMessage = $"{localLabel} {requiredSuffix}";
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            yield return new ModelClientValidationRule
            {
                ErrorMessage = ErrorMessage,
                ValidationType = "required"
            };
        }
    }
}
