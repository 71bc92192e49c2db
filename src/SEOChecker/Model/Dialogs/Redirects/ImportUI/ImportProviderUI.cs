/*
 * Holds the whole state of the redirect import dialog as it is serialized to and from JSON. The
 * flag properties track progress and which option group to show. The editor-field properties
 * describe the provider, the uploaded file, the CSV or Excel settings and the column mapping,
 * grouped by tab alias. The result properties report the outcome of an import. The constructor
 * creates every dropdown model and the file info, so these don't start out null; ImportFile, a
 * string, does.
 */
using Newtonsoft.Json;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.Model.Fields;
using SEOChecker.UI.ValueConverters;

namespace SEOChecker.Model.Dialogs.Redirects.ImportUI
{
    public class ImportProviderUI : PageModel
    {
        public ImportProviderUI()
        {
            ImportProvider = new DropDownSelectorModel();
            ImportFileInfo = new FileModel();
            Worksheet = new DropDownSelectorModel();
            FieldSeparator = new DropDownSelectorModel();
            TextIndicator = new DropDownSelectorModel();

            // The mapping selectors are created empty like the others; the constructor fills in no
            // options.
            SourceColumn = new DropDownSelectorModel();
            TargetColumn = new DropDownSelectorModel();
        }
        #region Properties
        /// <summary>
        /// The flags in this region carry no editor attribute. They are plain JSON values under
        /// camelCase names and default to false until set.
        /// </summary>
        [JsonProperty("fileImported")]
        public bool FileImported { get; set; }
        [JsonProperty("fileSelected")]
        public bool FileSelected { get; set; }
        [JsonProperty("resetWorksheet")]
        public bool ResetWorksheet { get; set; }
        [JsonProperty("datasourceOptionChanged")]
        public bool DatasourceOptionChanged { get; set; }
        /// <summary>
        /// ShowCsvOptions and ShowExcelOptions correspond to the datasourcePropertiesCsv and
        /// datasourcePropertiesExcel tab aliases used by the separator, text indicator and
        /// worksheet fields below.
        /// </summary>
        [JsonProperty("showCsvOptions")]
        public bool ShowCsvOptions { get; set; }
        [JsonProperty("showExcelOptions")]
        public bool ShowExcelOptions { get; set; }
        [JsonProperty("selectedWorksheet")]
        public string SelectedWorksheet { get; set; }
        /// <summary>
        /// ImportFileInfo is serialized as a FileModel. ImportFile below is the upload field
        /// itself, rendered through a custom view and typed as a string.
        /// </summary>
        [JsonProperty("importFileInfo")]
        public FileModel ImportFileInfo { get; set; }
        #endregion
        #region fields
        /// <summary>
        /// The provider and file fields carry no TabAlias, unlike the CSV, Excel and mapping fields
        /// that follow.
        /// </summary>
        [SEOCheckerEditorField(Alias = "importProvider",
                               NameKey = "seoCheckerImportRedirects/importProvider",
                               DescriptionKey = "seoCheckerImportRedirects/importProviderDescription",
                               PropertyEditorAlias = "SEOChecker.DropDown")]
        public DropDownSelectorModel ImportProvider { get; set; }
        [SEOCheckerEditorField(Alias = "importFile",
                               NameKey = "seoCheckerImportRedirects/uploadFileField",
                               PropertyEditorAlias = "SEOChecker.Custom",
                               View = "/app_plugins/seochecker/fields/uploadfield.html")]
        public string ImportFile { get; set; }

        /// <summary>
        /// FieldSeparator and TextIndicator are the two CSV-only options and share the
        /// datasourcePropertiesCsv tab.
        /// </summary>
        [SEOCheckerEditorField(Alias = "fieldSeparator",
                               NameKey = "seoCheckerImportRedirects/csvFieldSeparator",
                               PropertyEditorAlias = "SEOChecker.DropDown",
                               TabAlias = "datasourcePropertiesCsv")]
        public DropDownSelectorModel FieldSeparator { get; set; }
        [SEOCheckerEditorField(Alias = "csvTextIndicator",
                               NameKey = "seoCheckerImportRedirects/csvTextIndicator",                               
                               PropertyEditorAlias = "SEOChecker.DropDown",
                               TabAlias = "datasourcePropertiesCsv")]
        public DropDownSelectorModel TextIndicator { get; set; }

        /// <summary>
        /// Worksheet is the only field under the Excel tab. SelectedWorksheet above is a separate
        /// string that is serialized alongside it.
        /// </summary>
        [SEOCheckerEditorField(Alias = "worksheet",
                               NameKey = "seoCheckerImportRedirects/excelWorksheetOption",
                               PropertyEditorAlias = "SEOChecker.DropDown",
                               TabAlias = "datasourcePropertiesExcel")]
        public DropDownSelectorModel Worksheet { get; set; }

        /// <summary>
        /// The source and target column selectors make up the mapping tab, together with the two
        /// checkboxes after them.
        /// </summary>
        [SEOCheckerEditorField(Alias = "sourceColumn",
                               NameKey = "seoCheckerImportRedirects/mappingSourceColumn",
                               DescriptionKey = "seoCheckerImportRedirects/mappingSourceColumnDescription",
                               PropertyEditorAlias = "SEOChecker.DropDown",
                               TabAlias = "mappingProperties")]
        public DropDownSelectorModel SourceColumn { get; set; }

        [SEOCheckerEditorField(Alias = "targetColumn",
                               NameKey = "seoCheckerImportRedirects/mappingTargetColumn",
                               DescriptionKey = "seoCheckerImportRedirects/mappingTargetColumnDescription",
                               PropertyEditorAlias = "SEOChecker.DropDown",
                               TabAlias = "mappingProperties")]
        public DropDownSelectorModel TargetColumn { get; set; }

        /// <summary>
        /// Both mapping checkboxes name an explicit boolean view next to the Umbraco.TrueFalse
        /// editor and reach the bool through TrueFalseValueConverter.
        /// </summary>
        [SEOCheckerEditorField(Alias = "mapAgainstNode",
                        NameKey = "seoCheckerImportRedirects/mapAgainstNode",
                        DescriptionKey = "seoCheckerImportRedirects/mapAgainstNodeDescription",
                        PropertyEditorAlias = "Umbraco.TrueFalse",
                        View = "/umbraco/views/propertyeditors/boolean/boolean.html",
                        TabAlias = "mappingProperties",
                        FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool MapAgainstNode { get; set; }

        [SEOCheckerEditorField(Alias = "onlyImportWhenMatchNode",
                        NameKey = "seoCheckerImportRedirects/onlyImportWhenMatchNode",
                        DescriptionKey = "seoCheckerImportRedirects/onlyImportWhenMatchNodeDescription",
                        PropertyEditorAlias = "Umbraco.TrueFalse",
                        View = "/umbraco/views/propertyeditors/boolean/boolean.html",
                        TabAlias = "mappingProperties",
                        FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool OnlyImportWhenMatchNode { get; set; }
        #endregion

        #region result
        /// <summary>
        /// The result counts are plain integers and stay zero until set. ExportErrorId is
        /// serialized as a string alongside them.
        /// </summary>
        [JsonProperty("recordsImported")]
        public int RecordsImported { get; set; }
        [JsonProperty("importErrors")]
        public int ImportErrors { get; set; }
        [JsonProperty("exportErrorId")]
        public string ExportErrorId { get; set; }
        #endregion
    }
}
