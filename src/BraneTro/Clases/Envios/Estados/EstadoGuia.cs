/*
 * Loads shipment-guide states from the PVentas database and serves lists of states for selection
 * controls. Each constructor that takes arguments runs a stored procedure that returns one state's
 * fields through output parameters, then copies them into read-only properties. The state is
 * looked up either by state code or by the @IDPROCESO value. The static and instance list methods
 * each get their own connection from BDAcceso, run a fixed query or procedure, and return a
 * DataSet. None of the list methods reads or writes the fields of a loaded instance. The named
 * static factories at the end wrap the int constructor with fixed codes, so every call to them is
 * a fresh database read.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Data.SqlClient;

namespace BraneTro.Clases.Envios.Estados
{
    public class EstadoGuia
    {
        private int intCodigo_l;
        private string strNombre_l;
        private string strDescripcion_l;
        private bool bolEstadoAutomatico_l;
        private int intEstadoAnterior_l;
        private bool bolVisible_l;
        /// <summary>
        /// The only field with a setter; no constructor assigns it, including the string
        /// constructor that takes a process id, so it reads 0 until a caller sets IdProceso.
        /// </summary>
        private int intIdProceso_l;
        public int Codigo
        {
            get
            {
                return intCodigo_l;
            }
        }
        public string Nombre
        {
            get
            {
                return strNombre_l;
            }
        }
        public string Descripcion
        {
            get
            {
                return strDescripcion_l;
            }
        }
        public bool Automatico
        {
            get
            {
                return bolEstadoAutomatico_l;
            }
        }
        public int EstadoAnterior
        {
            get
            {
                return intEstadoAnterior_l;
            }
        }
        public bool Visible
        {
            get
            {
                return bolVisible_l;
            }
        }
        public int IdProceso
        {
            get
            {
                return intIdProceso_l;
            }
            set
            {
                intIdProceso_l = value;
            }
        }
        /// <summary>
        /// Leaves every field at its default: codes 0, flags false, Nombre and Descripcion null.
        /// The instance list methods read no fields, so an object from this constructor can call
        /// them.
        /// </summary>
        public EstadoGuia()
        {
        }
        /// <summary>
        /// Runs ENV_GETESTADO with the code as input and five outputs; Codigo is taken from the
        /// argument, not from the procedure.
        /// </summary>
        public EstadoGuia(int intCodigo_p)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_GETESTADO", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlCODEST_lo = new SqlParameter("@CODEST", SqlDbType.Int);
            sqlCODEST_lo.Value = intCodigo_p;
            obcdComando_lo.Parameters.Add(sqlCODEST_lo);
            SqlParameter sqlCODESTANT_lo = new SqlParameter("@CODESTANT", SqlDbType.Int);
            sqlCODESTANT_lo.Direction = ParameterDirection.Output;
            obcdComando_lo.Parameters.Add(sqlCODESTANT_lo);
            // Variable-length output parameters need a Size, because with 0 SqlClient rejects the
            // command before it runs. Here the name can come back with up to 100 characters and
            // the description with up to 1000.
            SqlParameter sqlNOMEST_lo = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            sqlNOMEST_lo.Direction = ParameterDirection.Output;
            obcdComando_lo.Parameters.Add(sqlNOMEST_lo);
            SqlParameter sqlDESEST_lo = new SqlParameter("@DESEST", SqlDbType.VarChar, 1000);
            sqlDESEST_lo.Direction = ParameterDirection.Output;
            obcdComando_lo.Parameters.Add(sqlDESEST_lo);
            SqlParameter sqlINDESTAUT_lo = new SqlParameter("@INDESTAUT", SqlDbType.Bit);
            sqlINDESTAUT_lo.Direction = ParameterDirection.Output;
            obcdComando_lo.Parameters.Add(sqlINDESTAUT_lo);
            SqlParameter sqlINDVISCLI_lo = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
            sqlINDVISCLI_lo.Direction = ParameterDirection.Output;
            obcdComando_lo.Parameters.Add(sqlINDVISCLI_lo);
            // Output values are copied into the parameter objects when ExecuteNonQuery finishes,
            // so they can still be read after Close.
            obcnCon_lo.Open();
            obcdComando_lo.ExecuteNonQuery();
            obcnCon_lo.Close();
            this.intCodigo_l = intCodigo_p;
            // Each output goes through ToString before conversion. A NULL comes back as DBNull,
            // whose string is empty, so Convert.ToInt32 and Convert.ToBoolean throw
            // FormatException, for example when the code has no row. Bit outputs arrive as bool
            // and print as True or False, which Convert.ToBoolean accepts.
            this.intEstadoAnterior_l = System.Convert.ToInt32(sqlCODESTANT_lo.Value.ToString());
            this.strNombre_l = sqlNOMEST_lo.Value.ToString();
            this.strDescripcion_l = sqlDESEST_lo.Value.ToString();
            this.bolEstadoAutomatico_l = System.Convert.ToBoolean(sqlINDESTAUT_lo.Value.ToString());
            this.bolVisible_l = System.Convert.ToBoolean(sqlINDVISCLI_lo.Value.ToString());
        }
        /// <summary>
        /// Looks a state up by process id through ENV_GETESTADOTCC, which returns the state code as
        /// an output as well. Unlike the int constructor, it checks that a code came back before
        /// converting anything.
        /// </summary>
        public EstadoGuia(string strIdProceso_p)
        {
            try
            {
                BDAcceso clsGestionBD_lo = new BDAcceso();
                SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
                SqlCommand obcdComando_lo = new SqlCommand("ENV_GETESTADOTCC", obcnCon_lo);
                obcdComando_lo.CommandType = CommandType.StoredProcedure;
                // The parameter is declared Int while its value is the string argument; the
                // conversion happens when the command runs, so the string must hold a whole
                // number.
                SqlParameter sqlIdProceso_lo = new SqlParameter("@IDPROCESO", SqlDbType.Int);
                sqlIdProceso_lo.Value = strIdProceso_p;
                obcdComando_lo.Parameters.Add(sqlIdProceso_lo);
                SqlParameter sqlCODEST_lo = new SqlParameter("@CODEST", SqlDbType.Int);
                sqlCODEST_lo.Direction = ParameterDirection.Output;
                obcdComando_lo.Parameters.Add(sqlCODEST_lo);

                SqlParameter sqlCODESTANT_lo = new SqlParameter("@CODESTANT", SqlDbType.Int);
                sqlCODESTANT_lo.Direction = ParameterDirection.Output;
                obcdComando_lo.Parameters.Add(sqlCODESTANT_lo);
                SqlParameter sqlNOMEST_lo = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
                sqlNOMEST_lo.Direction = ParameterDirection.Output;
                obcdComando_lo.Parameters.Add(sqlNOMEST_lo);
                SqlParameter sqlDESEST_lo = new SqlParameter("@DESEST", SqlDbType.VarChar, 1000);
                sqlDESEST_lo.Direction = ParameterDirection.Output;
                obcdComando_lo.Parameters.Add(sqlDESEST_lo);
                SqlParameter sqlINDESTAUT_lo = new SqlParameter("@INDESTAUT", SqlDbType.Bit);
                sqlINDESTAUT_lo.Direction = ParameterDirection.Output;
                obcdComando_lo.Parameters.Add(sqlINDESTAUT_lo);
                SqlParameter sqlINDVISCLI_lo = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
                sqlINDVISCLI_lo.Direction = ParameterDirection.Output;
                obcdComando_lo.Parameters.Add(sqlINDVISCLI_lo);
                obcnCon_lo.Open();
                obcdComando_lo.ExecuteNonQuery();
                obcnCon_lo.Close();
                // A NULL @CODEST means no state matched. This throws an Exception whose message
                // ends with the process id, before any field is set.
                if (sqlCODEST_lo.Value == System.DBNull.Value)
                    throw new Exception("No existe el codigo de estado TCC " + strIdProceso_p);
                // Only @CODEST is null-checked; a matched row with a NULL previous state or NULL
                // flag still fails in the conversions below.
                this.intCodigo_l = System.Convert.ToInt32(sqlCODEST_lo.Value.ToString());
                this.intEstadoAnterior_l = System.Convert.ToInt32(sqlCODESTANT_lo.Value.ToString());
                this.strNombre_l = sqlNOMEST_lo.Value.ToString();
                this.strDescripcion_l = sqlDESEST_lo.Value.ToString();
                this.bolEstadoAutomatico_l = System.Convert.ToBoolean(sqlINDESTAUT_lo.Value.ToString());
                this.bolVisible_l = System.Convert.ToBoolean(sqlINDVISCLI_lo.Value.ToString());
            }
            catch (Exception ex)
            {
                // Every failure, including the one thrown above, propagates to the caller, and no
                // object is produced.
                throw ex;
            }
        }
        public EstadoGuia(int intCodigo_p, bool blnEstadoBox_p)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_GETESTADOBOX", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlCODEST_lo = new SqlParameter("@CODEST", SqlDbType.Int);
            sqlCODEST_lo.Value = intCodigo_p;
            obcdComando_lo.Parameters.Add(sqlCODEST_lo);
            SqlParameter sqlCODESTANT_lo = new SqlParameter("@CODESTANT", SqlDbType.Int);
            sqlCODESTANT_lo.Direction = ParameterDirection.Output;
            obcdComando_lo.Parameters.Add(sqlCODESTANT_lo);
            SqlParameter sqlNOMEST_lo = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            sqlNOMEST_lo.Direction = ParameterDirection.Output;
            obcdComando_lo.Parameters.Add(sqlNOMEST_lo);
            SqlParameter sqlDESEST_lo = new SqlParameter("@DESEST", SqlDbType.VarChar, 1000);
            sqlDESEST_lo.Direction = ParameterDirection.Output;
            obcdComando_lo.Parameters.Add(sqlDESEST_lo);
            SqlParameter sqlINDESTAUT_lo = new SqlParameter("@INDESTAUT", SqlDbType.Bit);
            sqlINDESTAUT_lo.Direction = ParameterDirection.Output;
            obcdComando_lo.Parameters.Add(sqlINDESTAUT_lo);
            obcnCon_lo.Open();
            obcdComando_lo.ExecuteNonQuery();
            obcnCon_lo.Close();
            this.intCodigo_l = intCodigo_p;
            this.intEstadoAnterior_l = System.Convert.ToInt32(sqlCODESTANT_lo.Value.ToString());
            this.strNombre_l = sqlNOMEST_lo.Value.ToString();
            this.strDescripcion_l = sqlDESEST_lo.Value.ToString();
            this.bolEstadoAutomatico_l = System.Convert.ToBoolean(sqlINDESTAUT_lo.Value.ToString());
        }
        /// <summary>
        /// Returns a fixed subset of ENV_ESTADOS, codes 204 through 206 plus 35, ordered by code.
        /// Fill opens and closes the connection itself because it receives it closed.
        /// </summary>
        public static DataSet TraerCombo()
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter("SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE  (CODEST >= 204 AND CODEST <= 206) OR (CODEST = 35) ORDER BY CODEST", obcnCon_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_ESTADO");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Lists states flagged INDVISCLIWEB = 1, in a table named ENV_ESTADO inside the DataSet.
        /// </summary>
        public static DataSet TraerEstadosWeb()
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter("SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE INDVISCLIWEB = 1 ORDER BY CODEST", obcnCon_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_ESTADO");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Runs ENV_GETESTADOS_GUIAS; the rows and columns come entirely from the procedure.
        /// </summary>
        public DataSet TraerEstadosMobile()
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_GETESTADOS_GUIAS", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(obcdComando_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_ESTADO");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Same pattern with ENV_GETESTADOS_RESERVAS, result table ENV_ESTADO.
        /// </summary>
        public DataSet TraerEstadosReservas()
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_GETESTADOS_RESERVAS", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(obcdComando_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_ESTADO");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Calls ENV_GETESTADOS_MOBILE, a different procedure from the one TraerEstadosMobile runs.
        /// </summary>
        public DataSet TraerEstadosEscaneo()
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_GETESTADOS_MOBILE", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(obcdComando_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_ESTADO");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Runs ENV_GETESTADOSWMS_MOBILE; callers must read the table as ENV_ESTADOWMS, not
        /// ENV_ESTADO.
        /// </summary>
        public DataSet TraerEstadosWMSEscaneo()
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_GETESTADOSWMS_MOBILE", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(obcdComando_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_ESTADOWMS");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Sends product, state, serial and user code to ENV_ACTUALIZARESTADOINVENTARIO and ignores
        /// any rows or return value it produces.
        /// </summary>
        public static void ActualizarEscaneoInventarios(int idPrd, int idEst, string strSerial, int idCodUsu)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_ACTUALIZARESTADOINVENTARIO", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlID_PRODUCTO = new SqlParameter("@ID_PRODUCTO", SqlDbType.Int);
            sqlID_PRODUCTO.Value = idPrd;
            obcdComando_lo.Parameters.Add(sqlID_PRODUCTO);
            SqlParameter sqlID_ESTADO = new SqlParameter("@ID_ESTADO", SqlDbType.Int);
            sqlID_ESTADO.Value = idEst;
            obcdComando_lo.Parameters.Add(sqlID_ESTADO);
            SqlParameter sqlSerial = new SqlParameter("@SERIE", SqlDbType.VarChar, 200);
            sqlSerial.Value = strSerial;
            obcdComando_lo.Parameters.Add(sqlSerial);
            SqlParameter sqlCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
            sqlCODUSU.Value = idCodUsu;
            obcdComando_lo.Parameters.Add(sqlCODUSU);
            obcnCon_lo.Open();
            obcdComando_lo.ExecuteNonQuery();
            obcnCon_lo.Close();
        }
        public DataSet TraerEstadosWMSSerial(string strSerial)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_GETESTADOSWMSSERIAL_MOBILE", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlSerial = new SqlParameter("@SERIE", SqlDbType.VarChar, 200);
            sqlSerial.Value = strSerial;
            obcdComando_lo.Parameters.Add(sqlSerial);
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(obcdComando_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_GETESTADOSWMSSERIAL_MOBILE");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Reads TRP_TIPOUNIDADCALENDARIO rather than ENV_ESTADOS, sorted by DESCRIPCION, into a
        /// table of the same name.
        /// </summary>
        public DataSet TraerCalendario()
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter("SELECT ID, CODIGO,DESCRIPCION FROM TRP_TIPOUNIDADCALENDARIO ORDER BY DESCRIPCION", obcnCon_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "TRP_TIPOUNIDADCALENDARIO");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Merges rows from two tables into one list whose codes can't collide. ENV_ESTADOS codes
        /// get 1000 added and names prefixed ENVIO -, and ENV_ESTADOSBOX codes get 2000 added and
        /// names prefixed BOX -. For example, code 20 appears as 1020 from the first table and 2020
        /// from the second. The source stays recognisable by the thousand a code falls in, as long
        /// as the codes are below 1000.
        /// </summary>
        public static DataSet TraerEstadosEmailBox()
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            string strSQL_lo;
            strSQL_lo = "SELECT (1000 + CODEST) AS CODEST, ('ENVIO - ' + NOMEST) AS NOMEST ";
            strSQL_lo = strSQL_lo + "FROM\tENV_ESTADOS ";
            strSQL_lo = strSQL_lo + "UNION ";
            strSQL_lo = strSQL_lo + "SELECT (2000 + CODEST) AS CODEST, ('BOX - ' + NOMEST) AS NOMEST ";
            strSQL_lo = strSQL_lo + "FROM\tENV_ESTADOSBOX ";
            // Sorting by the prefixed name puts all BOX - rows before all ENVIO - rows. UNION also
            // drops duplicate rows, and the prefixes prevent duplicates across the two tables.
            strSQL_lo = strSQL_lo + "ORDER BY NOMEST";
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(strSQL_lo, obcnCon_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_ESTADO");
            return obdsCombo_lo;
        }
        /// <summary>
        /// The criterion is placed right after WHERE CODEST, so it must carry its own operator. For
        /// example, &gt; 100 gives WHERE CODEST &gt; 100 ORDER BY CODEST, and IN (10,20) gives a
        /// fixed list. An empty criterion leaves WHERE CODEST with no condition, and the query
        /// fails.
        /// </summary>
        public static DataSet TraerCombo(string pstrCriterio)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter("SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE CODEST " + pstrCriterio + " ORDER BY CODEST", obcnCon_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_ESTADO");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Fill without a table name puts the rows in a table named Table, so callers read it by
        /// index or by that name.
        /// </summary>
        public static DataSet ConsultarObservacionesEstado(int intEstado)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_GETOBSERVACIONESESTADOS", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlCODEST_lo = new SqlParameter("@CODEST", SqlDbType.Int);
            sqlCODEST_lo.Value = intEstado;
            obcdComando_lo.Parameters.Add(sqlCODEST_lo);
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(obcdComando_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo);
            return obdsCombo_lo;
        }
        public static DataSet ConsultarObservacionesEstadoTCC(int intNovedad)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_GETOBSERVACIONESESTADOSTCC", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlCODEST_lo = new SqlParameter("@IDNOVEDAD", SqlDbType.Int);
            sqlCODEST_lo.Value = intNovedad;
            obcdComando_lo.Parameters.Add(sqlCODEST_lo);
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(obcdComando_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo);
            return obdsCombo_lo;
        }
        /// <summary>
        /// Identical to the method above except for the procedure it calls.
        /// </summary>
        public static DataSet ConsultarObservacionesEstadoLANTALIA(int intNovedad)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_GETOBSERVACIONESESTADOSLANTALIA", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlCODEST_lo = new SqlParameter("@IDNOVEDAD", SqlDbType.Int);
            sqlCODEST_lo.Value = intNovedad;
            obcdComando_lo.Parameters.Add(sqlCODEST_lo);
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(obcdComando_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo);
            return obdsCombo_lo;
        }
        /// <summary>
        /// Passes the observation code, CODOFI (VarChar 6) and CONGUI (VarChar 50) to
        /// ENV_INSERTAROBSERVACIONESTADOGUIA. ValidarEstado declares the same two string parameters
        /// with the same sizes.
        /// </summary>
        public static void InsertarObservacionesEstadoGuia(int intCODOBS, string strCODOFI, string strCONGUI)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_INSERTAROBSERVACIONESTADOGUIA", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlCODOBS_lo = new SqlParameter("@CODOBS", SqlDbType.Int);
            sqlCODOBS_lo.Value = intCODOBS;
            obcdComando_lo.Parameters.Add(sqlCODOBS_lo);
            SqlParameter sqlCODOFI_lo = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            sqlCODOFI_lo.Value = strCODOFI;
            obcdComando_lo.Parameters.Add(sqlCODOFI_lo);
            SqlParameter sqlCONGUI_lo = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            sqlCONGUI_lo.Value = strCONGUI;
            obcdComando_lo.Parameters.Add(sqlCONGUI_lo);
            obcnCon_lo.Open();
            obcdComando_lo.ExecuteNonQuery();
            obcnCon_lo.Close();
        }
        /// <summary>
        /// Splits ENV_ESTADOS on ESTGENORI: true lists rows with 1, false lists rows with 0. Rows
        /// where ESTGENORI is NULL appear in neither list.
        /// </summary>
        public static DataSet TraerCombo(bool bolEstadosOrigen_p)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            string strSQL_lo = "";
            if (bolEstadosOrigen_p)
                strSQL_lo = "SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE ESTGENORI=1 ORDER BY CODEST";
            else
                strSQL_lo = "SELECT CODEST, NOMEST FROM ENV_ESTADOS WHERE ESTGENORI=0 ORDER BY CODEST";
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(strSQL_lo, obcnCon_lo);
            DataSet obdsCombo_lo = new DataSet();
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_ESTADO");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Returns the first column of the first row produced by ENV_VALIDARESTADOGUIA for the
        /// CODOFI, CONGUI and state code given.
        /// </summary>
        public static bool ValidarEstado(string pCodOficina, string pConGuia, int pEstadoGuia)
        {
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlCommand obcdComando_lo = new SqlCommand("ENV_VALIDARESTADOGUIA", obcnCon_lo);
            obcdComando_lo.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlCODOFI_lo = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            sqlCODOFI_lo.Value = pCodOficina;
            obcdComando_lo.Parameters.Add(sqlCODOFI_lo);
            SqlParameter sqlCONGUI_lo = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            sqlCONGUI_lo.Value = pConGuia;
            obcdComando_lo.Parameters.Add(sqlCONGUI_lo);
            SqlParameter sqlCODEST_lo = new SqlParameter("@CODEST", SqlDbType.Int);
            sqlCODEST_lo.Value = pEstadoGuia;
            obcdComando_lo.Parameters.Add(sqlCODEST_lo);
            obcnCon_lo.Open();
            // The cast requires that value to be a SQL bit, which arrives as bool. No rows gives
            // null and a NULL gives DBNull, and both make the cast throw.
            bool bolRespuesta_lo = (bool)obcdComando_lo.ExecuteScalar();
            obcnCon_lo.Close();
            return bolRespuesta_lo;
        }
        /// <summary>
        /// Walks the CODESTANT link in ENV_ESTADOS. Type 1 returns the predecessor of intEstado_p,
        /// renamed CODEST; type 2 returns the states whose predecessor is intEstado_p.
        /// bolAutomaticos_p keeps only rows whose returned state has INDESTAUT 1, or 0 when it is
        /// false. Any other type leaves the SQL empty, and Fill throws.
        /// </summary>
        public static DataSet TraerCombo(int intEstado_p, int intTipoEstado_p, bool bolAutomaticos_p)
        {
            string strSQL_lo = "";
            switch (intTipoEstado_p)
            {
                case 1:
                    // Example: if state 20 has CODESTANT 10, TraerCombo(20, 1, false) yields a row
                    // with CODEST 10 and state 10's name when state 10 has INDESTAUT 0, and no row
                    // when it has 1.
                    strSQL_lo = "SELECT ENV_ESTADOS.CODESTANT AS CODEST, ENV_ESTADOS_1.NOMEST";
                    strSQL_lo = strSQL_lo + " FROM ENV_ESTADOS INNER JOIN ENV_ESTADOS ENV_ESTADOS_1 ON ENV_ESTADOS.CODESTANT = ENV_ESTADOS_1.CODEST";
                    strSQL_lo = strSQL_lo + " WHERE ENV_ESTADOS.CODEST = " + intEstado_p.ToString();
                    if (bolAutomaticos_p)
                        strSQL_lo = strSQL_lo + " AND ENV_ESTADOS_1.INDESTAUT = 1";
                    else
                        strSQL_lo = strSQL_lo + " AND ENV_ESTADOS_1.INDESTAUT = 0";
                    strSQL_lo = strSQL_lo + " ORDER BY ENV_ESTADOS.CODESTANT";
                    break;
                case 2:
                    // The self-join here only requires the predecessor row to exist; the columns
                    // and the filter come from the successor rows. So TraerCombo(10, 2, true)
                    // lists states with INDESTAUT 1 whose CODESTANT is 10.
                    strSQL_lo = "SELECT ENV_ESTADOS.CODEST, ENV_ESTADOS.NOMEST";
                    strSQL_lo = strSQL_lo + " FROM ENV_ESTADOS INNER JOIN ENV_ESTADOS ENV_ESTADOS_1 ON ENV_ESTADOS.CODESTANT = ENV_ESTADOS_1.CODEST";
                    strSQL_lo = strSQL_lo + " WHERE ENV_ESTADOS.CODESTANT = " + intEstado_p.ToString();
                    if (bolAutomaticos_p)
                        strSQL_lo = strSQL_lo + " AND ENV_ESTADOS.INDESTAUT = 1";
                    else
                        strSQL_lo = strSQL_lo + " AND ENV_ESTADOS.INDESTAUT = 0";
                    strSQL_lo = strSQL_lo + " ORDER BY ENV_ESTADOS.CODEST";
                    break;
            }
            BDAcceso clsGestionBD_lo = new BDAcceso();
            SqlConnection obcnCon_lo = clsGestionBD_lo.GetConnectionPVentas();
            SqlDataAdapter obdaCombo_lo = new SqlDataAdapter(strSQL_lo, obcnCon_lo);
            DataSet obdsCombo_lo = new DataSet();
            // The table is named ENV_ESTADOS here, with a trailing S, unlike the other lists.
            obdaCombo_lo.Fill(obdsCombo_lo, "ENV_ESTADOS");
            return obdsCombo_lo;
        }
        /// <summary>
        /// Each factory builds a new instance through EstadoGuia(int), so every call queries
        /// ENV_GETESTADO and throws if that code's outputs come back NULL.
        /// </summary>
        public static EstadoGuia EstadoInicial()
        {
            return new EstadoGuia(0);
        }
        /// <summary>
        /// EstadoAnulada and Anulada both load code 50.
        /// </summary>
        public static EstadoGuia EstadoAnulada()
        {
            return new EstadoGuia(50);
        }
        public static EstadoGuia EstadoEmbolsada()
        {
            return new EstadoGuia(10);
        }
        public static EstadoGuia EstadoDespachada()
        {
            return new EstadoGuia(20);
        }
        public static EstadoGuia IncluidaGuiaMaestra()
        {
            return new EstadoGuia(30);
        }
        public static EstadoGuia Anulada()
        {
            return new EstadoGuia(50);
        }
        public static EstadoGuia EntregadaAeropuertoOrigen()
        {
            return new EstadoGuia(100);
        }
        public static EstadoGuia RecibidaPaisDestino()
        {
            return new EstadoGuia(200);
        }
        public static EstadoGuia Factura()
        {
            return new EstadoGuia(210);
        }
        public static EstadoGuia ComunicacionCliente()
        {
            return new EstadoGuia(211);
        }
        public static EstadoGuia GeneracionDespacho()
        {
            return new EstadoGuia(212);
        }
        public static EstadoGuia RecibeDespacho()
        {
            return new EstadoGuia(213);
        }
        public static EstadoGuia EnClacificacion()
        {
            return new EstadoGuia(300);
        }
        public static EstadoGuia EnviadaCiudadDestino()
        {
            return new EstadoGuia(400);
        }
        public static EstadoGuia EnDistribución()
        {
            return new EstadoGuia(500);
        }
        public static EstadoGuia EntregadaDestinatario()
        {
            return new EstadoGuia(600);
        }
        public static EstadoGuia RechazadaPorDestinatario()
        {
            return new EstadoGuia(700);
        }
        public static EstadoGuia AbandonoFavorNación()
        {
            return new EstadoGuia(800);
        }
        /// <summary>
        /// Delegates to RecibidaPaisDestino, so it loads code 200.
        /// </summary>
        public static EstadoGuia EstadoInicialDestino()
        {
            return RecibidaPaisDestino();
        }
    }
}
