/*
 * Builds dropdown options as an integer-keyed dictionary of three localized labels. Keys 0, 1 and
 * 2 map to the content-and-media, content-only and media-only labels. The labels are looked up
 * again on every call.
 */
using SEOChecker.Core.Entities;
using SEOChecker.Core.Helpers;
using SEOChecker.UI.Definition;
using System.Collections.Generic;

namespace SEOChecker.Model.FieldConfiguration.RedirectsImport
{
    public class RedirectImportProviderConfiguration : IFieldConfiguration
    {
        public object GetConfig()
        {
            return new Dictionary<int, string>
            {
                { 0, TranslationHelper.Localize("seoCheckerExportRedirects/contentAndMediaContentTypeOption") },
                { 1, TranslationHelper.Localize("seoCheckerExportRedirects/contentContentTypeOption") },
                { 2, TranslationHelper.Localize("seoCheckerExportRedirects/mediaContentTypeOption") }
            };
        }
    }
}
