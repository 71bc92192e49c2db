/*
 * Builds the redirect export dialog and serves the chosen redirects as an Excel workbook.
 * Initialize fills two option lists whose keys are the exact strings DoExport compares against
 * later, so the keys and those comparisons must be changed together. Export only echoes the posted
 * options. The client then calls DoExport by GET with the two selected keys. DoExport gathers
 * redirects and/or broken links from the repository, turns each into a source/target row through
 * FormatUrl, and returns the bytes as an xlsx attachment.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Http;
using SEOChecker.Core;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Extensions.Providers.RedirectExportProviders;
using SEOChecker.Model.Dialogs.Redirects;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.TypeExtensions;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.Controllers.Dialogs.Redirects
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("redirectmanagement")]
    public class ExportRedirectsDialogApiController : UmbracoAuthorizedApiController
    {
        [HttpGet]
        public ExportRedirectsDialog Initialize()
        {
            var model = new ExportRedirectsDialog()
            {
                PageName = TranslationHelper.Localize("seoCheckerExportRedirects/title")
            };

            AddExportOptions(model);

            return model;
        }

        private static void AddExportOptions(ExportRedirectsDialog model)
        {
            // The first entry of each list is preselected, so the defaults are content and media,
            // and redirects and broken links.
            model.ContentTypesToExport.AddOptionsAndSelectFirst(new Dictionary<string, string>
            {
                { "ContentAndMedia", TranslationHelper.Localize("seoCheckerExportRedirects/contentAndMediaContentTypeOption") },
                { "Content", TranslationHelper.Localize("seoCheckerExportRedirects/contentContentTypeOption") },
                { "Media", TranslationHelper.Localize("seoCheckerExportRedirects/mediaContentTypeOption")}
            });

            model.DataToExport.AddOptionsAndSelectFirst(new Dictionary<string, string>
            {
                { "RedirectsAndBrokenLinks", TranslationHelper.Localize("seoCheckerExportRedirects/redirectsAndInboundLinksExportOption") },
                { "Redirects", TranslationHelper.Localize("seoCheckerExportRedirects/redirectsExportOption") },
                { "BrokenLinks", TranslationHelper.Localize("seoCheckerExportRedirects/inboundlinksExportOption")}
            });
        }

        [HttpPost]
        public ExportRedirectsDialog Export(ExportRedirectsDialog options)
        {
            // Nothing is done here; the file itself is produced by DoExport.
            return options;
        }

        [HttpGet]
        public System.Net.Http.HttpResponseMessage DoExport(string contentTypeExportOptions, string dataExportOptions)
        {
            var redirectsToExport = new List<RedirectExportInfo>();
            // The comparisons are exact and case-sensitive. An unrecognised content option makes
            // both flags false, and an unrecognised data option skips both queries below, so no
            // rows are collected.
            var includeMedia = contentTypeExportOptions == "ContentAndMedia" || contentTypeExportOptions == "Media";
            var includeConent = contentTypeExportOptions == "ContentAndMedia" || contentTypeExportOptions == "Content";
            // The two blocks are independent. For "RedirectsAndBrokenLinks" both run, so redirect
            // rows come before broken-link rows in the workbook.
            if (dataExportOptions == "RedirectsAndBrokenLinks" || dataExportOptions == "Redirects")
            {
                redirectsToExport.AddRange(RedirectsRepository.Instance.GetAll(includeConent, includeMedia)
                    .Select(redirect => new RedirectExportInfo
                    {
                        SourceUrl = FormatUrl(redirect.DecodedUrl.EnsureFirstSlash(), redirect.QueryString, redirect.Domain, redirect.WildCard),
                        TargetUrl = redirect.NiceUrl()
                    }).ToList()
                );
            }

            if (dataExportOptions == "RedirectsAndBrokenLinks" || dataExportOptions == "BrokenLinks")
            {
                redirectsToExport.AddRange(RedirectsRepository.Instance.GetAllBrokenLinks(string.Empty, includeConent, includeMedia )
                    .Select(redirect => new RedirectExportInfo
                     {
                         SourceUrl = FormatUrl(redirect.DecodedUrl.EnsureFirstSlash(), redirect.QueryString, redirect.Domain, redirect.WildCard),
                         TargetUrl = redirect.NiceUrl()
                     }).ToList()
                );
            }

            // The list order set above becomes the row order of the workbook.
            var excelBytes = ExcelHelper.ExportToExcel(redirectsToExport);

            var result = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new System.Net.Http.ByteArrayContent(excelBytes)
            };

            // This is the media type of the Office Open XML spreadsheet format. The
            // Content-Disposition header below makes the browser download the bytes as
            // redirects.xlsx.
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");

            result.Content.Headers
                .Add("Content-Disposition", "attachment; filename=redirects.xlsx");

            return result;
        }

        /// <summary>
        /// Overload that uses UTF-8.
        /// </summary>
        public Stream ToStream(string s)
        {
            return ToStream(s, Encoding.UTF8);
        }

        public Stream ToStream(string s, Encoding encoding)
        {
            // A null string becomes an empty stream rather than a null reference.
            return new MemoryStream(encoding.GetBytes(s ?? ""));
        }

        private string FormatUrl(string path, string queryString, string domain, bool wildCardDomain)
        {
            var sourceUrl = path.AsString();

            if (wildCardDomain)
            {
                sourceUrl = string.Format("{0}/*", sourceUrl);
            }

            if (!string.IsNullOrWhiteSpace(queryString))
            {
                sourceUrl = UrlHelper.CombineUrlAndQueryString(sourceUrl, queryString);
            }

            if (!string.IsNullOrWhiteSpace(domain))
            {
                var fullDomainName = UrlHelper.BuildUrlFromDomainName(domain);
                sourceUrl = UrlHelper.MakeFullUrl(sourceUrl, fullDomainName);
            }

            return sourceUrl;
        }
    }
}
