/*
 * Reads and writes the status history of a shipment guide, identified by office code and guide
 * consecutive, through stored procedures on the connection that BDAcceso.GetConnectionPVentas
 * supplies. The two Adicionar methods only enlist in the caller's SqlTransaction and never open or
 * close a connection, so the caller opens it, calls them, then commits or rolls back.
 * ActualizarFechaCiudadRegistro either joins a given transaction or opens and closes its own
 * connection. The Traer methods each build a fresh connection and return a DataSet filled by
 * SqlDataAdapter, except the registration date, which is read from an output parameter; none of
 * the static methods read or set the instance properties.
 */
#region Using directives

using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Clases.Envios.Estados;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Utilidades;
using System.Web.Services;
using System.Web.Services.Protocols;

#endregion

namespace BRIDEVEL.Clases
{

    /// <summary>
    /// Descripción breve de Historico.
    /// </summary>
    public class HistoricoGuia
    {
        #region Declaraciones

        private string strCodigoOficina_l;
        private string strConsecutivoGuia_l;
        private int intCodigoEstado_l;
        private DateTime fecFechaEstado_l;
        private string strNombreEstado_l;
        private int strUsuarioAsignado_l;

        #endregion

        #region Propiedades

        public HistoricoGuia()
        {
        }

        public string Oficina
        {
            get { return strCodigoOficina_l; }
            set { strCodigoOficina_l = value; }
        }

        public string ConsecutivoGuia
        {
            get { return strConsecutivoGuia_l; }
            set { strConsecutivoGuia_l = value; }
        }

        public int Estado
        {
            get { return intCodigoEstado_l; }
            set { intCodigoEstado_l = value; }
        }

        public DateTime FechaRegistro
        {
            get { return fecFechaEstado_l; }
        }

        public string NombreEstado
        {
            get { return strNombreEstado_l; }
            set { strNombreEstado_l = value; }
        }

        public int UsuarioAsignado
        {
            get { return strUsuarioAsignado_l; }
            set { strUsuarioAsignado_l = value; }
        }

        public static void AdicionarUsuarioAsignado(SqlTransaction objTransaccion_p, string strOficina_p, string strConsecutivo_p, EstadoGuia objEstado_p, string strCODPAI_p
           ,int intUsuarioAsignado)
        {
            SqlCommand cmdGuardar = new SqlCommand("ENV_ACTUALIZARUSUARIOESTADOHISTORICO", objTransaccion_p.Connection);
            cmdGuardar.Transaction = objTransaccion_p;
            cmdGuardar.CommandType = CommandType.StoredProcedure;


            // VarChar parameters carry a declared size, 6 for the office and 10 for the
            // consecutive in the write methods, and input strings longer than that are cut to the
            // size when sent.
            SqlParameter prmCODOFI2 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCODOFI2.Value = strOficina_p;

            cmdGuardar.Parameters.Add(prmCODOFI2);
            SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            prmCONGUI.Value = strConsecutivo_p;

            cmdGuardar.Parameters.Add(prmCONGUI);
            SqlParameter prmCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            prmCODEST.Value = objEstado_p.Codigo;
            cmdGuardar.Parameters.Add(prmCODEST);
            SqlParameter prmNOMEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            prmNOMEST.Value = objEstado_p.Nombre;
            cmdGuardar.Parameters.Add(prmNOMEST);
            SqlParameter prmFECREGEST = new SqlParameter("@FECREGEST", SqlDbType.DateTime);
            // The status time is taken from General.TraerHora(strCODPAI_p) at the moment of the
            // call, not from the caller or from objEstado_p, so the stored time depends on the
            // strCODPAI_p passed in.
            prmFECREGEST.Value = General.TraerHora(strCODPAI_p);
            cmdGuardar.Parameters.Add(prmFECREGEST);
            SqlParameter prmINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
            // EstadoGuia.Visible is stored as the @INDVISCLI bit; the Traer history methods later
            // send a value for the same parameter name when asked to filter.
            prmINDVISCLI.Value = objEstado_p.Visible;
            cmdGuardar.Parameters.Add(prmINDVISCLI);

            SqlParameter prmCODASIG = new SqlParameter("@CODASIG", SqlDbType.Int);
            prmCODASIG.Value = intUsuarioAsignado;
            cmdGuardar.Parameters.Add(prmCODASIG);
            // The affected-row count is discarded; success is only signalled by the absence of an
            // exception.
            cmdGuardar.ExecuteNonQuery();
        }

