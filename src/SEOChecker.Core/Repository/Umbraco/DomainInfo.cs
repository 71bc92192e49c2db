/*
 * DomainInfo holds one domain name, passed through StripLastSlash, together with its language.
 * RootNodeInfo groups a root node with its domains and works out the URL part for a request
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;

namespace SEOChecker.Core.Repository.Umbraco
{
    public class DomainInfo
    {
        public DomainInfo(string domainName, string language)
        {
            DomainName = domainName.StripLastSlash();
            Language = language;
        }
        public string DomainName { get; private set; }
        public string Language { get; private set; }
    }

    public class RootNodeInfo
    {

        public RootNodeInfo()
        {
            this.Domains = new List<DomainInfo>();
        }

        /// <summary>
        /// Returns the text after the last '/' of context.DomainAndRootNode when one of the domains
        /// equals it ignoring case, else an empty string; for example 'example.com/en' gives 'en',
        /// while 'example.com' with no slash gives the whole name.
        /// </summary>
        public string GetDomainUrlPart(IContextInfo context)
        {
            var matchedRootDomain = this.Domains.FirstOrDefault(d => d.DomainName.Equals(context.DomainAndRootNode, StringComparison.InvariantCultureIgnoreCase));
            if (matchedRootDomain != null)
            {
                var lastChunk = context.DomainAndRootNode.Split('/').Last();
                return lastChunk;
            }

            return string.Empty;
        }

        public int NodeId { get; internal set; }
        public string NodeName { get; internal set; }
        public bool IsWildCardNode { get; internal set; }
        public List<DomainInfo> Domains { get; private set; }
    }
}
