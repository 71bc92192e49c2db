/*
 * Carries the bulk delete dialog state for validation issues: the issue rows chosen in the
 * overview and an ignore checkbox. The checkbox is drawn by a custom view and converted to a bool
 * through TrueFalseValueConverter.
 */
using Newtonsoft.Json;
using SEOChecker.Model.ValidationIssues;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.ValueConverters;
using System.Collections.Generic;

namespace SEOChecker.Model.Dialogs.ValidationIssues
{
    public class DeleteValidationIssuesDialog : PageModel
    {
        [SEOCheckerEditorField(
            Alias = "ignoreOption",
            PropertyEditorAlias = "SEOChecker.Custom",
            View = "/app_plugins/seochecker/fields/ignorecheckbox.html",
            FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool IgnoreOption { get; set; }

        [JsonProperty("selectedItems")]
        public IEnumerable<ValidationIssueItem> SelectedItems { get; set; }
    }
}
