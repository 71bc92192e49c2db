// Stand-in for the Umbraco 8 host: the front-end request the content finders work on.
using System;
using System.Web;
using Umbraco.Core.Models;
using Umbraco.Core.Models.PublishedContent;

namespace Umbraco.Web.Routing
{
    /// <summary>The request being routed to a published page.</summary>
    public class PublishedRequest
    {
        public PublishedRequest(UmbracoContext umbracoContext, Uri uri)
        {
            UmbracoContext = umbracoContext;
            Uri = uri;
        }

        public UmbracoContext UmbracoContext { get; }
        public Uri Uri { get; }
        public IDomain Domain { get; set; }
        public string Culture { get; set; }
        public IPublishedContent PublishedContent { get; set; }
        public bool HasPublishedContent => PublishedContent != null;
        public bool Is404 { get; set; }

        public void SetIs404() => Is404 = true;
    }

    public interface IContentFinder
    {
        bool TryFindContent(PublishedRequest request);
    }

    /// <summary>Asked when no published page has the request's URL.</summary>
    public interface IContentLastChanceFinder : IContentFinder
    {
    }

    public interface IUrlProvider
    {
        string GetUrl(IPublishedContent content, string culture = null);
    }
}
