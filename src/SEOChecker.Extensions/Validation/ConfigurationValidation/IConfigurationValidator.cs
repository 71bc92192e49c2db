namespace SEOChecker.Extensions.Validation.ConfigurationValidation
{
    using SEOChecker.Extensions.Umbraco.Context;
    using System.Collections.Generic;

    /// <summary>
    /// Checks site-wide settings. Errors are added to the list it is given.
    /// </summary>
    public interface IConfigurationValidator
    {
        /// <summary>
        /// Validate method, errors from the list will be displayed in the SEO test current Page report
        /// </summary>
        /// <param name="result"></param>
        /// <param name="contextInfo"></param>
        void Parse(List<ConfigurationValidationError> result, IContextInfo contextInfo);

        /// <summary>
        /// Alias of the validator
        /// is used to remove all errors from a given validator
        /// </summary>
        string Alias { get; }
    }
}
