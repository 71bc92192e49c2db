using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.UI;
using System.Web.Mvc;
using System.Text.RegularExpressions;

namespace SEOChecker.UI.Attributes.ValidationAttributes
{
    /// <summary>
    /// Extension on the Regex Validation Attribute
    /// </summary>
    public class LocalizeRegularExpressionAttribute : RegularExpressionAttribute, IClientValidatable
    {
        /// <summary>
        /// The pattern is passed straight to the base attribute, which applies it on the server.
        /// </summary>
        public LocalizeRegularExpressionAttribute(string pattern)
            : base(pattern)
        {
        }

        /// <summary>
        /// Returns a collection of ModelClientValidationRule for this attribute
        /// </summary>
        /// <param name="metadata"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            // Only the message and the "customregex" type reach the browser; the pattern is not
            // sent as a parameter, so the client script must supply its own rule.
            yield return new ModelClientValidationRule
            {
                ErrorMessage = ErrorMessage,
                ValidationType = "customregex"
            };
        }
    }
}
