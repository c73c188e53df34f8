/*
 * Builds delimited text from a DataTable. The two shorter ToCSV overloads only fill in a comma as
 * the delimiter and, for the first one, a header row, and then defer to the three-argument
 * version. That version writes an optional header of column names, then one line per row. It
 * quotes fields that contain quotes or the delimiter and formats dates in a fixed pattern. The
 * finished text goes through General.QuitarTildes before it is returned.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using BraneTro.Utilidades;

namespace BraneTro.Clases.Utilidades
{
    public class File
    {
        public File()
        {
        }

        public static string ToCSV(DataTable table)
        {
            return ToCSV(table, ",", true);           
        }

        public static string ToCSV(DataTable table, bool includeHeader)
        {
            return ToCSV(table, ",", includeHeader);
            
        }

        /// <summary>
        /// Every field is written followed by the delimiter, and the last delimiter of each line is
        /// then trimmed; every line, the last one included, ends with Environment.NewLine.
        /// </summary>
        public static string ToCSV(DataTable table, string delimiter, bool includeHeader){

            var result = new StringBuilder();

            if (includeHeader)
            {
                foreach (DataColumn column in table.Columns)
                {
                    result.Append(column.ColumnName);
                    result.Append(delimiter);
                }

                // Shortening by one character removes the whole trailing delimiter only when that
                // delimiter is one character long, as with "," or "|". A table with no columns has
                // nothing to remove here, and setting Length to -1 throws.
                result.Length--;
                result.Append(Environment.NewLine);
            }

            foreach (DataRow row in table.Rows){
                foreach (var item in row.ItemArray){
                    // A database null becomes an empty field: only the delimiter is appended.
                    if (item is DBNull)
                        result.Append(delimiter);
                    else{
                        string itemAsString;
                        if (item is DateTime){
                            // Dates are never quoted. In a custom format string, "/" and ":" are
                            // replaced by the current culture's date and time separators.
                            itemAsString = ((DateTime)item).ToString("MM/dd/yyyy HH:mm");
                        }
                        else{
                             itemAsString = item.ToString();
                             // Quoting example with "," as the delimiter: a"b becomes "a""b" and
                             // 1,5 becomes "1,5". Line breaks inside a value do not trigger
                             // quoting.
                             if (itemAsString.Contains("\"") || itemAsString.Contains(delimiter))
                                 itemAsString = "\"" + itemAsString.Replace("\"", "\"\"") + "\"";
                        }                                             
                        result.Append(itemAsString + delimiter);
                    }
                }
                                               
                result.Length--;
                result.Append(Environment.NewLine);
            }

            return General.QuitarTildes(result.ToString());
        }

    }
}
