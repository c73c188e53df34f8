/*
 * Writes field-service records and document images through stored procedures on the connection
 * returned by BDAcceso.GetConnectionPVentas. Adicionar and the connection-owning overload of
 * AdicionarImagenDocumento each open their own connection and run one procedure inside a local
 * transaction. They commit and close on success, and on error they roll back, close and rethrow.
 * The other overload runs inside a transaction the caller already holds and leaves commit and
 * close to that caller. Images and signatures arrive as Base64 text and are decoded to bytes while
 * the parameters are built.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;



namespace BraneTro.Clases
{
    /// <summary>
    /// The properties are plain get/set storage with no validation. The static methods below take
    /// their values as parameters and do not read these properties.
    /// </summary>
    public class Servicios
    {
        private int intId;
        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }
        private int intCodigoUsuario;
        public int CodigoUsuario
        {
            get { return intCodigoUsuario; }
            set { intCodigoUsuario = value; }
        }
        private DateTime dtFecha;
        public DateTime Fecha
        {
            get { return dtFecha; }
            set { dtFecha = value; }
        }
        private string strLatitud;
        public string Latitud
        {
            get { return strLatitud; }
            set { strLatitud = value; }
        }
        private string strLongitud;
        public string Longitud
        {
            get { return strLongitud; }
            set { strLongitud = value; }
        }
        private string strEstado;
        public string Estado
        {
            get { return strEstado; }
            set { strEstado = value; }
        }
        private string strCodigo;
        public string Codigo
        {
            get { return strCodigo; }
            set { strCodigo = value; }
        }
        private string srtRecibido;
        public string Recibido
        {
            get { return srtRecibido; }
            set { srtRecibido = value; }
        }
        private string srtImagen;
        public string Imagen
        {
            get { return srtImagen; }
            set { srtImagen = value; }
        }

        private int IntEstados;
        /// <summary>
        /// Estados del Servicio
        /// </summary>
        public int Estados
        {
            get { return IntEstados; }
            set { IntEstados = value; }
        }

        /// <summary>
        /// Inserts one service row through SEG_INSERTARSERVICIO. Imagen and Firma are optional, and
        /// when either is null its parameter is not sent at all. All parameters are built before
        /// the connection opens. A malformed Base64 string therefore throws FormatException while
        /// no transaction exists, and the catch only closes the connection and rethrows.
        /// </summary>
        public static void Adicionar(int IdUsuario, DateTime Fecha, string Latitud, string Longitud, string Estado, string Codigo, int Estados, string Imagen, string Firma)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objBDConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand cmComando = new SqlCommand("SEG_INSERTARSERVICIO", objBDConexion);
            SqlTransaction objTransaccion = null;
            try
            {
                cmComando.CommandType = CommandType.StoredProcedure;
                SqlParameter parCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                parCODUSU.Value = IdUsuario;
                cmComando.Parameters.Add(parCODUSU);
                SqlParameter parFECHA = new SqlParameter("@FECHA", SqlDbType.DateTime);
                parFECHA.Value = Fecha;
                cmComando.Parameters.Add(parFECHA);
                // The text values are declared as NVarChar of size 50, so longer values are cut to
                // 50 characters when sent.
                SqlParameter parLATITUD = new SqlParameter("@LATITUD", SqlDbType.NVarChar, 50);
                parLATITUD.Value = Latitud;
                cmComando.Parameters.Add(parLATITUD);
                SqlParameter parLONGITUD = new SqlParameter("@LONGITUD", SqlDbType.NVarChar, 50);
                parLONGITUD.Value = Longitud;
                cmComando.Parameters.Add(parLONGITUD);
                SqlParameter parESTADO = new SqlParameter("@ESTADO", SqlDbType.NVarChar, 50);
                parESTADO.Value = Estado;
                cmComando.Parameters.Add(parESTADO);
                SqlParameter parCODIGO = new SqlParameter("@CODIGO", SqlDbType.NVarChar, 50);
                parCODIGO.Value = Codigo;
                cmComando.Parameters.Add(parCODIGO);
                SqlParameter parESTADOS = new SqlParameter("@ESTADOS", SqlDbType.Int);
                parESTADOS.Value = Estados;
                cmComando.Parameters.Add(parESTADOS);

                if (Imagen != null)
                {
                    SqlParameter parIMGWEB = new SqlParameter("@IMGWEB", SqlDbType.Image);
                    parIMGWEB.Value = Base64ToBytes(Imagen);
                    cmComando.Parameters.Add(parIMGWEB);
                }
                if (Firma != null)
                {
                    SqlParameter parFIRMA = new SqlParameter("@FIRMA", SqlDbType.Image);
                    parFIRMA.Value = Base64ToBytes(Firma);
                    cmComando.Parameters.Add(parFIRMA);
                }

                // The transaction has to be started after Open and assigned to the command before
                // ExecuteNonQuery. SqlCommand refuses to run on a connection that has a pending
                // local transaction unless that transaction is assigned to it.
                objBDConexion.Open();
                objTransaccion = objBDConexion.BeginTransaction();
                cmComando.Transaction = objTransaccion;
                cmComando.ExecuteNonQuery();
                objTransaccion.Commit();
                objBDConexion.Close();
            }
            catch (Exception objError)
            {
                // objTransaccion is still null when the failure happened before BeginTransaction,
                // such as during decoding or Open, so there is nothing to roll back then.
                if (objTransaccion != null)
                    objTransaccion.Rollback();
                objBDConexion.Close();
                throw objError;
            }
        }
        /// <summary>
        /// Adiciona la imagen de un documento dentro de una transaccion existente
        /// </summary>
        /// <param name="intIdentidad"> Identidad del documento</param>
        /// <param name="intTipoNota"> Tipo de nota</param>
        /// <param name="strObservacion">Observación del Usuario</param>
        /// <param name="intCodusu">Codigo UsUario</param>
        /// <param name="Latitud">Latitud del Usuario</param>
        /// <param name="Longitud">longitud del usuario</param>
        /// <param name="intTipoProceso">Proceso que se esta usando</param>
        /// <param name="Imagen">Imagen</param>
        public static void AdicionarImagenDocumento(SqlTransaction objTransaccion_p, long intIdentidad, int intTipoNota, string strObservacion, int intCodusu, string Latitud, string Longitud, int intTipoProceso, string Imagen)
        {
            // The command borrows the caller's connection and transaction. This overload never
            // opens, commits or closes them, so the connection must already be open and the caller
            // commits once all its steps succeed.
            SqlCommand comando = new SqlCommand("get_Insertar_Notas_Imagenes", objTransaccion_p.Connection);
            comando.Transaction = objTransaccion_p;
            try
            {
                comando.CommandType = CommandType.StoredProcedure;
                SqlParameter parID = new SqlParameter("@ID", SqlDbType.Int);
                parID.Direction = ParameterDirection.Output;
                comando.Parameters.Add(parID);
                SqlParameter parIDDOC = new SqlParameter("@IDENTIDAD", SqlDbType.BigInt);
                parIDDOC.Value = intIdentidad;
                comando.Parameters.Add(parIDDOC);
                SqlParameter parTIPONOTA = new SqlParameter("@IDTIPONOTA", SqlDbType.Int);
                parTIPONOTA.Value = intTipoNota;
                comando.Parameters.Add(parTIPONOTA);
                SqlParameter parOBS = new SqlParameter("@OBS", SqlDbType.VarChar, 250);
                parOBS.Value = strObservacion;
                comando.Parameters.Add(parOBS);
                SqlParameter parCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                parCODUSU.Value = intCodusu;
                comando.Parameters.Add(parCODUSU);
                SqlParameter parLATITUD = new SqlParameter("@LATITUD", SqlDbType.NVarChar, 50);
                parLATITUD.Value = Latitud;
                comando.Parameters.Add(parLATITUD);
                SqlParameter parLONGITUD = new SqlParameter("@LONGITUD", SqlDbType.NVarChar, 50);
                parLONGITUD.Value = Longitud;
                comando.Parameters.Add(parLONGITUD);
                SqlParameter parTIPOPROCESO = new SqlParameter("@IDTIPOPROCESO", SqlDbType.Int);
                parTIPOPROCESO.Value = intTipoProceso;
                comando.Parameters.Add(parTIPOPROCESO);
                // When Imagen is null, @IMAGEN is left out of the call.
                if (Imagen != null)
                {
                    SqlParameter parIMAGEN = new SqlParameter("@IMAGEN", SqlDbType.Image);
                    parIMAGEN.Value = Base64ToBytes(Imagen);
                    comando.Parameters.Add(parIMAGEN);
                }
                comando.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                // A failure here, including a bad Base64 image, rolls back the caller's whole
                // transaction before rethrowing. Earlier work in that transaction is undone, and
                // the caller must not commit it afterwards.
                comando.Transaction.Rollback();
                throw err;
            }
        }

        /// <summary>
        /// Adiciona la imagen de un documento
        /// </summary>
        /// <param name="intIdentidad"> Identidad del documento</param>
        /// <param name="intTipoNota"> Tipo de nota</param>
        /// <param name="strObservacion">Observación del Usuario</param>
        /// <param name="intCodusu">Codigo UsUario</param>
        /// <param name="Latitud">Latitud del Usuario</param>
        /// <param name="Longitud">longitud del usuario</param>
        /// <param name="intTipoProceso">Proceso que se esta usando</param>
        /// <param name="Imagen">Imagen</param>
        public static void AdicionarImagenDocumento(long intIdentidad, int intTipoNota, string strObservacion, int intCodusu, string Latitud, string Longitud, int intTipoProceso, string Imagen)
        {
            // Performs the same insert as the overload above, but self-contained. It opens its own
            // connection and transaction, so the note and image are committed on their own, apart
            // from any other work.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objBDConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand cmComando = new SqlCommand("get_Insertar_Notas_Imagenes", objBDConexion);
            SqlTransaction objTransaccion = null;
            try
            {
                cmComando.CommandType = CommandType.StoredProcedure;
                SqlParameter parID = new SqlParameter("@ID", SqlDbType.Int);
                parID.Direction = ParameterDirection.Output;
                cmComando.Parameters.Add(parID);
                SqlParameter parIDDOC = new SqlParameter("@IDENTIDAD", SqlDbType.BigInt);
                parIDDOC.Value = intIdentidad;
                cmComando.Parameters.Add(parIDDOC);
                SqlParameter parTIPONOTA = new SqlParameter("@IDTIPONOTA", SqlDbType.Int);
                parTIPONOTA.Value = intTipoNota;
                cmComando.Parameters.Add(parTIPONOTA);
                SqlParameter parOBS = new SqlParameter("@OBS", SqlDbType.VarChar, 250);
                parOBS.Value = strObservacion;
                cmComando.Parameters.Add(parOBS);
                SqlParameter parCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                parCODUSU.Value = intCodusu;
                cmComando.Parameters.Add(parCODUSU);
                SqlParameter parLATITUD = new SqlParameter("@LATITUD", SqlDbType.NVarChar, 50);
                parLATITUD.Value = Latitud;
                cmComando.Parameters.Add(parLATITUD);
                SqlParameter parLONGITUD = new SqlParameter("@LONGITUD", SqlDbType.NVarChar, 50);
                parLONGITUD.Value = Longitud;
                cmComando.Parameters.Add(parLONGITUD);
                SqlParameter parTIPOPROCESO = new SqlParameter("@IDTIPOPROCESO", SqlDbType.Int);
                parTIPOPROCESO.Value = intTipoProceso;
                cmComando.Parameters.Add(parTIPOPROCESO);
                if (Imagen != null)
                {
                    SqlParameter parIMAGEN = new SqlParameter("@IMAGEN", SqlDbType.Image);
                    parIMAGEN.Value = Base64ToBytes(Imagen);
                    cmComando.Parameters.Add(parIMAGEN);
                }
                // Opening, beginning the transaction and attaching it follow the same order as in
                // Adicionar. A failure before BeginTransaction leaves objTransaccion null, so the
                // catch skips the rollback.
                objBDConexion.Open();
                objTransaccion = objBDConexion.BeginTransaction();
                cmComando.Transaction = objTransaccion;
                cmComando.ExecuteNonQuery();
                objTransaccion.Commit();
                objBDConexion.Close();
            }
            catch (Exception err)
            {
                if (objTransaccion != null)
                    objTransaccion.Rollback();
                objBDConexion.Close();
                throw err;
            }
        }
        /// <summary>
        /// Decodes standard Base64 text to the raw bytes that the Image parameters carry. Invalid
        /// text throws FormatException and null throws ArgumentNullException, which is why each
        /// caller checks for null first.
        /// </summary>
        private static byte[] Base64ToBytes(string base64String)
        {
            byte[] Imagen = Convert.FromBase64String(base64String);
            return Imagen;
        }
    }
}
