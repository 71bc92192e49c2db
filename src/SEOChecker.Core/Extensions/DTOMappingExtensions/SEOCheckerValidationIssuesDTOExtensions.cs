/*
 * Maps validation issues between the page validation model and the stored records. Reading goes
 * from the joined view record to ValidationErrorView; writing goes from ValidationError to the
 * issue record. Enums are stored by name: ErrorType and ValidationType are written with ToString,
 * and ValidationType is read back with ToEnum.
 */
using SEOChecker.Core.Models.DTO;
using SEOChecker.Core.Repository.ValidationIssues;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Core.Extensions.DTOMappingExtensions
{
    /// <summary>
    /// Helper class to map SEOChecker specific Entities and DTO's to eachother
    /// </summary>
    internal static class SEOCheckerValidationIssuesDTOExtensions
    {
        #region SEOCheckerContentTypeDTOExtension

        /// <summary>
        /// Copies the view record's fields, including the template and document titles, and parses
        /// the stored ValidationType string back into its enum.
        /// </summary>
        public static ValidationErrorView ToValidationErrorView(this SEOCheckerValidationIssuesViewDTO dto)
        {
            return new ValidationErrorView(dto.IssueId) { 
                DocumentID = dto.DocumentID,
                DocumentTitle = dto.DocumentTitle,
                Ignore = dto.Ignore,
            ErrorCode = dto.ErrorCode, 
            ValidatorAlias = dto.ValidatorAlias, 
            Error = dto.Error, 
            ErrorDescription = dto.ErrorDescription,
                Category = dto.Category,
                Template = dto.Template,
                TemplateID = dto.TemplateID,
                TemplateTitle = dto.TemplateTitle,
                ResolvedDate = dto.ResolvedDate,
                ValidationType = dto.ValidationType.ToEnum<ValidationType>()};
        }

        /// <summary>
        /// PropertyAlias is empty when the error has no property. CrawlDate is the local time at
        /// the moment of mapping, not a time taken from the error. Error text and description come
        /// from the OrDefault helpers rather than the raw fields.
        /// </summary>
        public static SEOCheckerValidationIssuesDTO ToDto(this ValidationError validationError)
        {
            return new SEOCheckerValidationIssuesDTO()
            {
                DocumentID = validationError.DocumentID,
                ErrorCode = validationError.ErrorCode,
                ErrorType = validationError.ErrorType.ToString(),
                ValidatorAlias = validationError.ValidatorAlias,
                ErrorDescription = validationError.ErrorDescriptionOrDefault(),
                Error = validationError.ErrorOrDefault(), 
                Template = validationError.Template.AsString(), 
                Category = validationError.Category,
                ValidationType = validationError.ValidationType.ToString(),
                PropertyAlias = validationError.Property == null ? string.Empty : validationError.Property.Alias,
                CrawlDate = System.DateTime.Now
            };
        }

        #endregion SEOCheckerContentTypeDTOExtension
    }
}