        public static void AdicionarEstado(SqlTransaction objTransaccion_p, string strOficina_p, string strConsecutivo_p, EstadoGuia objEstado_p, string strCODPAI_p, string strCiudad_p = "")
        {
            SqlCommand cmdGuardar = new SqlCommand("ENV_INSERTARESTADOHISTORICO", objTransaccion_p.Connection);
            cmdGuardar.Transaction = objTransaccion_p;
            cmdGuardar.CommandType = CommandType.StoredProcedure;


            SqlParameter prmCODOFI2 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCODOFI2.Value = strOficina_p;
            cmdGuardar.Parameters.Add(prmCODOFI2);
            SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            prmCONGUI.Value = strConsecutivo_p;
            cmdGuardar.Parameters.Add(prmCONGUI);
            SqlParameter prmCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            prmCODEST.Value = objEstado_p.Codigo;
            cmdGuardar.Parameters.Add(prmCODEST);
            SqlParameter prmNOMEST = new SqlParameter("@NOMEST", SqlDbType.VarChar, 100);
            prmNOMEST.Value = objEstado_p.Nombre;
            cmdGuardar.Parameters.Add(prmNOMEST);
            SqlParameter prmFECREGEST = new SqlParameter("@FECREGEST", SqlDbType.DateTime);
            prmFECREGEST.Value = General.TraerHora(strCODPAI_p);
            cmdGuardar.Parameters.Add(prmFECREGEST);
            SqlParameter prmINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
            prmINDVISCLI.Value = objEstado_p.Visible;
            cmdGuardar.Parameters.Add(prmINDVISCLI);
            //Cuando es Pendiente para la guia del aeropo de origen se envia la ciudad de la guia
            if (strCiudad_p != string.Empty)
            {
                // Only a non-empty city adds @CODCIU (VarChar 3); for example AdicionarEstado(tx,
                // ofi, gui, estado, pais) sends six parameters, while passing a city code as well
                // sends seven.
                SqlParameter prmCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
                prmCODCIU.Value = strCiudad_p;
                cmdGuardar.Parameters.Add(prmCODCIU);
            }

            cmdGuardar.ExecuteNonQuery();
        }

