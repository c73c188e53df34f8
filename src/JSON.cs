/*
 * Defines a DataSet whose single table CONTENIDO is built in code with five columns: ID and
 * PRODUCTO as text, CANTIDAD as int, and VALOR_UNITARIO and VALOR_TOTAL as decimal. The public
 * constructor builds the table, and addContenido then appends rows to it. The constants give
 * callers the table and column names.
 */
namespace BraneTro.Clases
{
    [global::System.SerializableAttribute(), global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContenidoData : global::System.Data.DataSet
    {
        public const string CONTENIDO_TABLE = "CONTENIDO";
        public const string ID_FIELD = "ID";
        public const string PRODUCTO_FIELD = "PRODUCTO";
        public const string CANTIDAD_FIELD = "CANTIDAD";
        public const string VALOR_UNITARIO_FIELD = "VALOR_UNITARIO";
        public const string VALOR_TOTAL_FIELD = "VALOR_TOTAL";

        protected ContenidoData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
        {
        }

        public ContenidoData()
        {
            this.BuildDataTables();
        }

        private void BuildDataTables()
        {
            global::System.Data.DataTable tabla = new global::System.Data.DataTable(CONTENIDO_TABLE);
            global::System.Data.DataColumnCollection columnas = tabla.Columns;
            columnas.Add(ID_FIELD, typeof(string));
            columnas.Add(PRODUCTO_FIELD, typeof(string));
            columnas.Add(CANTIDAD_FIELD, typeof(int));
            columnas.Add(VALOR_UNITARIO_FIELD, typeof(decimal));
            columnas.Add(VALOR_TOTAL_FIELD, typeof(decimal));
            this.Tables.Add(tabla);
        }

        /// <summary>
        /// The row should come from this table's NewRow so its columns match; Rows.Add rejects a
        /// row that already belongs to another table.
        /// </summary>
        public void addContenido(global::System.Data.DataRow row)
        {
            this.Tables[CONTENIDO_TABLE].Rows.Add(row);
        }
    }
}
