/*
 * Drives background work when called. Unless the validation queue module is disabled in
 * configuration, it processes the analyser queue and then runs the scheduled validation tasks and
 * notifications. It derives from UmbracoApiController rather than the authorized variant, and it
 * answers 200 with the body ok.
 */
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;

using Umbraco.Web;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.NotificationsRepository;
using SEOChecker.Core.Repository.Queue;
using SEOChecker.Core.Repository.ScheduledTasks;
using SEOChecker.Core.Umbraco.Context;

namespace SEOChecker.Controllers.Validation
{
    /// <summary>
    /// Scheduled umbraco api controller.
    /// </summary>
    [PluginController("SEOChecker")]
    public class SEOCheckerScheduleApiController : UmbracoApiController
    {
        [HttpGet]
        public HttpResponseMessage Run()
        {
            if (!SEOChecker.Core.Config.Configuration.DisableValidationQueueModule)
            {
                var context = new ContextInfo(HttpContext.Current);
                if (!AnalyserQueueRepository.Instance.PublishInProgress)
                {
                    AnalyserQueueRepository.Instance.ProcessQueue(context);
                }
                // The queue is skipped while a publish is flagged as in progress. The flag is then
                // reset on every run, so the next call processes the queue unless the flag has
                // been set again.
                AnalyserQueueRepository.Instance.PublishInProgress = false;

                ScheduledTaskRepository.Instance.ExecuteScheduledItems();
                NotificationRepository.Instance.ExecuteScheduledItems();
            }

            var response = Request.CreateResponse<string>(HttpStatusCode.OK, "value");
            // The plain content replaces the serialized "value" body.
            response.Content = new StringContent("ok");
            return response;
        }
    }
}
