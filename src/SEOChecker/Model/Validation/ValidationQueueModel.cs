/*
 * Lists the validation queue for display. ValidationQueueModel reads every queued entry from the
 * analyser queue repository and records the total for paging. It then maps the requested slice
 * into ValidationQueueEntry rows with a resolved document URL and the queued time as text. Unlike
 * the issue overviews, it has no filter and no selection support.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Queue;
using SEOChecker.UI.Model.Overview;

namespace SEOChecker.Model.Validation
{
    public class ValidationQueueEntry : IOverviewRow
    {
        [JsonProperty("documentId")]
        public int DocumentId { get; set; }

        [JsonProperty("documentName")]
        public string DocumentName { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("queueDateDateTime")]
        public string QueueDateDateTime { get; set; }

    }
    public class ValidationQueueModel : OverviewPageModel<ValidationQueueEntry>
    {
        protected override IEnumerable<IOverviewRow> GetData()
        {
            var allurls = SingleTon<AnalyserQueueRepository>.Instance.GetAll();
            // The count is taken before paging, so the pager sees the full queue length.
            Paging.RecordCount = allurls.Count();

            // Default DateTime.ToString formats the queued time in the current culture. URLs are
            // resolved only for the rows on the requested page.
            return allurls.Skip(Paging.Start).Take(Paging.RecordsPerPage)
                .Select(item => new ValidationQueueEntry
                {
                    DocumentId = item.DocumentId,
                    DocumentName = item.DocumentName,
                    QueueDateDateTime = item.QueuedDateTime.ToString(),
                    Url = NiceUrlHelper.NiceUrl(item.DocumentId, Core.Entities.ContentTypeEnum.Content)
                });
        }

        [JsonProperty("introMessage")]
        public string IntroMessage { get; set; }
    }
}
