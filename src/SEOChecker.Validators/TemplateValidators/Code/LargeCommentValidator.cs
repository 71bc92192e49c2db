using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.TemplateValidators.Code
{
    /// <summary>
    /// Large comment size validator
    /// </summary>
    public class LargeCommentValidator : IPageValidator
    {
        /// <summary>
        /// The max size of comments per page (in bytes).
        /// </summary>
        private const int MaxCommentSizePerPage = 2048;

        /// <summary>
        /// The list with comments to ignore.
        /// </summary>
        private List<string> _ignoreComments;

        /// <summary>
        /// Parses the specified validation result.
        /// </summary>
        /// <param name="result">The validation result.</param>
        /// <param name="document">The document we are reading.</param>
        /// <param name="htmlDocument">The HTML document.</param>
        /// <param name="contextInfo">The context information.</param>
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // Comment nodes include the doctype declaration and conditional comments, which the
            // ignore list filters out below.
            HtmlNodeCollection commentNodes = htmlDocument.DocumentNode.SelectNodes("//comment()");
            // SelectNodes returns null when the page has no comments, so no check runs.
            if (commentNodes != null)
            {
                StringBuilder sb = new StringBuilder();

                foreach (HtmlNode comment in commentNodes)
                {
                    // A comment is excluded only when its text starts with an ignored prefix; a
                    // prefix that appears later in the text does not exclude it.
                    if (comment != null && !this.NodeContainsIgnoredKeyword(comment.InnerText))
                    {
                        // InnerText of a comment node includes its delimiters, which is why the
                        // ignore prefixes include the leading markup.
                        sb.Append(comment.InnerText);
                    }
                }

                // The 2048-byte limit applies to the combined text of all counted comments, so
                // many small comments can trigger one warning together.
                if (!ValidationHelper.ValidByteLength(sb.ToString(), MaxCommentSizePerPage))
                {
                    result.ValidationErrors.Add(new ValidationError
                    {
                        DocumentID = document.DocumentId,
                        ValidatorAlias = Alias,
                        ErrorCode = Alias,
                        Error = Alias,
                        Template = document.TemplateAlias,
                        ErrorDescription = this.FormatErrorDescription(),
                        Category = ValidationErrorCategories.Markup,
                        ValidationType = ValidationType.Warning
                    });
                }
            }
        }

        /// <summary>
        /// Checks if the comment contains an ignored keyword
        /// </summary>
        /// <param name="comment">The comment.</param>
        /// <returns>
        ///   <c>true</c> if the specified comment contains ignored keyword; otherwise, <c>false</c>.
        /// </returns>
        private bool NodeContainsIgnoredKeyword(string comment)
        {
            // The comparison is case-insensitive under the current culture, so "<!DOCTYPE" and
            // "<!doctype" are both ignored.
            foreach (var ignoreComment in this.IgnoreComments)
            {
                if (comment.StartsWith(ignoreComment, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the ignore comments.
        /// </summary>
        /// <value>The ignored comments.</value>
        public List<string> IgnoreComments
        {
            get
            {
                // The list is built on first access and then reused, so changes made by callers to
                // the returned list persist for this instance.
                if (_ignoreComments == null)
                {
                    // These prefixes cover the doctype and conditional-comment markers, which are
                    // needed markup and not prose comments.
                    _ignoreComments = new List<string>
                    {
                        "<!doctype",
                        "<!--[if",
                        "<!--<![endif]"
                    };
                }

                return _ignoreComments;
            }
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            // The alias doubles as error code and error key in every error this class raises.
            get { return "LargeCommentValidator"; }
        }
    }
}
