using System;
using System.Threading;
using System.Web;
using System.Web.UI;
using Umbraco.Core;
using Umbraco.Core.Composing;
using Umbraco.Web;
using SEOChecker.Core.Config;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Providers.RequestProvider;
using SEOChecker.Core.Providers.UriResolvers;
using SEOChecker.Core.Repository.PageNotFound;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Core.Umbraco.Context;

namespace SEOChecker.Core.Components
{
    /// <summary>
    /// Hooks per-request handlers that log missing pages and redirect known old addresses.
    /// </summary>
    public class UrlRedirectComponent : IComponent
    {
        public void Initialize()
        {
            UmbracoApplicationBase.ApplicationInit += UmbracoApplicationBase_ApplicationInit;
        }

        private void UmbracoApplicationBase_ApplicationInit(object sender, EventArgs e)
        {
            // The setting is read once at application init; changing it later has no effect until
            // restart.
            if (Config.Configuration.RedirectConfig.Enabled)
            {
                var umbracoApplication = (UmbracoApplicationBase)sender;
                umbracoApplication.BeginRequest += App_BeginRequest;
                umbracoApplication.EndRequest += App_EndRequest;
                umbracoApplication.Error += App_Error;
            }
        }

        private void App_Error(object sender, EventArgs e)
        {
            // Null when the sender is not an HttpApplication, which the next line does not guard
            // against.
            var context = GetContext(sender);

            // When the status code of the page is a 404.
            if (context.Response.StatusCode == (int)System.Net.HttpStatusCode.NotFound)
            {
                // Prevents IIS from replacing the response with its own custom error page.
                context.Response.TrySkipIisCustomErrors = true;
            }
        }

        private void App_EndRequest(object sender, EventArgs e)
        {
            try
            {
                var context = GetContext(sender);
                // context can be null, in cases as the result of a timeout
                if (context != null && context.Response.StatusCode == (int)System.Net.HttpStatusCode.NotFound)
                {
                    LogProvider.Logging.AddDebug<UrlRedirectComponent>( $"SEOChecker httpmodule called for uri {context.RawUri()}");

                    // if we do not set this we will never return a 404 but a 302 Found
                    context.Response.TrySkipIisCustomErrors = true;


                    //Don't log 404s when in preview mode
                    if (!context.InPreviewMode())
                    {
                        // The raw request URI is resolved before the ignore check so the path
                        // below uses the resolved form.
                        var contentRequest = SingleTon<UriResolvers>.Instance.ResolveUri(context.RawUri());
                        if(!SingleTon<RequestProviders>.Instance.IgnoreRequest(new ContextInfo(context)))
                        {
                            var absolutePath = contentRequest.AbsolutePath;
                        
                            //determine the content type of the requested path
                            var contentType = NotFoundHelper.GetContentType(absolutePath);

                            // Only content and media paths outside reserved folders are tracked,
                            // and the checker's own crawler is skipped so its requests are not
                            // counted.
                            if (!IO.IsReservedPath(absolutePath) && NotFoundHelper.CanRedirect(contentType) && !UmbracoUrlHelper.IsSeoCheckerBot(context.Request.UserAgent))
                            {
                                var pageNotFoundResult = SingleTon<PageNotFoundRepository>.Instance.Get(contentRequest);

                                // Stats are updated before the null check, so this call also runs
                                // when no record exists yet.
                                SingleTon<PageNotFoundRepository>.Instance.UpdateStats(pageNotFoundResult, context.Request.UrlReferrer);


                                // A first miss is stored as a new record; later hits may redirect
                                // once a target is set.
                                if (pageNotFoundResult == null)
                                {
                                    SingleTon<PageNotFoundRepository>.Instance.Insert(contentRequest, context.Request.UrlReferrer, contentType);
                                }
                                else if (pageNotFoundResult != null && pageNotFoundResult.ValidForRedirect)
                                {
                                    //Redirect permanent unless the redirect url is the same as the requested url
                                    var redirectUrl = pageNotFoundResult.RenderNiceUrl();

                                    // Skipping when the target equals the request path keeps the
                                    // redirect from looping on itself.
                                    if (!absolutePath.Equals(redirectUrl.EnsureRelativeUrl(), StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        //redirect but keep query string if present
                                        var redirectLocation = Configuration.RedirectConfig.ForwardQuerystring ? redirectUrl.CombineUrlAndQueryString(contentRequest.Query) : redirectUrl;

                                        // RedirectPermanent ends the response by aborting the
                                        // thread, which the ThreadAbortException handler below
                                        // expects. Where the runtime does not abort in EndRequest
                                        // (Mono), returning keeps the redirect as the answer.
                                        context.Response.RedirectPermanent(redirectLocation);
                                        return;
                                    }
                                }
                            }
                        }
                     
                        // Runs for every 404 outside preview, including ignored and redirected
                        // requests.
                        NotFoundHelper.TryRenderNotFoundPage(context);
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
                // Errors are logged and swallowed so a fault here never changes the response.
                LogProvider.Logging.AddError<UrlRedirectComponent>( "Error in PageNotFound Module", ex);
            }
        }

        /// <summary>
        /// Marks the repository as configured once a valid context exists.
        /// </summary>
        private void App_BeginRequest(object sender, EventArgs e)
        { 
            try
            {
                var context = GetContext(sender);
                if (IsValidContext(context))
                {
                    //This is required because we refer to this setting in routing logic which is used in Umbraco front-end rendering as well, so we need to 
                    // ensure that this call does not execute in the context of Umbraco front-end rendering.
                    // IsConfigured = true means we are in Umbraco (not front-end) rendering
                    SingleTon<RedirectsRepository>.Instance.IsConfigured = true;
                }
            }
            catch (ThreadAbortException)
            {
                // just ignore exception as the thread was aborted by the redirect
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<UrlRedirectComponent>( "Error in Redirect component", ex);
            }
        }

        private bool IsValidContext(HttpContext context) => context != null &&
                                                            ContextHelper.EnsuredContext() != null;

        private HttpContext GetContext(object sender) => (sender as HttpApplication)?.Context;

        public void Terminate()
        {
        }
    }
}
