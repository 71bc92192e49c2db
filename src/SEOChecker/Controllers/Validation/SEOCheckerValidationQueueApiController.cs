/*
 * Feeds the back-office validation queue page. Initialize builds a fresh model only when nothing
 * is posted. A fresh model carries a localized title, a tree path, an intro with the queued item
 * count, and error messages derived from the queue's state. ClearValidationqueue empties the whole
 * analyser queue and returns a fresh model with a cleared notice.
 */
using System.Text;
using System.Web.Http;

using Umbraco.Core.Services;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.Queue;
using SEOChecker.Model.Validation;
using SEOChecker.UI.Attributes;
using SEOChecker.Core.MVC.Attributes;

namespace SEOChecker.Controllers.Validation
{
    /// <summary>
    /// Api controller for the validation queue.
    /// </summary>
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("validation")]
    public class SEOCheckerValidationQueueApiController : UmbracoAuthorizedApiController
    {
        [HttpPost]
        public ValidationQueueModel Initialize(ValidationQueueModel model)
        {
            // A posted model is returned as it is, without recomputing the intro or the error
            // state.
            if (model == null)
            {
                model = InitializeModel();
            }
            return model;
        }

        private ValidationQueueModel InitializeModel()
        {
            var model = new ValidationQueueModel
            {
                PageName = TranslationHelper.Localize("seoCheckerValidationQueue/title"),
                Path = new[] { "-1", "SEOCheckerValidationQueue" },
                IntroMessage = GetIntro(),
                AllowRecordCountChange = true,
            };
            SetErrorState(model);
            return model;
        }

        /// <summary>
        /// The posted model is replaced by a freshly built one after clearing, so the intro count
        /// reflects the emptied queue.
        /// </summary>
        public ValidationQueueModel ClearValidationqueue(ValidationQueueModel model)
        {
            AnalyserQueueRepository.Instance.ClearAll();
            model = InitializeModel();
            model.NotificationStatus.Header = TranslationHelper.Localize("seoCheckerValidationQueue/clearedHeader");
            model.NotificationStatus.Description = TranslationHelper.Localize("seoCheckerValidationQueue/clearedDescription");
            return model;
        }

        private static string GetIntro()
        {
            var itemCount = AnalyserQueueRepository.Instance.QueuedItemsCount();

            var intro = new StringBuilder();

            // With an empty queue the intro stays an empty string.
            if (itemCount > 0)
            {
                intro.AppendFormat(TranslationHelper.Localize("seoCheckerValidationQueue/introDocuments"), itemCount);
            };

            return intro.ToString();
        }

        private void SetErrorState(ValidationQueueModel model)
        {
            var runTimeStamp = AnalyserQueueRepository.Instance.LastRun();
            // The queue is flagged when it reports an error or its last run is more than 30
            // minutes old; a null last run is not flagged by this test. For example, a last run 45
            // minutes ago adds the not-running message, while an error adds the exception message
            // instead.
            if (AnalyserQueueRepository.Instance.InError || (runTimeStamp != null && (System.DateTime.Now.Subtract(runTimeStamp.Value).TotalMinutes > 30)))
            {
                model.ValidationMessages.Add(AnalyserQueueRepository.Instance.InError ? TranslationHelper.Localize("seoCheckerValidationQueue/queueException") : TranslationHelper.Localize("seoCheckerValidationQueue/queueNotRunning"));
            }
            // An unconfigured queue adds the not-running message independently of the test above.
            if (!AnalyserQueueRepository.Instance.IsConfigured)
            {
                model.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerValidationQueue/queueNotRunning"));
            }
        }
    }
}
