/*
 * Stores per-state email notification settings through stored procedures and builds and sends HTML
 * notification emails over SMTP. The instance properties mirror one settings row: Adicionar and
 * Actualizar send them as stored-procedure parameters, while static methods list rows and delete a
 * row by key. EnviarEmail loads the settings rows for a state type and state and gathers shipment
 * data. For each row flagged for the sender, it picks one of three HTML builders by the row's
 * Plantilla number. Other static methods build expiry alerts, a daily payments summary, an invoice
 * mail with a PDF attachment and a delivery notice, and the builders hand their HTML to one of the
 * two SendMail overloads, which take sender, credentials and host from app settings.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace BraneTro.Clases
{
    /// <summary>
    /// Summary description for EmailEstados
    /// </summary>
    public class EmailEstados
    {
        #region PROPIEDADES //-------------------------------------------------------------------------
        private int intCodigoEmail;
        public int CodigoEmail
        {
            get { return this.intCodigoEmail; }
            set { this.intCodigoEmail = value; }
        }
        private int intTipoEstado;
        public int TipoEstado
        {
            get { return this.intTipoEstado; }
            set { this.intTipoEstado = value; }
        }
        private int intCodigoEstado;
        public int CodigoEstado
        {
            get { return this.intCodigoEstado; }
            set { this.intCodigoEstado = value; }
        }
        private bool blnEstadoActivo;
        public bool EstadoActivo
        {
            get { return this.blnEstadoActivo; }
            set { this.blnEstadoActivo = value; }
        }
        private bool blnEnviarRemitente;
        public bool EnviarRemitente
        {
            get { return this.blnEnviarRemitente; }
            set { this.blnEnviarRemitente = value; }
        }
        private bool blnEnviarDestinatario;
        public bool EnviarDestinatario
        {
            get { return this.blnEnviarDestinatario; }
            set { this.blnEnviarDestinatario = value; }
        }
        private bool blnEnviarSupervisor;
        public bool EnviarSupervisor
        {
            get { return this.blnEnviarSupervisor; }
            set { this.blnEnviarSupervisor = value; }
        }
        private int intPlantilla;
        public int Plantilla
        {
            get { return this.intPlantilla; }
            set { this.intPlantilla = value; }
        }
        private string strAsunto;
        public string Asunto
        {
            get { return this.strAsunto; }
            set { this.strAsunto = value; }
        }
        #endregion //----------------------------------------------------------------------------------
        #region METODOS //-----------------------------------------------------------------------------
        /// <summary>
        /// Runs ENV_GETEMAIL with no parameters and returns every row it yields in a new DataSet.
        /// The catch rethrows a plain Exception that keeps only the original message, so callers
        /// cannot catch SqlException or other specific types from here.
        /// </summary>
        public static DataSet TraerParametrosEmail()
        {
            try
            {
                // A fresh data-access object supplies the connection for each call; nothing is
                // cached between calls.
                BRIDEVEL.Componentes.BD.BDAcceso objAccesoDatos = new BRIDEVEL.Componentes.BD.BDAcceso();
                SqlConnection objConnection = objAccesoDatos.GetConnectionPVentas();
                // Creating SqlCommand object for calling Stored Procedures
                SqlCommand objCommand = new SqlCommand("ENV_GETEMAIL", objConnection);
                // CommandType.StoredProcedure makes the command text be taken as a procedure name,
                // not as SQL.
                objCommand.CommandType = CommandType.StoredProcedure;
                // The adapter drives the command; Fill opens the connection when it arrives closed
                // and closes it again, so no explicit Open or Close is needed in this method.
                SqlDataAdapter objdataAdapter = new SqlDataAdapter(objCommand);
                DataSet pdatTable = new DataSet();
                // The result table is named ENV_EMAIL, so callers can reach it either as Tables[0]
                // or by that name.
                objdataAdapter.Fill(pdatTable, "ENV_EMAIL");
                return pdatTable;
            }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
        /// <summary>
        /// Inserts one settings row from the current property values through ENV_INSERTEMAIL. All
        /// eight values are sent every time, so unset properties go out as their defaults: 0 for
        /// the ints, false for the flags and null for Asunto. CodigoEmail is not part of the
        /// insert.
        /// </summary>
        public void Adicionar()
        {
            // Each call builds its own data-access object and connection; no connection is shared
            // with other methods.
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoDatos = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objConnection = objAccesoDatos.GetConnectionPVentas();
            // Creating SqlCommand object for calling Stored Procedures
            SqlCommand objCommand = new SqlCommand("ENV_INSERTEMAIL", objConnection);
            // The parameter names that follow must match the procedure's declared parameters
            // exactly, because SQL Server binds stored-procedure arguments by name.
            objCommand.CommandType = CommandType.StoredProcedure;
            // Each value is typed explicitly (Int, Bit, VarChar), so ADO.NET does not infer the
            // SQL type from the .NET value.
            SqlParameter objParameter1 = new SqlParameter("@TIPEST", SqlDbType.Int);
            objParameter1.Value = this.intTipoEstado;
            objCommand.Parameters.Add(objParameter1);
            SqlParameter objParameter2 = new SqlParameter("@CODEST", SqlDbType.Int);
            objParameter2.Value = this.intCodigoEstado;
            objCommand.Parameters.Add(objParameter2);
            SqlParameter objParameter3 = new SqlParameter("@INDACT", SqlDbType.Bit);
            objParameter3.Value = this.blnEstadoActivo;
            objCommand.Parameters.Add(objParameter3);
            SqlParameter objParameter4 = new SqlParameter("@ENVREM", SqlDbType.Bit);
            objParameter4.Value = this.blnEnviarRemitente;
            objCommand.Parameters.Add(objParameter4);
            SqlParameter objParameter5 = new SqlParameter("@ENVDES", SqlDbType.Bit);
            objParameter5.Value = this.blnEnviarDestinatario;
            objCommand.Parameters.Add(objParameter5);
            SqlParameter objParameter6 = new SqlParameter("@ENVSUP", SqlDbType.Bit);
            objParameter6.Value = this.blnEnviarSupervisor;
            objCommand.Parameters.Add(objParameter6);
            SqlParameter objParameter7 = new SqlParameter("@PLANTILLA", SqlDbType.Int);
            objParameter7.Value = this.intPlantilla;
            objCommand.Parameters.Add(objParameter7);
            // VarChar with size 100 caps the subject sent to the procedure; this is the same size
            // Actualizar uses.
            SqlParameter objParameter8 = new SqlParameter("@ASUNTO", SqlDbType.VarChar,100);
            objParameter8.Value = this.strAsunto;
            objCommand.Parameters.Add(objParameter8);
            // ExecuteNonQuery needs an open connection, unlike the adapter's Fill, so the
            // connection is opened here and closed right after the call.
            objConnection.Open();
            objCommand.ExecuteNonQuery();
            objConnection.Close();
        }
        public void Actualizar()
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoDatos = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objConnection = objAccesoDatos.GetConnectionPVentas();
            // Creating SqlCommand object for calling Stored Procedures
            SqlCommand objCommand = new SqlCommand("ENV_UPDATEEMAIL", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;
            // @CODEMAIL selects the row to change; with a key that matches no row the procedure
            // receives it all the same and no error is raised here.
            SqlParameter objParameter1 = new SqlParameter("@CODEMAIL", SqlDbType.Int);
            objParameter1.Value = this.intCodigoEmail;
            objCommand.Parameters.Add(objParameter1);
            SqlParameter objParameter2 = new SqlParameter("@TIPEST", SqlDbType.Int);
            objParameter2.Value = this.intTipoEstado;
            objCommand.Parameters.Add(objParameter2);
            SqlParameter objParameter3 = new SqlParameter("@CODEST", SqlDbType.Int);
            objParameter3.Value = this.intCodigoEstado;
            objCommand.Parameters.Add(objParameter3);
            SqlParameter objParameter4 = new SqlParameter("@INDACT", SqlDbType.Bit);
            objParameter4.Value = this.blnEstadoActivo;
            objCommand.Parameters.Add(objParameter4);
            SqlParameter objParameter5 = new SqlParameter("@ENVREM", SqlDbType.Bit);
            objParameter5.Value = this.blnEnviarRemitente;
            objCommand.Parameters.Add(objParameter5);
            SqlParameter objParameter6 = new SqlParameter("@ENVDES", SqlDbType.Bit);
            objParameter6.Value = this.blnEnviarDestinatario;
            objCommand.Parameters.Add(objParameter6);
            SqlParameter objParameter7 = new SqlParameter("@ENVSUP", SqlDbType.Bit);
            objParameter7.Value = this.blnEnviarSupervisor;
            objCommand.Parameters.Add(objParameter7);
            SqlParameter objParameter8 = new SqlParameter("@PLANTILLA", SqlDbType.Int);
            objParameter8.Value = this.intPlantilla;
            objCommand.Parameters.Add(objParameter8);
            // Same VarChar(100) sizing as in Adicionar, so an insert and a later update cut the
            // subject to the same length.
            SqlParameter objParameter9 = new SqlParameter("@ASUNTO", SqlDbType.VarChar, 100);
            objParameter9.Value = this.strAsunto;
            objCommand.Parameters.Add(objParameter9);
            // Opened explicitly because ExecuteNonQuery, unlike Fill, does not open the connection
            // itself.
            objConnection.Open();
            objCommand.ExecuteNonQuery();
            objConnection.Close();
        }
        /// <summary>
        /// Deletes a settings row by key through ENV_DELETEEMAIL. It is static, so no instance or
        /// loaded properties are needed, only the key.
        /// </summary>
        public static void Eliminar(Int32 pintCodigoEmail)
        {
            BRIDEVEL.Componentes.BD.BDAcceso objAccesoDatos = new BRIDEVEL.Componentes.BD.BDAcceso();
            SqlConnection objConnection = objAccesoDatos.GetConnectionPVentas();
            // Creating SqlCommand object for calling Stored Procedures
            SqlCommand objCommand = new SqlCommand("ENV_DELETEEMAIL", objConnection);
            objCommand.CommandType = CommandType.StoredProcedure;
            // The key is the only argument; what happens for a key that matches no row depends on
            // the procedure, since no affected-row count is checked here.
            SqlParameter objParameter1 = new SqlParameter("@CODEMAIL", SqlDbType.Int);
            objParameter1.Value = pintCodigoEmail;
            objCommand.Parameters.Add(objParameter1);
            objConnection.Open();
            objCommand.ExecuteNonQuery();
            objConnection.Close();
        }

        /// <summary>
        /// Sends the notification emails configured for one state change. The first argument is
        /// either a guide code (state type 1) or the numeric id of a box record (any other type).
        /// The fetched settings rows decide which template goes to the customer. With a
        /// transaction, the settings query runs on that transaction's connection and the
        /// transaction is passed to the Cliente lookup, so uncommitted data written earlier in it
        /// can be read. Any failure is rethrown as a plain Exception carrying only the message.
        /// </summary>
        public static void EnviarEmail(string pstrCodigoPrealerta_O_Guia, int pintCliente, int pintTipoEstado, int pintEstado, DateTime pdtFechaGuia, SqlTransaction pSqlTransaction = null)
        {
            try
            {
                // Declared as null and not assigned later in this method.
                BraneTro.Clases.Envios.Guia mobjGuia = null;
                // Stays null on the type 1 path; the Plantilla 2 call checks for null before
                // reading Valor and Guia from it.
                BraneTro.Clases.Envios.ConceptoAdicionalBox mobjConceptoAdicional = null;
                // These strings start empty, so on the type 1 path the external client, provider,
                // description and weight reach the templates as empty text.
                String mstrClienteExterno = String.Empty;
                // Left unassigned here; both branches of the state-type test below assign it,
                // which satisfies C# definite assignment before the send loop reads it.
                DateTime mdtFechaRegistro;
                string mstrNombreProveedor = string.Empty;
                string mstrDescripcion = string.Empty;
                string mstrPeso = string.Empty;
                string mstrSuite = string.Empty;
                string mstrEstado = string.Empty;

                //Obtiene la conexion
                SqlConnection objConnection = null;
                // Without a transaction, a new connection comes from the data-access object. With
                // one, the command must reuse the transaction's own connection, since a
                // transaction is bound to a single connection.
                if (pSqlTransaction == null)
                {
                    BRIDEVEL.Componentes.BD.BDAcceso objAccesoDatos = new BRIDEVEL.Componentes.BD.BDAcceso();
                    objConnection = objAccesoDatos.GetConnectionPVentas();
                }
                else
                    objConnection = pSqlTransaction.Connection;


                // ENV_GETEMAILBYSTATE returns the settings rows for the given state type and state
                // code; each row returned can produce one email.
                SqlCommand objCommand = new SqlCommand("ENV_GETEMAILBYSTATE", objConnection);
                objCommand.CommandType = CommandType.StoredProcedure;
                // The transaction must be attached to the command. When its connection has a
                // pending local transaction, SqlCommand throws InvalidOperationException if the
                // command's Transaction is not set.
                if (pSqlTransaction != null)
                    objCommand.Transaction = pSqlTransaction;

                // @TIPEST and @CODEST take the caller's state type and state, so the same pair
                // that selects the branch below also selects the settings rows.
                SqlParameter objParameterTipEst = new SqlParameter("@TIPEST", SqlDbType.Int);
                objParameterTipEst.Value = pintTipoEstado;
                objCommand.Parameters.Add(objParameterTipEst);
                SqlParameter objParameterCodEst = new SqlParameter("@CODEST", SqlDbType.Int);
                objParameterCodEst.Value = pintEstado;
                objCommand.Parameters.Add(objParameterCodEst);

                // Fill opens and closes the connection only when it finds it closed. A
                // transaction's connection is already open, so Fill leaves it open for the caller.
                SqlDataAdapter objdataAdapter = new SqlDataAdapter(objCommand);
                DataSet pdatTable = new DataSet();
                // The table is named ENV_EMAIL, but the loop below reads it as Tables[0].
                objdataAdapter.Fill(pdatTable, "ENV_EMAIL");



                // The customer is loaded once, before the loop, and its email, first name and
                // surname are reused for every row's message. The transaction is passed on so the
                // lookup can see data from the same unit of work.
                BraneTro.Clases.Clientes.Cliente objCliente = new BraneTro.Clases.Clientes.Cliente(pintCliente, pSqlTransaction);


                //----------------------
                //Tipo Estado de Guia
                //----------------------
                if (pintTipoEstado == 1)
                {
                    // Type 1, guide state: the date comes from the caller and the guide code
                    // doubles as the suite value shown in the mail.
                    mdtFechaRegistro = pdtFechaGuia;

                    //Guia externa
                    mstrSuite = pstrCodigoPrealerta_O_Guia;

                    // The state name for the mail comes from EstadoGuia built from the state code
                    // alone; the box path below uses the two-argument constructor instead.
                    BraneTro.Clases.Envios.Estados.EstadoGuia mobjEstado = new BraneTro.Clases.Envios.Estados.EstadoGuia(pintEstado);
                    mstrEstado = mobjEstado.Nombre;
                }
                //----------------------
                //Tipo de Envio Box Gadget
                //----------------------
                else
                {
                    // Any type other than 1 is treated as a box record whose id is the first
                    // argument. Convert.ToInt32 throws FormatException for non-numeric text, and
                    // that surfaces as the plain Exception from the catch.
                    mobjConceptoAdicional = new BraneTro.Clases.Envios.ConceptoAdicionalBox(Convert.ToInt32(pstrCodigoPrealerta_O_Guia));
                    // ClienteExterno is turned into text here, so the templates receive it already
                    // formatted.
                    mstrClienteExterno = mobjConceptoAdicional.ClienteExterno.ToString();
                    mdtFechaRegistro = mobjConceptoAdicional.FechaRegistro;
                    mstrNombreProveedor = mobjConceptoAdicional.NombreProveedor;
                    mstrDescripcion = mobjConceptoAdicional.Descripcion;
                    // Peso.ToString uses the current thread culture, so the decimal separator in
                    // the mail follows the server's culture.
                    mstrPeso = mobjConceptoAdicional.Peso.ToString();

                    //Guia externa
                    mstrSuite = mobjConceptoAdicional.GuiaLocal;
                    // On this path the state name comes from the box record's own state, not from
                    // the pintEstado argument, although pintEstado still filters the settings
                    // rows.
                    BraneTro.Clases.Envios.Estados.EstadoGuia mobjEstado = new BraneTro.Clases.Envios.Estados.EstadoGuia(mobjConceptoAdicional.Estado, true);
                    mstrEstado = mobjEstado.Nombre;
                }

                // Each settings row is handled on its own, so two rows for the same state send two
                // emails. The email test is inside the loop: a customer with an empty address gets
                // no mail for any row, and no error is raised.
                foreach (DataRow row in pdatTable.Tables[0].Rows)
                {
                    //Recorro
                    if (objCliente.EMail.ToString() != String.Empty)
                    {
                        //Envía al remitente
                        if (Convert.ToBoolean(row["ENVREM"]))
                        {
                            // Plantilla 1. The arguments map by position: the external client
                            // fills the template's suite slot and mstrSuite fills its local-guide
                            // slot. On the type 1 path the external client is empty and mstrSuite
                            // is the guide code, so the suite line renders empty and the guide
                            // code shows as the local guide.
                            if (Convert.ToInt32(row["Plantilla"]) == 1)
                                PlantillaDespachar(objCliente.EMail.ToString(),
                                                    objCliente.Nombre + " " +  objCliente.Apellido,
                                                    mstrClienteExterno,
                                                    mdtFechaRegistro.ToShortDateString(),       //Fecha       
                                                    mstrNombreProveedor,        //Proveedor
                                                    mstrDescripcion,            //Descripcion
                                                    mstrPeso,                   //Peso
                                                    mstrSuite,                  //Suite
                                                    row["ASUNTO"].ToString());
                            else if (Convert.ToInt32(row["Plantilla"]) == 2)
                                PlantillaProcesado(objCliente.EMail.ToString(),
                                                    objCliente.Nombre + " " +  objCliente.Apellido,
                                                    mstrClienteExterno,
                                                    mdtFechaRegistro.ToShortDateString(), //Fecha       
                                                    mstrDescripcion,            //Descripcion
                                                    mobjConceptoAdicional != null ? mobjConceptoAdicional.Valor.ToString() : string.Empty,         //Valor a pagar      
                                                    mstrPeso,                   //Peso
                                                    mobjConceptoAdicional != null ? mobjConceptoAdicional.Guia : pstrCodigoPrealerta_O_Guia,               //Guia
                                                    row["ASUNTO"].ToString());
                            else if (Convert.ToInt32(row["Plantilla"]) == 3)
                            {
                                // Plantilla 3 sends the state-change template with the state name
                                // worked out above and mstrSuite as the guide. For a box record,
                                // mstrSuite is its GuiaLocal; for type 1, it is the caller's code.
                                PlantillaEstados(objCliente.EMail.ToString(),
                                                    objCliente.Nombre + " " + objCliente.Apellido,
                                                    mdtFechaRegistro.ToShortDateString(),   //Fecha       
                                                    mstrEstado,                             //Estado
                                                    mstrSuite,                              //Suite
                                                    row["ASUNTO"].ToString());
                            }
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                // Wrapping in a new Exception keeps only the message text; the original exception
                // type and inner stack are not attached.
                throw new Exception(ex.Message);
            }
        }
        //-----------------------------------------------------------------------------------------------------        
        #endregion //--------------------------------------------------------------------------------------
        #region FUNCIONES Y SUBRUTINAS //--------------------------------------------------------------------
        public static void PlantillaDespachar(string pstrEmail, string strCliente,
                                            string strSuite, string strFecha, string strProveedor,
                                            string strDescripcion, string strPeso,
                                            string strGuiaLocal, string strAsunto)
        {       
           // Path Imagenes Web
            string strPathImagenes = ConfigurationSettings.AppSettings["PathImagenes"];
            // The page is built by plain string concatenation. Each caller-supplied value passes
            // through HttpUtility.HtmlEncode, so characters like < or & in a name or description
            // show as text and cannot break the markup. strPathImagenes is prefixed straight onto
            // file names, so the setting needs a trailing separator; if the setting is missing,
            // null concatenates as an empty string and the images become bare relative names.
            string strBodyTemplate = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>" +
                                        "<html><head>"+
                                        "  <title>Tu paquete ha llegado a bodega y pronto lo verasreflejado en tu casillero.txt</title>"+
                                        "</head>"+
                                        "<body>"+
                                        "<center>"+
                                        "<table style='width: 650px; text-align: left; margin-left: auto; margin-right: auto;' cellpadding='0' cellspacing='0'>" +
                                        "  <tbody>" +
                                        "    <tr style='line-height: 0px;'>" +
                                        "      <td style='line-height: 0px;'> </td>" +
                                        "    </tr>" +
                                        "    <tr>" +
                                        "      <td style='height: 10px; text-align: center;'> " +
                                        "<img src='" + strPathImagenes + "ingresosuite.png'" +
                                        " alt='paquete' style='border: 0px solid ; width: 650px; height: 100px;'></td>" +
                                        "    </tr>" +
                                        "    <tr bgcolor='#f3f3f3'>" +
                                        "      <td style='padding: 10px;'> " +
                                        "         <span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica; color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>" +
                                        "         " + HttpUtility.HtmlEncode(strCliente) + " tu &nbsp;envío esta disponible para despachar</span>" +
                                        "      <div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial; color: rgb(0, 0, 95); font-size: 12px;'>" +
                                        "      <div style='font-size: 14px;'>" +
                                        "      <table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); text-align: left; line-height: 18px;' border='0' cellpadding='0' cellspacing='0' width='100%'>" +
                                        "        <tbody>" +
                                        "          <tr>" +
                                        "            <td width='28%'><strong>Numero Suite:</strong></td>" +
                                        "            <td width='72%'>" + HttpUtility.HtmlEncode(strSuite) + "</td> " +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Fecha ingreso:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strFecha) + " </td>" +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Proveedor:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strProveedor) + "</td>" +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Descripci&oacute;n:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strDescripcion) + "</td>" +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Peso:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strPeso) + "</td>" +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Gu&iacute;a Local:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strGuiaLocal) + "</td>" +
                                        "          </tr>" +
                                        "        </tbody> " +
                                        "      </table>" +
                                        "      <p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); line-height: 18px; text-align: center;'><big><span style='font-weight: bold;'>Despacha&nbsp; </span><a href='http://casillero.example/wcsaplication/modules/logistics/loginbox.aspx' target='_blank'><span style='font-weight: bold;'>aqu&iacute;</span></a></big></p>" +
                                        "      </div>" +
                                        "      <p style='text-align: center;'>E-mail automatico, unicamente para la&nbsp; informacion de la suite.</p>" +
                                        "      </div>" +
                                        "      </td>" +
                                        "    </tr>" +
                                        "    <tr>" +
                                        "      <td><img src='" + strPathImagenes + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 2px;'></td>" +
                                        "    </tr>" +
                                        "  </tbody></table> " +
                                        "</center></body></html>";
 
            // The built page is sent as HTML through the four-argument SendMail, which reports
            // SMTP failures only to the console; this method returns normally in that case.
            SendMail(pstrEmail, strAsunto, strBodyTemplate, true);
        }

        public static void PlantillaProcesado(string pstrEmail, string strCliente,
                                         string strSuite, string strFecha, string strDescripcion,
                                        string strValor, string strPeso, string strGuia, string strAsunto)
        {
            // Path Imagenes Web
            string strPathImagenes = ConfigurationSettings.AppSettings["PathImagenes"];
            // Same layout as PlantillaDespachar, with a Valor a Pagar row instead of a provider
            // row and a Guía row instead of Guía Local. Each inserted value is HTML-encoded.
            // EnviarEmail passes an empty Valor and the raw code as Guía when there is no box
            // record.
            string strBodyTemplate = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>" +
                                        "<html><head>" +
                                        "  <title>Tu paquete ha llegado a bodega y pronto lo verasreflejado en tu casillero.txt</title>" +
                                        "</head>" +
                                        "<body>" +
                                        "<center>" +
                                        "<table style='width: 650px; text-align: left; margin-left: auto; margin-right: auto;' cellpadding='0' cellspacing='0'>" +
                                        "  <tbody>" +
                                        "    <tr style='line-height: 0px;'>" +
                                        "      <td style='line-height: 0px;'> </td>" +
                                        "    </tr>" +
                                        "    <tr>" +
                                        "      <td style='height: 10px; text-align: center;'> " +
                                        "<img src='" + strPathImagenes + "ingresosuite.png'" +
                                        " alt='paquete' style='border: 0px solid ; width: 650px; height: 100px;'></td>" +
                                        "    </tr>" +
                                        "    <tr bgcolor='#f3f3f3'>" +
                                        "      <td style='padding: 10px;'> " +
                                        "         <span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica; color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>" +
                                        "         " + HttpUtility.HtmlEncode(strCliente) + " tu &nbsp;envío ha sido procesado</span>" +
                                        "      <div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial; color: rgb(0, 0, 95); font-size: 12px;'>" +
                                        "      <div style='font-size: 14px;'>" +
                                        "      <table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); text-align: left; line-height: 18px;' border='0' cellpadding='0' cellspacing='0' width='100%'>" +
                                        "        <tbody>" +
                                        "          <tr>" +
                                        "            <td width='28%'><strong>Numero Suite:</strong></td>" +
                                        "            <td width='72%'>" + HttpUtility.HtmlEncode(strSuite) + "</td> " +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Fecha ingreso:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strFecha) + " </td>" +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Descripci&oacute;n:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strDescripcion) + "</td>" +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Valor a Pagar:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strValor) + "</td>" +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Peso:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strPeso) + "</td>" +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Gu&iacute;a:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strGuia) + "</td>" +
                                        "          </tr>" +
                                        "        </tbody> " +
                                        "      </table>" +
                                        "      <p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); line-height: 18px; text-align: center;'><big><span style='font-weight: bold;'>Consulta Enviados&nbsp; </span><a href='http://casillero.example/wcsaplication/modules/logistics/loginbox.aspx' target='_blank'><span style='font-weight: bold;'>aqu&iacute;</span></a></big></p>" +
                                        "      </div>" +
                                        "      <p style='text-align: center;'>E-mail automatico, unicamente para la&nbsp; informacion de la suite.</p>" +
                                        "      </div>" +
                                        "      </td>" +
                                        "    </tr>" +
                                        "    <tr>" +
                                        "      <td><img src='" + strPathImagenes + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 2px;'></td>" +
                                        "    </tr>" +
                                        "  </tbody></table> " +
                                        "</center></body></html>";

            // Sent as HTML through the four-argument SendMail.
            SendMail(pstrEmail, strAsunto, strBodyTemplate, true);
        }

        public static void PlantillaEstados(string pstrEmail, string strCliente,
                                         string strFecha,
                                         string strEstado, string strGuia, string strAsunto)
        {
            // Path Imagenes Web
            string strPathImagenes = ConfigurationSettings.AppSettings["PathImagenes"];
            // State-change layout with three rows: process date, state name and guide. Unlike the
            // other values, strEstado is inserted as given, without HtmlEncode, so markup or
            // entities in a state name reach the page unchanged.
            string strBodyTemplate = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>" +
                                        "<html><head>" +
                                        "<title>Tu \u00A0envío ha sido procesado</title>" +
                                        "</head>" +
                                        "<body>" +
                                        "<center>" +
                                        "<table style='width: 650px; text-align: left; margin-left: auto; margin-right: auto;' cellpadding='0' cellspacing='0'>" +
                                        "  <tbody>" +
                                        "    <tr style='line-height: 0px;'>" +
                                        "		<td style='line-height: 0px;'> </td>" +
                                        "    </tr>" +
                                        "    <tr>" +
                                        "		<td style='height: 10px; text-align: center;'> " +
                                        "<img src='" + strPathImagenes + "ingresosuite.png'" +
                                        " alt='paquete' style='border: 0px solid ; width: 650px; height: 100px;'></td>" +
                                        "    </tr>" +
                                        "    <tr bgcolor='#f3f3f3'>" +
                                        "		<td style='padding: 10px;'> " +
                                        "		<span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica; color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>" +
                                        "			" + HttpUtility.HtmlEncode(strCliente) + " tu &nbsp;env&iacute;o ha cambiado de estado" + "		" +
                                        "		</span>." +
                                        "		<div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial; color: rgb(0, 0, 95); font-size: 12px;'>" +
                                        "		<div style='font-size: 14px;'>" +
                                        "		<table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); text-align: left; line-height: 18px;' border='0' cellpadding='0' cellspacing='0' width='100%'>" +
                                        "        <tbody>" +
                                        "            <td><strong>Fecha proceso:</strong></td>" +
                                        "			<td>" + HttpUtility.HtmlEncode(strFecha) + "</td>" +
                                        "			</tr>" +
                                        "			<tr>" +
                                        "				<td><strong>Estado</strong><strong>:</strong></td>" +
                                        "				<td>" + strEstado + "</td>" +
                                        "			</tr>" +
                                        "			<tr>" +
                                        "				<td><strong>Gu&iacute;a:</strong></td>" +
                                        "				<td>" + HttpUtility.HtmlEncode(strGuia) + "</td>" +
                                        "			</tr>" +
                                        "        </tbody>" +
                                        "      </table>" +
                                        "      <p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); line-height: 18px; text-align: center;'>" +
                                        "			<big><span style='font-weight: bold;'>Para seguimiento de tu envio ingresa a historico</span>" +
                                        "			<a href='http://casillero.example/wcsaplication/modules/logistics/loginbox.aspx' target='_blank'>" +
                                        "			<span style='font-weight: bold;'>aqu&iacute;</span></a></big></p>" +
                                        "      </div>" +
                                        "      <p style='text-align: center;'>E-mail automatico, unicamente para la&nbsp; informacion de la suite.</p>" +
                                        "      </div>" +
                                        "      </td>" +
                                        "    </tr>" +
                                        "    <tr>" +
                                        "		<td><img src='" + strPathImagenes + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 2px;'></td>" +
                                        "    </tr>" +
                                        "  </tbody></table> " +
                                        "</center></body></html>";

            // Sent as HTML through the four-argument SendMail.
            SendMail(pstrEmail, strAsunto, strBodyTemplate, true);
        }

        /// <summary>
        /// Registration mail for an external client. Only the client name and suite number vary,
        /// and both are HTML-encoded. The state row and the remaining table text are fixed, and the
        /// layout is 750 px wide where the shipment templates use 650 px.
        /// </summary>
        public static void PlantillaClienteExterno(string pstrEmail, string strAsunto, string strCliente, string strSuite)
        {
            string strPathImagenes = ConfigurationSettings.AppSettings["PathImagenes"];
            // The header and footer images use the same file names as the shipment templates,
            // stretched to the wider 750 px width.
            string strBodyTemplate = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>" +
                                        "<html><head>" +
                                        "<title>Registro cliente externo</title>" +
                                        "</head>" +
                                        "<body>" +
                                        "<center>" +
                                        "<table style='width: 750px; text-align: left; margin-left: auto; margin-right: auto;' cellpadding='0' cellspacing='0'>" +
                                        "  <tbody>" +
                                        "    <tr style='line-height: 0px;'>" +
                                        "		<td style='line-height: 0px;'> </td>" +
                                        "    </tr>" +
                                        "    <tr>" +
                                        "		<td style='height: 10px; text-align: center;'> " +
                                        "<img src='" + strPathImagenes + "ingresosuite.png'" +
                                        " alt='paquete' style='border: 0px solid ; width: 750px; height: 100px;'></td>" +
                                        "    </tr>" +
                                        "    <tr bgcolor='#f3f3f3'>" +
                                        "		<td style='padding: 10px;'> " +
                                        "		<span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica; color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>" +
                                        "			 Bienvenido " + HttpUtility.HtmlEncode(strCliente) + ", registro exitoso." + "		" +
                                        "		</span>." +
                                        "		<div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial; color: rgb(0, 0, 95); font-size: 12px;'>" +
                                        "		<div style='font-size: 14px;'>" +
                                        "    <br>" +
                                        "		<table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); text-align: left; line-height: 16px;' border='0' cellpadding='0' cellspacing='0' width='75%'>" +
                                        "        <tbody>" +
                                        "           <td><strong>Numero Suite:</strong></td>" +
                                        "			<td>" + HttpUtility.HtmlEncode(strSuite) + "</td>" +
                                        "			</tr>" +
                                        "			<tr>" +
                                        "				<td><strong>Estado</strong><strong>:</strong></td>" +
                                        "				<td>Registrado</td>" +
                                        "			</tr>" +
                                        "           <tr>" +
                                        "				<td><strong>Clave</strong><strong>:</strong></td>" +
                                        "				<td>00000</td>" +
                                        "			</tr>" +
                                        "           <tr>" +
                                        "               <td></td>" +
                                        "           </tr>" +
                                        "			<tr>" +
                                        "				<td><strong>Esto clave aplica cuando no haya sido actualizada en el registro. Gracias,</strong></td>" +
                                        "			</tr>" +
                                        "           <tr>" +
                                        "           </tr>" +
                                        "			<tr>" +
                                        "				<td><strong>Equipo de seguridad.</strong></td>" +
                                        "			</tr>" +
                                        "        </tbody>" +
                                        "      </table>" +
                                        "      <p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); line-height: 18px; text-align: center;'>" +
                                        "			<big><span style='font-weight: bold;'></span>" +
                                        "			<a href='http://casillero.example/wcsaplication/modules/logistics/loginbox.aspx' target='_blank'>" +
                                        "			<span style='font-weight: bold;'>www.casillero.example</span></a></big></p>" +
                                        "      </div>" +
                                        "      <p style='text-align: center;'>E-mail automatico, unicamente para la&nbsp; informacion de la suite.</p>" +
                                        "      </div>" +
                                        "      </td>" +
                                        "    </tr>" +
                                        "    <tr>" +
                                        "		<td><img src='" + strPathImagenes + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid ; width: 750px; height: 2px;'></td>" +
                                        "    </tr>" +
                                        "  </tbody></table> " +
                                        "</center></body></html>";

            // Sent as HTML through the four-argument SendMail.
            SendMail(pstrEmail, strAsunto, strBodyTemplate, true);
        }

        /// <summary>
        /// Funcion para enviar plantilla de licencias.
        /// </summary>
        /// <param name="pstrEmail"></param>
        /// <param name="strAsunto"></param>
        /// <param name="intIdTercero"></param>
        /// <param name="strTipoTercero"></param>
        /// <param name="strIdVehiculo"></param>
        public static void PlantillaVencimientoLicencia(string pstrEmail, string strAsunto, int intIdTercero, string strTipoTercero, string strIdVehiculo)
        {
            // With an id of zero or less nothing is looked up and nothing is sent; the method
            // returns silently.
            if (intIdTercero > 0)
            {
                // Created once up front; only its Nombre is read, in the signature row and the
                // footer link text near the end.
                BraneTro.Clases.Transporte.Empresa mobjEmpresa = new BraneTro.Clases.Transporte.Empresa();

                // These start empty, so a branch that finds no data, or a type matching no branch,
                // still builds a mail with blank name, plate and message.
                String strNombre = string.Empty;
                string mstrVencimiento = string.Empty;
                string mstrNumeroLicencia = string.Empty;
                string mstrNumeroTarjetaOperacion = string.Empty;
                string strFechaVencimientoTercero = string.Empty;
                String strPlaca = string.Empty;
                Int32 intTotalDias = 0;
                // Stays null unless a branch finds a date. The final Convert.ToDateTime then turns
                // null into DateTime.MinValue, and that date is what the table would show.
                DateTime? dtFechaVencimiento = null;

                //----------Este caso es cuando el vencimiento es de la tarjeta de operación
                if (strTipoTercero == "VENCIMIENTOPROPIETARIOTOP")
                {
                    // Every vehicle-based branch needs the vehicle id. With none, the lookup is
                    // skipped and the mail goes out with the caller's address and blank details.
                    if (!String.IsNullOrEmpty(strIdVehiculo))
                    {
                        // The vehicle id arrives as a string and is parsed here; non-numeric text
                        // throws FormatException, which this method does not catch.
                        DataSet ds = BraneTro.Clases.Transporte.Propietario.GetListaTerceroProptierarioVencimiento(intIdTercero, Convert.ToInt32(strIdVehiculo));
                        // Only the first row of the result is read; any further rows are ignored.
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                // Each column is checked for null and empty before use; when the
                                // row has an address, it replaces the one the caller passed in.
                                if (ds.Tables[0].Rows[0]["EMAIL"] != null && ds.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                {
                                    pstrEmail = ds.Tables[0].Rows[0]["EMAIL"].ToString();
                                }

                                // In this branch there is no fallback to COMPANIA when NOMBRE is
                                // empty, unlike the SOAT, technical, preventive and RCC branches.
                                if (ds.Tables[0].Rows[0]["NOMBRE"] != null && ds.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                {
                                    strNombre = ds.Tables[0].Rows[0]["NOMBRE"].ToString();
                                }
                                if (ds.Tables[0].Rows[0]["PLACA"] != null && ds.Tables[0].Rows[0]["PLACA"].ToString() != string.Empty)
                                {
                                    strPlaca = ds.Tables[0].Rows[0]["PLACA"].ToString();
                                }
                                // Without an operation-card number the date is not read either, so
                                // the message and date stay blank and the card rows are left out
                                // of the table later.
                                if (ds.Tables[0].Rows[0]["TARJETAOPERACION"] != null && ds.Tables[0].Rows[0]["TARJETAOPERACION"].ToString() != string.Empty)
                                {
                                    mstrNumeroTarjetaOperacion = ds.Tables[0].Rows[0]["TARJETAOPERACION"].ToString();
                                    // The date is read only inside the card-number check, so both
                                    // columns must be filled for the alert text to appear.
                                    if (ds.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"] != null && ds.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"].ToString() != string.Empty)
                                    {
                                        dtFechaVencimiento = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"].ToString());
                                        // Today is cut to midnight by a round trip through its
                                        // short-date string, in the same culture both ways, then
                                        // subtracted from the expiry. Convert.ToInt32 rounds the
                                        // fractional days to nearest. Example: an expiry at
                                        // midnight three days out gives 3.0, hence 3; an expiry at
                                        // 18:00 two days out gives 2.75, rounded to 3.
                                        intTotalDias = Convert.ToInt32((Convert.ToDateTime(dtFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString())).TotalDays);
                                        // Zero means today and one means tomorrow. Any other
                                        // count, including a negative one for a date already past,
                                        // uses the "vence en N dias" wording.
                                        if (intTotalDias == 0)
                                        {
                                            // The text carries HTML entities such as &oacute;,
                                            // which is why this message is later inserted into the
                                            // page without HtmlEncode; encoding would show the
                                            // entity literally.
                                            mstrVencimiento = "La tarjeta de operaci&oacute;n vence hoy";
                                        }
                                        else if (intTotalDias == 1)
                                        {
                                            mstrVencimiento = "La tarjeta de operaci&oacute;n vence mañana";
                                        }
                                        else
                                        {
                                            // Example: a count of 5 yields "La tarjeta de
                                            // operaci&oacute;n vence en 5 dias. ".
                                            mstrVencimiento = "La tarjeta de operaci&oacute;n vence en " + intTotalDias.ToString() + " dias. ";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // This starts a new if rather than continuing the one above. The type names are
                // all different, so a call still does work in at most one branch, and the
                // operation-card type simply fails every test in this second chain.
                if (strTipoTercero == "VENCIMIENTOPROPIETARIOSOAT")
                {
                    if (!String.IsNullOrEmpty(strIdVehiculo))
                    {
                        // The same vehicle lookup as the operation-card branch; only the date
                        // column and message differ.
                        DataSet ds = BraneTro.Clases.Transporte.Propietario.GetListaTerceroProptierarioVencimiento(intIdTercero, Convert.ToInt32(strIdVehiculo));
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                if (ds.Tables[0].Rows[0]["EMAIL"] != null && ds.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                {
                                    pstrEmail = ds.Tables[0].Rows[0]["EMAIL"].ToString();
                                }

                                if (ds.Tables[0].Rows[0]["NOMBRE"] != null && ds.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                {
                                    strNombre = ds.Tables[0].Rows[0]["NOMBRE"].ToString();
                                }
                                // When NOMBRE is empty or whitespace, the company name from
                                // COMPANIA is used as the greeting instead.
                                if (strNombre.Trim() == string.Empty)
                                {
                                    if (ds.Tables[0].Rows[0]["COMPANIA"] != null && ds.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
                                    {
                                        strNombre = ds.Tables[0].Rows[0]["COMPANIA"].ToString();
                                    }
                                }
                                if (ds.Tables[0].Rows[0]["PLACA"] != null && ds.Tables[0].Rows[0]["PLACA"].ToString() != string.Empty)
                                {
                                    strPlaca = ds.Tables[0].Rows[0]["PLACA"].ToString();
                                }

                                // FECHAVENCIMIENTOSOAT supplies the expiry; the day count uses the
                                // same midnight-based subtraction and rounding as the
                                // operation-card branch.
                                if (ds.Tables[0].Rows[0]["FECHAVENCIMIENTOSOAT"] != null && ds.Tables[0].Rows[0]["FECHAVENCIMIENTOSOAT"].ToString() != string.Empty)
                                {
                                    dtFechaVencimiento = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENCIMIENTOSOAT"].ToString());
                                    // Example: an expiry at midnight tomorrow gives exactly 1, so
                                    // the tomorrow wording is chosen.
                                    intTotalDias = Convert.ToInt32((Convert.ToDateTime(dtFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString())).TotalDays);
                                    if (intTotalDias == 0)
                                    {
                                        mstrVencimiento = "El SOAT vence hoy";
                                    }
                                    else if (intTotalDias == 1)
                                    {
                                        mstrVencimiento = "El SOAT vence mañana";
                                    }
                                    else
                                    {
                                        mstrVencimiento = "El SOAT vence en " + intTotalDias.ToString() + " dias. ";
                                    }
                                }
                            }
                        }
                    }


                }
                //----------Este caso es cuando el vencimiento es de la licencia
                else if (strTipoTercero == "VENCIMIENTOLICENCIACONDUCTOR")
                {
                    // The driver branch looks the person up by id alone, with 0 and null for the
                    // other two arguments. It does not use the vehicle id, so it works even when
                    // strIdVehiculo is empty.
                    DataSet ds = BraneTro.Clases.Transporte.Conductor.getListaConductor(intIdTercero, 0, null);
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            if (ds.Tables[0].Rows[0]["EMAIL"] != null && ds.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                            {
                                pstrEmail = ds.Tables[0].Rows[0]["EMAIL"].ToString();
                            }

                            if (ds.Tables[0].Rows[0]["NOMBRE"] != null && ds.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                            {
                                strNombre = ds.Tables[0].Rows[0]["NOMBRE"].ToString();
                            }
                            // The licence number is kept only when present. The later table adds
                            // its row only when it is non-empty.
                            if (ds.Tables[0].Rows[0]["LICENCIA"] != null && ds.Tables[0].Rows[0]["LICENCIA"].ToString() != string.Empty)
                            {
                                mstrNumeroLicencia = ds.Tables[0].Rows[0]["LICENCIA"].ToString();
                            }

                            // VIGENCIALICENCIA holds the licence expiry; from here on the day
                            // count and wording follow the same rules as the other branches.
                            if (ds.Tables[0].Rows[0]["VIGENCIALICENCIA"] != null && ds.Tables[0].Rows[0]["VIGENCIALICENCIA"].ToString() != string.Empty)
                            {
                                dtFechaVencimiento = Convert.ToDateTime(ds.Tables[0].Rows[0]["VIGENCIALICENCIA"].ToString());
                                // Same computation as the other branches: expiry minus today's
                                // midnight, rounded to whole days.
                                intTotalDias = Convert.ToInt32((Convert.ToDateTime(dtFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString())).TotalDays);
                                if (intTotalDias == 0)
                                {
                                    mstrVencimiento = "Su licencia de conducci&oacute;n vence hoy";
                                }
                                else if (intTotalDias == 1)
                                {
                                    mstrVencimiento = "Su licencia de conducci&oacute;n vence mañana";
                                }
                                else
                                {
                                    mstrVencimiento = "Su licencia de conducci&oacute;n vence en " + intTotalDias.ToString() + " dias. ";
                                }
                            }
                        }
                    }
                }
                else if (strTipoTercero == "FECHAVENCTECNICOMECANICA")
                {

                    {
                        // This extra block wraps the body without changing scope or flow; the
                        // branch behaves like the SOAT one with a different date column.
                        if (!String.IsNullOrEmpty(strIdVehiculo))
                        {
                            // Same owner/vehicle lookup as the SOAT branch.
                            DataSet ds = BraneTro.Clases.Transporte.Propietario.GetListaTerceroProptierarioVencimiento(intIdTercero, Convert.ToInt32(strIdVehiculo));
                            if (ds != null)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    if (ds.Tables[0].Rows[0]["EMAIL"] != null && ds.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                    {
                                        pstrEmail = ds.Tables[0].Rows[0]["EMAIL"].ToString();
                                    }

                                    if (ds.Tables[0].Rows[0]["NOMBRE"] != null && ds.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                    {
                                        strNombre = ds.Tables[0].Rows[0]["NOMBRE"].ToString();
                                    }
                                    // Same NOMBRE-to-COMPANIA fallback as the SOAT branch.
                                    if (strNombre.Trim() == string.Empty)
                                    {
                                        if (ds.Tables[0].Rows[0]["COMPANIA"] != null && ds.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
                                        {
                                            strNombre = ds.Tables[0].Rows[0]["COMPANIA"].ToString();
                                        }
                                    }
                                    if (ds.Tables[0].Rows[0]["PLACA"] != null && ds.Tables[0].Rows[0]["PLACA"].ToString() != string.Empty)
                                    {
                                        strPlaca = ds.Tables[0].Rows[0]["PLACA"].ToString();
                                    }

                                    // The date column name is the same string as the type name
                                    // this branch matches on.
                                    if (ds.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"] != null && ds.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"].ToString() != string.Empty)
                                    {
                                        dtFechaVencimiento = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"].ToString());
                                        // Same whole-day rounding as the other branches.
                                        intTotalDias = Convert.ToInt32((Convert.ToDateTime(dtFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString())).TotalDays);
                                        if (intTotalDias == 0)
                                        {
                                            mstrVencimiento = "LA REVISION TECNOMECANICA vence hoy";
                                        }
                                        else if (intTotalDias == 1)
                                        {
                                            mstrVencimiento = "LA REVISION TECNOMECANICA vence mañana";
                                        }
                                        else
                                        {
                                            mstrVencimiento = "LA REVISION TECNOMECANICA vence en " + intTotalDias.ToString() + " dias. ";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (strTipoTercero == "FECHAVENPREVENTIVA")
                {
                    // Preventive-check branch: same lookup and fallbacks as SOAT, reading
                    // FECHAVENPREVENTIVA.
                    if (!String.IsNullOrEmpty(strIdVehiculo))
                    {
                        // Owner/vehicle lookup keyed by the person id and the parsed vehicle id.
                        DataSet ds = BraneTro.Clases.Transporte.Propietario.GetListaTerceroProptierarioVencimiento(intIdTercero, Convert.ToInt32(strIdVehiculo));
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                if (ds.Tables[0].Rows[0]["EMAIL"] != null && ds.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                {
                                    pstrEmail = ds.Tables[0].Rows[0]["EMAIL"].ToString();
                                }

                                if (ds.Tables[0].Rows[0]["NOMBRE"] != null && ds.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                {
                                    strNombre = ds.Tables[0].Rows[0]["NOMBRE"].ToString();
                                }
                                // Company name stands in when the personal name is empty.
                                if (strNombre.Trim() == string.Empty)
                                {
                                    if (ds.Tables[0].Rows[0]["COMPANIA"] != null && ds.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
                                    {
                                        strNombre = ds.Tables[0].Rows[0]["COMPANIA"].ToString();
                                    }
                                }
                                if (ds.Tables[0].Rows[0]["PLACA"] != null && ds.Tables[0].Rows[0]["PLACA"].ToString() != string.Empty)
                                {
                                    strPlaca = ds.Tables[0].Rows[0]["PLACA"].ToString();
                                }

                                // As in the technical branch, the date column shares its name with
                                // the type string.
                                if (ds.Tables[0].Rows[0]["FECHAVENPREVENTIVA"] != null && ds.Tables[0].Rows[0]["FECHAVENPREVENTIVA"].ToString() != string.Empty)
                                {
                                    dtFechaVencimiento = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENPREVENTIVA"].ToString());
                                    // Same whole-day rounding as the other branches.
                                    intTotalDias = Convert.ToInt32((Convert.ToDateTime(dtFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString())).TotalDays);
                                    if (intTotalDias == 0)
                                    {
                                        mstrVencimiento = "LA REVISION PREVENTIVA vence hoy";
                                    }
                                    else if (intTotalDias == 1)
                                    {
                                        mstrVencimiento = "LA REVISION PREVENTIVA vence mañana";
                                    }
                                    else
                                    {
                                        mstrVencimiento = "LA REVISION PREVENTIVA vence en " + intTotalDias.ToString() + " dias. ";
                                    }
                                }
                            }
                        }
                    }
                }

                //----------Este caso es cuando el vencimiento es del RCC
                else if (strTipoTercero == "FECHAVENRCC")
                {
                    // RCC branch: same lookup and fallbacks as SOAT, reading FECHAVENRCC.
                    if (!String.IsNullOrEmpty(strIdVehiculo))
                    {
                        // Owner/vehicle lookup keyed by the person id and the parsed vehicle id.
                        DataSet ds = BraneTro.Clases.Transporte.Propietario.GetListaTerceroProptierarioVencimiento(intIdTercero, Convert.ToInt32(strIdVehiculo));
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                if (ds.Tables[0].Rows[0]["EMAIL"] != null && ds.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                {
                                    pstrEmail = ds.Tables[0].Rows[0]["EMAIL"].ToString();
                                }

                                if (ds.Tables[0].Rows[0]["NOMBRE"] != null && ds.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                {
                                    strNombre = ds.Tables[0].Rows[0]["NOMBRE"].ToString();
                                }
                                // Company name stands in when the personal name is empty.
                                if (strNombre.Trim() == string.Empty)
                                {
                                    if (ds.Tables[0].Rows[0]["COMPANIA"] != null && ds.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
                                    {
                                        strNombre = ds.Tables[0].Rows[0]["COMPANIA"].ToString();
                                    }
                                }
                                if (ds.Tables[0].Rows[0]["PLACA"] != null && ds.Tables[0].Rows[0]["PLACA"].ToString() != string.Empty)
                                {
                                    strPlaca = ds.Tables[0].Rows[0]["PLACA"].ToString();
                                }

                                // The date column again matches the type string.
                                if (ds.Tables[0].Rows[0]["FECHAVENRCC"] != null && ds.Tables[0].Rows[0]["FECHAVENRCC"].ToString() != string.Empty)
                                {
                                    dtFechaVencimiento = Convert.ToDateTime(ds.Tables[0].Rows[0]["FECHAVENRCC"].ToString());
                                    // Same whole-day rounding as the other branches.
                                    intTotalDias = Convert.ToInt32((Convert.ToDateTime(dtFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString())).TotalDays);
                                    if (intTotalDias == 0)
                                    {
                                        mstrVencimiento = "EL RCC vence hoy";
                                    }
                                    else if (intTotalDias == 1)
                                    {
                                        mstrVencimiento = "EL RCC vence mañana";
                                    }
                                    else
                                    {
                                        mstrVencimiento = "EL RCC vence en " + intTotalDias.ToString() + " dias. ";
                                    }
                                }
                            }
                        }
                    }
                }
                // UrlSite becomes the href of the footer link. A missing setting concatenates as
                // an empty string, leaving a link with an empty href.
                string strUrlSiteSuite = ConfigurationSettings.AppSettings["UrlSite"];
                // Path Imagenes Web
                string strPathImagenes = ConfigurationSettings.AppSettings["PathImagenes"];
                // The shared header is built first and the table is left open at <tbody>, so the
                // per-type rows appended next and the closing markup below must keep that nesting.
                // The name is HTML-encoded. mstrVencimiento is inserted as is because it already
                // contains HTML entities.
                string strBodyTemplate = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>" +
                                            "<html><head>" +
                                            "<title>Alerta Vencimiento</title>" +
                                            "</head>" +
                                            "<body>" +
                                            "<center>" +
                                            "<table style='width: 750px; text-align: left; margin-left: auto; margin-right: auto;'" +
                                            "cellpadding='0' cellspacing='0'>" +
                                            "<tbody>" +
                                            "<tr style='line-height: 0px;'>" +
                                            "<td style='line-height: 0px;'></td>" +
                                            "</tr>" +
                                            "<tr>" +
                                            "<td style='height: 10px; text-align: center;'>" +
                                            "<img src='" + strPathImagenes + "logo_internas.gif' alt='paquete' " +
                                            "style='border: 0px solid;width: 750px; height: 100px;'></td>" +
                                            "</tr>" +
                                            "<tr bgcolor='#f3f3f3'>" +
                                            "<td style='padding: 10px;'>" +
                                            "<span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica;" +
                                            "color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>Se&ntilde;or(a)." + HttpUtility.HtmlEncode(strNombre) + ".</span>." +
                                            "<br/><span>" + mstrVencimiento + ".</span>." +
                                            "<div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial;" +
                                            "color: rgb(0, 0, 95); font-size: 12px;'>" +
                                            "<div style='font-size: 14px;'>" +
                                            "<br />" +
                                            "<table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95);" +
                                            "text-align: left; line-height: 16px;' border='0' cellpadding='0' cellspacing='0'" +
                                            "width='75%'>" +
                                            "<tbody>";
                // The rows added depend on the type. Licence and operation-card rows appear only
                // when their numbers were found, while the plate row for SOAT, technical,
                // preventive and RCC is always added, even when the plate is empty.
                if (strTipoTercero == "VENCIMIENTOLICENCIACONDUCTOR")
                {
                    if (!String.IsNullOrEmpty(mstrNumeroLicencia))
                    {
                        strBodyTemplate = strBodyTemplate + "<tr><td><strong>Numero de licencia:</strong></td><td>" + HttpUtility.HtmlEncode(mstrNumeroLicencia) + "</td></tr>";
                    }
                }
                // For the operation card, the plate and the card number both depend on the card
                // number being present; a found plate alone adds nothing.
                if (strTipoTercero == "VENCIMIENTOPROPIETARIOTOP")
                {
                    if (!String.IsNullOrEmpty(mstrNumeroTarjetaOperacion))
                    {
                        strBodyTemplate = strBodyTemplate + "<tr><td><strong>Placa:</strong></td><td>" + HttpUtility.HtmlEncode(strPlaca) + "</td></tr>";
                        strBodyTemplate = strBodyTemplate + "<tr><td><strong>Numero de tarjeta de operaci&oacute;n:</strong></td><td>" + HttpUtility.HtmlEncode(mstrNumeroTarjetaOperacion) + "</td></tr>";
                    }
                }
                // The plate is added unconditionally for these vehicle types; an empty plate shows
                // as an empty cell.
                if (strTipoTercero == "VENCIMIENTOPROPIETARIOSOAT")
                {
                    strBodyTemplate = strBodyTemplate + "<tr><td><strong>Placa:</strong></td><td>" + HttpUtility.HtmlEncode(strPlaca) + "</td></tr>";
                }
                if (strTipoTercero == "FECHAVENCTECNICOMECANICA")
                {
                    strBodyTemplate = strBodyTemplate + "<tr><td><strong>Placa:</strong></td><td>" + HttpUtility.HtmlEncode(strPlaca) + "</td></tr>";
                }
                if (strTipoTercero == "FECHAVENPREVENTIVA")
                {
                    strBodyTemplate = strBodyTemplate + "<tr><td><strong>Placa:</strong></td><td>" + HttpUtility.HtmlEncode(strPlaca) + "</td></tr>";
                }
                if (strTipoTercero == "FECHAVENRCC")
                {
                    strBodyTemplate = strBodyTemplate + "<tr><td><strong>Placa:</strong></td><td>" + HttpUtility.HtmlEncode(strPlaca) + "</td></tr>";
                }
                // Closes the table and outer layout. The expiry date goes through
                // Convert.ToDateTime, which turns a null DateTime? into DateTime.MinValue, so a
                // missing date prints MinValue's short date. The company name appears twice, as
                // signature and as footer link text, without encoding.
                strBodyTemplate = strBodyTemplate + "<tr><td><strong>Fecha de vencimiento</strong><strong>:</strong></td><td>" +
                                                    Convert.ToDateTime(dtFechaVencimiento).ToShortDateString() + "</td></tr>" +
                                                    "</tbody>" +
                                                    "</table>" +
                                                    "</div>" +
                                                    "</div>" +
                                                    "</td>" +
                                                    "</tr>" +
                                                    "<tr><td><strong>" + mobjEmpresa.Nombre + "</strong></td></tr>" +
                                                    "</tbody>" +
                                                    "</table>" +
                                                    "<table>" +
                                                    "<tbody>" +
                                                    "<tr>" +
                                                    "<td>" +
                                                    "<div>" +
                                                    "<div>" +
                                                    "<p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95);" +
                                                    "line-height: 18px; text-align: center;'><big><span style='font-weight: bold;'></span>" +
                                                    "<a href='" + strUrlSiteSuite + "'" +
                                                    "target='_blank'><span style='font-weight: bold;'>" + mobjEmpresa.Nombre + "</span></a></big></p>" +
                                                    "</div>" +
                                                    "<p style='text-align: center;'>E-mail automatico.</p>" +
                                                    "</div>" +
                                                    "</td>" +
                                                    "</tr>" +
                                                    "<tr>" +
                                                    "<td><img src='" + strPathImagenes + "lineainfereiorsuite.png' alt='paquete' " +
                                                    "style='border: 0px solid; width: 750px;height: 2px;'></td>" +
                                                    "</tr>" +
                                                    "</tbody>" +
                                                    "</table>" +
                                                    "</center>" +
                                                    "</body>" +
                                                    " </html>";

                // The address used is the row's EMAIL when a branch found one, otherwise the
                // caller's argument.
                SendMail(pstrEmail, strAsunto, strBodyTemplate, true);
            }
        }

        /// <summary>
        /// Sends one message to one recipient through an SMTP client configured from app settings:
        /// the sender and username come from EmailEnvioDespacho_From, the password from
        /// EmailPassWord and the host from mailServer, with SSL on. Every template builder in this
        /// class that sends without an attachment goes through here.
        /// </summary>
        public static void SendMail(string to, string subject, string body, bool IsBodyHtml)
        {
            #region Configuracion
            // The same setting is used as the From address and as the SMTP username, so the
            // account that signs in must also be the sender.
            string strEmailCuenta = ConfigurationSettings.AppSettings["EmailEnvioDespacho_From"];

            // To.Add throws for an empty or malformed address, and the MailAddress constructor
            // throws when the From setting is missing or invalid. These happen before the try
            // block, so they reach the caller.
            MailMessage Msg = new MailMessage();
            // Recipient e-mail address.
            Msg.To.Add(to);
            // Sender e-mail address.
            Msg.From = new MailAddress(strEmailCuenta,"", System.Text.Encoding.UTF8);
            // Subject of e-mail
            Msg.Subject = subject;
            // UTF-8 for the subject and body keeps accented Spanish text intact. The templates
            // also use HTML entities, which work with any encoding.
            Msg.SubjectEncoding = System.Text.Encoding.UTF8; //Set encoding for the subject
            // Body of e-mail
            Msg.Body = body;
            Msg.BodyEncoding = System.Text.Encoding.UTF8;//Set encoding for the body

            //Formato HTML o TEXTO PLANO
            Msg.IsBodyHtml = IsBodyHtml;

            // A new client per message; host, credentials and SSL are set explicitly rather than
            // relying on defaults.
            SmtpClient smtp = new SmtpClient();
            // The password is read from app settings at send time, so a change to the config file
            // takes effect on the next message.
            smtp.Credentials = new NetworkCredential(strEmailCuenta, ConfigurationSettings.AppSettings["EmailPassWord"]);
            // SMTP Server Name
            string strMailServer = System.Configuration.ConfigurationManager.AppSettings["Emailserver"];
            // The host comes from the mailServer key; the Emailserver value read just above does
            // not affect the client.
            smtp.Host = ConfigurationSettings.AppSettings["mailServer"];
            // EnableSsl makes the client require TLS on the connection; a server without TLS
            // support makes Send throw SmtpException.
            smtp.EnableSsl = true;
            #endregion

            // Only SmtpException is caught. Its message is written to the console and a console
            // line is read, and the method then returns normally, so callers get no sign that
            // delivery failed. Any other exception type propagates.
            try
            {
                //-------------------------------------------------              
                smtp.Send(Msg);
            }
            catch (SmtpException ex)
            {
                Console.WriteLine(ex.Message);
                Console.ReadLine();
            }
        }

        /// <summary>
        /// Same as the four-argument overload, plus one attachment built from the caller's stream.
        /// The stream is read from its current position when the message is sent, so it must be
        /// positioned at the data to send and stay open until Send finishes.
        /// </summary>
        public static void SendMail(string to, string subject, string body, bool IsBodyHtml, System.IO.MemoryStream msStream, string strNombreArchivo)
        {
            #region Configuracion
            // Same sender, username and password settings as the other overload.
            string strEmailCuenta = ConfigurationSettings.AppSettings["EmailEnvioDespacho_From"];

            MailMessage Msg = new MailMessage();
            // Recipient e-mail address.
            Msg.To.Add(to);
            // Sender e-mail address.
            Msg.From = new MailAddress(strEmailCuenta, "", System.Text.Encoding.UTF8);
            // Subject of e-mail
            Msg.Subject = subject;
            // UTF-8 for the subject and body, as in the other overload.
            Msg.SubjectEncoding = System.Text.Encoding.UTF8; //Set encoding for the subject
            // Body of e-mail
            Msg.Body = body;
            Msg.BodyEncoding = System.Text.Encoding.UTF8;//Set encoding for the body

            //Formato HTML o TEXTO PLANO
            Msg.IsBodyHtml = IsBodyHtml;

            //--------------------------
            //Datos Adjuntos
            //--------------------------
            Attachment mailAttachment = new Attachment(msStream, strNombreArchivo + ".pdf");
            // The attachment name is the given base name with ".pdf" appended, so callers pass the
            // name without an extension. For example, "F123" becomes "F123.pdf".
            Msg.Attachments.Add(mailAttachment);

            // Client setup matches the other overload: credentials from settings, host from
            // mailServer, SSL on.
            SmtpClient smtp = new SmtpClient();
            smtp.Credentials = new NetworkCredential(strEmailCuenta, ConfigurationSettings.AppSettings["EmailPassWord"]);
            // SMTP Server Name
            string strMailServer = System.Configuration.ConfigurationManager.AppSettings["Emailserver"];
            smtp.Host = ConfigurationSettings.AppSettings["mailServer"];
            smtp.EnableSsl = true;
            #endregion

            // Same error handling as the other overload: SMTP failures are written to the console
            // and the method returns normally.
            try
            {
                //-------------------------------------------------              
                smtp.Send(Msg);
            }
            catch (SmtpException ex)
            {
                Console.WriteLine(ex.Message);
                Console.ReadLine();
            }
        }

        /// <summary>
        /// Builds an invoice notice with two encoded fields, date and guide, and sends it with the
        /// caller's stream attached as a PDF named after strNombreArchivo. The stream is passed
        /// through without being copied or rewound.
        /// </summary>
        public static void PlantillaInvoicePdf(string pstrEmail, string strCliente, System.IO.MemoryStream msStream, string strFecha, string strGuia, string strAsunto, string strNombreArchivo)
        {
            // Path Imagenes Web
            string strPathImagenes = ConfigurationSettings.AppSettings["PathImagenes"];
            // The header image here is logo_home.jpg, unlike the shipment templates; the rest
            // follows the same 650 px layout.
            string strBodyTemplate = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>" +
                                        "<html><head>" +
                                        "  <title>Envio de Factura</title>" +
                                        "</head>" +
                                        "<body>" +
                                        "<center>" +
                                        "<table style='width: 650px; text-align: left; margin-left: auto; margin-right: auto;' cellpadding='0' cellspacing='0'>" +
                                        "  <tbody>" +
                                        "    <tr style='line-height: 0px;'>" +
                                        "      <td style='line-height: 0px;'> </td>" +
                                        "    </tr>" +
                                        "    <tr>" +
                                        "      <td style='height: 10px; text-align: center;'> " +
                                        "<img src='" + strPathImagenes + "logo_home.jpg'" +
                                        " alt='paquete' style='border: 0px solid ; width: 650px; height: 100px;'></td>" +
                                        "    </tr>" +
                                        "    <tr bgcolor='#f3f3f3'>" +
                                        "      <td style='padding: 10px;'> " +
                                        "         <span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica; color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>" +
                                        "         " + HttpUtility.HtmlEncode(strCliente) + " tu guía ha sido generada</span>" +
                                        "      <div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial; color: rgb(0, 0, 95); font-size: 12px;'>" +
                                        "      <div style='font-size: 14px;'>" +
                                        "      <table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); text-align: left; line-height: 18px;' border='0' cellpadding='0' cellspacing='0' width='100%'>" +
                                        "        <tbody>" +
                                        "          <tr>" +
                                        "            <td><strong>Fecha ingreso:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strFecha) + " </td>" +
                                        "          </tr>" +
                                        "          <tr>" +
                                        "            <td><strong>Gu&iacute;a:</strong></td>" +
                                        "            <td>" + HttpUtility.HtmlEncode(strGuia) + "</td>" +
                                        "          </tr>" +
                                        "        </tbody> " +
                                        "      </table>" +
                                        "      </div>" +
                                        "      <p style='text-align: center;'>E-mail automatico, unicamente para informacion.</p>" +
                                        "      </div>" +
                                        "      </td>" +
                                        "    </tr>" +
                                        "    <tr>" +
                                        "      <td><img src='" + strPathImagenes + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 2px;'></td>" +
                                        "    </tr>" +
                                        "  </tbody></table> " +
                                        "</center></body></html>";

            // Uses the six-argument overload so the stream goes out as the attachment.
            SendMail(pstrEmail, strAsunto, strBodyTemplate, true, msStream, strNombreArchivo);
        }

        /// <summary>
        /// Scans upcoming expiries and sends one alert for each person and send type not yet
        /// recorded. Each row needs an email, a type and an id above zero. The send log for that
        /// person is checked for a matching send type. If none matches, a log row is inserted first
        /// and the alert is sent after it, so repeated runs skip that pair even if the earlier send
        /// failed at SMTP.
        /// </summary>
        public static void ComprobarCorreosVencimiento()
        {
            // DiasAlertas sets how many days ahead to look. Convert.ToInt32 of a missing setting
            // (null) gives 0, so the cut-off would be now; non-numeric text throws
            // FormatException.
            Int32 intDias = Convert.ToInt32(ConfigurationManager.AppSettings.Get("DiasAlertas"));
            // The cut-off passed is now plus the configured days. Example: with DiasAlertas set to
            // 5, the query receives the moment five days from now.
            DataSet ds = BraneTro.Clases.Transporte.Tercero.getListaVencimiento(DateTime.Now.AddDays(intDias));
            String strEmail = string.Empty;
            String strTipoTercero, strPlaca, strAsunto;
            // Every alert from this scan uses this fixed subject.
            strAsunto = "Alerta servicio de transportes";
            Int32 intIdTercero = 0;
            Int32 intTipoEnvio = 0;

            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    strEmail = string.Empty;
                    strTipoTercero = string.Empty;
                    strPlaca = string.Empty;
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Email and vehicle are cleared at the top of each row, so a row with an
                        // empty EMAIL cannot reuse the previous row's address.
                        strEmail = string.Empty;
                        strPlaca = string.Empty;
                        #region CICLO EMAILS

                        //Recorro
                        if (row["EMAIL"] != null && row["EMAIL"].ToString() != string.Empty)
                        {
                            strEmail = row["EMAIL"].ToString();
                        }
                        if (row["ID"] != null && row["ID"].ToString() != string.Empty)
                        {
                            intIdTercero = Convert.ToInt32(row["ID"].ToString());
                        }
                        if (row["IDVEHICULO"] != null && row["IDVEHICULO"].ToString() != string.Empty)
                        {
                            // Despite the variable's name, this holds the IDVEHICULO value, and
                            // PlantillaVencimientoLicencia parses it as an integer vehicle id.
                            strPlaca = row["IDVEHICULO"].ToString();
                        }
                        if (row["TIPOTERCERO"] != null && row["TIPOTERCERO"].ToString() != string.Empty)
                        {
                            strTipoTercero = row["TIPOTERCERO"].ToString();
                        }
                        if (row["IDTIPOENVIO"] != null && row["IDTIPOENVIO"].ToString() != string.Empty)
                        {
                            intTipoEnvio = Convert.ToInt32(row["IDTIPOENVIO"].ToString());
                        }
                        // Rows without an email, a type or a positive id are skipped entirely,
                        // with no log row and no mail.
                        if (!String.IsNullOrEmpty(strEmail) && !string.IsNullOrEmpty(strTipoTercero) && intIdTercero > 0)
                        {
                            // Loads every send-log row for this person; the loop below narrows
                            // them to the current send type.
                            DataSet dsRegistroEmail = BraneTro.Clases.Transporte.RegistroEnvioCorreos.getListaRegistroEnvioCorreos(intIdTercero);
                            Boolean bolExiste = false;
                            // If the log query returns null, nothing is recorded, but bolExiste
                            // stays false, so the alert is still sent.
                            if (dsRegistroEmail != null)
                            {
                                string strIdRegistroEmail = string.Empty;
                                BraneTro.Clases.Transporte.RegistroEnvioCorreos objRegistroEnvio = new Clases.Transporte.RegistroEnvioCorreos();
                                if (dsRegistroEmail.Tables[0].Rows.Count > 0)
                                {
                                    foreach (DataRow rowRegistro in dsRegistroEmail.Tables[0].Rows)
                                    {
                                        // The raw IDTIPOENVIO text is compared with the log's
                                        // ID_TIPOENVIOCORREO after trimming both, so the numeric
                                        // values must match as text; "3" and "03" would not count
                                        // as equal.
                                        if (row["IDTIPOENVIO"].ToString().Trim() == rowRegistro["ID_TIPOENVIOCORREO"].ToString().Trim())
                                        {
                                            bolExiste = true;
                                            strIdRegistroEmail = rowRegistro["ID"].ToString();
                                        }
                                    }


                                    // No matching log entry: one is inserted with NumEnvios 1 and
                                    // DiaAntes true before the mail goes out.
                                    if (bolExiste == false)
                                    {
                                        objRegistroEnvio.IdTercero = intIdTercero;
                                        objRegistroEnvio.DiaAntes = true;
                                        objRegistroEnvio.NumEnvios = 1;
                                        objRegistroEnvio.IdTipoEnvioCorreo = intTipoEnvio;
                                        objRegistroEnvio.Adicionar();
                                    }

                                }
                                else
                                {
                                    // The person has no log rows at all, so the first entry is
                                    // created with the same values.
                                    objRegistroEnvio.IdTercero = intIdTercero;
                                    objRegistroEnvio.DiaAntes = true;
                                    objRegistroEnvio.NumEnvios = 1;
                                    objRegistroEnvio.IdTipoEnvioCorreo = intTipoEnvio;
                                    objRegistroEnvio.Adicionar();
                                }
                            }


                            // bolExiste is true only when a matching log row was found, so pairs
                            // already logged send nothing.
                            if (!bolExiste)
                            {
                                // The row's address is passed in, but the alert builder replaces
                                // it when its own lookup finds an EMAIL value.
                                PlantillaVencimientoLicencia(strEmail, strAsunto, intIdTercero, strTipoTercero, strPlaca);
                            }
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Sends the daily payments summary to the company's cash-desk address and then stores the
        /// date used. The payments come from getPagosCierreDiario, which takes no date argument.
        /// The date only sets the text in the mail and the value saved afterwards.
        /// </summary>
        public static void CorreoCierreCaja()
        {   
            DataSet dsPagos = BraneTro.Clases.Transporte.Pago.getPagosCierreDiario();
            // Both the table count and the row count are checked, so an empty result sends nothing
            // and leaves the stored date unchanged.
            if (dsPagos.Tables.Count > 0)
            {
                if (dsPagos.Tables[0].Rows.Count > 0)
                {
                    BraneTro.Clases.Transporte.Empresa objEmresa = new BraneTro.Clases.Transporte.Empresa();
                    // Without a cash-desk address on the company there is nothing to send, and the
                    // stored date is not touched.
                    if (!String.IsNullOrEmpty(objEmresa.EmailCaja))
                    {
                        // Defaults to yesterday; a stored date other than DateTime.MinValue
                        // replaces it.
                        DateTime dtFecha = DateTime.Now.AddDays(-1);
                        if (objEmresa.FechaEmailCaja != DateTime.MinValue) dtFecha = objEmresa.FechaEmailCaja;

                        PlantillaCierreCaja(objEmresa.EmailCaja, "Cierre de caja diario", objEmresa.Nombre,
                            dtFecha, 
                            dsPagos);

                        // Runs only after PlantillaCierreCaja returns. SendMail swallows SMTP
                        // failures, so the date is saved even when delivery failed, while an
                        // exception from building the mail skips this update.
                        BraneTro.Clases.Transporte.Empresa.ActualizarFechaEmailCaja(dtFecha);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a table of payments with a currency total at the top and bottom and sends it as
        /// HTML. The greeting uses the recipient name passed in, and the intro line carries the
        /// given date in short format.
        /// </summary>
        public static void PlantillaCierreCaja(string pstrEmail, string strAsunto, string strDestinatario,
                                          DateTime dtFecha,
                                          DataSet dtsPagos)
        {
            // The name and the detail line are inserted into the page without HtmlEncode.
            string strNombre = strDestinatario;
            string strDetalle = "A continuación encontrara el listado de pagos realizados el dia " + dtFecha.ToShortDateString();

            string strUrlSiteSuite = ConfigurationSettings.AppSettings["UrlSite"];
            // Path Imagenes Web
            string strPathImagenes = ConfigurationSettings.AppSettings["PathImagenes"];
            // A separate company object is created just for the footer link text.
            BraneTro.Clases.Transporte.Empresa mobjEmpresa = new BraneTro.Clases.Transporte.Empresa();
            string strBodyTemplate = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>" +
                                        "<html><head>" +
                                        "<title>Alerta intervenciones proximas a vencer</title>" +
                                        "</head>" +
                                        "<body>" +
                                        "<center>" +
                                        "<table style='width: 750px; text-align: left; margin-left: auto; margin-right: auto;'" +
                                        "cellpadding='0' cellspacing='0'>" +
                                        "<tbody>" +
                                        "<tr style='line-height: 0px;'>" +
                                        "<td style='line-height: 0px;'></td>" +
                                        "</tr>" +
                                        "<tr>" +
                                        "<td style='height: 10px; text-align: center;'>" +
                                        "<img src='" + strPathImagenes + "logo_internas.gif' alt='paquete' " +
                                        "style='border: 0px solid;width: 750px; height: 100px;'></td>" +
                                        "</tr>" +
                                        "<tr bgcolor='#f3f3f3'>" +
                                        "<td style='padding: 10px;'>" +
                                        "<span style=' margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica;" +
                                        "color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'><center>Se&ntilde;or(a)." + strNombre + ".</center></span>" +
                                        "<br/><span><center>" + strDetalle + ".</span></center>" +
                                        "<div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial;" +
                                        "color: rgb(0, 0, 95); font-size: 12px;'>" +
                                        "<div style='font-size: 14px;'>" +
                                        "<br />" +
                                        "<table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95);" +
                                        "text-align: left; line-height: 16px;' border='0' cellpadding='0' cellspacing='0'" +
                                        "width='75%'>" +
                                        "<tbody>";

            // DataTable.Compute sums the VALOR column over all rows with an empty filter. Example:
            // rows of 1500 and 2500 give 4000, shown through ToString("C") in the current
            // culture's currency format.
            double dblTotal = Convert.ToDouble(dtsPagos.Tables[0].Compute("SUM(VALOR)", ""));
            strBodyTemplate += "<tr><td colspan='2'><strong>TOTAL RECAUDO: </strong></td><td>" + dblTotal.ToString("C") + "</td></tr>";

            // The header and each data row both have 16 cells, with empty spacer cells between
            // columns. Adding or removing a column means changing both strings in step, or the
            // headings drift off their values.
            strBodyTemplate += "<tr><td><strong>USUARIO</strong></td><td></td><td><strong>MOVIL</strong></td><td></td><td><strong>PLACA</strong></td><td></td><td><strong>CONCEPTO</strong></td><td></td><td></td><td><strong>AÑO</strong></td><td></td><td></td><td><strong>MES</strong></td><td></td><td></td><td><strong>VALOR</strong></td></tr>";
            // One row per payment. MOVIL shows the CODIGO column. MES must have at least six
            // characters: the first four become the year and the next two the month, and a shorter
            // value makes Substring throw ArgumentOutOfRangeException.
            foreach (DataRow row in dtsPagos.Tables[0].Rows)
            {
                strBodyTemplate += "<tr><td>" + HttpUtility.HtmlEncode(row["USUARIO"].ToString()) + "</td><td></td>" +
                    "<td>" + HttpUtility.HtmlEncode(row["CODIGO"].ToString()) + "</td><td></td>" +
                    "<td>" + HttpUtility.HtmlEncode(row["PLACA"].ToString()) + "</td><td></td>" +
                    "<td>" + HttpUtility.HtmlEncode(row["CONCEPTO"].ToString()) + "</td><td></td>" +
                    "<td></td><td>" + HttpUtility.HtmlEncode(row["MES"].ToString().Substring(0, 4)) +
                    "</td><td></td><td></td><td>" + HttpUtility.HtmlEncode(row["MES"].ToString().Substring(4, 2)) + "</td><td></td><td></td><td style='text-align:right'>" + HttpUtility.HtmlEncode(Convert.ToDouble(row["VALOR"]).ToString("C")) + "</td></tr>";

            }
            // The same total is repeated under the list so it is visible without scrolling back
            // up.
            strBodyTemplate += "<tr><td colspan='2'><strong>TOTAL RECAUDO: </strong></td><td>" + dblTotal.ToString("C") + "</td></tr>";

            // Closes the nested tables opened in the header; the footer link uses UrlSite and the
            // company name, as in the expiry alert.
            strBodyTemplate += "</tbody>" +
                                                    "</table>" +
                                                    "</div>" +
                                                    "</div>" +
                                                    "</td>" +
                                                    "</tr>" +
                                                    "<tr><td></td></tr>" +
                                                    "</tbody>" +
                                                    "</table>" +
                                                    "<table>" +
                                                    "<tbody>" +
                                                    "<tr>" +
                                                    "<td>" +
                                                    "<div>" +
                                                    "<div>" +
                                                    "<p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95);" +
                                                    "line-height: 18px; text-align: center;'><big><span style='font-weight: bold;'></span>" +
                                                    "<a href='" + strUrlSiteSuite + "'" +
                                                    "target='_blank'><span style='font-weight: bold;'>" + mobjEmpresa.Nombre + "</span></a></big></p>" +
                                                    "</div>" +
                                                    "<p style='text-align: center;'>E-mail automatico.</p>" +
                                                    "</div>" +
                                                    "</td>" +
                                                    "</tr>" +
                                                    "</tbody>" +
                                                    "</table>" +
                                                    "</center>" +
                                                    "</body>" +
                                                    " </html>";

            SendMail(pstrEmail, strAsunto, strBodyTemplate, true);
        }

        /// <summary>
        /// Builds a delivery notice from five caller values, each HTML-encoded into its own
        /// labelled row, and sends it with a fixed subject. It reads settings through
        /// ConfigurationManager, which reads the same appSettings section as the
        /// ConfigurationSettings calls elsewhere in this class.
        /// </summary>
        public static void enviarCorreoEstadoEntregado(string pstrEmail, string fecha, string pedido1,string descon,string nombreDestinatario,string nombreRemitente)
        {
            string strPathImagenes = ConfigurationManager.AppSettings["PathImagenes"];
            // The banners are stretched to the width of a fixed 1062 px table; as in the other
            // templates, the image path setting is joined directly to the file names.
            string strBodyTemplate = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>"+
    "<html>"+
    "    <head>"+
    "    </head>"+
    "    <body>"+
    "        <table style='margin-left:12%;width:1062px;'>"+
    "            <tr>"+
    "                <td colspan='2'>"+
    "                    <img src='" + strPathImagenes + "BannerSuperior.png' width='100%' height='100%' />"+
    "                </td>"+
    "            </tr>"+
    "            <tr>"+
    "                <td>"+
    "                    <label style='margin-left: 250px;display: ruby;'>Fecha Registro</label>"+
    "                </td>"+
    "                <td>"+
    "                    <label style='margin-left: 80px;display: ruby;'>" + HttpUtility.HtmlEncode(fecha) + "</label>"+
    "                </td>"+
    "            </tr>"+
    "            <tr>"+
    "                <td>"+
    "                    <label style='margin-left: 250px;display: ruby;'>Codigo Registro</label>"+
    "                </td>"+
    "                <td>"+
    "                    <label style='margin-left: 80px;display: ruby;'>" + HttpUtility.HtmlEncode(pedido1) + "</label>"+
    "                </td>"+
    "            </tr>"+
    "            <tr>"+
    "                <td>"+
    "                    <label style='margin-left: 250px;display: ruby;'>Descripcion</label>"+
    "                </td>"+
    "                <td>"+
    "                    <label style='margin-left: 80px;display: ruby;'>" + HttpUtility.HtmlEncode(descon) + "</label>"+
    "                </td>"+
    "            </tr>"+
    "            <tr>"+
    "                <td>"+
    "                    <label style='margin-left: 250px;display: ruby;'>Destinatario</label>"+
    "                </td>"+
    "                <td>"+
    "                    <label style='margin-left: 80px;display: ruby;'>" + HttpUtility.HtmlEncode(nombreDestinatario) + "</label>"+
    "                </td>"+
    "            </tr>"+
    "            <tr>"+
    "                <td>"+
    "                    <label style='margin-left: 250px;display: ruby;'>Remitente</label>"+
    "                </td>"+
    "                <td>"+
    "                    <label style='margin-left: 80px;display: ruby;'>" + HttpUtility.HtmlEncode(nombreRemitente)+"</label>"+
    "                </td>"+
    "            </tr>"+
   " <tr>"+
   "     <td colspan='2'>"+
   "         <img src='" + strPathImagenes + "BannerInferior.png' width='100%' height='100%' />"+
   "     </td>"+
   " </tr>"+
    "        </table>"+
    "    </body>"+
    "</html>";
            // The subject is fixed text rather than a parameter, so every delivery notice has the
            // same subject line.
            SendMail(pstrEmail, "el envio ya llego a destino", strBodyTemplate, true);
        }
        #endregion
    }
}
