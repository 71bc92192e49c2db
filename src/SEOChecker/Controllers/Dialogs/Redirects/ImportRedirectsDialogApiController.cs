/*
 * Drives the multi-step redirect import dialog, where the same ImportProviderUI model makes a
 * round trip through each call. Initialize fills the provider, separator and text-indicator lists
 * on first open. Update checks the uploaded file against the chosen provider, then loads worksheet
 * and column lists from the file on disk. Import maps the chosen source and target columns through
 * the provider and caches any ignored rows under a new GUID, which ExportErrors later uses to
 * return them as an xlsx download. Initialize and Update both end with SetUIOptions, which decides
 * which option panel shows and clears the ResetWorksheet flag.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Http;
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Extensions.Providers.RedirectImportProviders;
using SEOChecker.Model.Dialogs.Redirects.ImportUI;
using SEOChecker.Providers.ImportRedirectProviders;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.TypeExtensions;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.Controllers.Dialogs.Redirects
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("redirectmanagement")]
    public class ImportRedirectsDialogApiController : UmbracoAuthorizedApiController
    {
        [HttpPost]
        public ImportProviderUI Initialize(ImportProviderUI model)
        {
            // A null body means first open. A posted model keeps its values and only gets its UI
            // flags recomputed.
            if (model == null)
            {
                model = new ImportProviderUI()
                {
                    PageName = TranslationHelper.Localize("seoCheckerImportRedirects/title"),
                    MapAgainstNode = true
                };

                // Each provider alias is used as both option key and label, and the first
                // registered provider is preselected.
                model.ImportProvider.AddOptionsAndSelectFirst(ImportRedirectProviders.GetAll().Select(p => p.Alias).ToList());
                // The keys are the separator characters passed on to the CSV provider; "TAB" is
                // only the label for the tab character.
                model.FieldSeparator.AddOptionsAndSelectFirst(new System.Collections.Generic.Dictionary<string, string>
                {
                    { ";", ";" },
                    { ",", "," },
                    { "\t", "TAB" }
                });

                // The empty key means no quote character and is the default, because it is listed
                // first.
                model.TextIndicator.AddOptionsAndSelectFirst(new System.Collections.Generic.Dictionary<string, string>
                {
                    { "", "No text indicator" },
                    { "\"", "\"" },
                    { "'", "'" }
                });
            }
            SetUIOptions(model);

            return model;
        }

        [HttpPost]
        public ImportProviderUI Update(ImportProviderUI model)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(model.ImportFileInfo.FileName))
                {
                    model.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerImportRedirects/fileRequiredError"));
                    return model;
                }

                // ImportFile is set before the provider check, so it holds the name even when that
                // check fails.
                model.ImportFile = model.ImportFileInfo.FileName;

                // Equals makes the alias match exact and case-sensitive. An unknown alias leaves
                // provider null, which is reported as a file-extension error below.
                var provider = ImportRedirectProviders.GetAll().FirstOrDefault(r => r.Alias.Equals(model.ImportProvider.SelectedItem));

                if (provider == null || !provider.CanHandle(model.ImportFileInfo.FileName))
                {
                    // Example: for an upload named list.pdf, ".pdf" is inserted into the localized
                    // message.
                    model.ValidationMessages.Add(string.Format(TranslationHelper.Localize("seoCheckerImportRedirects/fileExtensionError"), Path.GetExtension(model.ImportFileInfo.FileName)));
                    return model;
                }

                model.FileSelected = true;

                // The worksheet list is filled only while it is empty, so later Update calls keep
                // the sheet the user chose.
                if (IsExcelFile(model) && !model.Worksheet.DropDownItems.Any())
                {
                    model.Worksheet.AddOptionsAndSelectFirst(ExcelHelper.GetWorksheets(model.ImportFileInfo.GetFileOnDisk()));
                }

                // FileSelected was just set to true, so in practice the columns load when this
                // list is empty or when ResetWorksheet is set.
                if ((model.FileSelected && !model.SourceColumn.DropDownItems.Any()) || model.ResetWorksheet)
                {
                    model.SourceColumn.AddOptionsAndSelectFirst(ImportRedirectProviders.GetColumns(model.ImportProvider.SelectedItem, model.ImportFileInfo.GetFileOnDisk(),
                        GetAdditionalData(model)));
                }

                if ((model.FileSelected && !model.TargetColumn.DropDownItems.Any()) || model.ResetWorksheet)
                {
                    model.TargetColumn.AddOptions(ImportRedirectProviders.GetColumns(model.ImportProvider.SelectedItem, model.ImportFileInfo.GetFileOnDisk(),
                        GetAdditionalData(model)));
                    // The target list is read from the same file, but it selects index 1 instead
                    // of the first entry, so by default the target differs from the source.
                    model.TargetColumn.SelectItem(1);
                }

                // Clearing ResetWorksheet here means a column reload happens only on the call that
                // set it.
                SetUIOptions(model);
            }
            catch (Exception ex)
            {
                // Errors are returned on the model instead of being thrown, so the dialog can
                // display them.
                model.AddExceptionMessage(ex);
            }

            return model;
        }

        [HttpPost]
        public ImportProviderUI Import(ImportProviderUI model)
        {
            // The selected keys are compared, and mapping a column onto itself is rejected.
            if (model.SourceColumn.SelectedItem == model.TargetColumn.SelectedItem)
            {
                model.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerImportRedirects/sourceAndTargetMappingError"));
            }

            // The import runs only when no validation message is present on the model.
            if (!model.IsInValid)
            {
                var redirectImportResults = ImportRedirectProviders.Import(model.ImportProvider.SelectedItem, model.ImportFileInfo.GetFileOnDisk(),
                                    GetAdditionalData(model),
                                    model.SourceColumn.SelectedItem,
                                    model.TargetColumn.SelectedItem,
                                    model.MapAgainstNode, model.OnlyImportWhenMatchNode);

                model.FileImported = true;
                model.RecordsImported = redirectImportResults.ImportedRedirectCount;
                model.ImportErrors = redirectImportResults.IgnoredRedirectCount;
                // The GUID links the cached ignored rows to a later ExportErrors call. With zero
                // errors, no id is set and nothing is cached.
                if (model.ImportErrors > 0)
                {
                    model.ExportErrorId = System.Guid.NewGuid().ToString();
                    // This key format must match the one ExportErrors rebuilds from the id.
                    Caching.AddToCache(redirectImportResults.IgnoredRedirects, string.Format("RedirectExportErrors{0}", model.ExportErrorId));
                }
            }

            return model;
        }

        /// <summary>
        /// Picks provider settings by file type: Excel gets the selected worksheet, anything else
        /// gets the CSV separator and text indicator. IsExcelFile requires FileSelected, so a model
        /// without an accepted file always yields CSV settings.
        /// </summary>
        private IAddtionalData GetAdditionalData(ImportProviderUI model)
        {
            IAddtionalData addtionalData;
            if (IsExcelFile(model))
            {
                addtionalData = new ExcelImportproviderData
                {
                    Worksheet = model.Worksheet.SelectedItem
                };
            }
            else
            {
                addtionalData = new CsvImportProviderData
                {
                    FieldSeparator = model.FieldSeparator.SelectedItem,
                    TextIndicator = model.TextIndicator.SelectedItem
                };
            }

            return addtionalData;
        }

        [HttpGet]
        public System.Net.Http.HttpResponseMessage ExportErrors(string id)
        {
            // Reads back the ignored rows that Import cached, using the same key format.
            var excelBytes = ExcelHelper.ExportToExcel(Caching.GetFromCache<System.Collections.Generic.List<SEOChecker.Extensions.Providers.RedirectExportProviders.RedirectExportInfo>>(string.Format("RedirectExportErrors{0}", id)));

            var result = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new System.Net.Http.ByteArrayContent(excelBytes)
            };

            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");

            result.Content.Headers
                .Add("Content-Disposition", "attachment; filename=importredirecterrors.xlsx");

            return result;
        }

        private void SetUIOptions(ImportProviderUI model)
        {
            // CSV options show only before a file is accepted, and Excel options only after one is
            // accepted. Example: "CSV File" before upload shows the separator choices; "excel
            // file" after upload shows the worksheet choice. The alias match ignores case.
            model.ShowCsvOptions = !model.FileSelected && model.ImportProvider.SelectedItem.Equals("csv file", StringComparison.InvariantCultureIgnoreCase);
            model.ShowExcelOptions = model.FileSelected && model.ImportProvider.SelectedItem.Equals("excel file", StringComparison.InvariantCultureIgnoreCase);
            model.ResetWorksheet = false;
        }

        private bool IsExcelFile(ImportProviderUI model)
        {
            // Returns false until Update has accepted a file, whatever provider is selected.
            return model.FileSelected && model.ImportProvider.SelectedItem.Equals("excel file", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
