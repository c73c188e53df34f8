/*
 * Records, deletes and reads client point movements through stored procedures on the connection
 * returned by BDAcceso.GetConnectionPVentas, and holds a movement's columns in plain get/set
 * properties. Most static methods build a stored-procedure command, add typed parameters, open
 * their own connection, run the command and close that connection before returning. The first
 * InsertarMovimientoPuntos overload differs: it joins a caller's open SqlTransaction and leaves
 * the connection, commit and rollback to the caller. Lists come back as DataSets filled by a
 * SqlDataAdapter, while the balance comes back through an output parameter. solicitarPremio chains
 * the balance read with a prize lookup through MovimientosPremios.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.Administracion
{
    /// <summary>
    /// Description of MovimientoPuntos.
    /// </summary>
    public class MovimientoPuntos
    {
        /// <summary>
        /// Backing fields for the properties below, which copy values in and out with no validation
        /// or conversion.
        /// </summary>
        int intMOVI_ID_g = 0;
        int intCODCLI_g = 0;
        /// <summary>
        /// Has no initializer, so a new instance reports DateTime.MinValue until MOVI_FECHA is set.
        /// </summary>
        DateTime datMOVI_FECHA_g;
        string strMOVI_TIPO_g = "";
        string strMOVI_DESCRIPCION_g = "";
        int intMOVI_PUNTOS_g = 0;
        string strCODOFI_g = "";
        string strCONGUI_g = "";

        #region Métodos de Propiedad

        /// <summary>
        /// Propiedad: MOVI_ID
        /// </summary>
        public int MOVI_ID
        {
            get
            {
                return this.intMOVI_ID_g;
            }
            set
            {
                this.intMOVI_ID_g = value;
            }
        }

        /// <summary>
        /// Propiedad: CODCLI
        /// </summary>
        public int CODCLI
        {
            get
            {
                return this.intCODCLI_g;
            }
            set
            {
                this.intCODCLI_g = value;
            }
        }

        /// <summary>
        /// Propiedad: MOVI_FECHA
        /// </summary>
        public DateTime MOVI_FECHA
        {
            get
            {
                return this.datMOVI_FECHA_g;
            }
            set
            {
                this.datMOVI_FECHA_g = value;
            }
        }

        /// <summary>
        /// Propiedad: MOVI_TIPO
        /// </summary>
        public string MOVI_TIPO
        {
            get
            {
                return this.strMOVI_TIPO_g;
            }
            set
            {
                this.strMOVI_TIPO_g = value;
            }
        }

        /// <summary>
        /// Propiedad: MOVI_DESCRIPCION
        /// </summary>
        public string MOVI_DESCRIPCION
        {
            get
            {
                return this.strMOVI_DESCRIPCION_g;
            }
            set
            {
                this.strMOVI_DESCRIPCION_g = value;
            }
        }

        /// <summary>
        /// Propiedad: MOVI_PUNTOS
        /// </summary>
        public int MOVI_PUNTOS
        {
            get
            {
                return this.intMOVI_PUNTOS_g;
            }
            set
            {
                this.intMOVI_PUNTOS_g = value;
            }
        }

        /// <summary>
        /// Propiedad: CODOFI
        /// </summary>
        public string CODOFI
        {
            get
            {
                return this.strCODOFI_g;
            }
            set
            {
                this.strCODOFI_g = value;
            }
        }

        /// <summary>
        /// Propiedad: CONGUI
        /// </summary>
        public string CONGUI
        {
            get
            {
                return this.strCONGUI_g;
            }
            set
            {
                this.strCONGUI_g = value;
            }
        }

        #endregion

        /// <summary>
        /// Constructor predeterminado
        /// </summary>
        public MovimientoPuntos()
        {
        }

        /// <summary>
        /// Registra movimiento de puntos
        /// </summary>
        /// <param name="objTransaccion_p"></param>
        /// <param name="intCODCLI_p"></param>
        /// <param name="datMOVI_FECHA_p"></param>
        /// <param name="strMOVI_TIPO_p"></param>
        /// <param name="strMOVI_DESCRIPCION_p"></param>
        /// <param name="intMOVI_PUNTOS_p"></param>
        /// <param name="strCODOFI_p"></param>
        /// <param name="strCONGUI_p"></param>
        public static void InsertarMovimientoPuntos(SqlTransaction objTransaccion_p, int intCODCLI_p, DateTime datMOVI_FECHA_p, string strMOVI_TIPO_p, string strMOVI_DESCRIPCION_p, int intMOVI_PUNTOS_p, string strCODOFI_p, string strCONGUI_p)
        {
            // Borrows the transaction's connection, which must already be open. This overload
            // never opens or closes it, so the caller controls the connection's lifetime along
            // with the commit or rollback.
            SqlCommand cmdComando = new SqlCommand("GEN_INSERTARMOVIMIENTOS_PUNTOS", objTransaccion_p.Connection);
            // Needed because a SqlCommand on a connection with a pending local transaction throws
            // InvalidOperationException when its Transaction is unset. It also ties the insert to
            // the caller's other work, so a rollback undoes it too.
            cmdComando.Transaction = objTransaccion_p;
            cmdComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmParametro = new SqlParameter("@CODCLI", SqlDbType.Int, 4);
            prmParametro.Value = intCODCLI_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@MOVI_FECHA", SqlDbType.SmallDateTime, 16);
            prmParametro.Value = datMOVI_FECHA_p;
            cmdComando.Parameters.Add(prmParametro);

            // Size caps what is sent for this Char(1) parameter, so only the first character of a
            // longer type code reaches the procedure.
            prmParametro = new SqlParameter("@MOVI_TIPO", SqlDbType.Char, 1);
            prmParametro.Value = strMOVI_TIPO_p;
            cmdComando.Parameters.Add(prmParametro);

            // A description longer than 250 characters is cut to 250 before sending, not rejected.
            // The same applies to CODOFI at 6 and CONGUI at 50.
            prmParametro = new SqlParameter("@MOVI_DESCRIPCION", SqlDbType.VarChar, 250);
            prmParametro.Value = strMOVI_DESCRIPCION_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@MOVI_PUNTOS", SqlDbType.Int, 4);
            prmParametro.Value = intMOVI_PUNTOS_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmParametro.Value = strCODOFI_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            // A null string here is treated as an unsupplied parameter rather than SQL NULL, so
            // the call fails unless the procedure gives @CONGUI a default.
            prmParametro.Value = strCONGUI_p;
            cmdComando.Parameters.Add(prmParametro);

            // A failure inside the procedure surfaces here as a SqlException. Rolling back the
            // enclosing transaction is left to the caller.
            cmdComando.ExecuteNonQuery();
        }

        /// <summary>
        /// Registra movimiento de puntos con una conexión propia
        /// </summary>
        /// <param name="intCODCLI_p"></param>
        /// <param name="datMOVI_FECHA_p"></param>
        /// <param name="strMOVI_TIPO_p"></param>
        /// <param name="strMOVI_DESCRIPCION_p"></param>
        /// <param name="intMOVI_PUNTOS_p"></param>
        /// <param name="strCODOFI_p"></param>
        /// <param name="strCONGUI_p"></param>
        public static void InsertarMovimientoPuntos(int intCODCLI_p, DateTime datMOVI_FECHA_p, string strMOVI_TIPO_p, string strMOVI_DESCRIPCION_p, int intMOVI_PUNTOS_p, string strCODOFI_p, string strCONGUI_p)
        {

            // Runs the same insert as the overload above, but on a fresh connection outside any
            // caller transaction. The row stands on its own once the procedure finishes.
            BDAcceso objconn = new BDAcceso();
            SqlConnection objconnecion = objconn.GetConnectionPVentas();
            SqlCommand cmdComando = new SqlCommand("GEN_INSERTARMOVIMIENTOS_PUNTOS", objconnecion);
            cmdComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmParametro = new SqlParameter("@CODCLI", SqlDbType.Int, 4);
            prmParametro.Value = intCODCLI_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@MOVI_FECHA", SqlDbType.SmallDateTime, 16);
            prmParametro.Value = datMOVI_FECHA_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@MOVI_TIPO", SqlDbType.Char, 1);
            prmParametro.Value = strMOVI_TIPO_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@MOVI_DESCRIPCION", SqlDbType.VarChar, 250);
            prmParametro.Value = strMOVI_DESCRIPCION_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@MOVI_PUNTOS", SqlDbType.Int, 4);
            prmParametro.Value = intMOVI_PUNTOS_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmParametro.Value = strCODOFI_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmParametro.Value = strCONGUI_p;
            cmdComando.Parameters.Add(prmParametro);

            // The connection is opened only after every parameter is built, so it stays open just
            // for the single execute.
            objconnecion.Open();
            cmdComando.ExecuteNonQuery();
            objconnecion.Close();
        }

        /// <summary>
        /// Eliminar movimientos de puntos por guía y por oficina
        /// </summary>
        /// <param name="strCODOFI_p"></param>
        /// <param name="strCONGUI_p"></param>
        public static void EliminarMovimientosPuntos_Guia(string strCODOFI_p, string strCONGUI_p)
        {

            BDAcceso objconn = new BDAcceso();
            SqlConnection objconnecion = objconn.GetConnectionPVentas();
            // Deletion is keyed by both the guide and the office code. CONGUI is added first, but
            // stored-procedure parameters bind by name, so their order does not matter.
            SqlCommand cmdComando = new SqlCommand("GEN_ELIMINAR_MOVIMIENTOS_PUNTOS_GUIA", objconnecion);
            cmdComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmParametro = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmParametro.Value = strCONGUI_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmParametro.Value = strCODOFI_p;
            cmdComando.Parameters.Add(prmParametro);

            objconnecion.Open();
            cmdComando.ExecuteNonQuery();
            objconnecion.Close();
        }

        /// <summary>
        /// Traer lista de opciones de bonos o premios
        /// </summary>
        /// <returns></returns>
        public static DataSet TraerMovimientosPremios()
        {

            // Uses the same procedure and table name as
            // MovimientosPremios.TraerListadoPremiosBonos, so both return a DataSet of the same
            // shape.
            BDAcceso objconn = new BDAcceso();
            SqlConnection objconnecion = objconn.GetConnectionPVentas();
            SqlCommand cmdComando = new SqlCommand("GEN_GETMOVIMIENTOS_PREMIOS", objconnecion);
            cmdComando.CommandType = CommandType.StoredProcedure;

            // Because the connection is opened by hand, Fill leaves it open, and the Close below
            // is what releases it. Fill opens and closes a connection itself only when it finds it
            // closed.
            objconnecion.Open();
            SqlDataAdapter sdaAdaptador = new SqlDataAdapter(cmdComando);
            DataSet dtsConfig = new DataSet();
            // The result can be read as MOVIMIENTOS_PREMIOS or as Tables[0]. A procedure that
            // returns more result sets would add tables named with numbered suffixes.
            sdaAdaptador.Fill(dtsConfig, "MOVIMIENTOS_PREMIOS");
            objconnecion.Close();
            return dtsConfig;
        }

        /// <summary>
        /// Traer movimientos de puntos por cliente
        /// </summary>
        /// <param name="intCODCLI_p"></param>
        /// <returns></returns>
        public static DataSet TraerMovimientosCliente(int intCODCLI_p)
        {

            // The client code is the only filter. Rows land in a table named MOVIMIENTOS_PUNTOS in
            // whatever order the procedure returns them.
            BDAcceso objconn = new BDAcceso();
            SqlConnection objconnecion = objconn.GetConnectionPVentas();
            SqlCommand cmdComando = new SqlCommand("GEN_GETMOVIMIENTOS_PUNTOS_CODCLI", objconnecion);
            cmdComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmParametro = new SqlParameter("@CODCLI", SqlDbType.Int, 4);
            prmParametro.Value = intCODCLI_p;
            cmdComando.Parameters.Add(prmParametro);

            objconnecion.Open();
            SqlDataAdapter sdaAdaptador = new SqlDataAdapter(cmdComando);
            DataSet dtsConfig = new DataSet();
            sdaAdaptador.Fill(dtsConfig, "MOVIMIENTOS_PUNTOS");
            objconnecion.Close();
            return dtsConfig;
        }

        /// <summary>
        /// Traer lista de movimientos de tipo Código, Descripción
        /// </summary>
        /// <returns></returns>
        public static DataSet TraerMovimientosTipo()
        {

            BDAcceso objconn = new BDAcceso();
            SqlConnection objconnecion = objconn.GetConnectionPVentas();
            // Returns the code and description catalogue of movement types as the table
            // MOVIMIENTOS_TIPOS.
            SqlCommand cmdComando = new SqlCommand("GEN_GETMOVIMIENTOS_TIPO", objconnecion);
            cmdComando.CommandType = CommandType.StoredProcedure;

            objconnecion.Open();
            SqlDataAdapter sdaAdaptador = new SqlDataAdapter(cmdComando);
            DataSet dtsConfig = new DataSet();
            sdaAdaptador.Fill(dtsConfig, "MOVIMIENTOS_TIPOS");
            objconnecion.Close();
            return dtsConfig;
        }

        /// <summary>
        /// Traer movimientos de puntos para los reportes
        /// </summary>
        /// <param name="strFECINI_p"></param>
        /// <param name="strFECFIN_p"></param>
        /// <param name="strTIPO_MOV_p"></param>
        /// <returns></returns>
        public static DataSet TraerMovimientosReporte(string strFECINI_p, string strFECFIN_p, string strTIPO_MOV_p)
        {

            BDAcceso objconn = new BDAcceso();
            SqlConnection objconnecion = objconn.GetConnectionPVentas();
            SqlCommand cmdComando = new SqlCommand("GEN_GETMOVIMIENTOS_PUNTOS_REPORTE", objconnecion);
            cmdComando.CommandType = CommandType.StoredProcedure;

            // The dates arrive as strings but are declared SmallDateTime, so each one is converted
            // when the command runs. A string that does not read as a date makes execution fail.
            // SmallDateTime also has a limited range and only minute precision.
            SqlParameter prmParametro = new SqlParameter("@FECHA_INICIAL", SqlDbType.SmallDateTime);
            prmParametro.Value = strFECINI_p;
            cmdComando.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@FECHA_FINAL", SqlDbType.SmallDateTime);
            prmParametro.Value = strFECFIN_p;
            cmdComando.Parameters.Add(prmParametro);

            // Movement type filter, cut to one character like the type in the inserts.
            prmParametro = new SqlParameter("@MOVI_TIPO", SqlDbType.Char, 1);
            prmParametro.Value = strTIPO_MOV_p;
            cmdComando.Parameters.Add(prmParametro);

            objconnecion.Open();
            SqlDataAdapter sdaAdaptador = new SqlDataAdapter(cmdComando);
            DataSet dtsConfig = new DataSet();
            sdaAdaptador.Fill(dtsConfig, "MOVIMIENTOS");
            objconnecion.Close();
            return dtsConfig;
        }

        /// <summary>
        /// Trae el saldo de puntos
        /// </summary>
        /// <param name="intCODCLI_p"></param>
        /// <returns></returns>
        public static int TraerSaldoCliente(int intCODCLI_p)
        {

            BDAcceso objconn = new BDAcceso();
            SqlConnection objconnecion = objconn.GetConnectionPVentas();
            SqlCommand cmdComando = new SqlCommand("GEN_GETMOVIMIENTOS_TOTAL_PUNTOS_CODCLI", objconnecion);
            cmdComando.CommandType = CommandType.StoredProcedure;

            SqlParameter prmParametro = new SqlParameter("@CODCLI", SqlDbType.Int, 4);
            prmParametro.Value = intCODCLI_p;
            cmdComando.Parameters.Add(prmParametro);

            // Output parameter: its Value is filled only after ExecuteNonQuery returns.
            // prmParametro still points at it when the method reads it back after Close, and the
            // value survives closing the connection.
            prmParametro = new SqlParameter("@PUNTOS", SqlDbType.Int, 4);
            prmParametro.Direction = ParameterDirection.Output;
            cmdComando.Parameters.Add(prmParametro);

            objconnecion.Open();
            cmdComando.ExecuteNonQuery();
            objconnecion.Close();

            // Goes through ToString and int.Parse. If the procedure leaves @PUNTOS NULL, the value
            // is DBNull, whose text is empty, so int.Parse throws FormatException instead of
            // returning 0.
            return int.Parse(prmParametro.Value.ToString());
        }

        /// <summary>
        /// Consulta el saldo del cliente y el premio solicitado
        /// </summary>
        /// <param name="intPREM_p"></param>
        /// <param name="intCODCLI_p"></param>
        public static void solicitarPremio(int intPREM_p, int intCODCLI_p)
        {
            int intPUNTOS_CLIENTE = 0;
            // The balance read uses its own connection, and the prize lookup below opens another,
            // so the two reads are not in one transaction.
            intPUNTOS_CLIENTE = MovimientoPuntos.TraerSaldoCliente(intCODCLI_p);
            // The constructor queries the prize by id at once. An unknown id leaves its properties
            // at 0 rather than throwing.
            MovimientosPremios objprem = new MovimientosPremios(intPREM_p);
        }
    }
}
