/*
 * Declares ways to obtain RootNodeInfo values: the first root, the root for a node ID, the root or
 * roots for the domain of a given context, and full lists of root and data nodes.
 */
using System.Collections.Generic;
using Umbraco.Core;
using Umbraco.Core.Models;
using Umbraco.Core.Models.PublishedContent;
using Umbraco.Web;

namespace SEOChecker.Core.Repository.Umbraco
{
    public interface IUmbracoDomainRepository
    {
        RootNodeInfo GetFirstRootNode();
        RootNodeInfo GetRootNodeByNodeId(int nodeId);
        RootNodeInfo GetRootNodeForDomain(SEOChecker.Extensions.Umbraco.Context.IContextInfo context);
        List<RootNodeInfo> GetRootNodesForDomain(SEOChecker.Extensions.Umbraco.Context.IContextInfo context);
        List<RootNodeInfo> GetRootNodes();
        List<RootNodeInfo> GetDataNodes();
    }
}