        /// <summary>
        /// Overwrites the registration date of one status of a guide through
        /// ENV_ACTUALIZARFECHAREGISTRO, using the date the caller supplies rather than
        /// General.TraerHora. With pSqlTransaction null it opens and closes its own connection;
        /// otherwise it reuses the transaction's connection, which must already be open, and leaves
        /// it open.
        /// </summary>
        public static void ActualizarFechaCiudadRegistro(string strOficina_p, string strCongui, DateTime dtFechaRegistro, EstadoGuia objEstado_p, string strCiudad, SqlTransaction pSqlTransaction = null, string strLatitud = null , string strLongitud = null)
        {
            SqlConnection cnConexion = null;
            // Whether a transaction was passed decides who owns the connection, and the same null
            // test is repeated below for opening, enlisting and closing, so all three checks have
            // to stay consistent.
            if (pSqlTransaction == null)
            {
                BDAcceso objAcceso = new BDAcceso();
                cnConexion = objAcceso.GetConnectionPVentas();
            }
            else
            { cnConexion = pSqlTransaction.Connection; }
            SqlCommand cmdGuardar = new SqlCommand("ENV_ACTUALIZARFECHAREGISTRO", cnConexion);
            cmdGuardar.CommandType = CommandType.StoredProcedure;


            SqlParameter prmCODOFI2 = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCODOFI2.Value = strOficina_p;
            cmdGuardar.Parameters.Add(prmCODOFI2);
            SqlParameter prmCONGUI = new SqlParameter("@CONGUI", SqlDbType.VarChar, 10);
            prmCONGUI.Value = strCongui;
            cmdGuardar.Parameters.Add(prmCONGUI);
            SqlParameter prmCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            prmCODEST.Value = objEstado_p.Codigo;
            cmdGuardar.Parameters.Add(prmCODEST);
            SqlParameter prmFECREGEST = new SqlParameter("@FECREGEST", SqlDbType.DateTime);
            prmFECREGEST.Value = dtFechaRegistro;
            cmdGuardar.Parameters.Add(prmFECREGEST);


            // The city sentinel here is "0", not the empty string that AdicionarEstado uses: "0"
            // omits @CODCIU, and any other value, including "", is sent.
            if (strCiudad != "0")
            {
                SqlParameter prmCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
                prmCODCIU.Value = strCiudad;
                cmdGuardar.Parameters.Add(prmCODCIU);
            }

            // Latitude and longitude are handled independently; each is added only when non-null,
            // so one can be sent without the other, as text of up to 50 characters.
            if (strLatitud != null)
            {
                SqlParameter prmLatitud = new SqlParameter("@LATITUD", SqlDbType.VarChar, 50);
                prmLatitud.Value = strLatitud;
                cmdGuardar.Parameters.Add(prmLatitud);
            }

            if (strLongitud != null)
            {
                SqlParameter prmLongitud = new SqlParameter("@LONGITUD", SqlDbType.VarChar, 50);
                prmLongitud.Value = strLongitud;
                cmdGuardar.Parameters.Add(prmLongitud);
            }
            // The connection is opened only after every parameter has been built, so an error
            // while building them never leaves a connection open.
            if (pSqlTransaction == null)
            {
                cnConexion.Open();
            }
            else
            { cmdGuardar.Transaction = pSqlTransaction; }
            cmdGuardar.ExecuteNonQuery();
            // Close runs only after a successful execute and only for the connection this method
            // opened; a transaction's connection stays open for the caller to finish.
            if (pSqlTransaction == null)
            {
                cnConexion.Close();
            }
        }

        public static DataSet TraerHistoricoGuia(string strOficina_p, string strConsecutivo_p, int intVisibleCliente_p)
        {
            //Crear instancia a la clase BDAcceso para obtener la conexión
            BDAcceso objAcceso = new BDAcceso();
            // The connection is never opened here because SqlDataAdapter.Fill opens a closed
            // connection itself and closes it again when it finishes.
            SqlConnection cnConexion = objAcceso.GetConnectionPVentas();
            //Definir nombre del Stored Procedure a utlizar 
            SqlCommand cmdObtener = new SqlCommand("ENV_GETLISTADOHISTORICOGUIA", cnConexion);
            //Definir que es un Stored Procedure 
            cmdObtener.CommandType = CommandType.StoredProcedure;
            //Crear parámetro y asociar
            SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCODOFI.Value = strOficina_p;
            cmdObtener.Parameters.Add(prmCODOFI);
            // @CONGUI is declared with size 50 in the read methods, wider than the 10 used by the
            // methods that write history.
            SqlParameter prmCONSECUTIVO = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmCONSECUTIVO.Value = strConsecutivo_p;
            cmdObtener.Parameters.Add(prmCONSECUTIVO);
            //se agrego para enviar si el estado es visible al cliente
            if (intVisibleCliente_p != -1)
            {
                SqlParameter prmINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
                prmINDVISCLI.Value = intVisibleCliente_p;
                cmdObtener.Parameters.Add(prmINDVISCLI);
            }

            //Asignar parámetro al SqlDataAdapter
            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(cmdObtener);

            DataSet objDataSet = new DataSet();
            objSqlDataAdapter.Fill(objDataSet, "ENV_HISTORICOGUIA");
            return objDataSet;
        }

