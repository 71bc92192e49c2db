/*
 * Reads XLS or XLSX workbooks through DTG.Spreadsheet and writes redirect lists to a new XLSX
 * file. Every entry point sets the license code before touching a workbook. The readers turn a
 * worksheet into a DataTable whose first row is promoted to column names. GetColumns and
 * GetWorksheets return an empty list when the library raises an exception whose type is named
 * ZipException, while GetData lets every exception through.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using DTG.Spreadsheet;
using SEOChecker.Extensions.Providers.RedirectExportProviders;

namespace SEOChecker.Core.Helpers
{
    public static class ExcelHelper
    {
        private const string LicenseCode = "YOUR-LICENSE-CODE";

        public static List<string> GetColumns(string fileName, string workSheet)
        {
            try
            {
                var workbook = GetWorkBook(fileName);

                var worksheet = workbook.Worksheets[workSheet];
                worksheet.ViewOptions.ShowHeadings = true;
                var dt = worksheet.WriteToDataTable();
                FirstRowToHeader(dt);
                return dt.Columns.Cast<DataColumn>().Select(col => col.ColumnName).ToList();
            }
            catch (Exception ex)
            {
                // Only exceptions whose runtime type name is exactly ZipException are swallowed;
                // any other exception is rethrown with its stack intact.
                if (ex.GetType().Name != "ZipException") throw;
            }

            return new List<string>();
        }

        public static List<string> GetWorksheets(string fileName)
        {
            try
            {
                var workbook = GetWorkBook(fileName);
                return workbook.Worksheets.Names.ToList();
            }
            catch (Exception ex)
            {
                if (ex.GetType().Name != "ZipException") throw;
            }

            return new List<string>();
        }

        public static DataTable GetData(string fileName, string worksheet)
        {
            var workbook = GetWorkBook(fileName);

            var worksheetObject = workbook.Worksheets[worksheet];
            worksheetObject.ViewOptions.ShowHeadings = true;
            var dt = worksheetObject.WriteToDataTable();
            FirstRowToHeader(dt);
            return dt;
        }

        public static byte[] ExportToExcel(IEnumerable<RedirectExportInfo> data)
        {
            ExcelWorkbook.SetLicenseCode(LicenseCode);
            // Row 0 holds the header, and rowCount is incremented before each write, so the first
            // item lands in row 1; two items fill rows 1 and 2.
            var rowCount = 0;
            var workbook = new ExcelWorkbook();
            var worksheet = workbook.Worksheets.Add("Redirects");

            //Create header
            worksheet.Cells[0, 0].Value = "Source";
            worksheet.Cells[0, 1].Value = "Target";

            //Fill with data
            foreach (var row in data)
            {
                rowCount++;
                worksheet.Cells[rowCount,0].Value = row.SourceUrl;
                worksheet.Cells[rowCount,1].Value = row.TargetUrl;
            }
            return workbook.WriteXLSX().ToArray();
        }

        private static ExcelWorkbook GetWorkBook(string fileName)
        {
            ExcelWorkbook.SetLicenseCode(LicenseCode);
            // The test is a case-sensitive suffix check: "a.xls" uses ReadXLS, while "a.xlsx" and
            // "A.XLS" both go to ReadXLSX.
            return fileName.EndsWith(".xls") ? ExcelWorkbook.ReadXLS(fileName) : ExcelWorkbook.ReadXLSX(fileName);
        }

        private static void FirstRowToHeader(DataTable dt)
        {
            // An empty table keeps its default column names.
            if (dt.Rows.Count <= 0) return;
            var firstRow = dt.Rows[0];

            for (var columnCounter = 0; columnCounter < dt.Columns.Count; columnCounter++)
            {
                var cell = firstRow[columnCounter].ToString();
                // Empty cells keep the existing column name, so a first row of "Source", "",
                // "Target" gives columns Source, the old second name, and Target.
                if (!string.IsNullOrEmpty(cell)) dt.Columns[columnCounter].ColumnName = cell;
            }

            // Delete only marks the row; AcceptChanges then removes it, so Rows.Count drops by one
            // and the header row is not returned as data.
            firstRow.Delete();
            dt.AcceptChanges();
        }
    }
}
