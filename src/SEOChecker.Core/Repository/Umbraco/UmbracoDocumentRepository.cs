/*
 * Reads Umbraco content for the checker and removes the checker's rows that belong to a document
 * tree. Single wraps a content item from the ContentService in an UmbracoDocument for the given
 * context, culture and segment. The remaining methods query root documents and nodes by id.
 */
using Newtonsoft.Json;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models;
using SEOChecker.Core.Umbraco.DocumentWrappers;
using SEOChecker.Extensions.Umbraco.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using Umbraco.Core.Models;
using Umbraco.Web;

namespace SEOChecker.Core.Repository.Umbraco
{
    public class UmbracoDocumentRepository : SingleTon<UmbracoDocumentRepository>, IUmbracoDocumentRepository
    {
        public global::SEOChecker.Extensions.Umbraco.Document.IUmbracoDocument Single(int id, IContextInfo context, string culture = null,string segment=null)
        {
            // Culture and segment default to null and are handed to the wrapper unchanged.
            return new global::SEOChecker.Core.Umbraco.DocumentWrappers.UmbracoDocument(ContextHelper.Services.ContentService.GetById(id),context,culture,segment);
        }
        /// <summary>
        /// Queue entries and non-ignored validation issues are always removed; 404 rows go only on
        /// permanent delete, so they come back after a restore.
        /// </summary>
        public void DeleteReferences(int rootId, bool permanentDelete)
        {
            // GetRootAndChildren supplies the node and all its descendants, so each delete runs
            // once per node in the tree.
            foreach (var item in this.GetRootAndChildren(rootId))
            {
                if (permanentDelete)
                {
                    ContextHelper.DataBase.Execute(@"DELETE FROM SEOChecker_PageNotFound  WHERE DocumentID = @0", item.Id);
                }

                ContextHelper.DataBase.Execute(@"DELETE FROM SEOChecker_Queue  WHERE DocumentID = @0", item.Id);
                ContextHelper.DataBase.Execute(@"DELETE FROM SEOChecker_ValidationIssues  WHERE DocumentID = @0 AND [Ignore] = 0".ParseEscapedColumns(), item.Id);
            }
        }

        /// <summary>
        /// Example for id 1050: path '-1,1050' matches the first pattern, '-1,1050,1063' matches
        /// the second, and '-1,10500' matches neither, since both patterns need the comma before
        /// the id.
        /// </summary>
        private IEnumerable<UmbracoNode> GetRootAndChildren(int documentid)
        {
            // The id must be a whole element of the path: the item itself or one of its ancestors.
            var items = ContextHelper.DataBase.Fetch<UmbracoNode>(@" SELECT DISTINCT id, text as Name FROM umbracoNode WHERE (path LIKE  @0 OR path LIKE @1 ) ", string.Format("%,{0}", documentid), string.Format("%,{0},%", documentid)).Distinct().ToList();
            return items;
        }

        public UmbracoNode GetRootDocument()
        {
            // Null when no root document is published.
            return this.GetRootDocuments().FirstOrDefault();
        }
        public List<UmbracoNode> GetRootDocuments()
        {    
            // Keeps only published roots, ordered by SortOrder, and reduces each to its id and
            // name.
            var docs = ContextHelper.Services.ContentService.GetRootContent().Where(d=>d.Published).OrderBy(d => d.SortOrder).Select(doc => new UmbracoNode() { Id = doc.Id, Name = doc.Name }).ToList();
            return docs;
        }

        public bool Exists(int id)
        {
            // Ids of zero or below return false without a database call.
            return id>0 && ContextHelper.DataBase.ExecuteScalar<int>(@" SELECT count(*) FROM umbracoNode WHERE (Id =  @0 ) ", id)>0;
        }


        public string GetNodeName(int id)
        {
            return ContextHelper.DataBase.ExecuteScalar<string>(@" SELECT text FROM umbracoNode WHERE (Id =  @0 ) ", id).AsString();
           
        }

    }
}
