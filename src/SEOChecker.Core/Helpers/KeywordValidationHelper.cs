/*
 * Answers whether a page's focus keyword was found in its body, H1, meta description and SEO
 * title, judged only from the validation errors already collected. Each check passes when no error
 * says the focus keyword is missing and none of the error aliases listed for that element is
 * present. An empty error list therefore makes every check true.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Core.Helpers
{
    public static class KeywordValidationHelper
    {
        public static bool BodyTextContainsKeyword(List<ValidationError> errors)
        {
            return FocusKeywordIsSpecified(errors) && !ContainsError(errors, "BodyTextFocusKeywordNotFound");
        }

        public static bool H1TextContainsKeyword(List<ValidationError> errors)
        {
            // A missing H1 tag, an empty H1 or the keyword-not-found error each makes this false,
            // because an absent heading cannot contain the keyword.
            return FocusKeywordIsSpecified(errors) && 
                   !ContainsError(errors, "H1KeywordFocusKeywordNotFound") &&
                   !ContainsError(errors, "H1Empty") &&
                   !ContainsError(errors, "MissingH1TagValidator");
        }

        public static bool MetaDescriptionContainsKeyword(List<ValidationError> errors)
        {
            return FocusKeywordIsSpecified(errors) &&
                !ContainsError(errors, "MetaDescriptionKeywordValidator") &&
                !ContainsError(errors, "EmptyDescriptionTag") &&
                !ContainsError(errors, "MissingDescriptionTag");
        }

        public static bool SEOTitleContainsKeyword(List<ValidationError> errors)
        {
            return FocusKeywordIsSpecified(errors) &&
                !ContainsError(errors, "SEOTitleFocusKeywordValidator") &&
                !ContainsError(errors, "MissingPageTitleTag") &&
                !ContainsError(errors, "EmptyTitle");
        }

        private static bool FocusKeywordIsSpecified(IEnumerable<ValidationError> errors)
        {
            // With no focus keyword every check returns false, even when the element errors are
            // absent.
            return !errors.Any(v => v.ValidatorAlias == "FocusKeywordNotSpecified");
        }

        private static bool ContainsError(IEnumerable<ValidationError> errors, string alias)
        {
            // Alias comparison is exact and case-sensitive.
            return errors.Any(v => v.ValidatorAlias == alias);
        }
    }
}
