/*
 * Builds and queries a list of root nodes with their domains. It registers domains without
 * duplicates, maps a domain to its language, lists languages, and strips the root-node segment
 * from split URL parts.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Extensions.Umbraco.Context;

namespace SEOChecker.Core.Extensions
{
    public static class RootNodeInfoExtensions
    {
        /// <summary>
        /// SingleOrDefault throws if two entries already share the id. Name and wildcard flag are
        /// set only when the node is created. A domain name already present, compared
        /// case-sensitively, keeps its first language.
        /// </summary>
        public static void AddRootNodeInfo(this List<RootNodeInfo> rootNodeInfo, int rootNodeId, string rootNodeName, string domain, string language, bool isWildCardNode)
        {
            var rootNode = rootNodeInfo.SingleOrDefault(r => r.NodeId == rootNodeId);
            if(rootNode == null)
            {
                rootNode = new RootNodeInfo
                {
                    NodeId = rootNodeId,
                    NodeName = rootNodeName,
                    IsWildCardNode = isWildCardNode
                };
                rootNodeInfo.Add(rootNode);
            }
            if(!rootNode.Domains.Any(s => s.DomainName == domain))
            {
                rootNode.Domains.Add(new DomainInfo(domain, language));
            }
        }

        public static string GetLanguageByDomain(this RootNodeInfo rootNodeInfo, string domainName)
        {
            // Domain names match case-insensitively. When nothing matches, the result is an empty
            // string, not null.
            var language = rootNodeInfo.Domains.FirstOrDefault(d => d.DomainName.Equals(domainName, System.StringComparison.CurrentCultureIgnoreCase));
            if(language == null)
            {
                return string.Empty;
            }
            return language.Language;
        }

        public static List<string> GetAllLanguages(this RootNodeInfo rootNodeInfo)
        {
            // Distinct language codes, compared case-sensitively, in order of first appearance.
            return rootNodeInfo.Domains.Select(domain => domain.Language).Distinct().ToList();
        }

        /// <summary>
        /// Edits urlParts in place. When the context maps to a domain URL part, the first segment
        /// is removed only if it equals that part, ignoring case. Otherwise the first segment is
        /// removed unless HideTopLevelNodeFromPath is set. Example: ["home", "about"], no domain
        /// part, setting false gives ["about"].
        /// </summary>
        public static void RemoveDomainUrlPart(this RootNodeInfo rootNode, IContextInfo context, List<string> urlParts)
        {
            var removeDomainPart = rootNode.GetDomainUrlPart(context);

            if (!string.IsNullOrWhiteSpace(removeDomainPart))
            {
                if (urlParts.Count > 0 && urlParts[0].Equals(removeDomainPart, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    urlParts.RemoveAt(0);
                }
            }
            else
            {
                if (urlParts.Count > 0 && !Config.Configuration.HideTopLevelNodeFromPath)
                {
                    urlParts.RemoveAt(0);
                }
            }
        }
    }
}
