/*
 * Validates one Umbraco document by downloading the rendered HTML for each of its language URLs
 * and passing every HTML page to SEOValidator. Pages are skipped, without being downloaded, in
 * three cases: the page is protected and member login is not configured, its URL is "#", or the
 * document is excluded from validation. Any exception stops the loop and becomes a single error in
 * the result, chosen by whether the document has a published version. The overload with
 * storeResult also saves the result through ValidationIssuesRepository.
 */
using System;
using System.Web;
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Core.Repository.ValidationIssues;
using SEOChecker.Core.Validation.DefaultValidationErrors;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Core.Validation
{
    public class DocumentValidator
    {
        /// <summary>
        /// Validates given document and returns the list of items to
        /// improve.
        /// </summary>
        public static ValidationResult Validate(int documentId, IContextInfo context)
        {
            HttpCookieCollection cookies = null;

            // The document is loaded before the try block, so a failure here reaches the caller.
            var document = UmbracoDocumentRepository.Instance.Single(documentId, context);
            var validationResult = new ValidationResult(documentId);

            try
            {
                foreach (var languageUrl in document.LanguageRelativeUrls)
                {
                    // Each language gets its own absolute URL, built from the request URL and the
                    // language's ISO code.
                    var pageUrl = UrlHelper.GetFullUrl(documentId, context.Url, languageUrl.IsoCode);

                    if ((document.IsProtected && !Configuration.ConnectAsUmbracoMember) || pageUrl == "#" || document.IsExcludedForValidation())
                    {
                        // The unpublished error depends on the document's own RelativeUrl, not on
                        // the language URL. A skip caused by protection or exclusion adds no
                        // error.
                        if (document.RelativeUrl == "#")
                        {
                            validationResult.ValidationErrors.Add(new ValidationError
                            {
                                Category = Constants.ValidationErrorCategories.General,
                                DocumentID = documentId,
                                Error = "unpublished",
                                ErrorCode = "unpublished",
                                ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueUnpublished"),
                                ValidationType = ValidationType.Error,
                                ValidatorAlias = "unpublishedvalidator"
                            });
                        }
                        continue;
                    }

                    //Download to html document.
                    var htmlDocument = new HtmlAgilityPack.HtmlDocument();
                    // The request sends null cookies and a fixed user agent string. The response
                    // body is always decoded as UTF-8.
                    using (var resultStream = Request.GetStream(pageUrl, cookies, "SEO-Checker-DocumentValidator/1.0"))
                    {
                        htmlDocument.Load(resultStream, System.Text.Encoding.UTF8);
                    }

                    // Responses that do not parse as HTML are skipped without adding an error.
                    if (!htmlDocument.IsHTMLDocument())
                        continue;

                    if (Configuration.LogDebugHTML)
                    {
                        SaveDebugHTML(htmlDocument, document.DocumentId);
                    }

                    //Run SEO-validter on the document.
                    SEOValidator.Validate(validationResult, document, htmlDocument, context);
                }
            }
            catch (Exception ex)
            {
                // An exception on a document with no published version is reported as
                // NoPublishedParent and is not logged. Any other exception is logged and reported
                // as ExceptionError.
                if (!document.HasPublishedVersion())
                {
                    validationResult.ValidationErrors.Add(new NoPublishedParentValidationError(documentId, document.TemplateAlias));
                }
                else
                {
                    LogProvider.Logging.AddError<DocumentValidator>("Error when validation document ", ex);
                    validationResult.ValidationErrors.Add(new ExceptionValidationError(documentId, document.TemplateAlias));
                }
            }

            return validationResult;
        }

        private static void SaveDebugHTML(HtmlAgilityPack.HtmlDocument htmlDocument, int documentId)
        {
            try
            {
                // Every language of a document writes to the same file, <id>.html, so the file
                // holds the last page loaded.
                var debugPath = "~/app_data/temp/seochecker/debug/published/";
                var folderPath = IO.MapPath(debugPath);
                if (!System.IO.Directory.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }
                htmlDocument.Save($"{folderPath}/{documentId}.html");
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<DocumentValidator>("Error saving debug document", ex);
            }

        }

        /// <summary>
        /// Validates given documentID and returns the list of items to
        /// improve.  Optionally stored the result in the database.
        /// </summary>
        public static ValidationResult Validate(int documentId, IContextInfo context, bool storeResult)
        {
            var result = Validate(documentId, context);

            if (storeResult)
            {
                ValidationIssuesRepository.Instance.Save(result);
            }

            return result;
        }
    }
}
