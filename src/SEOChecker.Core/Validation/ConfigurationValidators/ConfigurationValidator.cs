/*
 * Runs every configuration validator found in the loaded assemblies and collects their
 * ConfigurationValidationError entries. Validate() runs all of them and saves the combined list
 * through ConfigurationIssuesRepository. Validate(alias) runs only the matching validator and
 * returns its errors without saving them. Both overloads pass each validator a ContextInfo built
 * from the current HttpContext.
 */
using System;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.ConfigurationIssues;
using SEOChecker.Core.Umbraco.Context;
using SEOChecker.Extensions.Validation.ConfigurationValidation;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Umbraco.Core.Composing;

namespace SEOChecker.Core.Validation.ConfigurationValidators
{
    public class ConfigurationValidator
    {
        private static List<IConfigurationValidator> _validators;

        public static void Validate()
        {
            var foundErrors = new List<ConfigurationValidationError>();
            foreach (var configurationValidator in Validators)
            {
                // Each validator runs in its own try block, so a failing validator is logged and
                // the rest still run. The errors collected before the failure are still saved.
                try
                {
                    configurationValidator.Parse(foundErrors, new ContextInfo(HttpContext.Current));
                }
                catch (Exception ex)
                {
                    LogProvider.Logging.AddError<ConfigurationValidator>("Error during validating Configuration", ex);
                }
            }

            //Saves everything to the database
            ConfigurationIssuesRepository.Instance.Save(foundErrors);
        }

        public static List<ConfigurationValidationError> Validate(string validatorAlias)
        {
            var foundErrors = new List<ConfigurationValidationError>();
            // SingleOrDefault throws if two validators share the alias. If no validator matches,
            // the method returns an empty list. Exceptions thrown by Parse are not caught here.
            var validator = Validators.SingleOrDefault(v => v.Alias == validatorAlias);
            if (validator != null)
            {
                validator.Parse(foundErrors, new ContextInfo(HttpContext.Current));
            }

            return foundErrors;
        }

        internal static List<IConfigurationValidator> Validators
        {
            get
            {
                if (_validators == null)
                {
                    _validators = new List<IConfigurationValidator>();
                    // Validators are discovered by type and created once through Activator. This
                    // requires a parameterless constructor on each one.
                    foreach (var type in TypeFinder.FindClassesOfType<IConfigurationValidator>())
                    {
                        _validators.Add(Activator.CreateInstance(type) as IConfigurationValidator);
                    }
                }
                return _validators;
            }
        }
    }
}
