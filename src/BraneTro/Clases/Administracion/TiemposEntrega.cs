/*
 * Reads and writes delivery-time records through stored procedures, using the connection that
 * BDAcceso.GetConnectionPVentas returns. Each record is keyed by origin country, destination
 * country, origin city, product, shipment type and office. The six-key constructor loads one
 * record's ETA text and day count into the fields. The properties let a caller change those
 * values, and ActualizarTiempoEntrega or InsertarTiempoEntrega then send all eight fields.
 * TraerListadoTiemposEntrega filters the list by five of the keys held in the fields, while the
 * static GetTiempoEntrega runs the same lookup as the constructor but returns only the ETA text,
 * without building an object.
 */
using System.Text;

using System.Data;
using System.Data.SqlClient;

using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion 
{
    /// <summary>
    /// Tiempos de entrega por ruta, producto y tipo de envio
    /// </summary>
    public class TiemposEntrega
    {
        #region Variables

        /// <summary>
        /// Origin country key. Like the city and office keys it is sent as a VarChar of size 3, and
        /// the parameter size limits what is transmitted, so "ABCD" goes out as "ABC".
        /// </summary>
        private string strPaisOrigen_g = "";
        private string strPaisDestino_g = "";
        private string strCiudad_g = "";
        /// <summary>
        /// Product key, sent as Int; 0 by default, and 0 is what gets sent if it is never set.
        /// </summary>
        private int intProducto_g = 0;
        /// <summary>
        /// Shipment type key, sent as Int; like the product key it defaults to 0.
        /// </summary>
        private int intTipoEnvio_g = 0;
        private string strOficina_g = "";
        /// <summary>
        /// ETA text, read from the ETA column and sent as a VarChar of size 50 on insert and
        /// update.
        /// </summary>
        private string strTiempoEstimado_g = "";
        /// <summary>
        /// Day count, read from and written to DIAS_ENTULADO.
        /// </summary>
        private int intDiasEntulado_g = 0;

        #endregion

        #region Propiedades

        public string PaisOrigen
        {
            get { return this.strPaisOrigen_g; }
            set { this.strPaisOrigen_g = value; }
        }

        public string PaisDestino
        {
            get { return this.strPaisDestino_g; }
            set { this.strPaisDestino_g = value; }
        }

        public string Ciudad
        {
            get { return this.strCiudad_g; }
            set { this.strCiudad_g = value; }
        }

        public int Producto
        {
            get { return this.intProducto_g; }
            set { this.intProducto_g = value; }
        }

        public int TipoEnvio
        {
            get { return this.intTipoEnvio_g; }
            set { this.intTipoEnvio_g = value; }
        }

        public string Oficina
        {
            get { return this.strOficina_g; }
            set { this.strOficina_g = value; }
        }

        public string TiempoEstimado
        {
            get { return this.strTiempoEstimado_g; }
            set { this.strTiempoEstimado_g = value; }
        }

        /// <summary>
        /// Dias entulado
        /// </summary>
        public int DiasEntulado
        {
            get { return intDiasEntulado_g; }
            set { intDiasEntulado_g = value; }
        }

        #endregion

        #region Constructores

        /// <summary>
        /// Constructor Vacio
        /// </summary>
        public TiemposEntrega()
        {
        }

        /// <summary>
        /// Constructor 2
        /// </summary>
        /// <param name="strPaisOrigen_p"></param>
        /// <param name="strPaisDestino_p"></param>
        /// <param name="strCiudad_p"></param>
        /// <param name="intProducto_p"></param>
        /// <param name="intTipoEnvio_p"></param>
        /// <param name="strOficina_p"></param>
        public TiemposEntrega(string strPaisOrigen_p, string strPaisDestino_p, string strCiudad_p, int intProducto_p, int intTipoEnvio_p, string strOficina_p)
        {
            // Each call opens its own connection. The six parameter names and types must match
            // what GEN_GETTIEMPOSENTREGAID expects.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_GETTIEMPOSENTREGAID", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlparam0.Value = strPaisOrigen_p;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlparam1.Value = strPaisDestino_p;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            sqlparam2.Value = strCiudad_p;
            sqlCmd.Parameters.Add(sqlparam2);
            SqlParameter sqlparam3 = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlparam3.Value = intProducto_p;
            sqlCmd.Parameters.Add(sqlparam3);
            SqlParameter sqlparam4 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlparam4.Value = intTipoEnvio_p;
            sqlCmd.Parameters.Add(sqlparam4);
            SqlParameter sqlparam5 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 3);
            sqlparam5.Value = strOficina_p;
            sqlCmd.Parameters.Add(sqlparam5);
            // The connection is opened before the try, so a failed Open throws with nothing to
            // close. Once it is open, the nested finally blocks close the reader and then the
            // connection, even if reading throws.
            sqlCon.Open();
            try
            {
                SqlDataReader sqlData = sqlCmd.ExecuteReader();
                try
                {
                    // Only the first row is read. If no row comes back nothing is assigned, so the
                    // object keeps empty strings and zeros even for the keys passed in; for
                    // example, Producto reads 0 rather than intProducto_p.
                    if (sqlData.Read())
                    {
                        // Keys are copied only on a hit, so a loaded object already holds the key
                        // that ActualizarTiempoEntrega will send.
                        this.strPaisOrigen_g = strPaisOrigen_p;
                        this.strPaisDestino_g = strPaisDestino_p;
                        this.strCiudad_g = strCiudad_p;
                        this.intProducto_g = intProducto_p;
                        this.intTipoEnvio_g = intTipoEnvio_p;
                        this.strOficina_g = strOficina_p;
                        // Columns are looked up by name, so their position in the result set does
                        // not matter. GetString and GetInt32 throw if the column holds NULL.
                        this.strTiempoEstimado_g = sqlData.GetString(sqlData.GetOrdinal("ETA"));
                        this.intDiasEntulado_g = sqlData.GetInt32(sqlData.GetOrdinal("DIAS_ENTULADO"));
                    }
                }
                finally
                {
                    sqlData.Close();
                }
            }
            finally
            {
                sqlCon.Close();
            }
        }

        #endregion

        #region Metodos de Instancia

        /// <summary>
        /// Actualiza el tiempo de entrega que esta en la variables de estado
        /// </summary>
        /// <returns>Un Mensaje de advertencia</returns>
        public string ActualizarTiempoEntrega()
        {
            // Sends all eight fields, the keys plus ETA and DIAS_ENTULADO. Every key field must be
            // filled first, for example by the loading constructor, or the defaults ("" and 0) are
            // sent as the key.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_ACTUALIZARTIEMPOSENTREGA", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlparam0.Value = strPaisOrigen_g;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlparam1.Value = strPaisDestino_g;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            sqlparam2.Value = strCiudad_g;
            sqlCmd.Parameters.Add(sqlparam2);
            SqlParameter sqlparam3 = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlparam3.Value = intProducto_g;
            sqlCmd.Parameters.Add(sqlparam3);
            SqlParameter sqlparam4 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlparam4.Value = intTipoEnvio_g;
            sqlCmd.Parameters.Add(sqlparam4);
            SqlParameter sqlparam5 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 3);
            sqlparam5.Value = strOficina_g;
            sqlCmd.Parameters.Add(sqlparam5);
            SqlParameter sqlparam6 = new SqlParameter("@ETA", SqlDbType.VarChar, 50);
            sqlparam6.Value = strTiempoEstimado_g;
            sqlCmd.Parameters.Add(sqlparam6);
            SqlParameter sqlparam7 = new SqlParameter("@DIAS_ENTULADO", SqlDbType.Int);
            sqlparam7.Value = intDiasEntulado_g;
            sqlCmd.Parameters.Add(sqlparam7);

            // The finally closes the connection even when ExecuteNonQuery throws, and the
            // exception still reaches the caller.
            sqlCon.Open();
            try
            {
                sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                sqlCon.Close();
            }

            // The result is always an empty string; no message is ever produced here.
            return "";
        }

        /// <summary>
        /// Inserta el tiempo de entrega que estan en la variables de estadno
        /// </summary>
        /// <returns></returns>
        public string InsertarTiempoEntrega()
        {
            // Uses the same parameter set as ActualizarTiempoEntrega. How a duplicate key is
            // handled is decided by the procedure, and any SQL error reaches the caller after the
            // finally closes the connection.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_INSERTARTIEMPOSENTREGA", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlparam0.Value = strPaisOrigen_g;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlparam1.Value = strPaisDestino_g;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            sqlparam2.Value = strCiudad_g;
            sqlCmd.Parameters.Add(sqlparam2);
            SqlParameter sqlparam3 = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlparam3.Value = intProducto_g;
            sqlCmd.Parameters.Add(sqlparam3);
            SqlParameter sqlparam4 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlparam4.Value = intTipoEnvio_g;
            sqlCmd.Parameters.Add(sqlparam4);
            SqlParameter sqlparam5 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 3);
            sqlparam5.Value = strOficina_g;
            sqlCmd.Parameters.Add(sqlparam5);
            SqlParameter sqlparam6 = new SqlParameter("@ETA", SqlDbType.VarChar, 50);
            sqlparam6.Value = strTiempoEstimado_g;
            sqlCmd.Parameters.Add(sqlparam6);
            SqlParameter sqlparam7 = new SqlParameter("@DIAS_ENTULADO", SqlDbType.Int);
            sqlparam7.Value = intDiasEntulado_g;
            sqlCmd.Parameters.Add(sqlparam7);

            sqlCon.Open();
            try
            {
                sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                sqlCon.Close();
            }

            // Always returns an empty string.
            return "";
        }

        /// <summary>
        /// Trae un listado de todos los tiempos de entrega
        /// </summary>
        /// <returns></returns>
        public DataSet TraerListadoTiemposEntrega()
        {
            // Only five filters are sent. Oficina, TiempoEstimado and DiasEntulado are left out,
            // so two objects that differ only in those return the same list.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            SqlCommand sqlCmd = new SqlCommand("GEN_GETTIEMPOSENTREGAFILTRO", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlparam0.Value = strPaisOrigen_g;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlparam1.Value = strPaisDestino_g;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            sqlparam2.Value = strCiudad_g;
            sqlCmd.Parameters.Add(sqlparam2);
            SqlParameter sqlparam3 = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlparam3.Value = intProducto_g;
            sqlCmd.Parameters.Add(sqlparam3);
            SqlParameter sqlparam4 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlparam4.Value = intTipoEnvio_g;
            sqlCmd.Parameters.Add(sqlparam4);
            // The connection is opened before Fill, and Fill leaves an already-open connection
            // open, so the finally is what closes it.
            sqlCon.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(sqlCmd);
            DataSet objDataSet = new DataSet();
            try
            {
                // Rows land in a table named GEN_TIEMPOSENTREGA inside the returned DataSet, and
                // callers find the data under that name.
                objDataAdapter.Fill(objDataSet, "GEN_TIEMPOSENTREGA");
            }
            finally
            {
                sqlCon.Close();
            }
            return objDataSet;
        }

        #endregion

        #region Metodos Estaticos

        /// <summary>
        /// Retorna un string con el tiempo de entrega filtrado por los parametros 
        /// entregados
        /// </summary>
        /// <param name="strPaisOrigen_p"></param>
        /// <param name="strPaisDestino_p"></param>
        /// <param name="strCiudad_p"></param>
        /// <param name="intProducto_p"></param>
        /// <param name="intTipoEnvio_p"></param>
        /// <param name="strOficina_p"></param>
        /// <returns></returns>
        public static string GetTiempoEntrega(string strPaisOrigen_p, string strPaisDestino_p, string strCiudad_p, int intProducto_p, int intTipoEnvio_p, string strOficina_p)
        {
            // Stays empty when no row matches, so "" means either not found or a stored empty ETA.
            string strTiempoEstimado = "";
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection sqlCon = objBDAcceso.GetConnectionPVentas();
            // Same procedure and parameters as the six-key constructor, for when only the ETA text
            // is needed.
            SqlCommand sqlCmd = new SqlCommand("GEN_GETTIEMPOSENTREGAID", sqlCon);
            sqlCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam0 = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
            sqlparam0.Value = strPaisOrigen_p;
            sqlCmd.Parameters.Add(sqlparam0);
            SqlParameter sqlparam1 = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
            sqlparam1.Value = strPaisDestino_p;
            sqlCmd.Parameters.Add(sqlparam1);
            SqlParameter sqlparam2 = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
            sqlparam2.Value = strCiudad_p;
            sqlCmd.Parameters.Add(sqlparam2);
            SqlParameter sqlparam3 = new SqlParameter("@CODPRD", SqlDbType.Int);
            sqlparam3.Value = intProducto_p;
            sqlCmd.Parameters.Add(sqlparam3);
            SqlParameter sqlparam4 = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            sqlparam4.Value = intTipoEnvio_p;
            sqlCmd.Parameters.Add(sqlparam4);
            SqlParameter sqlparam5 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 3);
            sqlparam5.Value = strOficina_p;
            sqlCmd.Parameters.Add(sqlparam5);
            sqlCon.Open();
            try
            {
                SqlDataReader sqlData = sqlCmd.ExecuteReader();
                try
                {
                    // Only the first row is used; any further rows are ignored.
                    if (sqlData.Read())
                    {
                        strTiempoEstimado = sqlData.GetString(sqlData.GetOrdinal("ETA"));
                    }
                }
                finally
                {
                    sqlData.Close();
                }
            }
            finally
            {
                sqlCon.Close();
            }
            return strTiempoEstimado;
        }


        #endregion
    }
}
