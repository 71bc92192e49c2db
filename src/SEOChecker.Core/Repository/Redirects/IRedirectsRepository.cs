/*
 * Declares access to RedirectInfo records, which can be listed by content and media flags, by node
 * ID or by a search string, with a separate broken-link listing. Single records are addressed by
 * integer issue ID for lookup, ignoring, deleting and fixing.
 */
using System;
using System.Collections.Generic;

namespace SEOChecker.Core.Repository.Redirects
{
    public interface IRedirectsRepository
    {
        IEnumerable<RedirectInfo> GetAll(bool includeContent, bool includeMedia);
        IEnumerable<RedirectInfo> GetAll(int nodeId);

        IEnumerable<RedirectInfo> GetAll(string searchCriteria, bool includeContent, bool includeMedia);
        IEnumerable<RedirectInfo> GetAllBrokenLinks(string searchCriteria, bool includeContent, bool includeMedia);

        RedirectInfo Single(int issueId);

        void ClearAllIssues();

        void AddInboundLinkErrorToIgnoreList(int issueId);

        void DeleteItem(int issueId);

        void FixInboundLink(int issueId, object selectedValue);

        bool Exists(RedirectInfo redirectInfo);
        bool IsConfigured { get; set; }
    }
}
