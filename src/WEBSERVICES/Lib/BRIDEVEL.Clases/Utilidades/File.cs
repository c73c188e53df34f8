/*
 * Turns a DataTable into delimited text; the two short overloads use a comma, and the one without
 * a flag also adds a header row. Each row ends with Environment.NewLine, and the whole text goes
 * through General.QuitarTildes before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace BRIDEVEL.Clases.Utilidades
{
    public class File
    {
        public File()
        {
        }

        public static string ToCSV(System.Data.DataTable table)
        {
            return ToCSV(table, ",", true);
        }

        public static string ToCSV(System.Data.DataTable table, bool includeHeader)
        {
            return ToCSV(table, ",", includeHeader);
        }

        public static string ToCSV(System.Data.DataTable table, string delimiter, bool includeHeader)
        {
            var result = new StringBuilder();

            if (includeHeader)
            {
                foreach (System.Data.DataColumn column in table.Columns)
                {
                    result.Append(column.ColumnName);
                    result.Append(delimiter);
                }

                // Setting Length one shorter trims the trailing delimiter; the Remove call itself
                // removes zero characters.
                result.Remove(--result.Length, 0);
                result.Append(Environment.NewLine);
            }

            foreach (System.Data.DataRow row in table.Rows)
            {
                object[] fields = row.ItemArray;

                for (int i = 0; i < fields.Length; i++)
                {
                    object value = fields[i];

                    // A database null becomes an empty field: with a comma, a row (1, DBNull, x)
                    // gives 1,,x.
                    if (value is System.DBNull)
                    {
                        result.Append(delimiter);
                        continue;
                    }

                    string field;                    

                    if (value is DateTime)
                    {
                        // Dates use a fixed month-first pattern and are never quoted; the / in the
                        // pattern is replaced by the current culture's date separator.
                        field = ((DateTime)value).ToString("MM/dd/yyyy HH:mm");
                    }
                    else
                    {
                        field = value.ToString();
                        // Fields holding a quote, the delimiter or a line break are wrapped in
                        // quotes with inner quotes doubled, so a"b becomes "a""b".
                        if (field.Contains("\"") || field.Contains(delimiter) || field.Contains("\r") || field.Contains("\n"))
                        {
                            field = "\"" + field.Replace("\"", "\"\"") + "\"";
                        }
                    }

                    result.Append(field + delimiter);
                }

                result.Remove(--result.Length, 0);
                result.Append(Environment.NewLine);
            }

            return BRIDEVEL.Utilidades.General.QuitarTildes(result.ToString());
        }
    }
}
