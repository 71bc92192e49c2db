/*
 * Sends a permanent redirect when the URL rewrite providers decide that an incoming URL must
 * change, based on the UrlRewrite configuration. Initialize subscribes to application init. Only
 * when EnableUrlRewriting is true at that point does the application instance hook BeginRequest.
 * For each request that passes RequestIsAllowedForRewriting, the raw URL is handed to
 * UrlRewriteProviders.RewriteUrl, and the request is redirected to RewriteUrl if MustRewrite is
 * set.
 */
using System;
using System.Threading;
using System.Web;
using System.Web.UI;
using Umbraco.Core;
using Umbraco.Core.Composing;
using Umbraco.Web;
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Providers.UrlProviders;

namespace SEOChecker.Core.Components
{
    public class UrlRewriteComponent : IComponent
    {
        public void Initialize()
        {
            UmbracoApplicationBase.ApplicationInit += UmbracoApplicationBase_ApplicationInit;
        }

        private void UmbracoApplicationBase_ApplicationInit(object sender, EventArgs e)
        {
            if (Config.Configuration.UrlRewrite.EnableUrlRewriting)
            {
                var umbracoApplication = (UmbracoApplicationBase)sender;
                umbracoApplication.BeginRequest += App_BeginRequest;
            }
        }

        private void App_BeginRequest(object sender, EventArgs e)
        {
            try
            {
                var context = GetContext(sender);
                if (context.RequestIsAllowedForRewriting())
                {
                    var rewriteResult = UrlRewriteProviders.RewriteUrl(context.RawUrl(), Config.Configuration.UrlRewrite);

                    if (rewriteResult.MustRewrite)
                    {

                        // RedirectPermanent sends a 301 and ends the response by aborting the
                        // thread. The ThreadAbortException handler below resets that abort so it
                        // is not logged as an error.
                        context.Response.RedirectPermanent(rewriteResult.RewriteUrl);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // just ignore exception as the thread was aborted by the redirect
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<UrlRewriteComponent>( "Error in UrlRewriteComponent for url rewriting", ex);
            }
        }

        private HttpContext GetContext(object sender) => (sender as HttpApplication)?.Context;

        public void Terminate()
        {
        }
    }
}
