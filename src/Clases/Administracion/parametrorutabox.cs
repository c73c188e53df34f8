/*
 * Resolves route settings for boxes from origin and destination country and city codes. A caller
 * sets any of the four keys through the properties. Each read of DireccionOficina or Oficina then
 * calls a stored procedure, sending only the keys that are not empty and returning one output
 * value. The two static methods query GEN_GETPARAMETROSRUTABOX with either the origin or the
 * destination keys plus an office code, and return a DataSet.
 */
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;


namespace BRIDEVEL.Clases.Administracion
{
    /// <summary>
    /// There is no explicit constructor, so all four keys start empty, and an empty key is left out
    /// of every query.
    /// </summary>
    public class ParametroRutaBox
    {
        /// <summary>
        /// Compared against string.Empty before use. An empty value means the procedure gets no
        /// argument for that key and falls back to its own declared default, or raises an error if
        /// it has none.
        /// </summary>
        private string strPaisOrigen = string.Empty;
        public string PaisOrigen { get { return strPaisOrigen; } set { strPaisOrigen = value; } }

        private string strPaisDestino = string.Empty;
        public string PaisDestino { get { return strPaisDestino; } set { strPaisDestino = value; } }

        private string strCiudadOrigen = string.Empty;
        public string CiudadOrigen { get { return strCiudadOrigen; } set { strCiudadOrigen = value; } }

        private string strCiudadDestino = string.Empty;
        public string CiudadDestino { get { return strCiudadDestino; } set { strCiudadDestino = value; } }

        private string strDireccionOficina = string.Empty;
        /// <summary>
        /// The getter queries the database on every read and overwrites the field, so a value
        /// assigned through the setter is lost on the next read. Reading it twice costs two round
        /// trips.
        /// </summary>
        public string DireccionOficina { get { strDireccionOficina = strDireccion(); return strDireccionOficina; } set { strDireccionOficina = value; } }

        private string strCodigoOficina = string.Empty;
        public string Oficina { get { strCodigoOficina = strOficina(); return strCodigoOficina; } set { strCodigoOficina = value; } }

        #region Métodos

        /// <summary>
        /// Método de conexión con los procedimientos almacenado a DireccionParametrosRuta Box
        /// de la oficina de acuerdo con los parametros de la consulta.
        /// </summary>
        private string strDireccion()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_GETDIRECCIONPARAMETROSRUTABOX", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Leaving the parameter off, rather than sending an empty string, lets the procedure
            // apply its own default for that key.
            if (strPaisOrigen != string.Empty)
            {
                // Parametro Codigo Pais Origen
                SqlParameter objParametroCodigoPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                objParametroCodigoPaisOrigen.Value = strPaisOrigen;
                objComando.Parameters.Add(objParametroCodigoPaisOrigen);
            }

            if (strPaisDestino != string.Empty)
            {
                // Parametro Codigo Pais Destino
                SqlParameter objParametroCodigoPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                objParametroCodigoPaisDestino.Value = strPaisDestino;
                objComando.Parameters.Add(objParametroCodigoPaisDestino);
            }

            if (strCiudadOrigen != string.Empty)
            {
                // Parametro Codigo Ciudad Origen
                SqlParameter objParametroCodigoCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
                objParametroCodigoCiudadOrigen.Value = strCiudadOrigen;
                objComando.Parameters.Add(objParametroCodigoCiudadOrigen);
            }

            if (strCiudadDestino != string.Empty)
            {
                // Parametro Codigo Ciudad Destino
                SqlParameter objParametroCodigoCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                objParametroCodigoCiudadDestino.Value = strCiudadDestino;
                objComando.Parameters.Add(objParametroCodigoCiudadDestino);
            }

            // Parametro Direccion
            SqlParameter objParametroDireccion = new SqlParameter("@UBIOFIBOX", SqlDbType.VarChar, 50);
            objParametroDireccion.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroDireccion);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

