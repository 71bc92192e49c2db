/*
 * Gives the partial regex validation attribute a constructor that hands the pattern to
 * RegularExpressionAttribute, which matches values against it.
 */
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
    public partial class LocalizeRegularExpressionAttribute : RegularExpressionAttribute, IClientValidatable
    {
        /// <summary>
        /// Takes the regex pattern; no other setup runs.
        /// </summary>
        public LocalizeRegularExpressionAttribute(string pattern)
            : base(pattern)
        {
        }
    }
}
