/*
 * Reads redirect rows from one worksheet of an Excel file through ExcelHelper. The Worksheet
 * property picks the sheet named in the import options, or else the file's first sheet. Columns
 * and GetData both use that sheet, so the names Columns offers are the ones GetData can match.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Providers.RedirectImportProviders;

namespace SEOChecker.Providers.ImportRedirectProviders
{
    /// <summary>
    /// Reads redirects from a worksheet of an Excel file whose first row names the columns.
    /// </summary>
    public class ExcelRedirectImportProvider : RedirectImportProviderBase
    {
        public override string Alias => "excel file";

        public override bool CanHandle(string fileName)
            => new[] { ".xlsx", ".xls" }.Contains(Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant());

        private string Worksheet
        {
            get
            {
                // A missing or blank worksheet option falls back to the first sheet listed for the
                // file.
                var worksheet = (AdditionalData as ExcelImportproviderData)?.Worksheet;
                return string.IsNullOrWhiteSpace(worksheet) ? ExcelHelper.GetWorksheets(FileName).FirstOrDefault() : worksheet;
            }
        }

        public override List<string> Columns() => ExcelHelper.GetColumns(FileName, Worksheet);

        public override List<RedirectImportInfo> GetData(string sourceUrlColumn, string targetUrlColumn)
        {
            var table = ExcelHelper.GetData(FileName, Worksheet);
            // An unknown column name gives empty strings for every row rather than throwing.
            string Cell(DataRow row, string column) => table.Columns.Contains(column) ? row[column].ToString().Trim() : string.Empty;
            return table.Rows.Cast<DataRow>().Select(row => new RedirectImportInfo
            {
                SourceUrl = Cell(row, sourceUrlColumn),
                TargetUrl = Cell(row, targetUrlColumn),
                TargetId = int.TryParse(Cell(row, targetUrlColumn), out var id) ? id : 0
            }).ToList();
        }
    }
}
