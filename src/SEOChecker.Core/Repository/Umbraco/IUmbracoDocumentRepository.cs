/*
 * Declares Umbraco document lookups: a document by ID within a context with optional culture and
 * segment (both default to null), root nodes as UmbracoNode values, and existence and name checks
 * by ID.
 */
using System;
using System.Collections.Generic;

namespace SEOChecker.Core.Repository.Umbraco
{
    public interface IUmbracoDocumentRepository
    {
        SEOChecker.Extensions.Umbraco.Document.IUmbracoDocument Single(int id, SEOChecker.Extensions.Umbraco.Context.IContextInfo context, string culture = null, string segment = null);
        SEOChecker.Core.Models.UmbracoNode GetRootDocument();
        List<SEOChecker.Core.Models.UmbracoNode> GetRootDocuments();

        bool Exists(int id);
        string GetNodeName(int id);
    }
}
