/*
 * CSV text to a DataTable and back. Fields are split by DelimChar; a field in double quotes may
 * hold the delimiter, line breaks and doubled quotes. Without a header line the columns are named
 * 1, 2, 3... as the import profiles name them.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace RFIDTools.CSVOperations
{
    public static class CsvParser
    {
        public static char DelimChar = ',';

        public static DataTable Parse(string csv, bool headersInFirstLine)
        {
            var table = new DataTable();
            // Null text is treated as empty and yields a table with no columns.
            List<List<string>> rows = ReadRows(csv ?? "");
            if (rows.Count == 0) return table;
            // The widest row sets the column count. A row with fewer fields leaves its trailing
            // cells at the column default.
            int width = rows.Max(r => r.Count);
            for (int i = 0; i < width; i++)
                table.Columns.Add(headersInFirstLine && i < rows[0].Count ? rows[0][i] : (i + 1).ToString());
            foreach (var row in rows.Skip(headersInFirstLine ? 1 : 0))
                table.Rows.Add(row.Cast<object>().ToArray());
            return table;
        }

        private static List<List<string>> ReadRows(string csv)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            // quoted tracks being inside quotes. any marks that a quote or delimiter was seen, so
            // a line such as "" or a lone delimiter still counts as a row.
            bool quoted = false, any = false;
            for (int i = 0; i < csv.Length; i++)
            {
                char c = csv[i];
                if (quoted)
                {
                    // Inside quotes, a doubled quote adds one quote and skips the second.
                    if (c == '"' && i + 1 < csv.Length && csv[i + 1] == '"') { field.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else field.Append(c);
                }
                else if (c == '"') { quoted = true; any = true; }
                else if (c == DelimChar) { row.Add(field.ToString()); field.Clear(); any = true; }
                else if (c == '\r' || c == '\n')
                {
                    // CRLF is consumed as a single break.
                    if (c == '\r' && i + 1 < csv.Length && csv[i + 1] == '\n') i++;
                    // A line with no characters, quotes or delimiters adds no row, so blank lines
                    // are dropped.
                    if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
                    row = new List<string>(); field.Clear(); any = false;
                }
                else { field.Append(c); any = true; }
            }
            // Keeps the last line when the text has no trailing line break.
            if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
            return rows;
        }
    }

    public static class CsvWriter
    {
        public static char DelimChar = ',';

        public static string WriteToString(DataTable table, bool headersInFirstLine, bool alwaysQuotes)
        {
            var text = new StringBuilder();
            if (headersInFirstLine)
                text.Append(Line(table.Columns.Cast<DataColumn>().Select(c => c.ColumnName), alwaysQuotes));
            foreach (DataRow row in table.Rows)
                text.Append(Line(row.ItemArray.Select(v => v == null ? "" : v.ToString()), alwaysQuotes));
            return text.ToString();
        }

        private static string Line(IEnumerable<string> values, bool alwaysQuotes)
        {
            // A value is quoted when forced, or when it holds the delimiter, a quote or a line
            // break, with inner quotes doubled: a"b becomes "a""b". Every line, the last included,
            // ends with CRLF.
            return string.Join(DelimChar.ToString(), values.Select(v =>
                alwaysQuotes || v.IndexOfAny(new[] { DelimChar, '"', '\r', '\n' }) >= 0 ? "\"" + v.Replace("\"", "\"\"") + "\"" : v)) + "\r\n";
        }
    }
}