        /// <summary>
        /// Same flow as TraerHistoricoGuia, including the -1 rule for the visibility flag, but it
        /// calls ENV_GETLISTADOHISTORICOGUIABOX and names the filled table ENV_HISTORICOGUIABOX.
        /// </summary>
        public static DataSet TraerHistoricoGuiaBox(string strOficina_p, string strConsecutivo_p, int intVisibleCliente_p)
        {
            //Crear instancia a la clase BDAcceso para obtener la conexión
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection cnConexion = objAcceso.GetConnectionPVentas();
            //Definir nombre del Stored Procedure a utlizar 
            SqlCommand cmdObtener = new SqlCommand("ENV_GETLISTADOHISTORICOGUIABOX", cnConexion);
            //Definir que es un Stored Procedure 
            cmdObtener.CommandType = CommandType.StoredProcedure;
            //Crear parámetro y asociar
            SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCODOFI.Value = strOficina_p;
            cmdObtener.Parameters.Add(prmCODOFI);
            SqlParameter prmCONSECUTIVO = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmCONSECUTIVO.Value = strConsecutivo_p;
            cmdObtener.Parameters.Add(prmCONSECUTIVO);
            //se agrego para enviar si el estado es visible al cliente
            if (intVisibleCliente_p != -1)
            {
                SqlParameter prmINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
                prmINDVISCLI.Value = intVisibleCliente_p;
                cmdObtener.Parameters.Add(prmINDVISCLI);
            }

            //Asignar parámetro al SqlDataAdapter
            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(cmdObtener);

            DataSet objDataSet = new DataSet();
            objSqlDataAdapter.Fill(objDataSet, "ENV_HISTORICOGUIABOX");
            return objDataSet;
        }

        public static DataSet TraerHistoricoPedido(string strPedido_p,int intVisibleCliente_p)
        {
            //Crear instancia a la clase BDAcceso para obtener la conexión
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection cnConexion = objAcceso.GetConnectionPVentas();
            //Definir nombre del Stored Procedure a utlizar 
            SqlCommand cmdObtener = new SqlCommand("ENV_GETLISTADOHISTORICOPEDIDO", cnConexion);
            //Definir que es un Stored Procedure 
            cmdObtener.CommandType = CommandType.StoredProcedure;
            //Crear parámetro y asociar
            SqlParameter prmCODOFI = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
            // prmCODOFI here carries @PEDIDO1, the order key, not an office code.
            prmCODOFI.Value = strPedido_p;
            cmdObtener.Parameters.Add(prmCODOFI);
            //se agrego para enviar si el estado es visible al cliente
            if (intVisibleCliente_p != -1)
            {
                SqlParameter prmINDVISCLI = new SqlParameter("@INDVISCLI", SqlDbType.Bit);
                prmINDVISCLI.Value = intVisibleCliente_p;
                cmdObtener.Parameters.Add(prmINDVISCLI);
            }
          
            //Asignar parámetro al SqlDataAdapter
            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(cmdObtener);
            DataSet objDataSet = new DataSet();
            objSqlDataAdapter.Fill(objDataSet, "ENV_GETLISTADOHISTORICOPEDIDO");
            return objDataSet;
        }

        /// <summary>
        /// Returns the header data of a guide's history from ENV_GETENCABEZADOHISTORICOGUIA, with
        /// no visibility filter; the table name equals the procedure name.
        /// </summary>
        public static DataSet TraerEncabezadoHistorico(string strOficina_p, string strConsecutivo_p)
        {
            //Crear instancia a la clase BDAcceso para obtener la conexión
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection cnConexion = objAcceso.GetConnectionPVentas();
            //Definir nombre del Stored Procedure a utlizar 
            SqlCommand cmdObtener = new SqlCommand("ENV_GETENCABEZADOHISTORICOGUIA", cnConexion);
            //Definir que es un Stored Procedure 
            cmdObtener.CommandType = CommandType.StoredProcedure;
            //Crear parámetro y asociar
            SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCODOFI.Value = strOficina_p;
            cmdObtener.Parameters.Add(prmCODOFI);
            SqlParameter prmCONSECUTIVO = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmCONSECUTIVO.Value = strConsecutivo_p;
            cmdObtener.Parameters.Add(prmCONSECUTIVO);
            //Asignar parámetro al SqlDataAdapter
            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(cmdObtener);
            //Asignar parámetro al DataSet
            DataSet objDataSet = new DataSet();
            objSqlDataAdapter.Fill(objDataSet, "ENV_GETENCABEZADOHISTORICOGUIA");

            return objDataSet;
        }

