/*
 * Turns the stored configuration of an Umbraco data type into the plugin's own config objects for
 * the SEO Checker and social editors. Each getter loads the data type by id and casts its
 * Configuration with "as". When the configuration is not of the expected type, the getter returns
 * a default-constructed config rather than failing. For the main editor, the stored
 * validation-mode text is also mapped to a ValidationMode value by prefix.
 */
using System;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.DataTypes.PropertyEditors.PrevValueEditors;
using Constants = SEOChecker.DataTypes.Constants;

namespace SEOChecker.DataTypes.Helpers
{
    public static class ConfigurationHelper
    {
        internal static SEOCheckerDataTypeConfig GetSeoCheckerConfiguration(int dataTypeId)
        {
            // The "as" cast yields null when the stored configuration is some other type, which
            // leads to the default config below.
            var config = ContextHelper.Services.DataTypeService.GetDataType(dataTypeId).Configuration as SEOCheckerConfiguration;

            if (config == null)
            {
                return new SEOCheckerDataTypeConfig();
            }

            // The title, description and keywords aliases name the properties these values are
            // mapped from; ValidationMode is the only field that gets converted.
            return new SEOCheckerDataTypeConfig
                       {
                           DescriptionMetaAlias = config.MapDescriptionProperty, 
                           KeywordSelectionTool = config.KeywordSelectionTool,
                           KeywordsMetaAlias = config.MapKeywordsProperty, 
                           ShowKeywordOption = config.UseKeywordTag, 
                           TitleMappingAlias = config.MapTitleProperty, 
                           ValidationMode = GetValidationMode(config.ValidationMode)
                       };
        }

        /// <summary>
        /// Matches on a prefix, ignoring case, because the stored value may carry translated text
        /// after the key. Anything else, including an empty or missing value, maps to Never
        /// (validated on demand).
        /// </summary>
        private static ValidationMode GetValidationMode(string validationMode)
        {
            //The prevaluevalidationmode has translated text so we cant compare excat 
            if (validationMode.AsString().StartsWith("always", StringComparison.InvariantCultureIgnoreCase))
            { 
                // "always" is tested before "aftersave", so a value starting with "always" maps to
                // Always whatever text follows it.
                return ValidationMode.Always;
            }

            // For example, a stored value of "AfterSave" followed by translated text still maps to
            // OnSave.
            if (validationMode.AsString().StartsWith("aftersave", StringComparison.InvariantCultureIgnoreCase))
            {
                return ValidationMode.OnSave;
            }

            return ValidationMode.Never;
        }

        internal static SEOCheckerSocialDataTypeConfig GetSEOCheckerSocialConfiguration(int dataTypeId)
        {
            var config = ContextHelper.Services.DataTypeService.GetDataType(dataTypeId).Configuration as SEOCheckerSocialConfiguration;

            if (config == null)
            {
                return new SEOCheckerSocialDataTypeConfig();
            }

            // Social configuration has no validation mode; only the Open Graph title, description
            // and image mappings are copied.
            return new SEOCheckerSocialDataTypeConfig()
            {
                TitleMappingAlias = config.MapOGTitleProperty,
                DescriptionMetaAlias = config.MapOGDescriptionProperty,
                ImageMappingAlias = config.MapOGImageProperty
            };
        }
    }
}
