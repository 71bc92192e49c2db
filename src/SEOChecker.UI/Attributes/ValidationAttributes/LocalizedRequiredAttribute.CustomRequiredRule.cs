using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.UI;
using System.Web.Mvc;

namespace SEOChecker.UI.Attributes.ValidationAttributes
{
    /// <summary>
    /// Extension on the required Validation Attribute
    /// </summary>
    public class LocalizedRequiredAttribute : RequiredAttribute, IClientValidatable
    {
        /// <summary>
        /// Returns a collection of ModelClientValidationRule for this attribute
        /// </summary>
        /// <param name="metadata"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            // The "customrequired" type must match the name of a registered client-side adapter,
            // or the rule is ignored in the browser.
            yield return new ModelClientValidationRule
            {
                ErrorMessage = ErrorMessage,
                ValidationType = "customrequired"
            };
        }
    }
}
