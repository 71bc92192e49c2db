/*
 * The action filter resets this flag to false on every PageModel response that implements it.
 */
using Newtonsoft.Json;

namespace SEOChecker.UI.Model.Overview
{
    public interface ISelectAllOverview
    {
        [JsonProperty("selectAll")]
        bool SelectAll { get; set; }
    }
}
