/*
 * Data access for students, monitors, routes, agenda entries, QR scans and tokens. Each method
 * builds its own BDAcceso and connection from GetConnectionPVentas, so no connection or state is
 * shared between calls. The properties are independent of the methods, which take all their inputs
 * as arguments. Reads bind typed parameters to one stored procedure, or one inline SELECT, and
 * return the DataSet that Fill produces. The static Adicionar methods instead run ExecuteNonQuery
 * inside a local transaction that is committed on success or rolled back before rethrowing.
 * ActualizarEstadoEstudiante and UpdateCancelacion also pass their values to a procedure, but
 * through Fill, returning whatever result set that procedure selects.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases
{
    public class Colegios
    {
        private int intUsuario;
        private int intTerceroEstudiante;
        private int intTerceroMonitor;
        private int intRuta;

        public int CodigoUsuario
        {
            get { return intUsuario; }
            set { intUsuario = value; }
        }

        public int TerceroEstudiante
        {
            get { return intTerceroEstudiante; }
            set { intTerceroEstudiante = value; }
        }

        public int TerceroMonitor
        {
            get { return intTerceroMonitor; }
            set { intTerceroMonitor = value; }
        }

        public int Ruta
        {
            get { return intRuta; }
            set { intRuta = value; }
        }

        public DataSet TraerGeorefenciacionMonitor(int idUsuario)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("get_GeoreferenciaMonitores", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodUsuario = new SqlParameter("@codusu", SqlDbType.Int);
            intCodUsuario.Value = idUsuario;
            objComando.Parameters.Add(intCodUsuario);
            // Fill leaves an already open connection open. That is why the explicit Close after
            // Fill is needed here and in the other methods that open first.
            objConexion.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            objConexion.Close();
            return dstDataSet;
        }

        public DataSet TraerGeoreferenciaEstudiantes(int intTerceroEstudiante)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("get_GeoreferenciaEstudiantes", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodigo = new SqlParameter("@idTerceroEstudiante", SqlDbType.Int);
            intCodigo.Value = intTerceroEstudiante;
            objComando.Parameters.Add(intCodigo);
            objConexion.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            objConexion.Close();
            return dstDataSet;
        }

        /// <summary>
        /// Calls get_ListaEstudiante with both a monitor tercero id and a route id. The two
        /// parameters are added by name, so their order in the collection does not matter to the
        /// procedure.
        /// </summary>
        public DataSet ListaEstudiantes(int intTerceroMonitor, int intRuta)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("get_ListaEstudiante", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodigo = new SqlParameter("@ID_TERCEROMONITOR", SqlDbType.Int);
            intCodigo.Value = intTerceroMonitor;
            objComando.Parameters.Add(intCodigo);
            SqlParameter intIdRuta = new SqlParameter("@ID_RUTA", SqlDbType.Int);
            intIdRuta.Value = intRuta;
            objComando.Parameters.Add(intIdRuta);
            objConexion.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            objConexion.Close();
            return dstDataSet;
        }

        public DataSet ListaRutasMonitor(int intTerceroMonitor)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("get_ListaRutaMonitor", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodigo = new SqlParameter("@ID_TERCEROMONITOR", SqlDbType.Int);
            intCodigo.Value = intTerceroMonitor;
            objComando.Parameters.Add(intCodigo);
            objConexion.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            objConexion.Close();
            return dstDataSet;
        }

        public DataSet ListaEstudiantesPapa(int intTerceroPapa)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("get_ListEstudiantesPorPapa", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodigo = new SqlParameter("@IdTerceroPadre", SqlDbType.Int);
            intCodigo.Value = intTerceroPapa;
            objComando.Parameters.Add(intCodigo);
            objConexion.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            objConexion.Close();
            return dstDataSet;
        }

        public DataSet ListaMonitoresPapa(int intIdRuta)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("get_ListaMonitores", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodigo = new SqlParameter("@ID_RUTA", SqlDbType.Int);
            intCodigo.Value = intIdRuta;
            objComando.Parameters.Add(intCodigo);
            objConexion.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            objConexion.Close();
            return dstDataSet;
        }

        public DataSet Estudiante(int intTerceroPadre)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("get_Estudiante", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodigo = new SqlParameter("@IdTerceroPadre", SqlDbType.Int);
            intCodigo.Value = intTerceroPadre;
            objComando.Parameters.Add(intCodigo);
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            return dstDataSet;
        }

        /// <summary>
        /// Passes a student tercero id, a Codest value, a DateTime and latitude/longitude strings
        /// to set_Insertar_TRP_REGISTROESTADO. As in Estudiante, Fill opens and closes the
        /// connection. If the procedure selects nothing, the returned DataSet holds no tables.
        /// </summary>
        public DataSet ActualizarEstadoEstudiante(int intTerceroEstudiante, int Codest, DateTime fecha, string latitud, string longitud)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("set_Insertar_TRP_REGISTROESTADO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodigo = new SqlParameter("@ID_TERCERO", SqlDbType.Int);
            intCodigo.Value = intTerceroEstudiante;
            objComando.Parameters.Add(intCodigo);
            SqlParameter intCodest = new SqlParameter("@CODEST", SqlDbType.Int);
            intCodest.Value = Codest;
            objComando.Parameters.Add(intCodest);
            SqlParameter dtFecha = new SqlParameter("@FECHA", SqlDbType.DateTime);
            dtFecha.Value = fecha;
            objComando.Parameters.Add(dtFecha);
            // Coordinates travel as VarChar of size 50 rather than as numbers, so the caller
            // decides their text format; SqlClient sends at most the declared size.
            SqlParameter strLatitud = new SqlParameter("@LATITUD", SqlDbType.VarChar, 50);
            strLatitud.Value = latitud;
            objComando.Parameters.Add(strLatitud);
            SqlParameter strLongitud = new SqlParameter("@LONGITUD", SqlDbType.VarChar, 50);
            strLongitud.Value = longitud;
            objComando.Parameters.Add(strLongitud);
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            return dstDataSet;
        }

        public DataSet TraerUrls()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            // The tab before WHERE is the only separator between the two concatenated pieces of
            // SQL. Only rows with Activo = 1 are returned, with five columns.
            SqlDataAdapter objDataAdapterRutas = new SqlDataAdapter("SELECT Id, Nombre, Url,RutaFuec, Bluetooth FROM TRP_RUTASESCOLARES" +
            "\tWHERE Activo = 1", objConexion);
            DataSet objDataSetRutas = new DataSet();
            // The table is named TRP_RUTASESCOLARES, so callers index it by that name, unlike the
            // methods whose tables get the default name "Table".
            objDataAdapterRutas.Fill(objDataSetRutas, "TRP_RUTASESCOLARES");
            return objDataSetRutas;
        }
        /// <summary>
        /// Static insert through the InsertarAgenda procedure, run inside a local transaction.
        /// </summary>
        public static void AdicionarAgenda(DateTime Fecha_inicio, DateTime Fecha_Fin, string Observaciones, int CodUsu, int intCancelacion)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("InsertarAgenda", objConexion);
            SqlTransaction objTransaccion = null;

            // Convert.ToBoolean maps 0 to false and any other integer to true; for example, 2 and
            // -1 both become a set @Cancelacion bit.
            bool intCancelacionBool = Convert.ToBoolean(intCancelacion);

            try
            {
                objComando.CommandType = CommandType.StoredProcedure;
                SqlParameter intCodusu = new SqlParameter("@cod_usu", SqlDbType.Int);
                intCodusu.Value = CodUsu;
                objComando.Parameters.Add(intCodusu);
                SqlParameter dtFecha_Inicio = new SqlParameter("@Fecha_Inicio", SqlDbType.DateTime);
                dtFecha_Inicio.Value = Fecha_inicio;
                objComando.Parameters.Add(dtFecha_Inicio);
                SqlParameter dtFecha_Fin = new SqlParameter("@Fecha_Fin", SqlDbType.DateTime);
                dtFecha_Fin.Value = Fecha_Fin;
                objComando.Parameters.Add(dtFecha_Fin);

                // @Observaciones has a declared size of 100, which caps the text SqlClient sends
                // for this parameter.
                SqlParameter strObservacion = new SqlParameter("@Observaciones", SqlDbType.VarChar, 100);
                strObservacion.Value = Observaciones;
                objComando.Parameters.Add(strObservacion);

                SqlParameter pblApsen = new SqlParameter("@Cancelacion", SqlDbType.Bit);
                pblApsen.Value = intCancelacionBool;
                objComando.Parameters.Add(pblApsen);

                // The order matters here: the connection must be open before BeginTransaction. The
                // command must also be given the transaction before ExecuteNonQuery, because
                // SqlCommand refuses to execute on a connection with a pending local transaction
                // it is not enlisted in.
                objConexion.Open();
                objTransaccion = objConexion.BeginTransaction();
                objComando.Transaction = objTransaccion;
                objComando.ExecuteNonQuery();
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                // objTransaccion is still null if the failure came before BeginTransaction, for
                // example at Open, so Rollback is only attempted once a transaction exists. The
                // connection is closed in both cases before the exception is rethrown.
                if (objTransaccion != null) objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Calls get_ListaAgenda for one user between two DateTime bounds. Whether those bounds are
        /// inclusive is decided by the procedure.
        /// </summary>
        public DataSet ListadoAgenda(int intUsuario, DateTime dtFechaInicial, DateTime dtFechaFinal)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("get_ListaAgenda", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodigo = new SqlParameter("@CODUSU", SqlDbType.Int);
            intCodigo.Value = intUsuario;
            objComando.Parameters.Add(intCodigo);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter dtFechaIni = new SqlParameter("@FECHAINICIO", SqlDbType.DateTime);
            dtFechaIni.Value = dtFechaInicial;
            objComando.Parameters.Add(dtFechaIni);
            SqlParameter dtFechaFin = new SqlParameter("@FECHAFINAL", SqlDbType.DateTime);
            dtFechaFin.Value = dtFechaFinal;
            objComando.Parameters.Add(dtFechaFin);
            objConexion.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            objConexion.Close();
            return dstDataSet;
        }

        /// <summary>
        /// Sends the user, the cancellation bit and the agenda id to get_UpdateAgenda through Fill,
        /// and returns any rows the procedure selects.
        /// </summary>
        public DataSet UpdateCancelacion(int intUsuario, Boolean blCancelacion, int intId)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("get_UpdateAgenda", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodigo = new SqlParameter("@CODUSU", SqlDbType.Int);
            intCodigo.Value = intUsuario;
            objComando.Parameters.Add(intCodigo);
            SqlParameter blCancelacionSql = new SqlParameter("@BLCANCELACION", SqlDbType.Bit);
            blCancelacionSql.Value = blCancelacion;
            objComando.Parameters.Add(blCancelacionSql);
            SqlParameter intIdSql = new SqlParameter("@ID", SqlDbType.Int);
            intIdSql.Value = intId;
            objComando.Parameters.Add(intIdSql);
            objConexion.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            objConexion.Close();
            return dstDataSet;
        }

        /// <summary>
        /// Static insert through set_InsertarQR, using the same open, begin, enlist, execute and
        /// commit sequence as AdicionarAgenda, with rollback and rethrow on failure.
        /// </summary>
        public static void AdicionarQR(int intCODUSU, string strLatitud, string strLongitud, DateTime dtFechaReg, string strQR)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("set_InsertarQR", objConexion);
            SqlTransaction objTransaccion = null;

            try
            {
                objComando.CommandType = CommandType.StoredProcedure;
                SqlParameter intCodusu = new SqlParameter("@CODUSU", SqlDbType.Int);
                intCodusu.Value = intCODUSU;
                objComando.Parameters.Add(intCodusu);
                SqlParameter strFecha_Latitud = new SqlParameter("@LATITUD", SqlDbType.VarChar, 50);
                strFecha_Latitud.Value = strLatitud;
                objComando.Parameters.Add(strFecha_Latitud);
                SqlParameter striFecha_Longitud = new SqlParameter("@LONGITUD", SqlDbType.VarChar, 50);
                striFecha_Longitud.Value = strLongitud;
                objComando.Parameters.Add(striFecha_Longitud);
                SqlParameter strFechaReg = new SqlParameter("@FECHAREG", SqlDbType.DateTime);
                strFechaReg.Value = dtFechaReg;
                objComando.Parameters.Add(strFechaReg);
                // @QR allows up to 800 characters, much more than the 50 given to each coordinate.
                SqlParameter strFecha_QR = new SqlParameter("@QR", SqlDbType.VarChar, 800);
                strFecha_QR.Value = strQR;
                objComando.Parameters.Add(strFecha_QR);
                objConexion.Open();
                objTransaccion = objConexion.BeginTransaction();
                objComando.Transaction = objTransaccion;
                objComando.ExecuteNonQuery();
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                if (objTransaccion != null) objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Static insert of a token for a user through set_InsertarToken, in its own transaction.
        /// The token is sent as VarChar of size 50.
        /// </summary>
        public static void AdicionarToken(int intCODUSU, string strToken)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("set_InsertarToken", objConexion);
            SqlTransaction objTransaccion = null;

            try
            {
                objComando.CommandType = CommandType.StoredProcedure;
                SqlParameter intCodusu = new SqlParameter("@CODUSU", SqlDbType.Int);
                intCodusu.Value = intCODUSU;
                objComando.Parameters.Add(intCodusu);
                SqlParameter strTokenSQL = new SqlParameter("@TOKEN", SqlDbType.VarChar, 50);
                strTokenSQL.Value = strToken;
                objComando.Parameters.Add(strTokenSQL);

                objConexion.Open();
                objTransaccion = objConexion.BeginTransaction();
                objComando.Transaction = objTransaccion;
                objComando.ExecuteNonQuery();
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                if (objTransaccion != null) objTransaccion.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        public DataSet ListadoToken(int intUsuario)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand("get_ListaToken", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;
            SqlParameter intCodigo = new SqlParameter("@CODUSU", SqlDbType.Int);
            intCodigo.Value = intUsuario;
            objComando.Parameters.Add(intCodigo);
            objConexion.Open();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter(objComando);
            DataSet dstDataSet = new DataSet();
            objDataAdapter.Fill(dstDataSet);
            objConexion.Close();
            return dstDataSet;
        }

    }

}
