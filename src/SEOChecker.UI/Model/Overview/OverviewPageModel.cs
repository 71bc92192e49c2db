/*
 * Base model for list pages: a subclass supplies rows through GetData, and each read of Data sorts
 * them by OrderByProperty in OrderByDirection. Sorting looks the column up as a property of TU.
 * Setting SetSortColumn from posted JSON toggles or changes the sort and sends Paging back to page
 * one. HasRecords reads Data again, so GetData runs on every access.
 */
namespace SEOChecker.UI.Model.Overview
{

    using System.Collections.Generic;
    using System.Linq;

    using Newtonsoft.Json;

    using SEOChecker.Core.Extensions;
    using SEOChecker.UI.JSONConverters;
    using SEOChecker.UI.TypeExtensions;

    public abstract class OverviewPageModel<TU> : PageModel
        where TU : IOverviewRow
    {

        private bool _shouldResetPaging;
        
        protected abstract IEnumerable<IOverviewRow> GetData();

        protected OverviewPageModel()
        {
            Paging = new OverviewPaging();
        }

        [JsonProperty("noRecordsMessage")]
        public string NoRecordsMessage { get; set; }

        [JsonProperty("data")]
        public List<IOverviewRow> Data
        {
            get
            {
                var data = GetData();

                if (!string.IsNullOrWhiteSpace(OrderByProperty))
                {
                    // Desc sorts descending and any other direction ascending; an unknown column
                    // name throws SortColumnNotFoundException.
                    data = OrderByDirection == OrderByDirection.Desc ? this.OrderByDescending(OrderByProperty, data) : this.OrderBy(OrderByProperty, data);
                }
                
                return data.ToList();
            }
        }
        
        protected IEnumerable<IOverviewRow> OrderBy(string columnName, IEnumerable<IOverviewRow> data)
        {
            // GetData's sequence must have TU as its runtime element type, for example a List<TU>,
            // because otherwise the as cast yields null; the sorted result converts back through
            // covariance.
            return (data as IEnumerable<TU>).OrderBy(columnName) as IEnumerable<IOverviewRow>;
        }

        protected IEnumerable<IOverviewRow> OrderByDescending(string columnName, IEnumerable<IOverviewRow> data)
        {
            return (data as IEnumerable<TU>).OrderByDescending(columnName) as IEnumerable<IOverviewRow>;
        }

        [JsonProperty("paging")]
        public OverviewPaging Paging { get; private set; }

        [JsonProperty("hasRecords")]
        public bool HasRecords => Data.Any();

        protected bool FilterIsValid()
        {
            // Valid only when the text is longer than two characters: "ab" fails and "abc" passes.
            return Filter.AsString().Length > 2;
        }
        [JsonProperty("filter")]
        public string Filter { get; set; }

        [JsonProperty("orderByProperty")]
        public string OrderByProperty { get; set; }

        [JsonProperty("orderByDirection")]
        [JsonConverter(typeof(CamelCaseEnumConverter))]
        public OrderByDirection OrderByDirection { get; set; }

        [JsonProperty("allowRecordCountChange")]
        public bool AllowRecordCountChange { get; set; }

        [JsonProperty("selectAll")]
        public bool SelectAll { get; set; }

        [JsonProperty("resetPaging")]
        public bool ResetPaging
        {
            get
            {
                return _shouldResetPaging;
            }

            // Only true acts, moving Paging back to page one; false does nothing.
            set
            {
                if (value)
                {
                    this.Paging.CurrentPage = 1;
                }
            }
        }
        
        [JsonProperty("setSortColumn")]
        public string SetSortColumn
        {
            get
            {
                // Reads as empty, so serialized output never carries a pending sort request.
                return string.Empty;
            }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Sending the current column flips Asc to Desc and any other direction to Asc;
                    // a new column starts ascending. Sorted by Name Asc, "Name" gives Name Desc,
                    // then "Url" gives Url Asc.
                    if (value.Equals(this.OrderByProperty))
                    {

                        this.OrderByDirection = this.OrderByDirection == OrderByDirection.Asc ? OrderByDirection.Desc : OrderByDirection.Asc;
                    }
                    else
                    {
                        this.OrderByProperty = value;
                        this.OrderByDirection = OrderByDirection.Asc;
                    }
                    // The comparison above uses OrderByProperty as already set, so the outcome
                    // depends on it being filled before this setter runs.
                    this.ResetPaging = true;
                }
                

            }
        }

    }

}
