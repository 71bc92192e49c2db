using System;
using System.Net;
using System.Threading;
using System.Web;
using Umbraco.Core;
using Umbraco.Core.Composing;
using Umbraco.Web;
using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.PageNotFound;
using SEOChecker.Core.Repository.Queue;
using SEOChecker.Core.Umbraco.Context;

namespace SEOChecker.Core.Components
{
    /// <summary>
    /// Runs the validation queue every minute by calling the schedule endpoint over HTTP.
    /// </summary>
    public class ValidationqueueComponent : IComponent
    { 
        /// <summary>
        /// 60 × 1000 = 60000 ms between timer runs.
        /// </summary>
        private const int INTERVAL = 60 * 1000; //one minute = 60.000 ms    
        /// <summary>
        /// Static so one timer serves the whole application domain.
        /// </summary>
        private static Timer _timer;

        public void Initialize()
        {
            UmbracoApplicationBase.ApplicationInit += UmbracoApplicationBase_ApplicationInit;
        }

        private void UmbracoApplicationBase_ApplicationInit(object sender, EventArgs e)
        {
            if (!Config.Configuration.DisableValidationQueueModule)
            {
                var umbracoApplication = (UmbracoApplicationBase)sender;
                umbracoApplication.BeginRequest += App_BeginRequest;
                umbracoApplication.EndRequest += App_EndRequest;

            }
        }

        private void App_EndRequest(object sender, EventArgs e)
        {
            var context = HttpContext.Current;
            // The null check is not locked, so two concurrent first requests can each create a
            // timer.
            if (_timer == null && IsValidContext(context))
            {
                try
                {
                    //initialize timer on application startup (request)
                    _timer = new Timer(TimerCallback, context, 0, INTERVAL );
                }
                catch (Exception ex)
                {
                    LogProvider.Logging.AddError<ValidationqueueComponent>( "Error initializing the ProcessQueue timer", ex);
                }
            }
        }

        private void App_BeginRequest(object sender, EventArgs e)
        {
            var context = HttpContext.Current;
            if (IsValidContext(context))
            {
                //This is required because we refer to this setting in routing logic which is used in Umbraco front-end rendering as well, so we need to 
                // ensure that this call does not execute in the context of Umbraco front-end rendering.
                // IsConfigured = true means we are in Umbraco (not front-end) rendering
                SingleTon<AnalyserQueueRepository>.Instance.IsConfigured = true;
            }
        }

        /// <summary>
        /// Runs on a timer thread, so it sets HttpContext.Current from the captured state itself.
        /// </summary>
        public virtual void TimerCallback(object sender)
        {
            // Checked on every run, as well as at init.
            if (!Config.Configuration.DisableValidationQueueModule)
            {
                try
                {
                    var context = (HttpContext)sender;
                    HttpContext.Current = context;

                    var contextData = new ContextInfo(context);

                    //on every timer run update the PageNotFound stats, this so we don't make too much db's calls
                    SingleTon<PageNotFoundRepository>.Instance.CommitStats();
                   

                    //Execute HttpRequest to make sure it was performed within Umbraco context. Somehow  ([Obsolete("UmbracoContext.Current is no longer supported.")]) Umbraco.Web.Scheduling.BackgroundTaskRunner.GetContentSection in Umbraco 7.2.5 
                    //does not attomitcally receive a UmbracoContext when working inside a background thread. so we must use an async http call
                    //https://our.umbraco.com/forum/developers/extending-umbraco/69779-background-task-runner-and-umbraco-725-seems-cannot-access-data
                    //We can rely on the fact that an HttpContext must be present because "This method looks for values using the ThreadStatic feature built into the .Net framework" and "should alerady have been initalized by the HttpRequest", since this is a scheduled background thread.
                    var scheduleApiUrl = $"{contextData.Url}/umbraco/seochecker/seocheckerscheduleapi/run";
                    try
                    {
                        // The 18000 ms timeout can be shorter than the queue run, so the
                        // WebException below is expected.
                        Request.ParseUrl(scheduleApiUrl, false, Constants.HTTPRequest.Get, 18000);
                    }
                    catch (WebException)
                    {
                        //do nothing, the ReadTimeout WebException is expected when the thread takes longger to run than the httpRequest ReadTimeout
                    }
                    catch (Exception ex)
                    {
                        LogProvider.Logging.AddError<ValidationqueueComponent>( $"SEOChecker Scheduled task Handler {scheduleApiUrl} not configured, see manual", ex);
                    }
                }
                catch (Exception ex)
                {
                    LogProvider.Logging.AddError<ValidationqueueComponent>( $"Error running scheduled task", ex);
                }
            }
        }

        /// <summary>
        /// Valid only with a request context and an ensured Umbraco context.
        /// </summary>
        private bool IsValidContext(HttpContext context) => context != null && ContextHelper.EnsuredContext() != null;
        

        public void Terminate()
        {
        }
    }
}