            // If the procedure leaves the output unset, the DBNull value becomes an empty string
            // here instead of an exception.
            return objParametroDireccion.Value.ToString();
        }

        /// <summary>
        /// Método de conexión con los procedimientos almacenado a OficinaParametrosRuta Box
        /// de la oficina de acuerdo con los parametros de la consulta.
        /// </summary>
        private string strOficina()
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_GETOFICINAPARAMETROSRUTABOX", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            if (strPaisOrigen != string.Empty)
            {
                // Parametro Codigo Pais Origen
                SqlParameter objParametroCodigoPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                objParametroCodigoPaisOrigen.Value = strPaisOrigen;
                objComando.Parameters.Add(objParametroCodigoPaisOrigen);
            }

            if (strPaisDestino != string.Empty)
            {
                // Parametro Codigo Pais Destino
                SqlParameter objParametroCodigoPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                objParametroCodigoPaisDestino.Value = strPaisDestino;
                objComando.Parameters.Add(objParametroCodigoPaisDestino);
            }

            if (strCiudadOrigen != string.Empty)
            {
                // Parametro Codigo Ciudad Origen
                SqlParameter objParametroCodigoCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
                objParametroCodigoCiudadOrigen.Value = strCiudadOrigen;
                objComando.Parameters.Add(objParametroCodigoCiudadOrigen);
            }

            if (strCiudadDestino != string.Empty)
            {
                // Parametro Codigo Ciudad Destino
                SqlParameter objParametroCodigoCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                objParametroCodigoCiudadDestino.Value = strCiudadDestino;
                objComando.Parameters.Add(objParametroCodigoCiudadDestino);
            }

            // Parametro Codigo Oficina
            SqlParameter objParametroCodigoOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 50);
            objParametroCodigoOficina.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(objParametroCodigoOficina);

            objConexion.Open();
            objComando.ExecuteNonQuery();
            objConexion.Close();

            // An unset output likewise becomes an empty string.
            return objParametroCodigoOficina.Value.ToString();
        }

        /// <summary>
        /// Método de conexión con el PaisOrigen de acuerdo con la oficina y los parametros de la consulta
        /// </summary>
        public static DataSet TraerPaisOrigenParametroRutaBox(string strPaisOrigen, string strCiudadOrigen,
                                                              string strOficina)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_GETPARAMETROSRUTABOX", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
           
            if (strPaisOrigen != string.Empty)
            {
                // Parametro Codigo Pais Origen
                SqlParameter objParametroCodigoPaisOrigen = new SqlParameter("@CODPAIORI", SqlDbType.VarChar, 3);
                objParametroCodigoPaisOrigen.Value = strPaisOrigen;
                objComando.Parameters.Add(objParametroCodigoPaisOrigen);
            }

            if (strCiudadOrigen != string.Empty)
            {
                // Parametro Codigo Ciudad Origen
                SqlParameter objParametroCodigoCiudadOrigen = new SqlParameter("@CODCIUORI", SqlDbType.VarChar, 3);
                objParametroCodigoCiudadOrigen.Value = strCiudadOrigen;
                objComando.Parameters.Add(objParametroCodigoCiudadOrigen);
            }            

            if (strOficina != string.Empty)
            {
                // Parametro Codigo Oficina
                SqlParameter objParametroCodigoOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 50);
                objParametroCodigoOficina.Value = strOficina;
                objComando.Parameters.Add(objParametroCodigoOficina);
            }

            // The adapter runs the prepared command and opens and closes the connection itself.
            // The result table is named ENV_GUIA.
            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");

            return objDataSet;
        }

        /// <summary>
        /// Método de conexión con el PaisDestino de acuerdo con la oficina y los parametros de la consulta
        /// </summary>
        public static DataSet TraerPaisDestinoParametroRutaBox(string strPaisDestino, string strCiudadDestino,
                                                              string strOficina)
        {
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection objConexion = objAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_GETPARAMETROSRUTABOX", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            if (strPaisDestino != string.Empty)
            {
                // Parametro Codigo Pais Destino
                SqlParameter objParametroCodigoPaisDestino = new SqlParameter("@CODPAIDES", SqlDbType.VarChar, 3);
                objParametroCodigoPaisDestino.Value = strPaisDestino;
                objComando.Parameters.Add(objParametroCodigoPaisDestino);
            }

            if (strCiudadDestino != string.Empty)
            {
                // Parametro Codigo Ciudad Destino
                SqlParameter objParametroCodigoCiudadDestino = new SqlParameter("@CODCIUDES", SqlDbType.VarChar, 3);
                objParametroCodigoCiudadDestino.Value = strCiudadDestino;
                objComando.Parameters.Add(objParametroCodigoCiudadDestino);
            }

            if (strOficina != string.Empty)
            {
                // Parametro Codigo Oficina
                SqlParameter objParametroCodigoOficina = new SqlParameter("@CODOFI", SqlDbType.VarChar, 50);
                objParametroCodigoOficina.Value = strOficina;
                objComando.Parameters.Add(objParametroCodigoOficina);
            }

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objDataSet = new DataSet();
            objAdaptador.Fill(objDataSet, "ENV_GUIA");

            return objDataSet;
        }
        #endregion Métodos
    }
}
