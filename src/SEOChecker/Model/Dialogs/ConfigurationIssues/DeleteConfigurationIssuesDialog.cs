/*
 * Dialog model carrying the configuration issue items picked for deletion, read from JSON
 * "selectedItems"; it stays null until assigned.
 */
using Newtonsoft.Json;
using SEOChecker.UI.Model;
using System.Collections.Generic;

namespace SEOChecker.Model.Dialogs.ConfigurationIssues
{
    public class DeleteConfigurationIssuesDialog : PageModel
    {
        [JsonProperty("selectedItems")]
        public IEnumerable<SEOChecker.Model.ConfigurationIssues.ConfigurationIssuesItem> SelectedItems { get; set; }
    }
}
