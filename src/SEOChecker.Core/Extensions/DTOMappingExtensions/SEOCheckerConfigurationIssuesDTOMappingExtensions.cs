/*
 * Turns a stored configuration issue record into the view model shown to users, copying each field
 * across one to one.
 */
using SEOChecker.Core.Models.DTO;
using SEOChecker.Core.Repository.ConfigurationIssues;

namespace SEOChecker.Core.Extensions.DTOMappingExtensions
{
    /// <summary>
    /// Helper class to map SEOChecker specific Entities and DTO's to eachother
    /// </summary>
    internal static class SEOCheckerConfigurationIssuesDTOMappingExtensions
    {
        #region SEOCheckerConfigurationIssuesDTO

        /// <summary>
        /// Field-by-field copy with no conversions, so any field added to either type must be added
        /// here by hand.
        /// </summary>
        public static ConfigurationValidationErrorView ToConfigurationValidationErrorView(this SEOCheckerConfigurationIssuesDTO dto)
        {
            return new ConfigurationValidationErrorView
            {
                IssueId = dto.IssueId,
                Category = dto.Category,
                Error = dto.Error,
                ErrorCode = dto.ErrorCode,
                ErrorDescription = dto.ErrorDescription,
                Ignore = dto.Ignore,
                ResolvedDate = dto.ResolvedDate,
                ValidatorAlias = dto.ValidatorAlias
            };
        }

        #endregion SEOCheckerConfigurationIssuesDTO
    }
}
