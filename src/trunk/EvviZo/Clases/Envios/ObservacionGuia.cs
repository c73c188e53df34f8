/*
 * Holds one observation attached to a guide, identified by office code and consecutive, and writes
 * it to the database through the stored procedure ENV_INSERTAROBSERVACIONGUIA. The insert can run
 * inside a caller's SqlTransaction or on a connection opened from BDAcceso. Callers fill Oficina,
 * ConsecutivoGuia, Estado, Observacion and UsuarioRegistro before calling an insert method. Most
 * insert paths stamp the registration time from General.TraerHora for the office's country. After
 * an insert that reads @CODOBS back, Codigo holds the new code. The static TraerObservacionesGuia
 * lists a guide's observations, while the despacho and bolsa inserts take their values from
 * arguments instead of the instance fields.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BraneTro.Clases.Administracion;
using BRIDEVEL.Componentes.BD;
using BraneTro.Utilidades;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Descripción breve de ObservacionGuia.
    /// </summary>
    public class ObservacionGuia
    {
        private string strCodigoOficina_l;
        private string strConsecutivoGuia_l;
        private int intCodigoEstado_l;
        private int intCodigoObservacion_l;
        /// <summary>
        /// Overwritten with the office-country time by every insert except
        /// AdicionarObservacionCambioEstado, which sends the value unchanged.
        /// </summary>
        private DateTime fecFechaObservacion_l;
        private string strObservacion_l;
        private int intUsuario_l;
        private string strPais_l;

        #region Propiedades
        /// <summary>
        /// Oficina a la que se asocia la observación
        /// </summary>
        public string Oficina
        {
            get{return this.strCodigoOficina_l;}
            set{this.strCodigoOficina_l = value;}
        }

        /// <summary>
        /// Código de Guía Maestra a la que se asocia la observación
        /// </summary>
        public string ConsecutivoGuia
        {
            get{ return this.strConsecutivoGuia_l;}
            set{this.strConsecutivoGuia_l = value;}
        }

        /// <summary>
        /// Código del Estado del que se hace la observación
        /// </summary>
        public int Estado
        {
            get{return this.intCodigoEstado_l;}
            set{this.intCodigoEstado_l = value;}
        }

        /// <summary>
        /// Código de la observación.
        /// </summary>
        public int Codigo
        {
            // There is no setter; the value comes only from the database through
            // AdicionarObservacion (both overloads) or AdicionarObservacionCambioEstado.
            get{return this.intCodigoObservacion_l;}
        }

        /// <summary>
        /// Fecha en la que se registra la oblservación
        /// </summary>
        public DateTime FechaRegistro
        {
            get{return this.fecFechaObservacion_l;}
            // Most insert methods replace whatever is set here. AdicionarObservacionCambioEstado
            // sends it as given, so set it before calling that method. Left at the default
            // DateTime.MinValue, it lies below the SQL Server datetime range and the call fails.
            set{this.fecFechaObservacion_l = value;} 
        }

        /// <summary>
        /// Código del usuario que realiza la observación
        /// </summary>
        public int UsuarioRegistro
        {
            get{return this.intUsuario_l;}
            set{this.intUsuario_l = value;}
        }

        /// <summary>
        /// Descripción de la observación
        /// </summary>
        public string Observacion
        {
            get{return this.strObservacion_l;}
            set{this.strObservacion_l = value;}
        }
        /// <summary>
        /// Propiedad de País a la que pertenece la oficina destino
        /// </summary>
        public string Pais
        {
            set { this.strPais_l = value; }
            get { return this.strPais_l; }
        }
        #endregion

        #region Constructores

        /// <summary>
        /// Constructor para inicializar una nueva instancia de la clase ObservacionGuia.
        /// </summary>
        public ObservacionGuia()
        {

        }

        #endregion

        #region Métodos Públicos
        /// <summary>
        /// Método para adicionar una nueva observación.
        /// </summary>
        /// <param name="objTransaccion_p">Dependiendo de la ubicación de la observación
        /// un objeto SqlTransaction o Transacción.</param>
        public void AdicionarObservacion(SqlTransaction objTransaccion_p)
        {
			// The command uses the transaction's connection, which must already be open. Commit,
			// rollback and closing stay with the caller.
			SqlCommand objComando_l=new SqlCommand("ENV_INSERTAROBSERVACIONGUIA", objTransaccion_p.Connection);
			// SqlClient requires a command on a connection with a pending local transaction to be
			// enlisted in it; without this, ExecuteNonQuery throws.
			objComando_l.Transaction = objTransaccion_p;
			objComando_l.CommandType=CommandType.StoredProcedure;

			// Output only: the procedure supplies the new observation code, which is read back
			// after execution.
			SqlParameter pmtCodigoObservacion_l=new SqlParameter("@CODOBS",SqlDbType.Int);
			pmtCodigoObservacion_l.Direction=ParameterDirection.Output;
			objComando_l.Parameters.Add(pmtCodigoObservacion_l);

			SqlParameter pmtCodigoEstado_l=new SqlParameter("@CODEST",SqlDbType.Int);
			pmtCodigoEstado_l.Value=this.intCodigoEstado_l;
			objComando_l.Parameters.Add(pmtCodigoEstado_l);

			// SqlParameter truncates variable-length values to Size. For example, a 12-character
			// guide consecutive reaches @CONGUI as its first 10 characters, and an office code is
			// cut to 6.
			SqlParameter pmtCodigoOficina_l=new SqlParameter("@CODOFI",SqlDbType.VarChar,6);
			pmtCodigoOficina_l.Value=this.strCodigoOficina_l;
			objComando_l.Parameters.Add(pmtCodigoOficina_l);

			SqlParameter pmtConsecutivoGuia_l=new SqlParameter("@CONGUI",SqlDbType.VarChar,10);
			pmtConsecutivoGuia_l.Value=this.strConsecutivoGuia_l;
			objComando_l.Parameters.Add(pmtConsecutivoGuia_l);

			// Observation text longer than 5000 characters is truncated to that length.
			SqlParameter pmtObservacion_l=new SqlParameter("@OBS",SqlDbType.VarChar,5000);
			pmtObservacion_l.Value=this.strObservacion_l;
			objComando_l.Parameters.Add(pmtObservacion_l);

            SqlParameter pmtFechaObservacion_l = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
            // The office lookup is given the same transaction, so it runs on the transaction's
            // connection. Its country code selects the local time passed to TraerHora.
            Oficina objOficina_l = new Oficina(strCodigoOficina_l, objTransaccion_p);
            // The time is stored in the field as well as the parameter, so FechaRegistro shows
            // exactly what was saved.
            fecFechaObservacion_l = General.TraerHora(objOficina_l.Pais.Codigo);
            pmtFechaObservacion_l.Value = fecFechaObservacion_l;
			objComando_l.Parameters.Add(pmtFechaObservacion_l);

			// The user code is sent as SmallInt, so only values from -32768 to 32767 can be
			// converted.
			SqlParameter pmtCodigoUsuario_l=new SqlParameter("@CODUSU",SqlDbType.SmallInt);
			pmtCodigoUsuario_l.Value=this.intUsuario_l;
			objComando_l.Parameters.Add(pmtCodigoUsuario_l);

			objComando_l.ExecuteNonQuery();
            // The output is read through ToString. If the procedure leaves @CODOBS as NULL, the
            // string is empty and Convert.ToInt32 throws a FormatException.
            this.intCodigoObservacion_l = Convert.ToInt32(pmtCodigoObservacion_l.Value.ToString());
		}

        /// <summary>
        /// Método para adicionar una nueva observación.
        /// </summary>
        public void AdicionarObservacion()
        {
            //Crear la conexión
            BDAcceso objAcceso_l = new BDAcceso();
            // This overload works outside any transaction, on its own connection.
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();

            SqlCommand objComando_l = new SqlCommand("ENV_INSERTAROBSERVACIONGUIA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter pmtCodigoObservacion_l = new SqlParameter("@CODOBS", SqlDbType.Int);
            pmtCodigoObservacion_l.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(pmtCodigoObservacion_l);

            SqlParameter pmtCodigoEstado_l = new SqlParameter("@CODEST", SqlDbType.Int);
            pmtCodigoEstado_l.Value = this.intCodigoEstado_l;
            objComando_l.Parameters.Add(pmtCodigoEstado_l);

            SqlParameter pmtCodigoOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pmtCodigoOficina_l.Value = this.strCodigoOficina_l;
            objComando_l.Parameters.Add(pmtCodigoOficina_l);

            SqlParameter pmtConsecutivoGuia_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            pmtConsecutivoGuia_l.Value = this.strConsecutivoGuia_l;
            objComando_l.Parameters.Add(pmtConsecutivoGuia_l);

            SqlParameter pmtObservacion_l = new SqlParameter("@OBS", SqlDbType.VarChar, 5000);
            pmtObservacion_l.Value = this.strObservacion_l;
            objComando_l.Parameters.Add(pmtObservacion_l);

            SqlParameter pmtFechaObservacion_l = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
            // Uses the Oficina constructor without a transaction, before the connection below is
            // opened.
            Oficina objOficina_l = new Oficina(strCodigoOficina_l);
            fecFechaObservacion_l = General.TraerHora(objOficina_l.Pais.Codigo);
            pmtFechaObservacion_l.Value = fecFechaObservacion_l;
            objComando_l.Parameters.Add(pmtFechaObservacion_l);

            SqlParameter pmtCodigoUsuario_l = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            pmtCodigoUsuario_l.Value = this.intUsuario_l;
            objComando_l.Parameters.Add(pmtCodigoUsuario_l);

            // The connection is opened only after the parameters and the office lookup are ready,
            // and it is closed right after the single call.
            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();
            // Output parameter values stay readable after the connection is closed.
            this.intCodigoObservacion_l = Convert.ToInt32(pmtCodigoObservacion_l.Value.ToString());
        }

        public void AdicionarObservacionCambioEstado()
        {
            //Crear la conexión
            BDAcceso objAcceso_l = new BDAcceso();
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();

            SqlCommand objComando_l = new SqlCommand("ENV_INSERTAROBSERVACIONGUIA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter pmtCodigoObservacion_l = new SqlParameter("@CODOBS", SqlDbType.Int);
            pmtCodigoObservacion_l.Direction = ParameterDirection.Output;
            objComando_l.Parameters.Add(pmtCodigoObservacion_l);

            SqlParameter pmtCodigoEstado_l = new SqlParameter("@CODEST", SqlDbType.Int);
            pmtCodigoEstado_l.Value = this.intCodigoEstado_l;
            objComando_l.Parameters.Add(pmtCodigoEstado_l);

            SqlParameter pmtCodigoOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pmtCodigoOficina_l.Value = this.strCodigoOficina_l;
            objComando_l.Parameters.Add(pmtCodigoOficina_l);

            SqlParameter pmtConsecutivoGuia_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            pmtConsecutivoGuia_l.Value = this.strConsecutivoGuia_l;
            objComando_l.Parameters.Add(pmtConsecutivoGuia_l);

            SqlParameter pmtObservacion_l = new SqlParameter("@OBS", SqlDbType.VarChar, 5000);
            pmtObservacion_l.Value = this.strObservacion_l;
            objComando_l.Parameters.Add(pmtObservacion_l);

            // No TraerHora call here; FechaRegistro must hold a valid date before this method
            // runs.
            SqlParameter pmtFechaObservacion_l = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
            pmtFechaObservacion_l.Value = fecFechaObservacion_l;
            objComando_l.Parameters.Add(pmtFechaObservacion_l);

            SqlParameter pmtCodigoUsuario_l = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            pmtCodigoUsuario_l.Value = this.intUsuario_l;
            objComando_l.Parameters.Add(pmtCodigoUsuario_l);

            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();
            this.intCodigoObservacion_l = Convert.ToInt32(pmtCodigoObservacion_l.Value.ToString());
        }

        /// <summary>
        /// Método que trae todas las observaciones una guía.
        /// </summary>
        /// <param name="strOficina_p">Código de la oficina a la que pertence la Guía.
        /// Consecutivo de la guía.</param>
        /// <returns>Dataset de Observaciones</returns>
        public static DataSet TraerObservacionesGuia(string strOficina_p, string strGuia_p)
        {
            //Crear la conexión
            BDAcceso objAcceso_l = new BDAcceso();
            // Static, so it uses no instance state; each call opens its own connection.
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();

            SqlCommand objComando_l = new SqlCommand("ENV_GETLISTADOOBSERVACIONESGUIA", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter pmtCodigoOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pmtCodigoOficina_l.Value = strOficina_p;
            objComando_l.Parameters.Add(pmtCodigoOficina_l);

            // Here @CONGUI accepts up to 50 characters, while the inserts cut it to 10.
            SqlParameter pmtGuia_l = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            pmtGuia_l.Value = strGuia_p;
            objComando_l.Parameters.Add(pmtGuia_l);

            // Fill opens and closes the connection itself, because the connection is still closed
            // at this point.
            SqlDataAdapter objAdaptadorPagos_l = new SqlDataAdapter(objComando_l);
            DataSet dstObservaciones_l = new DataSet();
            // The result table is named after the procedure, so callers index the DataSet by that
            // name.
            objAdaptadorPagos_l.Fill(dstObservaciones_l, "ENV_GETLISTADOOBSERVACIONESGUIA");

            return dstObservaciones_l;
        }


        /// <summary>
        /// Método para guardar la observación del despacho
        /// </summary>
        /// <param name="pCodOfi">Código de la Oficina</param>
        /// <param name="pConDes">Consecutivo Despacho</param>
        /// <param name="pCodEst">Código del estado</param>
        /// <param name="pObs">Observación</param>
        /// <param name="pCodUsu">Código del usuario</param>
        public void AdicionarObservacionDespacho(string pCodOfi, string pConDes, int pCodEst, string pObs, int pCodUsu)
        {
            //Crear la conexión
            BDAcceso objAcceso_l = new BDAcceso();
            // Writes through a different procedure, ENV_INSERTAROBSERVACIONGUIADESPACHO, using
            // only the arguments. Oficina, ConsecutivoGuia, Estado and Observacion on the instance
            // are neither read nor changed.
            SqlConnection objConexion_l = objAcceso_l.GetConnectionPVentas();

            SqlCommand objComando_l = new SqlCommand("ENV_INSERTAROBSERVACIONGUIADESPACHO", objConexion_l);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter pmtCodigoOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pmtCodigoOficina_l.Value = pCodOfi;
            objComando_l.Parameters.Add(pmtCodigoOficina_l);

            // The despacho consecutive goes in @CONDES with up to 50 characters.
            SqlParameter pmtConsecutivoGuia_l = new SqlParameter("@CONDES", SqlDbType.VarChar, 50);
            pmtConsecutivoGuia_l.Value = pConDes;
            objComando_l.Parameters.Add(pmtConsecutivoGuia_l);

            SqlParameter pmtCodigoEstado_l = new SqlParameter("@CODEST", SqlDbType.Int);
            pmtCodigoEstado_l.Value = pCodEst;
            objComando_l.Parameters.Add(pmtCodigoEstado_l);

            SqlParameter pmtObservacion_l = new SqlParameter("@OBS", SqlDbType.VarChar, 5000);
            pmtObservacion_l.Value = pObs;
            objComando_l.Parameters.Add(pmtObservacion_l);

            // The office's country time is also written to the instance field, so FechaRegistro
            // changes as a side effect of this call.
            SqlParameter pmtFechaObservacion_l = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
            Oficina objOficina_l = new Oficina(pCodOfi);
            fecFechaObservacion_l = General.TraerHora(objOficina_l.Pais.Codigo);
            pmtFechaObservacion_l.Value = fecFechaObservacion_l;
            objComando_l.Parameters.Add(pmtFechaObservacion_l);

            SqlParameter pmtCodigoUsuario_l = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            pmtCodigoUsuario_l.Value = pCodUsu;
            objComando_l.Parameters.Add(pmtCodigoUsuario_l);

            // No output parameter is declared, so Codigo keeps its earlier value after this
            // insert.
            objConexion_l.Open();
            objComando_l.ExecuteNonQuery();
            objConexion_l.Close();
        }

        /// <summary>
        /// Método para guardar la observación de la Bolsa
        /// </summary>
        /// <param name="pCodOfi">Código de la Oficina</param>
        /// <param name="pCodBol">Código de la Bolsa</param>
        /// <param name="pCodEst">Código del estado</param>
        /// <param name="pObs">Observación</param>
        /// <param name="pCodUsu">Codigo del usuario</param>
        /// <param name="pTransaction">Transacción</param>
        public void AdicionarObservacionBolsa(string pCodOfi, string pCodBol, int pCodEst, string pObs, int pCodUsu, SqlTransaction pTransaction)
        {
            // Runs on the caller's transaction connection, which must be open. Committing and
            // closing stay with the caller.
            SqlCommand objComando_l = new SqlCommand("ENV_INSERTAROBSERVACIONGUIABOLSA", pTransaction.Connection);
            objComando_l.CommandType = CommandType.StoredProcedure;

            SqlParameter pmtCodigoOficina_l = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            pmtCodigoOficina_l.Value = pCodOfi;
            objComando_l.Parameters.Add(pmtCodigoOficina_l);

            // The bolsa code travels in @CODBOL with up to 50 characters.
            SqlParameter pmtConsecutivoGuia_l = new SqlParameter("@CODBOL", SqlDbType.VarChar, 50);
            pmtConsecutivoGuia_l.Value = pCodBol;
            objComando_l.Parameters.Add(pmtConsecutivoGuia_l);

            SqlParameter pmtCodigoEstado_l = new SqlParameter("@CODEST", SqlDbType.Int);
            pmtCodigoEstado_l.Value = pCodEst;
            objComando_l.Parameters.Add(pmtCodigoEstado_l);

            SqlParameter pmtObservacion_l = new SqlParameter("@OBS", SqlDbType.VarChar, 5000);
            pmtObservacion_l.Value = pObs;
            objComando_l.Parameters.Add(pmtObservacion_l);

            SqlParameter pmtFechaObservacion_l = new SqlParameter("@FECREGOBS", SqlDbType.DateTime);
            // Looks up the office with the constructor that takes no transaction, unlike the
            // transactional AdicionarObservacion overload.
            Oficina objOficina_l = new Oficina(pCodOfi);
            fecFechaObservacion_l = General.TraerHora(objOficina_l.Pais.Codigo);
            pmtFechaObservacion_l.Value = fecFechaObservacion_l;
            objComando_l.Parameters.Add(pmtFechaObservacion_l);

            SqlParameter pmtCodigoUsuario_l = new SqlParameter("@CODUSU", SqlDbType.SmallInt);
            pmtCodigoUsuario_l.Value = pCodUsu;
            objComando_l.Parameters.Add(pmtCodigoUsuario_l);

            // Enlisting only has to happen before ExecuteNonQuery; its place after the parameter
            // setup makes no difference.
            objComando_l.Transaction = pTransaction;
            // As in the despacho insert, nothing is read back, so Codigo is left unchanged.
            objComando_l.ExecuteNonQuery();
        }

        #endregion
    }
}
