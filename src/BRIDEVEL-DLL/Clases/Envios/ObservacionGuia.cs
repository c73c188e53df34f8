/*
 * Records and lists observations for guides, and records observations for dispatches and bags,
 * through stored procedures on the connection from BDAcceso.GetConnectionPVentas. The guide insert
 * works from the instance fields. A caller fills Oficina, ConsecutivoGuia, Estado, Observacion and
 * UsuarioRegistro, calls one of the three AdicionarObservacion variants, and then reads Codigo and
 * FechaRegistro, which the insert writes back. The transactional overload runs on the caller's
 * connection and transaction and leaves commit and close to the caller; the other write methods
 * open and close a connection of their own. Dispatch and bag observations take every value as
 * arguments instead of from the fields.
 */
using System;
using System.Data;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;
using BRIDEVEL.Utilidades;
using BRIDEVEL.Clases.Administracion;

namespace BRIDEVEL.Clases.Envios
{
    /// <summary>
    /// Summary description for ObservacionGuia
    /// </summary>
    public class ObservacionGuia
    {
        /// <summary>
        /// Backing fields for the properties below; their values are sent unchanged to the stored
        /// procedures, which receive the office as VarChar(6) and the guide number as VarChar(10)
        /// on insert.
        /// </summary>
        private string strCodigoOficina_l, strConsecutivoGuia_l, strObservacion_l;
        private int intCodigoEstado_l, intCodigoObservacion_l, intUsuario_l;
        private DateTime fecFechaObservacion_l;
        private string strPais_l = "";

        #region Propiedades
        public string Oficina
        {
            get
            {
                return strCodigoOficina_l;
            }
            set
            {
                strCodigoOficina_l = value;
            }
        }

        public string ConsecutivoGuia
        {
            get
            {
                return strConsecutivoGuia_l;
            }
            set
            {
                strConsecutivoGuia_l = value;
            }
        }

        public int Estado
        {
            get
            {
                return intCodigoEstado_l;
            }
            set
            {
                intCodigoEstado_l = value;
            }
        }

        public int Codigo
        {
            get
            {
                return intCodigoObservacion_l;
            }
        }

        public DateTime FechaRegistro
        {
            get
            {
                return fecFechaObservacion_l;
            }
            set
            {
                fecFechaObservacion_l = value;
            }
        }

        public int UsuarioRegistro
        {
            get
            {
                return intUsuario_l;
            }
            set
            {
                intUsuario_l = value;
            }
        }

