/*
 * Reads redirect rows from a delimited text file. Rows reads every non-blank line, and Split
 * breaks each one into fields using the separator and text indicator from CsvImportProviderData.
 * Without options it uses ";" and no quotes. The first row supplies the column names that Columns
 * offers and GetData matches by name, and every later row becomes a RedirectImportInfo. The file
 * is read anew on each call, so GetData reads it twice, once through Columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SEOChecker.Extensions.Providers.RedirectImportProviders;

namespace SEOChecker.Providers.ImportRedirectProviders
{
    /// <summary>
    /// Reads redirects from a CSV file whose first line names the columns.
    /// </summary>
    public class CsvRedirectImportProvider : RedirectImportProviderBase
    {
        public override string Alias => "csv file";

        /// <summary>
        /// The extension check ignores case. A null file name has no extension and is refused.
        /// </summary>
        public override bool CanHandle(string fileName)
            => new[] { ".csv", ".txt" }.Contains(Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant());

        private CsvImportProviderData Options => AdditionalData as CsvImportProviderData ?? new CsvImportProviderData { FieldSeparator = ";", TextIndicator = string.Empty };

        public override List<string> Columns()
        {
            var header = Rows().FirstOrDefault() ?? new List<string>();
            // A blank header cell is named by its position, so a blank second cell becomes
            // "Column2". Names are trimmed, so callers must pass the trimmed names.
            return header.Select((name, index) => string.IsNullOrWhiteSpace(name) ? $"Column{index + 1}" : name.Trim()).ToList();
        }

        public override List<RedirectImportInfo> GetData(string sourceUrlColumn, string targetUrlColumn)
        {
            var columns = Columns();
            // IndexOf is an exact, case-sensitive match that picks the first of duplicate names.
            // An unknown name gives -1, and that column reads as empty in every row.
            var source = columns.IndexOf(sourceUrlColumn);
            var target = columns.IndexOf(targetUrlColumn);
            // A row shorter than the header gives empty strings for the missing cells. A numeric
            // target cell such as "1234" also becomes TargetId 1234, while any other text gives 0.
            return Rows().Skip(1).Select(row => new RedirectImportInfo
            {
                SourceUrl = source >= 0 && source < row.Count ? row[source].Trim() : string.Empty,
                TargetUrl = target >= 0 && target < row.Count ? row[target].Trim() : string.Empty,
                TargetId = target >= 0 && target < row.Count && int.TryParse(row[target].Trim(), out var id) ? id : 0
            }).ToList();
        }

        /// <summary>
        /// Blank lines are dropped before the header is taken, so the first non-blank line names
        /// the columns.
        /// </summary>
        private List<List<string>> Rows()
            => File.ReadAllLines(FileName).Where(line => !string.IsNullOrWhiteSpace(line)).Select(Split).ToList();

        /// <summary>
        /// Splits a line on the separator; a field between text indicators may hold the
        /// separator, and a doubled indicator stands for one.
        /// </summary>
        private List<string> Split(string line)
        {
            // An empty separator falls back to ";". A separator of several characters is matched
            // as a whole.
            var separator = string.IsNullOrEmpty(Options.FieldSeparator) ? ";" : Options.FieldSeparator;
            // Only the first character of the text indicator is used.
            var quote = string.IsNullOrEmpty(Options.TextIndicator) ? (char?)null : Options.TextIndicator[0];
            var fields = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < line.Length; i++)
            {
                if (quote.HasValue && line[i] == quote.Value)
                {
                    // Inside quotes, a doubled indicator adds one indicator and skips the second,
                    // so with " as indicator, "a""b" reads as a"b.
                    if (quoted && i + 1 < line.Length && line[i + 1] == quote.Value)
                    {
                        field.Append(quote.Value);
                        i++;
                    }
                    else
                    {
                        // A lone indicator opens or closes the quoted part and is not kept in the
                        // field.
                        quoted = !quoted;
                    }
                }
                else if (!quoted && string.CompareOrdinal(line, i, separator, 0, separator.Length) == 0)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                    // This skips the rest of a separator of several characters, and the loop's own
                    // increment passes its last character. With "||" found at i = 3, i becomes 4
                    // here and 5 after the increment.
                    i += separator.Length - 1;
                }
                else
                {
                    field.Append(line[i]);
                }
            }
            // The last field is added after the loop, so a trailing separator gives an empty last
            // field: "a;b;" splits into "a", "b" and "".
            fields.Add(field.ToString());
            return fields;
        }
    }
}
