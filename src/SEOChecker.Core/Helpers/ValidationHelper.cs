/*
 * Shared checks for page validation. It measures ASCII byte length and tests that every keyword
 * word appears. It normalizes url text before matching and tests title and meta description length
 * against ValidationParameters. It also validates a whole document in preview. ValidatePreviewPage
 * builds a context from the current request, runs DocumentValidator and removes the issues that
 * the repository marks as ignored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using SEOChecker.Core.Repository.ValidationIssues;
using SEOChecker.Core.Umbraco.Context;
using SEOChecker.Core.Validation;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Core.Helpers
{
    public static class ValidationHelper
    {
        public static bool ValidByteLength(string value, int length)
        {
            var ascii = Encoding.ASCII;

            // ASCII encoding counts one byte per character, with non-ASCII characters replaced.
            // The limit is exclusive, so a length of 10 accepts at most 9 bytes.
            int asciiByteCount = ascii.GetByteCount(value);
            return asciiByteCount < length;
        }


        public static bool ValidateContentContainsKeyword(string keyword, string content, bool isValidatingBodyContent = false)
        {
            // Every space-separated word must appear, in any order, either plain or HTML-encoded;
            // one missing word fails the whole keyword. Example: "fish & chips" needs "fish", then
            // "&" or "&amp;", then "chips".
            var keywordParts = keyword.Split(' ');

            foreach (var part in keywordParts)
            {
                // Each word is escaped, so characters such as "." or "+" match only themselves.
                var pattern = Regex.Escape(part);
                var htmlEncodedPattern = Regex.Escape(HttpUtility.HtmlEncode(part));
                if (isValidatingBodyContent)
                {
                    // In body text each word must stand alone, so "fish" no longer matches inside
                    // "fisher".
                    pattern = String.Format("\\b{0}\\b", pattern);
                    htmlEncodedPattern = String.Format("\\b{0}\\b", htmlEncodedPattern);
                }

                var normalMatch = Regex.IsMatch(content, pattern, RegexOptions.IgnoreCase);
                var encodedMatch = Regex.IsMatch(content, htmlEncodedPattern, RegexOptions.IgnoreCase);

                if (!normalMatch && !encodedMatch)
                {
                    return false;
                }
            }

            return true;
        }

        public static String FormatUrlForValidation(string url)
        {
            // Hyphens become spaces and underscores are removed, so "my-page_name" reads "my
            // pagename".
            var stripList = new Dictionary<string, string>() { { @"-", " " }, { @"_", "" } };

            foreach (var strip in stripList)
            {
                url = url.Replace(strip.Key, strip.Value);
            }

            return url;
        }

        public static bool ValidateTitleLenght(string title)
        {
            // Both bounds are inclusive, and null or empty titles fail.
            return !String.IsNullOrEmpty(title) && title.Length >= ValidationParameters.MiminmumTitleLength && title.Length <= ValidationParameters.MaximumTitleLength;
        }

        public static bool ValidateMetaDescriptionLength(string content)
        {
            return !String.IsNullOrEmpty(content) && content.Length >= ValidationParameters.MinimumMetadescriptionLength && content.Length <= ValidationParameters.MaximumMetadescriptionLength;
        }

        public static ValidationResult ValidatePreviewPage(int documentId)
        {
            var context = new ContextInfo(HttpContext.Current, true);
            var result =  DocumentValidator.Validate(documentId, context);
            SingleTon<ValidationIssuesRepository>.Instance.RemoveIgnoredItems(result);
            return result;
        }
    }
}
