// Stand-in for the spreadsheet library the add-on's ExcelHelper calls (DTG.Spreadsheet): only the
// members ExcelHelper uses, handing the reading and writing of xls/xlsx on to NPOI. The licence
// code is recorded; this stand-in holds no licence check of its own.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DTG.Spreadsheet
{
    public class ExcelWorkbook
    {
        private readonly IWorkbook _workbook;

        public ExcelWorkbook() : this(new XSSFWorkbook())
        {
        }

        private ExcelWorkbook(IWorkbook workbook)
        {
            _workbook = workbook;
            Worksheets = new ExcelWorksheetCollection(workbook);
        }

        /// <summary>NPOI asks for no licence code, so the code is not kept.</summary>
        public static void SetLicenseCode(string licenseCode)
        {
        }

        public ExcelWorksheetCollection Worksheets { get; }

        public static ExcelWorkbook ReadXLS(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
                return new ExcelWorkbook(new HSSFWorkbook(stream));
        }

        public static ExcelWorkbook ReadXLSX(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
                return new ExcelWorkbook(new XSSFWorkbook(stream));
        }

        public MemoryStream WriteXLSX()
        {
            var stream = new MemoryStream();
            _workbook.Write(stream, true);
            return stream;
        }
    }

    public class ExcelWorksheetCollection
    {
        private readonly IWorkbook _workbook;

        internal ExcelWorksheetCollection(IWorkbook workbook)
        {
            _workbook = workbook;
        }

        public ExcelWorksheet this[string name]
        {
            get
            {
                var sheet = _workbook.GetSheet(name);
                return sheet == null ? null : new ExcelWorksheet(sheet);
            }
        }

        public IEnumerable<string> Names => Enumerable.Range(0, _workbook.NumberOfSheets).Select(_workbook.GetSheetName);

        public ExcelWorksheet Add(string name) => new ExcelWorksheet(_workbook.CreateSheet(name));
    }

    public class ExcelWorksheet
    {
        private readonly ISheet _sheet;

        internal ExcelWorksheet(ISheet sheet)
        {
            _sheet = sheet;
            ViewOptions = new ViewOptions(sheet);
            Cells = new ExcelCellCollection(sheet);
        }

        public ViewOptions ViewOptions { get; }

        public ExcelCellCollection Cells { get; }

        /// <summary>
        /// All used rows, the first one included, under the columns Column1, Column2, ...
        /// </summary>
        public DataTable WriteToDataTable()
        {
            var table = new DataTable(_sheet.SheetName);
            var formatter = new DataFormatter();
            for (var r = _sheet.FirstRowNum; r <= _sheet.LastRowNum; r++)
            {
                var row = _sheet.GetRow(r);
                if (row == null || row.LastCellNum <= 0)
                    continue;
                while (table.Columns.Count < row.LastCellNum)
                    table.Columns.Add("Column" + (table.Columns.Count + 1));
                var values = new object[table.Columns.Count];
                for (var c = 0; c < row.LastCellNum; c++)
                {
                    var cell = row.GetCell(c);
                    values[c] = cell == null ? string.Empty : formatter.FormatCellValue(cell);
                }
                table.Rows.Add(values);
            }
            return table;
        }
    }

    public class ViewOptions
    {
        private readonly ISheet _sheet;

        internal ViewOptions(ISheet sheet)
        {
            _sheet = sheet;
        }

        public bool ShowHeadings
        {
            set => _sheet.DisplayRowColHeadings = value;
        }
    }

    public class ExcelCellCollection
    {
        private readonly ISheet _sheet;

        internal ExcelCellCollection(ISheet sheet)
        {
            _sheet = sheet;
        }

        public ExcelCell this[int row, int column]
        {
            get
            {
                var sheetRow = _sheet.GetRow(row) ?? _sheet.CreateRow(row);
                return new ExcelCell(sheetRow.GetCell(column) ?? sheetRow.CreateCell(column));
            }
        }
    }

    public class ExcelCell
    {
        private readonly ICell _cell;

        internal ExcelCell(ICell cell)
        {
            _cell = cell;
        }

        public object Value
        {
            set => _cell.SetCellValue(value?.ToString());
        }
    }
}
