using System.Collections.Generic;
using System.Linq;
using SEOChecker.Extensions.Validation.ConfigurationValidation;

namespace SEOChecker.Core.Extensions
{
    public static  class ConfigurationValidationErrorExtensions
    {
        public static bool ContainsError(this List<ConfigurationValidationError> errors,string errorCode)
        {
            // SingleOrDefault throws if the same error code appears twice.
            return errors.SingleOrDefault(e => e.ErrorCode == errorCode) != null;
        }
    }
}