        /// <summary>
        /// Overload keyed by an order instead of office and consecutive; the compiler picks it when
        /// one string is passed rather than two.
        /// </summary>
        public static DataSet TraerEncabezadoHistorico(string strPedido1_p)
        {
            //Crear instancia a la clase BDAcceso para obtener la conexión
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection cnConexion = objAcceso.GetConnectionPVentas();
            //Definir nombre del Stored Procedure a utlizar 
            SqlCommand cmdObtener = new SqlCommand("ENV_GETENCABEZADOHISTORICOPEDIDO", cnConexion);
            //Definir que es un Stored Procedure 
            cmdObtener.CommandType = CommandType.StoredProcedure;
            //Crear parámetro y asociar
            SqlParameter prmCODOFI = new SqlParameter("@PEDIDO1", SqlDbType.VarChar, 20);
            prmCODOFI.Value = strPedido1_p;
            cmdObtener.Parameters.Add(prmCODOFI);
            //Asignar parámetro al SqlDataAdapter
            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(cmdObtener);
            //Asignar parámetro al DataSet
            DataSet objDataSet = new DataSet();
            objSqlDataAdapter.Fill(objDataSet, "ENV_GETENCABEZADOHISTORICOPEDIDO");

            return objDataSet;
        }
        /// <summary>
        /// Consulta la fecha en que se ha registrado el envio
        /// </summary>
        /// <param name="strOficina_p">Código Oficina</param>
        /// <param name="strConsecutivo_p">Número del Consecutivo que va desde 0001-9999999</param>
        /// <returns>Fecha de registro del envío, o DateTime.MinValue si no existe</returns>
        public static DateTime TraerFechaHoraRegistroGuia(string strOficina_p, string strConsecutivo_p)
        {
            //Crear instancia a la clase BDAcceso para obtener la conexión
            BDAcceso objAcceso = new BDAcceso();
            SqlConnection cnConexion = objAcceso.GetConnectionPVentas();
            //Definir nombre del Stored Procedure a utlizar 
            SqlCommand cmdObtener = new SqlCommand("ENV_GETFECHAREGISTROGUIA", cnConexion);
            //Definir que es un Stored Procedure 
            cmdObtener.CommandType = CommandType.StoredProcedure;
            //Crear parámetro y asociar
            SqlParameter prmCODOFI = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmCODOFI.Value = strOficina_p;
            cmdObtener.Parameters.Add(prmCODOFI);
            SqlParameter prmCONSECUTIVO = new SqlParameter("@CONGUI", SqlDbType.VarChar, 50);
            prmCONSECUTIVO.Value = strConsecutivo_p;
            cmdObtener.Parameters.Add(prmCONSECUTIVO);
            SqlParameter prmCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
            // The status code is fixed to EstadoGuia.EstadoInicial().Codigo, so the date read is
            // the one stored for the initial status, the same row ActualizarFechaCiudadRegistro
            // changes when it is called with that status.
            prmCODEST.Value = EstadoGuia.EstadoInicial().Codigo;
            cmdObtener.Parameters.Add(prmCODEST);

            SqlParameter prmFECREGEST = new SqlParameter("@FECREGEST", SqlDbType.DateTime);
            // As an output parameter @FECREGEST only gets its value after ExecuteNonQuery, and the
            // value stays readable after Dispose because the parameter object is still held in
            // prmFECREGEST.
            prmFECREGEST.Direction = ParameterDirection.Output;
            cmdObtener.Parameters.Add(prmFECREGEST);
            // Unlike the DataSet methods, ExecuteNonQuery needs the connection opened explicitly,
            // and it is closed again right after.
            cnConexion.Open();
            cmdObtener.ExecuteNonQuery();
            cmdObtener.Dispose();
            cnConexion.Close();

            // A DBNull output, when the procedure returns no date, maps to DateTime.MinValue,
            // which callers compare against to detect a guide with no registration.
            if (prmFECREGEST.Value != DBNull.Value)
                return Convert.ToDateTime(prmFECREGEST.Value);
            else
                return DateTime.MinValue;
        }

    }
}
#endregion
