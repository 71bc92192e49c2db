using System;
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Extensions.Providers.RedirectExportProviders;
using SEOChecker.Extensions.Providers.RedirectImportProviders;
using Umbraco.Core.Models.PublishedContent;
using Umbraco.Web;

namespace SEOChecker.Providers.ImportRedirectProviders
{
    /// <summary>
    /// The redirect import providers found in the loaded assemblies, and the import itself: each
    /// row of the file becomes a redirect to a page (its id, or the page at the target URL when
    /// mapping against nodes) or to the target URL.
    /// </summary>
    public static class ImportRedirectProviders
    {
        /// <summary>
        /// The supported providers, lowest Prio first.
        /// </summary>
        public static List<RedirectImportProviderBase> GetAll()
        {
            return Umbraco.Core.Composing.TypeFinder.FindClassesOfType<RedirectImportProviderBase>()
                .Select(t => (RedirectImportProviderBase)Activator.CreateInstance(t))
                .Where(p => p.Supported)
                .OrderBy(p => p.Prio)
                .ToList();
        }

        public static List<string> GetColumns(string providerAlias, string fileName, IAddtionalData additionalData)
        {
            return Provider(providerAlias, fileName, additionalData).Columns();
        }

        /// <summary>
        /// Imports the file. A row without a source URL, or without a target (no page and no
        /// URL, or no page when only rows that match a page may be imported) is ignored.
        /// </summary>
        public static ImportResult Import(string providerAlias, string fileName, IAddtionalData additionalData, string sourceColumn, string targetColumn,
            bool mapAgainstNode, bool onlyImportWhenMatchNode)
        {
            var result = new ImportResult();
            foreach (var row in Provider(providerAlias, fileName, additionalData).GetData(sourceColumn, targetColumn))
            {
                var documentId = row.TargetId > 0 ? row.TargetId : mapAgainstNode ? FindPageId(row.TargetUrl) : 0;
                if (string.IsNullOrWhiteSpace(row.SourceUrl) || documentId == 0 && (onlyImportWhenMatchNode || string.IsNullOrWhiteSpace(row.TargetUrl)))
                {
                    result.IgnoredRedirects.Add(new RedirectExportInfo { SourceUrl = row.SourceUrl, TargetUrl = row.TargetUrl });
                    continue;
                }

                SingleTon<RedirectsRepository>.Instance.Save(new RedirectInfo(0)
                {
                    Url = row.SourceUrl.Trim(),
                    DocumentID = documentId,
                    RedirectUrl = documentId > 0 ? string.Empty : row.TargetUrl.Trim(),
                    ContentType = ContentTypeEnum.Content,
                    Domain = string.Empty,
                    QueryString = string.Empty
                });
                result.ImportedRedirectCount++;
            }
            return result;
        }

        private static RedirectImportProviderBase Provider(string providerAlias, string fileName, IAddtionalData additionalData)
        {
            var provider = GetAll().First(p => p.Alias.Equals(providerAlias, StringComparison.InvariantCultureIgnoreCase)).CreateInstance;
            provider.Initialize(fileName, additionalData);
            return provider;
        }

        /// <summary>
        /// The published page whose URL is the target URL (ignoring case and slashes), else 0.
        /// </summary>
        private static int FindPageId(string targetUrl)
        {
            if (string.IsNullOrWhiteSpace(targetUrl))
                return 0;
            var path = UrlHelper.EnsureRelativeUrl(targetUrl.Trim()).Trim('/');
            var page = ContextHelper.EnsuredContext().ContentCache.GetAtRoot()
                .SelectMany(root => root.DescendantsOrSelf())
                .FirstOrDefault(p => UrlHelper.EnsureRelativeUrl(p.Url ?? string.Empty).Trim('/').Equals(path, StringComparison.InvariantCultureIgnoreCase));
            return page?.Id ?? 0;
        }
    }
}
