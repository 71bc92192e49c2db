/*
 * Works out which Umbraco root nodes serve which domains and caches the answers. GetRootNodes
 * reads the umbracoDomain table into one cached list of RootNodeInfo. Plain domains become
 * entries, a domain starting with '*' becomes a wildcard entry tied to the current request host,
 * and with no domains at all the first published root document is used. The other lookups build on
 * that list, matching by node id or by the context's DomainAndRootNode and Host, and keep their
 * own cache entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using SEOChecker.Extensions.Umbraco.Context;

namespace SEOChecker.Core.Repository.Umbraco
{
    public class UmbracoDomainRepository : SingleTon<UmbracoDomainRepository>, IUmbracoDomainRepository
    {
        public RootNodeInfo GetFirstRootNode()
        {
            var result = this.GetRootNodes();
            // Null when GetRootNodes yields no entries, which happens when there are no domain
            // rows and no published root document.
            return result.Count > 0 ? result[0] : null;
        }

        public RootNodeInfo GetRootNodeByNodeId(int nodeId)
        {
            var cacheKey = string.Format("SEOChecker-RootNodeIDsArray-{0}", nodeId);

            var result = Helpers.Caching.GetFromCache<RootNodeInfo>(cacheKey);
            // A lookup that finds no node is not cached and is queried again on the next call.
            if (result == null)
            {
                var rootNodes = this.GetRootNodes();
                // SingleOrDefault throws if the list holds more than one entry with this NodeId.
                result = rootNodes.SingleOrDefault(r => r.NodeId == nodeId);
                if (result != null)
                    Helpers.Caching.AddToCache(result, cacheKey);
            }
            return result;
        }

        public RootNodeInfo GetRootNodeForDomain(IContextInfo context)
        {
            var rootNodes = this.GetRootNodesForDomain(context);
            // Falls back to the first root node when nothing matches the domain, so the result is
            // null only if GetRootNodes is empty.
            return rootNodes != null && rootNodes.Count > 0 ? rootNodes.First() : this.GetFirstRootNode();
        }

        public List<RootNodeInfo> GetRootNodesForDomain(IContextInfo context)
        {
            var cacheKey = string.Format("SEOChecker-RootNodeIDsArray-{0}", context.DomainAndRootNode);

            var result = Helpers.Caching.GetFromCache<List<RootNodeInfo>>(cacheKey);
            if (result == null)
            {
                result = this.GetDomainNodes(context);

                // GetDomainNodes ends in ToList and so never returns null; an empty match is
                // cached as well, so later calls for that domain go straight to the fallback
                // without a query.
                if (result != null)
                {
                    Helpers.Caching.AddToCache(result, cacheKey);
                }

            }
            return result;
        }


        /// <summary>
        /// Lists root content items, published or not, that have no entry in GetRootNodes, each as
        /// a wildcard RootNodeInfo with no domains.
        /// </summary>
        public List<RootNodeInfo> GetDataNodes()
        {
            var result = new List<RootNodeInfo>();
            var allRootNodes = this.GetRootNodes();
            foreach (var rootDocument in ContextHelper.Services.ContentService.GetRootContent())
            {
                if (allRootNodes.FirstOrDefault(r => r.NodeId == rootDocument.Id) == null)
                {
                    result.Add(new RootNodeInfo
                    {
                        IsWildCardNode = true,
                        NodeId = rootDocument.Id,
                        NodeName = rootDocument.Name
                    });
                }
            }
            return result;
        }

        private static readonly object _lock = new object();

        public virtual List<RootNodeInfo> GetRootNodes()
        {
            RootNodeInfo allDomainRootNodeInfo = null;
            var result = Helpers.Caching.GetFromCache<List<RootNodeInfo>>("SEOChecker-RootNodeInfoList");
            
            if (result == null)
            {
                result = new List<RootNodeInfo>();
                // Rows whose node path contains ',-20,' are left out, and rows come back in the
                // nodes' sortOrder.
                var resultDomain = ContextHelper.DataBase.Fetch<Models.DTO.UmbracoDomains>("SELECT  domainRootStructureID, umbracoNode.[text], languageISOCode, domainName FROM umbracoDomain inner join umbracoNode on (umbracoDomain.domainRootStructureID = umbracoNode.id AND NOT  umbracoNode.path like '%,-20,%' ) inner join umbracoLanguage on umbracoDomain.domainDefaultLanguage = umbracoLanguage.id order by sortOrder".ParseEscapedColumns());
                foreach (var rootDomainDefenition in resultDomain)
                {
                    lock (_lock)
                    {

                        var parentDocument = ContextHelper.Services.ContentService.GetById(rootDomainDefenition.DomainRootStructureID);
                        var domainName = ReplaceHttp(rootDomainDefenition.DomainName.ToLower());

                        // Wildcard rows are held aside rather than added; if several exist, each
                        // replaces the previous one, and the kept one is used only when no plain
                        // domain was found.
                        if (domainName.StartsWith("*"))
                        {
                            allDomainRootNodeInfo = new RootNodeInfo
                            {
                                IsWildCardNode = true,
                                NodeId = parentDocument.Id,
                                NodeName = parentDocument.Name
                            };

                            // The wildcard entry's domain is the current request's host and port,
                            // not the stored domain name.
                            allDomainRootNodeInfo.Domains.Add(new DomainInfo(GetCurrentDomain(), rootDomainDefenition.LanguageISOCode));
                            continue;
                        }
                        // The name passed here is the node's GetUrlName, while the fallback below
                        // passes the document Name.
                        result.AddRootNodeInfo(parentDocument.Id, parentDocument.GetUrlName(), domainName, rootDomainDefenition.LanguageISOCode, false);

                    }
                }

                // Example: a site whose only domain rows start with '*' gets the single wildcard
                // entry; one with no domain rows at all gets the first published root with the
                // current host and the default locale, marked as wildcard.
                if (result.Count == 0)
                {
                    if (allDomainRootNodeInfo == null)
                    {
                        var rootDocument = GetFirstPublisedRootDocument();

                        if (rootDocument != null)
                        {
                            lock (_lock)
                            {
                                result.AddRootNodeInfo(rootDocument.Id, rootDocument.Name, GetCurrentDomain(), GetDefaultLocale(), true);
                            }
                        }
                    }
                    else
                    {
                        result.Add(allDomainRootNodeInfo);
                    }
                }
                // The list is cached even when empty.
                Helpers.Caching.AddToCache(result, "SEOChecker-RootNodeInfoList");
            }
            return result;
        }

        /// <summary>
        /// Walks root content by SortOrder and returns the first item found in published content,
        /// or null.
        /// </summary>
        private static global::Umbraco.Core.Models.IContent GetFirstPublisedRootDocument()
        {
            foreach (var doc in ContextHelper.Services.ContentService.GetRootContent().OrderBy(d => d.SortOrder))
            {
                // Content(id) is null when the document is not in published content.
                if (ContextHelper.UmbracoHelper.Content(doc.Id) != null)
                {
                    return doc;
                }
            }

            return null;
        }


        /// <summary>
        /// Both passes compare with ==, so unlike GetDomainUrlPart they are case-sensitive, and the
        /// Host pass runs only if the DomainAndRootNode pass finds nothing. A root node with two
        /// matching domains appears twice in the result.
        /// </summary>
        protected List<RootNodeInfo> GetDomainNodes(IContextInfo context)
        {
            //try correct domain/culture first
            var result = this.GetRootNodes().SelectMany(ri => ri.Domains, (ri, domain) => new {ri, domain}).Where(a => a.domain.DomainName == context.DomainAndRootNode).Select(a => a.ri).ToList();
            if (result.Count == 0)
            {
                result = this.GetRootNodes().SelectMany(ri => ri.Domains, (ri, domain) => new { ri, domain }).Where(a => a.domain.DomainName == context.Host).Select(a => a.ri).ToList();
            }

            return result;
        }

        static string ReplaceHttp(string domain)
        {
            domain = domain.Replace("http://", string.Empty);
            domain = domain.Replace("https://", string.Empty);
            return domain;
        }

        /// <summary>
        /// Example: a UI culture of 'nl-NL' is kept only if umbracoLanguage has that ISO code;
        /// otherwise 'en-US' is returned.
        /// </summary>
        static string GetDefaultLocale()
        {
            var locale = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            return ContextHelper.DataBase.ExecuteScalar<int>("SELECT COUNT(*) FROM umbracoLanguage where languageISOCode = @0", locale) > 0 ? locale : "en-US";
        }


        /// <summary>
        /// Needs a current HTTP request; HttpContext.Current is null outside one, and this line
        /// then throws.
        /// </summary>
        static string GetCurrentDomain()
        {
            return System.Web.HttpContext.Current.Request.Url.GetHostAndPort();
        }
    }
}
