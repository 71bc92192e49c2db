using System.Collections.Generic;
using System.Linq;
using SEOChecker.Extensions.Validation.ConfigurationValidation;

namespace SEOChecker.Core.Extensions
{
    public static  class ConfigurationValidationErrorExtensions
    {
        public static bool ContainsError(this List<ConfigurationValidationError> errors,string errorCode)
        {
            // The same error code may appear more than once.
            return errors.Any(e => e.ErrorCode == errorCode);
        }
    }
}
