/*
 * Models the redirect export dialog as two dropdown fields, one for which data to export and one
 * for which content types to include. Both selectors are created in the constructor, so neither is
 * null before its options are filled in or values are bound.
 */
using Newtonsoft.Json;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Helpers;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.Model.Fields;

namespace SEOChecker.Model.Dialogs.Redirects
{
    public class ExportRedirectsDialog : PageModel
    {
        public ExportRedirectsDialog()
        {
            DataToExport = new DropDownSelectorModel();
            ContentTypesToExport = new DropDownSelectorModel();
        }

        [JsonProperty("dataToExport")]
        [SEOCheckerEditorField(Alias = "dataToExport",
            NameKey = "seoCheckerExportRedirects/exportField",
            PropertyEditorAlias = "SEOChecker.DropDown")]
        public DropDownSelectorModel DataToExport { get; set; }

        [JsonProperty("contentTypesToExport")]
        [SEOCheckerEditorField(Alias = "contentTypesToExport",
            NameKey = "seoCheckerExportRedirects/contentTypeField",
            PropertyEditorAlias = "SEOChecker.DropDown")]
        public DropDownSelectorModel ContentTypesToExport { get; set; }
    }
}
