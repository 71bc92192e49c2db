/*
 * Reports whether a document is a content blueprint by checking its id against a list of blueprint
 * ids. The list holds the blueprints of every content type, read from Umbraco's content services.
 * It is kept in the package cache under one fixed key, so only the first call after the cache is
 * emptied queries the services.
 */
using SEOChecker.Extensions.Umbraco.Document;
using System.Linq;
using System.Collections.Generic;

namespace SEOChecker.Core.Helpers
{
    internal class BluePrintHelper : SingleTon<BluePrintHelper>
    {
        public bool IsBluePrint(IUmbracoDocument document)
        {
            return GetBluePrintDocumentIdsByContentType(document.DocumentTypeAlias).Contains(document.DocumentId);
        }

        public IEnumerable<int> GetBluePrintDocumentIdsByContentType(string documentTypeAlias)
        {
            string cacheKey = "seochecker.blueprintdocuments";
            // A null result means nothing is cached yet, and the code falls through to the service
            // lookup.
            IEnumerable<int> bluePrints = Caching.GetFromCache<IEnumerable<int>>(cacheKey);
            if (bluePrints != null)
                return bluePrints;

            var contentType = ContextHelper.Services.ContentTypeService.Get(documentTypeAlias);
            var ids = ContextHelper.Services.ContentTypeService.GetAll().Select(d => d.Id).ToArray();
            bluePrints = ContextHelper.Services.ContentService.GetBlueprintsForContentTypes(ids).Select(d => d.Id);
            Caching.AddToCache(bluePrints, cacheKey);
            return bluePrints;

        }
    }
}
