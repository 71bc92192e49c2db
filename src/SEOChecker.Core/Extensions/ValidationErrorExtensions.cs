/*
 * Display fallbacks for a ValidationError: when the error text or description is blank, the
 * validator alias is shown instead. Also marks two specific error codes as general errors.
 */
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Core.Extensions
{
    public static class ValidationErrorExtensions
    {

        public static string ErrorOrDefault(this ValidationError item)
        {
            return item.Error.IsNullOrWhiteSpace() ? item.ValidatorAlias : item.Error;
        }
        public static string ErrorDescriptionOrDefault(this ValidationError item)
        {
            return item.ErrorDescription.IsNullOrWhiteSpace() ? item.ValidatorAlias : item.ErrorDescription;
        }

        public static bool IsGeneralError(this ValidationError item)
        {
            // The match is exact and case-sensitive. Any other code is not general.
            return item.ErrorCode == "ExceptionError" ||
                   item.ErrorCode == "ProtectedPageError";
        }
    }
}
