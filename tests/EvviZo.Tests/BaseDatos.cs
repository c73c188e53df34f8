using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace EvviZo.Tests
{
    /// <summary>
    /// Lee lo que quedo en el sustituto de SQL Server, con la cadena connectionStringBD de la configuracion de las pruebas.
    /// </summary>
    internal static class BaseDatos
    {
        /// <summary>
        /// Opens its own connection for each call and binds one parameter. The filled table stays
        /// usable after the connection is disposed.
        /// </summary>
        public static DataTable Consultar(string strSql_p, string strParametro_p, object objValor_p)
        {
            using (SqlConnection cnn = new SqlConnection(ConfigurationManager.AppSettings["connectionStringBD"]))
            {
                SqlCommand cmd = new SqlCommand(strSql_p, cnn);
                cmd.Parameters.AddWithValue(strParametro_p, objValor_p);
                DataTable dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// Gives null only when the query returns no rows. A SQL NULL in the first cell comes back
        /// as DBNull instead.
        /// </summary>
        public static object Valor(string strSql_p, string strParametro_p, object objValor_p)
        {
            DataTable dt = Consultar(strSql_p, strParametro_p, objValor_p);
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }
    }
}
