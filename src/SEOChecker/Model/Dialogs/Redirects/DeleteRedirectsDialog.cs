/*
 * Carries the state of the bulk delete dialog for redirect rows: the rows chosen in the overview,
 * a flag for whether the ignore checkbox is offered, and the checkbox value the editor returns as
 * a bool through TrueFalseValueConverter.
 */
using Newtonsoft.Json;
using SEOChecker.Model.RedirectManagement;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.ValueConverters;
using System.Collections.Generic;

namespace SEOChecker.Model.Dialogs.Redirects
{
    public class DeleteRedirectsDialog : PageModel
    {
        [JsonProperty("selectedItems")]
        public IEnumerable<RedirectOverviewItem> SelectedItems { get; set; }

        [JsonProperty("showIgnoreOption")]
        public bool ShowIgnoreOption { get; set; }

        [SEOCheckerEditorField(
            Alias = "ignoreOption",
            NameKey = "seoCheckerBulkActions/bulkActionIgnoreOption",
            PropertyEditorAlias = "Umbraco.TrueFalse",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool IgnoreOption { get; set; }
    }
}
