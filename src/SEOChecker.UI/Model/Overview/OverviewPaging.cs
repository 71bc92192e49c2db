/*
 * Keeps paging state for overview lists and derives the page count and start offset from it.
 * OverviewPageModel creates one per model and sets CurrentPage back to one when the sort changes;
 * RecordsPerPageList supplies the page-size choices.
 */
namespace SEOChecker.UI.Model.Overview
{

    using System.Collections.Generic;
    using System.Linq;

    using Newtonsoft.Json;

    public class OverviewPaging
    {
        public OverviewPaging()
        {
            RecordsPerPage = 25;
            CurrentPage = 1;
        }

        [JsonProperty("currentPage")]
        public int CurrentPage { get; set; }
        [JsonProperty("recordCount")]
        public int RecordCount { get; set; }

        [JsonProperty("pageCount")]
        public int PageCount => (RecordCount + (RecordsPerPage - 1)) / RecordsPerPage;

        [JsonProperty("start")]
        public int Start => (CurrentPage - 1) * RecordsPerPage;

        [JsonProperty("recordsPerPage")]
        public int RecordsPerPage { get; set; }

        [JsonProperty("recordsPerPageList")]
        public List<OverviewPagingRecordCountListItem> RecordsPerPageList => new List<OverviewPagingRecordCountListItem>
                                                                                 {
                                                                                     new OverviewPagingRecordCountListItem { MaxRecords = 10 , Description = "10"}, 
                                                                                     new OverviewPagingRecordCountListItem { MaxRecords = 25 , Description = "25"}, 
                                                                                     new OverviewPagingRecordCountListItem { MaxRecords = 50 , Description = "50"}, 
                                                                                     new OverviewPagingRecordCountListItem { MaxRecords = 100 , Description = "100"}, 
                                                                                     new OverviewPagingRecordCountListItem { MaxRecords = 250 , Description = "250"}, 
                                                                                     new OverviewPagingRecordCountListItem { MaxRecords = 1000000 , Description = "All"}, 
                                                                                 }.Distinct().ToList();


    }

    public class OverviewPagingRecordCountListItem
    {
        [JsonProperty("maxRecords")]
        public int MaxRecords { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
