/*
 * Wraps database calls for school-transport data. Every public method creates a fresh connection
 * from BDAcceso.GetConnectionPVentas and sends a single stored procedure call or inline query. It
 * then either returns the rows in a new DataSet or writes inside a transaction. Methods share no
 * connection, command or field, so they can be called in any order and each call stands alone. The
 * student-state writer also converts Base64 image text to bytes through Base64ToBytes before
 * sending it, and the four properties keep values on an instance while every method takes what it
 * sends as arguments.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data;

namespace BraneTro.Clases
{
    /// <summary>
    /// Instance methods here read and return DataSets, while AdicionarAgenda, AdicionarQR and
    /// AdicionarToken are static and return nothing, so they are called on the type rather than on
    /// an object.
    /// </summary>
    public class Colegios
    {
        /// <summary>
        /// Backing field for CodigoUsuario; a method parameter with the same name, as in
        /// ListadoAgenda, hides this field inside that method.
        /// </summary>
        private int intUsuario;

        public int CodigoUsuario
        {
            get { return intUsuario; }
            set { intUsuario = value; }
        }

        /// <summary>
        /// Backing field for TerceroEstudiante; TraerGeoreferenciaEstudiantes and
        /// ActualizarEstadoEstudiante declare a parameter of the same name, so they send their
        /// argument, not this value.
        /// </summary>
        private int intTerceroEstudiante;

        public int TerceroEstudiante
        {
            get { return intTerceroEstudiante; }
            set { intTerceroEstudiante = value; }
        }

        private int intTerceroMonitor;

        public int TerceroMonitor
        {
            get { return intTerceroMonitor; }
            set { intTerceroMonitor = value; }
        }

        private int intRuta;

        public int Ruta
        {
            get { return intRuta; }
            set { intRuta = value; }
        }

        /// <summary>
        /// Runs get_GeoreferenciaMonitores for one user code and returns whatever result sets it
        /// produces; a DataSet filled from a procedure names its tables Table, Table1 and so on in
        /// result order.
        /// </summary>
        public DataSet TraerGeorefenciacionMonitor(int idUsuario)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_GeoreferenciaMonitores", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;

            dcmSql1.CommandType = CommandType.StoredProcedure;
            SqlParameter prmNit1 = new SqlParameter("@codusu", SqlDbType.Int);
            prmNit1.Value = idUsuario;
            dcmSql1.Parameters.Add(prmNit1);

            // Opening before Fill means the adapter leaves the connection open afterwards, so the
            // finally block is what closes it, including when Fill throws.
            CnnSql.Open();
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            try { adpt1.Fill(dts); } finally { CnnSql.Close(); }
            return dts;
        }

        public DataSet TraerGeoreferenciaEstudiantes(int intTerceroEstudiante)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_GeoreferenciaEstudiantes", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;
          
            SqlParameter prmNit1 = new SqlParameter("@idTerceroEstudiante", SqlDbType.Int);
            prmNit1.Value = intTerceroEstudiante;
            dcmSql1.Parameters.Add(prmNit1);

            CnnSql.Open();
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            try { adpt1.Fill(dts); } finally { CnnSql.Close(); }
            return dts;
        }

        /// <summary>
        /// Filters by monitor and route, with an optional hour text; all three values go to
        /// get_ListaEstudiante as parameters.
        /// </summary>
        public DataSet ListaEstudiantes(int intTerceroMonitor, int intRuta, string strHora = null)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_ListaEstudiante", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;
            SqlParameter prmNit1 = new SqlParameter("@ID_TERCEROMONITOR", SqlDbType.Int);
            prmNit1.Value = intTerceroMonitor;
            dcmSql1.Parameters.Add(prmNit1);

            SqlParameter prRuta = new SqlParameter("@ID_RUTA", SqlDbType.Int);
            prRuta.Value = intRuta;
            dcmSql1.Parameters.Add(prRuta);

            // No size is given, so the size follows the length of the string supplied. When
            // strHora is left at its default null, the Value is a CLR null rather than
            // DBNull.Value, and ADO.NET treats such a parameter as not supplied, so the procedure
            // uses its own default for @HORA or reports it missing.
            SqlParameter prHora = new SqlParameter("@HORA", SqlDbType.VarChar);
            prHora.Value = strHora;
            dcmSql1.Parameters.Add(prHora);

            CnnSql.Open();
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            try { adpt1.Fill(dts); } finally { CnnSql.Close(); }
            return dts;
        }

        /// <summary>
        /// Routes tied to one monitor, read through get_ListaRutaMonitor with the same open, fill
        /// and close-in-finally steps.
        /// </summary>
        public DataSet ListaRutasMonitor(int intTerceroMonitor)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_ListaRutaMonitor", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;

            SqlParameter prmNit1 = new SqlParameter("@ID_TERCEROMONITOR", SqlDbType.Int);
            prmNit1.Value = intTerceroMonitor;
            dcmSql1.Parameters.Add(prmNit1);

            CnnSql.Open();
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            try { adpt1.Fill(dts); } finally { CnnSql.Close(); }
            return dts;
        }

        /// <summary>
        /// Takes the same monitor id as ListaRutasMonitor but sends it to a different procedure,
        /// get_ListaRutaReserva.
        /// </summary>
        public DataSet ListaRutasDisponiblesMonitor(int intTerceroMonitor)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_ListaRutaReserva", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;

            SqlParameter prmNit1 = new SqlParameter("@ID_TERCEROMONITOR", SqlDbType.Int);
            prmNit1.Value = intTerceroMonitor;
            dcmSql1.Parameters.Add(prmNit1);

            CnnSql.Open();
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            try { adpt1.Fill(dts); } finally { CnnSql.Close(); }
            return dts;
        }

        public DataSet ListaEstudiantesPapa(int intTerceroPapa)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_ListEstudiantesPorPapa", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;
            SqlParameter prmNit1 = new SqlParameter("@IdTerceroPadre", SqlDbType.Int);
            prmNit1.Value = intTerceroPapa;
            dcmSql1.Parameters.Add(prmNit1);

            CnnSql.Open();
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            try { adpt1.Fill(dts); } finally { CnnSql.Close(); }
            return dts;
        }

        public DataSet ListaMonitoresPapa(int intIdRuta)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_ListaMonitores", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;
            SqlParameter prmNit1 = new SqlParameter("@ID_RUTA", SqlDbType.Int);
            prmNit1.Value = intIdRuta;
            dcmSql1.Parameters.Add(prmNit1);

            CnnSql.Open();
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            try { adpt1.Fill(dts); } finally { CnnSql.Close(); }
            return dts;
        }

        public DataSet Estudiante(int intTerceroPadre)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_Estudiante", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;
            SqlParameter prmNit1 = new SqlParameter("@IdTerceroPadre", SqlDbType.Int);
            prmNit1.Value = intTerceroPadre;
            dcmSql1.Parameters.Add(prmNit1);

            // The connection is not opened here; Fill finds it closed, so it opens it, runs the
            // command and closes it again on its own.
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            adpt1.Fill(dts);
            return dts;
        }

        /// <summary>
        /// Writes one state record for a student through set_Insertar_TRP_REGISTROESTADO and
        /// returns any rows the procedure selects. Student, Codest, time and coordinates are always
        /// sent; the route defaults to -1 when omitted, and the two images and the observation are
        /// sent only when given.
        /// </summary>
        public DataSet ActualizarEstadoEstudiante(int intTerceroEstudiante,
                                                    int Codest,
                                                    DateTime fecha,
                                                    string latitud,
                                                    string longitud,
                                                    int intRuta = -1,
                                                    string img_prueba = null,
                                                    string img_firma = null,
                                                    string str_observacion = null)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("set_Insertar_TRP_REGISTROESTADO", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;

            SqlParameter prmNit1 = new SqlParameter("@ID_TERCERO", SqlDbType.Int);
            prmNit1.Value = intTerceroEstudiante;
            dcmSql1.Parameters.Add(prmNit1);

            SqlParameter prCodest = new SqlParameter("@CODEST", SqlDbType.Int);
            prCodest.Value = Codest;
            dcmSql1.Parameters.Add(prCodest);

            // When the caller omits intRuta, -1 is sent as a real value, not as NULL, so the
            // procedure receives -1 for @ID_RUTA.
            SqlParameter prmNit4 = new SqlParameter("@ID_RUTA", SqlDbType.Int);
            prmNit4.Value = intRuta;
            dcmSql1.Parameters.Add(prmNit4);

            SqlParameter prmNit2 = new SqlParameter("@FECHA", SqlDbType.DateTime);
            prmNit2.Value = fecha;
            dcmSql1.Parameters.Add(prmNit2);

            // Size 50 caps the text sent; a longer coordinate string is truncated to its first 50
            // characters rather than rejected.
            SqlParameter prmNit3 = new SqlParameter("@LATITUD", SqlDbType.VarChar, 50);
            prmNit3.Value = latitud;
            dcmSql1.Parameters.Add(prmNit3);

            SqlParameter prLongitud = new SqlParameter("@LONGITUD", SqlDbType.VarChar, 50);
            prLongitud.Value = longitud;
            dcmSql1.Parameters.Add(prLongitud);

            // Images arrive as Base64 text and go in as raw bytes; a null image leaves @IMG_PRUEBA
            // off the command entirely instead of sending NULL. Text that is not valid Base64
            // throws FormatException from the conversion before anything reaches the database.
            if (img_prueba != null)
            {
                SqlParameter prBitmap = new SqlParameter("@IMG_PRUEBA", SqlDbType.Image);
                prBitmap.Value = Base64ToBytes(img_prueba);
                dcmSql1.Parameters.Add(prBitmap);
            }

            if (img_firma != null)
            {
                SqlParameter prBitmap1 = new SqlParameter("@IMG_FIRMA", SqlDbType.Image);
                prBitmap1.Value = Base64ToBytes(img_firma);
                dcmSql1.Parameters.Add(prBitmap1);
            }

            if(str_observacion != null)
            {
                // At most 80 characters are sent; a 100-character observation reaches the
                // procedure as its first 80.
                SqlParameter prStrInstruccion = new SqlParameter("@OBSERVACION", SqlDbType.NVarChar, 80);
                prStrInstruccion.Value = str_observacion;
                dcmSql1.Parameters.Add(prStrInstruccion);
            }
            

            // As in Estudiante, Fill opens and closes the still-closed connection itself.
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            adpt1.Fill(dts);
            return dts;
        }

        /// <summary>
        /// Returns the active rows of TRP_RUTASESCOLARES from an inline query rather than a
        /// procedure, with no parameters.
        /// </summary>
        public DataSet TraerUrls()
        {

            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();

            // The tab at the end of the middle fragment is the only whitespace between the table
            // name and WHERE once the pieces are joined; without it the query would read
            // TRP_RUTASESCOLARESWHERE and fail to parse. Likewise the space after Bluetooth keeps
            // it apart from FROM.
            SqlDataAdapter adp1 = new SqlDataAdapter("SELECT Id, Nombre, Url,RutaFuec, Bluetooth " +
                                                    "FROM TRP_RUTASESCOLARES\t" +
                                                    "WHERE Activo = 1", CnnSql);
            DataSet dtg = new DataSet();

            // Naming the table means callers find the rows under dtg.Tables["TRP_RUTASESCOLARES"]
            // instead of the default name Table.
            adp1.Fill(dtg, "TRP_RUTASESCOLARES");

            return dtg;
        }

        /// <summary>
        /// Inserts one agenda entry through InsertarAgenda inside an explicit transaction, so the
        /// single call either commits or is rolled back. Nothing is returned; failures reach the
        /// caller as the rethrown exception.
        /// </summary>
        public static void AdicionarAgenda(DateTime Fecha_inicio, DateTime Fecha_Fin, string Observaciones, int CodUsu, int intCancelacion)
        {


            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();

            SqlCommand dcmSql1 = new SqlCommand("InsertarAgenda", CnnSql);
            SqlTransaction sqlTran = null;

            // Any nonzero integer becomes true: 0 gives false, while 1 or 2 both give true, sent
            // as @Cancelacion bit 1.
            bool blCancelacion = Convert.ToBoolean(intCancelacion);
            try
            {

                dcmSql1.CommandType = CommandType.StoredProcedure;
                SqlParameter prmNit1 = new SqlParameter("@cod_usu", SqlDbType.Int);
                prmNit1.Value = CodUsu;
                dcmSql1.Parameters.Add(prmNit1);

                SqlParameter prmNit2 = new SqlParameter("@Fecha_Inicio", SqlDbType.DateTime);
                prmNit2.Value = Fecha_inicio;
                dcmSql1.Parameters.Add(prmNit2);

                SqlParameter prmNit3 = new SqlParameter("@Fecha_Fin", SqlDbType.DateTime);
                prmNit3.Value = Fecha_Fin;
                dcmSql1.Parameters.Add(prmNit3);

                SqlParameter prmNit = new SqlParameter("@Observaciones", SqlDbType.VarChar, 100);
                prmNit.Value = Observaciones;
                dcmSql1.Parameters.Add(prmNit);

                SqlParameter prmNit4 = new SqlParameter("@Cancelacion", SqlDbType.Bit);
                prmNit4.Value = blCancelacion;
                dcmSql1.Parameters.Add(prmNit4);


                // Open, begin, attach and execute must run in this order: a command on a
                // connection with a pending transaction has to carry that transaction before it
                // executes, or SqlCommand throws.
                CnnSql.Open();
                sqlTran = CnnSql.BeginTransaction();
                dcmSql1.Transaction = sqlTran;
                dcmSql1.ExecuteNonQuery();
                sqlTran.Commit();
                CnnSql.Close();

            }
            catch (Exception ex)
            {
                // sqlTran stays null if Open or BeginTransaction itself failed, and then there is
                // nothing to roll back; either way the connection is closed before the exception
                // goes back to the caller.
                if (sqlTran != null) sqlTran.Rollback();
                CnnSql.Close();

                throw ex;
            }

        }

        public DataSet ListadoAgenda(int intUsuario, DateTime dtFechaInicial, DateTime dtFechaFinal)
        {

            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_ListaAgenda", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;
            SqlParameter prmNit1 = new SqlParameter("@CODUSU", SqlDbType.Int);
            prmNit1.Value = intUsuario;
            dcmSql1.Parameters.Add(prmNit1);

            SqlParameter prmNit2 = new SqlParameter("@FECHAINICIO", SqlDbType.DateTime);
            prmNit2.Value = dtFechaInicial;
            dcmSql1.Parameters.Add(prmNit2);

            SqlParameter prmNit3 = new SqlParameter("@FECHAFINAL", SqlDbType.DateTime);
            prmNit3.Value = dtFechaFinal;
            dcmSql1.Parameters.Add(prmNit3);


            CnnSql.Open();
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            try { adpt1.Fill(dts); } finally { CnnSql.Close(); }
            return dts;
        }


        /// <summary>
        /// Sends a user code, an agenda id and a cancellation bit to get_UpdateAgenda through the
        /// same fill pattern as the readers, returning whatever rows the procedure selects.
        /// </summary>
        public DataSet UpdateCancelacion(int intUsuario, bool blCancelacion, int intId)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_UpdateAgenda", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;
            SqlParameter prmNit1 = new SqlParameter("@CODUSU", SqlDbType.Int);
            prmNit1.Value = intUsuario;
            dcmSql1.Parameters.Add(prmNit1);

            SqlParameter prmNit2 = new SqlParameter("@BLCANCELACION", SqlDbType.Bit);
            prmNit2.Value = blCancelacion;
            dcmSql1.Parameters.Add(prmNit2);

            SqlParameter prmNit3 = new SqlParameter("@ID", SqlDbType.Int);
            prmNit3.Value = intId;
            dcmSql1.Parameters.Add(prmNit3);

            CnnSql.Open();
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            try { adpt1.Fill(dts); } finally { CnnSql.Close(); }
            return dts;
        }


        /// <summary>
        /// Stores one QR reading with user, coordinates and registration time, using the same
        /// transaction, rollback and rethrow handling as AdicionarAgenda.
        /// </summary>
        public static void AdicionarQR(int intCODUSU, string strLatitud, string strLongitud, DateTime dtFechaReg, string strQR)
        {

            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();

            SqlCommand dcmSql1 = new SqlCommand("set_InsertarQR", CnnSql);
            SqlTransaction sqlTran = null;

            try
            {

                dcmSql1.CommandType = CommandType.StoredProcedure;
                SqlParameter prmNit1 = new SqlParameter("@CODUSU", SqlDbType.Int);
                prmNit1.Value = intCODUSU;
                dcmSql1.Parameters.Add(prmNit1);

                SqlParameter prmNit2 = new SqlParameter("@LATITUD", SqlDbType.VarChar, 50);
                prmNit2.Value = strLatitud;
                dcmSql1.Parameters.Add(prmNit2);

                SqlParameter prmNit3 = new SqlParameter("@LONGITUD", SqlDbType.VarChar, 50);
                prmNit3.Value = strLongitud;
                dcmSql1.Parameters.Add(prmNit3);

                SqlParameter prmNit4 = new SqlParameter("@FECHAREG", SqlDbType.DateTime);
                prmNit4.Value = dtFechaReg;
                dcmSql1.Parameters.Add(prmNit4);

                // Up to 800 characters of QR text are sent; anything longer is truncated.
                SqlParameter prmNit5 = new SqlParameter("@QR", SqlDbType.VarChar, 800);
                prmNit5.Value = strQR;
                dcmSql1.Parameters.Add(prmNit5);

                CnnSql.Open();
                sqlTran = CnnSql.BeginTransaction();
                dcmSql1.Transaction = sqlTran;
                dcmSql1.ExecuteNonQuery();
                sqlTran.Commit();
                CnnSql.Close();

            }
            catch (Exception ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                CnnSql.Close();
                throw ex;
            }

        }

        /// <summary>
        /// Saves a token for a user through set_InsertarToken with the same transaction handling as
        /// AdicionarAgenda.
        /// </summary>
        public static void AdicionarToken(int intCODUSU, string strToken)
        {

            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();

            SqlCommand dcmSql1 = new SqlCommand("set_InsertarToken", CnnSql);
            SqlTransaction sqlTran = null;

            try
            {

                dcmSql1.CommandType = CommandType.StoredProcedure;
                SqlParameter prmNit1 = new SqlParameter("@CODUSU", SqlDbType.Int);
                prmNit1.Value = intCODUSU;
                dcmSql1.Parameters.Add(prmNit1);

                // Tokens longer than 50 characters reach the procedure cut to their first 50.
                SqlParameter prmNit3 = new SqlParameter("@TOKEN", SqlDbType.VarChar, 50);
                prmNit3.Value = strToken;
                dcmSql1.Parameters.Add(prmNit3);

                CnnSql.Open();
                sqlTran = CnnSql.BeginTransaction();
                dcmSql1.Transaction = sqlTran;
                dcmSql1.ExecuteNonQuery();
                sqlTran.Commit();
                CnnSql.Close();

            }
            catch (Exception ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                CnnSql.Close();
                throw ex;
            }

        }

        /// <summary>
        /// Converts Base64 text to bytes for the image parameters; its callers pass only non-null
        /// strings, since a null here would throw ArgumentNullException.
        /// </summary>
        private static Byte[] Base64ToBytes(string base64String)
        {
            Byte[] bitmapData = Convert.FromBase64String(base64String);

            return bitmapData;
        }

        /// <summary>
        /// Tokens for one user, read through get_ListaToken with the usual open, fill and
        /// close-in-finally steps.
        /// </summary>
        public DataSet ListadoToken(int intUsuario)
        {

            BRIDEVEL.Componentes.BD.BDAcceso objBD = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection CnnSql = objBD.GetConnectionPVentas();
            SqlCommand dcmSql1 = new SqlCommand("get_ListaToken", CnnSql);
            dcmSql1.CommandType = CommandType.StoredProcedure;
            SqlParameter prmNit1 = new SqlParameter("@CODUSU", SqlDbType.Int);
            prmNit1.Value = intUsuario;
            dcmSql1.Parameters.Add(prmNit1);
      
            CnnSql.Open();
            SqlDataAdapter adpt1 = new SqlDataAdapter(dcmSql1);
            DataSet dts = new DataSet();
            try { adpt1.Fill(dts); } finally { CnnSql.Close(); }
            return dts;
        }




    }
}