        public string Observacion
        {
            get
            {
                return strObservacion_l;
            }
            set
            {
                strObservacion_l = value;
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, unlike the other string fields.
        /// </summary>
        public string Pais
        {
            get
            {
                return strPais_l;
            }
            set
            {
                strPais_l = value;
            }
        }
        #endregion
        /// <summary>
        /// Leaves every field at its default, so Codigo is 0 and FechaRegistro is DateTime.MinValue
        /// until they are set or written back by an insert.
        /// </summary>
        public ObservacionGuia()
        {
        }
        /// <summary>
        /// M&eacute;todo que graba la observaci&oacute;n de la gu&iacute;a en la base de datos
        /// </summary>

        public void AdicionarObservacion(SqlTransaction objTransaccion_p)
        {
            // The command is bound to the caller's transaction and its connection, so the insert
            // commits or rolls back with the rest of that transaction; the connection must already
            // be open, because this overload never opens or closes it.
            SqlCommand objComandoSql = new SqlCommand("ENV_INSERTAROBSERVACIONGUIA", objTransaccion_p.Connection);
            objComandoSql.Transaction = objTransaccion_p;

            objComandoSql.CommandType = CommandType.StoredProcedure;

            // @CODOBS is an output parameter: the stored procedure returns the new observation's
            // code in it, and it is read only after ExecuteNonQuery.
            SqlParameter objParametroCODOBS = new SqlParameter("@CODOBS", SqlDbType.Int);
            objParametroCODOBS.Direction = ParameterDirection.Output;
            objComandoSql.Parameters.Add(objParametroCODOBS);

            SqlParameter objParametroCODIGO = new SqlParameter("@CODEST", SqlDbType.Int);
            objParametroCODIGO.Value = intCodigoEstado_l;
            objComandoSql.Parameters.Add(objParametroCODIGO);

            // Strings longer than the declared size (6 for the office, 10 for the guide, 5000 for
            // the text) are cut to that size when the parameter is sent.
            SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCODOFI.Value = strCodigoOficina_l;
            objComandoSql.Parameters.Add(objParametroCODOFI);

            SqlParameter objParametroCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            objParametroCONGUI.Value = strConsecutivoGuia_l;
            objComandoSql.Parameters.Add(objParametroCONGUI);

            SqlParameter objParametroOBS = new SqlParameter("@OBS", SqlDbType.VarChar, 5000);
            objParametroOBS.Value = strObservacion_l;
            objComandoSql.Parameters.Add(objParametroOBS);

            SqlParameter objParametroFECREGOBS = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
            // The registration time is never taken from FechaRegistro here. The office is loaded
            // with the open transaction passed along, General.TraerHora is asked for the time of
            // that office's country code, and the result overwrites the field so the caller sees
            // the stored value.
            Oficina objOficina = new Oficina(strCodigoOficina_l, objTransaccion_p);
            fecFechaObservacion_l = General.TraerHora(objOficina.Pais.Codigo);
            objParametroFECREGOBS.Value = fecFechaObservacion_l;
            objComandoSql.Parameters.Add(objParametroFECREGOBS);

            SqlParameter objParametroCODUSU = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            objParametroCODUSU.Value = intUsuario_l;
            objComandoSql.Parameters.Add(objParametroCODUSU);

            // Any SQL error is thrown out of here without touching the transaction, so the caller
            // decides whether to roll it back.
            objComandoSql.ExecuteNonQuery();

            // The output value is converted through its string form; for example, an output of 57
            // becomes "57" and then the int 57 in Codigo.
            intCodigoObservacion_l = Convert.ToInt32(objParametroCODOBS.Value.ToString());
        }

        /// <summary>
        /// M&eacute;todo que graba la observaci&oacute;n de la gu&iacute;a en la base de datos en un proceso fuera de una transacci&oacute;n
        /// </summary>
        public void AdicionarObservacion()
        {
            // Stand-alone variant: it gets its own connection, and the insert takes effect on its
            // own as soon as it runs.
            BDAcceso objConsulta = new BDAcceso();
            SqlConnection objConexion = objConsulta.GetConnectionPVentas();

            SqlCommand objComandoSql = new SqlCommand("ENV_INSERTAROBSERVACIONGUIA", objConexion);

            objComandoSql.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCODOBS = new SqlParameter("@CODOBS", SqlDbType.Int);
            objParametroCODOBS.Direction = ParameterDirection.Output;
            objComandoSql.Parameters.Add(objParametroCODOBS);

            SqlParameter objParametroCODIGO = new SqlParameter("@CODEST", SqlDbType.Int);
            objParametroCODIGO.Value = intCodigoEstado_l;
            objComandoSql.Parameters.Add(objParametroCODIGO);

            SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCODOFI.Value = strCodigoOficina_l;
            objComandoSql.Parameters.Add(objParametroCODOFI);

            SqlParameter objParametroCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            objParametroCONGUI.Value = strConsecutivoGuia_l;
            objComandoSql.Parameters.Add(objParametroCONGUI);

            SqlParameter objParametroOBS = new SqlParameter("@OBS", SqlDbType.VarChar, 5000);
            objParametroOBS.Value = strObservacion_l;
            objComandoSql.Parameters.Add(objParametroOBS);

            SqlParameter objParametroFECREGOBS = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
            // Same time rule as the transactional overload, but the Oficina is built without a
            // transaction.
            fecFechaObservacion_l = General.TraerHora(new Oficina(strCodigoOficina_l).Pais.Codigo);
            objParametroFECREGOBS.Value = fecFechaObservacion_l;
            objComandoSql.Parameters.Add(objParametroFECREGOBS);

            SqlParameter objParametroCODUSU = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            objParametroCODUSU.Value = intUsuario_l;
            objComandoSql.Parameters.Add(objParametroCODUSU);

            // The connection is opened only after every parameter, including the office lookup
            // above, is ready, so it stays open just for the single call.
            objConexion.Open();

            objComandoSql.ExecuteNonQuery();

            objConexion.Close();

            // Output parameters stay readable after the command has finished, so reading @CODOBS
            // after Close still gives the new code.
            intCodigoObservacion_l = Convert.ToInt32(objParametroCODOBS.Value.ToString());
        }

        /// <summary>
        /// Metodo que Guarda el registro en la tabla de observaciones de la guia con el es tado CAMBIO DE ESTADO
        /// </summary>
        public void AdicionarObservacionCambioEstado()
        {
            // Same insert as AdicionarObservacion(); it differs only in where the registration
            // time comes from.
            BDAcceso objConsulta = new BDAcceso();
            SqlConnection objConexion = objConsulta.GetConnectionPVentas();

            SqlCommand objComandoSql = new SqlCommand("ENV_INSERTAROBSERVACIONGUIA", objConexion);

            objComandoSql.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCODOBS = new SqlParameter("@CODOBS", SqlDbType.Int);
            objParametroCODOBS.Direction = ParameterDirection.Output;
            objComandoSql.Parameters.Add(objParametroCODOBS);

            SqlParameter objParametroCODIGO = new SqlParameter("@CODEST", SqlDbType.Int);
            objParametroCODIGO.Value = intCodigoEstado_l;
            objComandoSql.Parameters.Add(objParametroCODIGO);

            SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCODOFI.Value = strCodigoOficina_l;
            objComandoSql.Parameters.Add(objParametroCODOFI);

            SqlParameter objParametroCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            objParametroCONGUI.Value = strConsecutivoGuia_l;
            objComandoSql.Parameters.Add(objParametroCONGUI);

            SqlParameter objParametroOBS = new SqlParameter("@OBS", SqlDbType.VarChar, 5000);
            objParametroOBS.Value = strObservacion_l;
            objComandoSql.Parameters.Add(objParametroOBS);

            SqlParameter objParametroFECREGOBS = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
            // No time is looked up here, unlike the other two variants. FechaRegistro must be
            // assigned before the call, because whatever value it holds is stored as the
            // observation's registration time.
            objParametroFECREGOBS.Value = fecFechaObservacion_l;
            objComandoSql.Parameters.Add(objParametroFECREGOBS);

            SqlParameter objParametroCODUSU = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            objParametroCODUSU.Value = intUsuario_l;
            objComandoSql.Parameters.Add(objParametroCODUSU);

            objConexion.Open();

            objComandoSql.ExecuteNonQuery();

            objConexion.Close();

            // Codigo is refreshed here too, so after any of the three inserts it holds the code
            // returned for the row just written.
            intCodigoObservacion_l = Convert.ToInt32(objParametroCODOBS.Value.ToString());
        }

        /// <summary>
        /// M&eacute;todo que trae las observaciones de las gu&iacute;as.
        /// </summary>
        /// <param name="strOficina_p"></param>
        /// <param name="strGuia_p"></param>
        /// <returns></returns>
        public static DataSet TraerObservacionesGuia(string strOficina_p, string strGuia_p)
        {
            // Static: it needs no instance state, only the office and guide codes.
            BDAcceso objBDAcceso = new BDAcceso();

            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComandoSQL = new SqlCommand("ENV_GETLISTADOOBSERVACIONESGUIA", objConexion);
            objComandoSQL.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCodOfi = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCodOfi.Value = strOficina_p;
            objComandoSQL.Parameters.Add(objParametroCodOfi);

            // The guide number is declared VarChar(50) here, wider than the VarChar(10) used by
            // the inserts.
            SqlParameter objParametroGuia = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            objParametroGuia.Value = strGuia_p;
            objComandoSQL.Parameters.Add(objParametroGuia);

            // SqlDataAdapter.Fill opens the closed connection for the query and closes it again,
            // so no explicit Open or Close is needed.
            SqlDataAdapter objAdaptadorSql = new SqlDataAdapter(objComandoSQL);
            DataSet objDataSet = new DataSet();
            // Rows land in a table named after the stored procedure, and callers must use that
            // table name to find them in the returned DataSet.
            objAdaptadorSql.Fill(objDataSet, "ENV_GETLISTADOOBSERVACIONESGUIA");
            return objDataSet;
        }

        /// <summary>
        /// M&eacute;todo que graba la observaci&oacute;n del despacho en la base de datos
        /// </summary>
        /// <param name="pCodOfi"></param>
        /// <param name="pConDes"></param>
        /// <param name="pCodEst"></param>
        /// <param name="pObs"></param>
        /// <param name="pCodUsu"></param>
        public void AdicionarObservacionDespacho(string pCodOfi, string pConDes, Int32 pCodEst, string pObs, Int32 pCodUsu)
        {
            //Obtiene la conexion con la base de datos
            BDAcceso objConsulta = new BDAcceso();
            // The instance fields are not read here. Only fecFechaObservacion_l is written, so
            // after the call FechaRegistro holds the time used for the dispatch observation.
            SqlConnection objConexion = objConsulta.GetConnectionPVentas();

            //Prepara el comando SQL con el procedimiento almacenado para insertar la observaci&oacute;n
            SqlCommand objComandoSql = new SqlCommand("ENV_INSERTAROBSERVACIONGUIADESPACHO", objConexion);

            objComandoSql.CommandType = CommandType.StoredProcedure;

            //Adiciona los parametros del procedimiento almacenado.
            SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCODOFI.Value = pCodOfi;
            objComandoSql.Parameters.Add(objParametroCODOFI);

            // The dispatch is passed as office plus dispatch number (@CONDES); no guide number is
            // sent.
            SqlParameter objParametroCONDES = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);
            objParametroCONDES.Value = pConDes;
            objComandoSql.Parameters.Add(objParametroCONDES);

            SqlParameter objParametroCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            objParametroCODEST.Value = pCodEst;
            objComandoSql.Parameters.Add(objParametroCODEST);

            SqlParameter objParametroOBS = new SqlParameter("@OBS", SqlDbType.VarChar, 5000);
            objParametroOBS.Value = pObs;
            objComandoSql.Parameters.Add(objParametroOBS);

            SqlParameter objParametroFECREGOBS = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
            // The time comes from General.TraerHora for the country of the office passed in as an
            // argument, not of the Oficina property.
            fecFechaObservacion_l = BRIDEVEL.Utilidades.General.TraerHora(new BRIDEVEL.Clases.Administracion.Oficina(pCodOfi).Pais.Codigo);
            objParametroFECREGOBS.Value = fecFechaObservacion_l;
            objComandoSql.Parameters.Add(objParametroFECREGOBS);

            SqlParameter objParametroCODUSU = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            objParametroCODUSU.Value = pCodUsu;
            objComandoSql.Parameters.Add(objParametroCODUSU);

            //Abre la conexi&oacute;n y ejecuta el comando SQL
            objConexion.Open();

            // Nothing is read back, because there is no output parameter, so this method leaves
            // Codigo unchanged.
            objComandoSql.ExecuteNonQuery();

            objConexion.Close();
        }

        /// <summary>
        /// M&eacute;todo que graba la observaci&oacute;n de la bolsa en la base de datos
        /// </summary>
        /// <param name="pCodOfi"></param>
        /// <param name="pCodBol"></param>
        /// <param name="pCodEst"></param>
        /// <param name="pObs"></param>
        /// <param name="pCodUsu"></param>
        public void AdicionarObservacionBolsa(string pCodOfi, string pCodBol, Int32 pCodEst, string pObs, Int32 pCodUsu, SqlTransaction pTransaction)
        {
            //Prepara el comando SQL con el procedimiento almacenado para insertar la observaci&oacute;n
            SqlCommand objComandoSql = new SqlCommand("ENV_INSERTAROBSERVACIONGUIABOLSA", pTransaction.Connection);

            // Like the transactional guide insert, this runs on the caller's transaction and
            // connection; nothing here opens, closes or commits.
            objComandoSql.CommandType = CommandType.StoredProcedure;

            //Adiciona los par&aacute;metros del procedimiento almacenado.
            SqlParameter objParametroCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCODOFI.Value = pCodOfi;
            objComandoSql.Parameters.Add(objParametroCODOFI);

            // The bag code @CODBOL takes the place of the guide number used by the other inserts.
            SqlParameter objParametroCODBOL = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            objParametroCODBOL.Value = pCodBol;
            objComandoSql.Parameters.Add(objParametroCODBOL);

            SqlParameter objParametroCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            objParametroCODEST.Value = pCodEst;
            objComandoSql.Parameters.Add(objParametroCODEST);

            SqlParameter objParametroOBS = new SqlParameter("@OBS", SqlDbType.VarChar, 5000);
            objParametroOBS.Value = pObs;
            objComandoSql.Parameters.Add(objParametroOBS);

            SqlParameter objParametroFECREGOBS = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
            // The Oficina lookup gets no transaction here, even though the insert itself runs
            // inside one.
            fecFechaObservacion_l = BRIDEVEL.Utilidades.General.TraerHora(new BRIDEVEL.Clases.Administracion.Oficina(pCodOfi).Pais.Codigo);
            objParametroFECREGOBS.Value = fecFechaObservacion_l;
            objComandoSql.Parameters.Add(objParametroFECREGOBS);

            SqlParameter objParametroCODUSU = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            objParametroCODUSU.Value = pCodUsu;
            objComandoSql.Parameters.Add(objParametroCODUSU);

            // The transaction must be assigned before ExecuteNonQuery, because SqlCommand throws
            // when its connection has a pending local transaction that the command does not carry.
            objComandoSql.Transaction = pTransaction;
            objComandoSql.ExecuteNonQuery();
        }


    }


}
