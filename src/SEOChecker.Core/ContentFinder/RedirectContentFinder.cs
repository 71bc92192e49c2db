using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using System.Web;
using Umbraco.Web.Routing;

namespace SEOChecker.Core.ContentFinder
{
   /// <summary>
   /// Last-chance content finder that serves the configured not-found page for unknown addresses,
   /// and sends the root path to its slash-terminated form.
   /// </summary>
   public class RedirectContentFinder : IContentLastChanceFinder
   {
      public RedirectContentFinder()
      {
      }
      /// <summary>
      /// Determins if the URL will be cached. If this is false the finder is called every time
      /// </summary>
      public bool CacheUrl
      {
         get
         {
            // Returning false keeps the result out of the URL cache, so TryFindContent runs on
            // every unknown address.
            return false;
         }
      }

      private int redirectIDvar = -1;
      /// <summary>
      /// Called by Umbraco when no content matches the request; true when the request gets the
      /// configured not-found page.
      /// </summary>
      public bool TryFindContent(PublishedRequest request)
      {
         var url = request.Uri.AbsolutePath;
         var httpContext = HttpContext.Current;
         var rootUrl = UrlHelper.StripSlashesAndExtension(Configuration.UmbracoFolder);
         // Comparing after stripping slashes and extension lets "/umbraco", "/umbraco/" and
         // "/umbraco.aspx" all match the root path.
         if (UrlHelper.StripSlashesAndExtension(url).Equals(rootUrl, System.StringComparison.CurrentCultureIgnoreCase))
         {
            // Redirect target always ends in a slash; returning false afterwards leaves the
            // request without content, so the redirect is what the visitor gets.
            HttpContext.Current.Response.RedirectPermanent(string.Format("/{0}/", rootUrl));
            return false;
         }
         else
         {
            // The status is set to 404 before the config lookup, so the response stays 404 even
            // when no not-found page is configured.
            setRedirectID(0, 404, "404 Not Found");
            request.SetIs404();
            NotFoundConfig notFoundPageConfig = httpContext.GetNotfoundPageConfig();
            if (notFoundPageConfig != null)
            {
               redirectIDvar = notFoundPageConfig.NodeId;
               // Items.Add throws if the key is already present, so this relies on TryFindContent
               // running at most once per request.
               httpContext.Items.Add(SEOChecker.Core.Constants.HttpItems.SEONotFoundPageId, notFoundPageConfig.NodeId);
               // The configured node is the page to render.
               request.PublishedContent = request.UmbracoContext.ContentCache.GetById(notFoundPageConfig.NodeId);
               return request.HasPublishedContent;
            }
         }
         return false;
      }


      private void setRedirectID(int id, int status, string invalidvar)
      {
         // An id of 0 is stored as -1, the same value used when no page is set.
         redirectIDvar = id == 0 ? -1 : id;
         HttpContext.Current.Response.StatusCode = status;
         HttpContext.Current.Response.Status = invalidvar;

         // A Location header is only added for a 301 with a positive node id; the 404 path above
         // never takes this branch.
         if (status == 301 && redirectIDvar > 0)
         {
               HttpContext.Current.Response.AddHeader("location", ContextHelper.EnsuredContext().Url(redirectID));
         }
      }

      public int redirectID
      {
         get
         {
            return redirectIDvar;
         }
      }

   }
}
