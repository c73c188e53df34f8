/*
 * Keeps per-status email notification settings in the database and builds and sends HTML
 * notification emails for shipments, vehicle and driver document expiries, the daily cash closing,
 * external client registration, invoices and deliveries. Instance fields hold one settings row,
 * which Adicionar and Actualizar pass to stored procedures; the static methods read settings and
 * domain data and do the sending. Each template method builds an HTML string by concatenation,
 * puts the PathImagenes setting in front of its image file names, and passes the result to one of
 * the two SendMail overloads. Those overloads take the sender, password and SMTP host from app
 * settings. EnviarEmail picks templates from the settings rows for a status, while
 * ComprobarCorreosVencimiento and CorreoCierreCaja are batch entry points that query pending items
 * and call their template methods.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Web;
using System.Net;
using System.Net.Mail;
using System.Configuration;
using BRIDEVEL.Clases.Clientes;
using BRIDEVEL.Clases.Facturacion;
using BRIDEVEL.Clases.Base;
using BRIDEVEL.Componentes.Log;
using BRIDEVEL.Clases.Envios.Grupos;
using System.IO;
using BRIDEVEL.Clases.Envios;
using BRIDEVEL.Clases.Envios.Estados;
using System.Net.Mime;

namespace BRIDEVEL.Clases
{
	/// <summary>
	/// Avisos que se envian a los clientes por email
	/// </summary>
	public class EmailEstados
	{
		private int intCodigoEmail;
		/// <summary>
		/// Together with intCodigoEstado this is the pair that EnviarEmail later sends to
		/// ENV_GETEMAILBYSTATE to find the rows for a status. EnviarEmail treats type 1 as a guide
		/// code and any other type as an integer key for a ConceptoAdicionalBox record.
		/// </summary>
		private int intTipoEstado;
		private int intCodigoEstado;
		private bool blnEstadoActivo;
		private bool blnEnviarRemitente;
		private bool blnEnviarDestinatario;
		private bool blnEnviarSupervisor;
		/// <summary>
		/// Template number. EnviarEmail reads the same column back from the database and maps 1 to
		/// PlantillaDespachar, 2 to PlantillaProcesado and 3 to PlantillaEstados. Any other number
		/// stored here means the row sends nothing.
		/// </summary>
		private int intPlantilla;
		/// <summary>
		/// Subject line, sent as VarChar(100). SqlParameter cuts input strings down to the declared
		/// size, so a subject of 120 characters is stored with only its first 100.
		/// </summary>
		private string strAsunto;


		public int CodigoEmail
		{
			get{ return intCodigoEmail;}
			set{ intCodigoEmail = value;}
		}
		public int TipoEstado
		{
			get{ return intTipoEstado;}
			set{ intTipoEstado = value;}
		}
		public int CodigoEstado
		{
			get{ return intCodigoEstado;}
			set{ intCodigoEstado = value;}
		}
		public bool EstadoActivo
		{
			get{ return blnEstadoActivo;}
			set{ blnEstadoActivo = value;}
		}
		public bool EnviarRemitente
		{
			get{ return blnEnviarRemitente;}
			set{ blnEnviarRemitente = value;}
		}
		public bool EnviarDestinatario
		{
			get{ return blnEnviarDestinatario;}
			set{ blnEnviarDestinatario = value;}
		}
		public bool EnviarSupervisor
		{
			get{ return blnEnviarSupervisor;}
			set{ blnEnviarSupervisor = value;}
		}
		public int Plantilla
		{
			get{ return intPlantilla;}
			set{ intPlantilla = value;}
		}
		public string Asunto
		{
			get{ return strAsunto;}
			set{strAsunto = value;}
		}

		/// <summary>
		/// listado de parametros.
		/// </summary>
		public static DataSet TraerParametrosEmail()
		{
			try
			{
				BDAcceso objBDCorp = new BDAcceso();
				SqlConnection SqlConexion = objBDCorp.GetConnectionPVentas();
				SqlCommand obCommand = new SqlCommand("ENV_GETEMAIL", SqlConexion);
				obCommand.CommandType = CommandType.StoredProcedure;

				// Runs ENV_GETEMAIL with no parameters and returns its rows in a table named
				// ENV_EMAIL. The adapter opens the closed connection for the fill and closes it
				// again, so no explicit Open or Close is needed here.
				SqlDataAdapter da = new SqlDataAdapter(obCommand);
				DataSet ds = new DataSet();
				da.Fill(ds, "ENV_EMAIL");

                return ds;

			}
			catch(Exception ex)
			{
                // Callers get a plain Exception that carries only the original message. The
                // original exception type and stack trace are not passed on, so a catch block
                // further up cannot tell SQL errors apart from other failures.
                throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// metodo para adicionar parametros.
		/// </summary>
		public void Adicionar()
		{
			//instanciamos objeto de conexion y comandos para ejecutar un sp
			BDAcceso objBDCorp = new BDAcceso();
			SqlConnection SqlConexion = objBDCorp.GetConnectionPVentas();
			// Inserts a new settings row from the instance fields through ENV_INSERTEMAIL.
			// intCodigoEmail is not among the parameters, so whatever CodigoEmail holds on this
			// object has no effect on the insert.
			SqlCommand obCommand = new SqlCommand("ENV_INSERTEMAIL", SqlConexion);
			obCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter sqlparameTIPEST = new SqlParameter("@TIPEST", SqlDbType.Int);
			sqlparameTIPEST.Value = intTipoEstado;
			obCommand.Parameters.Add(sqlparameTIPEST);
			SqlParameter sqlparameCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
			sqlparameCODEST.Value = intCodigoEstado;
			obCommand.Parameters.Add(sqlparameCODEST);
			SqlParameter sqlparameINDACT = new SqlParameter("@INDACT", SqlDbType.Bit);
			sqlparameINDACT.Value = blnEstadoActivo;
			obCommand.Parameters.Add(sqlparameINDACT);
			SqlParameter sqlparameENVREM = new SqlParameter("@ENVREM", SqlDbType.Bit);
			sqlparameENVREM.Value = blnEnviarRemitente;
			obCommand.Parameters.Add(sqlparameENVREM);
			SqlParameter sqlparameENVDES = new SqlParameter("@ENVDES", SqlDbType.Bit);
			sqlparameENVDES.Value = blnEnviarDestinatario;
			obCommand.Parameters.Add(sqlparameENVDES);
			SqlParameter sqlparameENVSUP = new SqlParameter("@ENVSUP", SqlDbType.Bit);
			sqlparameENVSUP.Value = blnEnviarSupervisor;
			obCommand.Parameters.Add(sqlparameENVSUP);
			SqlParameter sqlparamePlantilla = new SqlParameter("@PLANTILLA", SqlDbType.Int);
			sqlparamePlantilla.Value = intPlantilla;
			obCommand.Parameters.Add(sqlparamePlantilla);
			SqlParameter sqlparameAsunto = new SqlParameter("@ASUNTO", SqlDbType.VarChar, 100);
			sqlparameAsunto.Value = strAsunto;
			obCommand.Parameters.Add(sqlparameAsunto);
			
        	//insertamos registro
			SqlConexion.Open();
			obCommand.ExecuteNonQuery();
			SqlConexion.Close();

		}
		/// <summary>
		/// metodo para actualizar parametros.
		/// </summary>
		public void Actualizar()
		{
			//instanciamos objeto de conexion y comandos para ejecutar un sp
			BDAcceso objBDCorp = new BDAcceso();
			SqlConnection SqlConexion = objBDCorp.GetConnectionPVentas();
			// Sends the same parameter set as Adicionar plus @CODEMAIL, which selects the row that
			// ENV_UPDATEEMAIL overwrites. CodigoEmail has to be set before the call: on a fresh
			// instance it is still the int default of 0.
			SqlCommand obCommand = new SqlCommand("ENV_UPDATEEMAIL", SqlConexion);
			obCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter sqlparameCODEMAIL = new SqlParameter("@CODEMAIL", SqlDbType.Int);
			sqlparameCODEMAIL.Value = intCodigoEmail;
			obCommand.Parameters.Add(sqlparameCODEMAIL);
			SqlParameter sqlparameTIPEST = new SqlParameter("@TIPEST", SqlDbType.Int);
			sqlparameTIPEST.Value = intTipoEstado;
			obCommand.Parameters.Add(sqlparameTIPEST);
			SqlParameter sqlparameCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
			sqlparameCODEST.Value = intCodigoEstado;
			obCommand.Parameters.Add(sqlparameCODEST);
			SqlParameter sqlparameINDACT = new SqlParameter("@INDACT", SqlDbType.Bit);
			sqlparameINDACT.Value = blnEstadoActivo;
			obCommand.Parameters.Add(sqlparameINDACT);
			SqlParameter sqlparameENVREM = new SqlParameter("@ENVREM", SqlDbType.Bit);
			sqlparameENVREM.Value = blnEnviarRemitente;
			obCommand.Parameters.Add(sqlparameENVREM);
			SqlParameter sqlparameENVDES = new SqlParameter("@ENVDES", SqlDbType.Bit);
			sqlparameENVDES.Value = blnEnviarDestinatario;
			obCommand.Parameters.Add(sqlparameENVDES);
			SqlParameter sqlparameENVSUP = new SqlParameter("@ENVSUP", SqlDbType.Bit);
			sqlparameENVSUP.Value = blnEnviarSupervisor;
			obCommand.Parameters.Add(sqlparameENVSUP);
			SqlParameter sqlparamePlantilla = new SqlParameter("@PLANTILLA", SqlDbType.Int);
			sqlparamePlantilla.Value = intPlantilla;
			obCommand.Parameters.Add(sqlparamePlantilla);
			SqlParameter sqlparameAsunto = new SqlParameter("@ASUNTO", SqlDbType.VarChar, 100);
			sqlparameAsunto.Value = strAsunto;
			obCommand.Parameters.Add(sqlparameAsunto);
			
			//actualizamos registro
			SqlConexion.Open();
			obCommand.ExecuteNonQuery();
			SqlConexion.Close();

		}
		/// <summary>
		/// metodo para eliminar parametros del email.
		/// </summary>
		/// <param name="pintCodigoEmail"></param>
		public static void Eliminar(int pintCodigoEmail)
		{
			//instanciamos objeto de conexion y comandos para ejecutar un sp
			BDAcceso objBDCorp = new BDAcceso();
			SqlConnection SqlConexion = objBDCorp.GetConnectionPVentas();
			// Static, so only the key is needed and no instance has to be filled first. Removes
			// the settings row whose code equals pintCodigoEmail through ENV_DELETEEMAIL.
			SqlCommand obCommand = new SqlCommand("ENV_DELETEEMAIL", SqlConexion);
			obCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter sqlparameCODEMAIL = new SqlParameter("@CODEMAIL", SqlDbType.Int);
			sqlparameCODEMAIL.Value = pintCodigoEmail;
			obCommand.Parameters.Add(sqlparameCODEMAIL);

			//eliminamos registro
			SqlConexion.Open();
			obCommand.ExecuteNonQuery();
			SqlConexion.Close();

		}
        /// <summary>
        /// Envia el email que esta configurado para el estado dado.
        /// </summary>
        /// <param name="pstrCodigoPrealerta_O_Guia"></param>
        /// <param name="pintCliente"></param>
        /// <param name="pintTipoEstado">tipo de estado 1 guia, 2 grupo</param>
        /// <param name="pintEstado"></param>
        /// <param name="pdtFechaGuia"></param>
        /// <param name="pSqlTransaction"></param>
        public static void EnviarEmail(string pstrCodigoPrealerta_O_Guia, int pintCliente, int pintTipoEstado, int pintEstado, DateTime pdtFechaGuia, SqlTransaction pSqlTransaction = null)
        {
            // Looks up every notification row set up for the given status type and status, loads
            // the client, and fills the template values either from the guide arguments or from a
            // ConceptoAdicionalBox record. It then sends at most one email per matching row to the
            // client's address.
            try
            {
                ConceptoAdicionalBox objConceptoAdicionalBox = null;
                string strSuite = string.Empty;
                DateTime dtFecha;

                string strProveedor = string.Empty;
                string strDescripcionGuia = string.Empty;
                string strPeso = string.Empty;
                string strGuiaLocal = string.Empty;
                string strEstado = string.Empty;

                SqlConnection conexion = null;
                // Without a transaction a new connection is taken, and the adapter opens and
                // closes it. With a transaction its connection is reused and the command is
                // enlisted in it, because SqlCommand refuses to run on a connection with a pending
                // local transaction unless the command carries that transaction. The caller's
                // connection must already be open in that case.
                if (pSqlTransaction == null)
                {
                    BDAcceso objBDCorp = new BDAcceso();
                    conexion = objBDCorp.GetConnectionPVentas();
                }
                else
                {
                    conexion = pSqlTransaction.Connection;
                }
                SqlCommand obCommand = new SqlCommand("ENV_GETEMAILBYSTATE", conexion);
                obCommand.CommandType = CommandType.StoredProcedure;
                if (pSqlTransaction != null)
                {
                    obCommand.Transaction = pSqlTransaction;
                }

                SqlParameter sqlparameTIPEST = new SqlParameter("@TIPEST", SqlDbType.Int);
                sqlparameTIPEST.Value = pintTipoEstado;
                obCommand.Parameters.Add(sqlparameTIPEST);
                SqlParameter sqlparameCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
                sqlparameCODEST.Value = pintEstado;
                obCommand.Parameters.Add(sqlparameCODEST);

                SqlDataAdapter da = new SqlDataAdapter(obCommand);
                DataSet ds = new DataSet();
                // Fills all rows matching the @TIPEST and @CODEST pair into a table named
                // ENV_EMAIL. If there are no rows, the loop below does nothing, and the client and
                // status lookups run without producing any mail.
                da.Fill(ds, "ENV_EMAIL");
                
                // The client is built with the caller's transaction handed on. Its EMail, Nombre
                // and Apellido feed the recipient and the greeting of every template called below.
                Cliente objCliente = new Cliente(pintCliente, pSqlTransaction);

                // For type 1, pstrCodigoPrealerta_O_Guia is a guide code: it becomes both the
                // suite and the local guide, the date comes from pdtFechaGuia, and proveedor,
                // description and weight stay empty strings. For any other type the same string is
                // parsed as an integer key, so a non-numeric code throws FormatException, which
                // the catch below rethrows as a plain Exception.
                if (pintTipoEstado == 1)
                {
                    dtFecha = pdtFechaGuia;
                    strSuite = pstrCodigoPrealerta_O_Guia;
                    strGuiaLocal = pstrCodigoPrealerta_O_Guia;
                    EstadoGuia estGuia = new EstadoGuia(pintEstado);
                    strEstado = estGuia.Nombre;
                }
                else
                {
                    objConceptoAdicionalBox = new ConceptoAdicionalBox(Convert.ToInt32(pstrCodigoPrealerta_O_Guia));
                    
                    strSuite = objConceptoAdicionalBox.ClienteExterno.ToString();
                    dtFecha = objConceptoAdicionalBox.FechaRegistro;
                    strProveedor = objConceptoAdicionalBox.NombreProveedor;
                    strDescripcionGuia = objConceptoAdicionalBox.Descripcion;
                    strPeso = objConceptoAdicionalBox.Peso.ToString();
                    strGuiaLocal = objConceptoAdicionalBox.GuiaLocal;

                    // Here the status name comes from the box's own Estado, read through the
                    // two-argument EstadoGuia constructor, not from pintEstado. The name shown can
                    // therefore differ from the status that selected the settings rows.
                    EstadoGuia estGuia = new EstadoGuia(objConceptoAdicionalBox.Estado, true);
                    strEstado = estGuia.Nombre;
                }

                // A row sends only when the client's address is not empty and the row's ENVREM
                // column is true. Plantilla values other than 1, 2 and 3 fall through every branch
                // and send nothing. Convert.ToBoolean and Convert.ToInt32 throw if those columns
                // hold values they cannot convert.
                foreach (DataRow rowEmails in ds.Tables[0].Rows)
                {
                    if (objCliente.EMail.ToString() != string.Empty && Convert.ToBoolean(rowEmails["ENVREM"]) == true)
                    {
                        if (Convert.ToInt32(rowEmails["Plantilla"]) == 1)
                        {
                            PlantillaDespachar(
                                objCliente.EMail.ToString(),
                                objCliente.Nombre + " " + objCliente.Apellido, 
                                strSuite, 
                                dtFecha.ToShortDateString(), 
                                strProveedor, 
                                strDescripcionGuia,
                                strPeso,
                                strGuiaLocal,
                                rowEmails["ASUNTO"].ToString()
                                );
                        }
                        else if (Convert.ToInt32(rowEmails["Plantilla"]) == 2)
                        {
                            // For type 1 objConceptoAdicionalBox is null, so the value cell is
                            // left empty and the guide falls back to the raw code argument. For
                            // other types both come from the box: Valor through its ToString and
                            // Guia directly.
                            PlantillaProcesado(
                                objCliente.EMail.ToString(),
                                objCliente.Nombre + " " + objCliente.Apellido, 
                                strSuite, 
                                dtFecha.ToShortDateString(), 
                                strDescripcionGuia,
                                objConceptoAdicionalBox != null ? objConceptoAdicionalBox.Valor.ToString() : string.Empty,
                                strPeso,
                                objConceptoAdicionalBox != null ? objConceptoAdicionalBox.Guia : pstrCodigoPrealerta_O_Guia,
                                rowEmails["ASUNTO"].ToString()
                                );
                        }
                        else if (Convert.ToInt32(rowEmails["Plantilla"]) == 3)
                        {
                            // The status template needs only the date, the status name and the
                            // local guide. For type 1 the local guide is the code argument itself;
                            // for other types it is the box's GuiaLocal.
                            PlantillaEstados(
                                objCliente.EMail.ToString(),
                                objCliente.Nombre + " " + objCliente.Apellido,
                                dtFecha.ToShortDateString(),
                                strEstado,
                                strGuiaLocal,
                                rowEmails["ASUNTO"].ToString()
                                );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Plantilla para despachar un envio.
        /// </summary>
        /// <param name="pstrEmail"></param>
        /// <param name="strCliente"></param>
        /// <param name="strSuite"></param>
        /// <param name="strFecha"></param>
        /// <param name="strProveedor"></param>
        /// <param name="strDescripcion"></param>
        /// <param name="strPeso"></param>
        /// <param name="strGuiaLocal"></param>
        /// <param name="strAsunto"></param>
        public static void PlantillaDespachar(string pstrEmail, string strCliente, string strSuite, string strFecha, string strProveedor, 
            string strDescripcion, string strPeso, string strGuiaLocal, string strAsunto)
        {

            // Reads the image base from PathImagenes. File names are appended straight after it,
            // so the setting needs its trailing separator: a base of img/ gives
            // img/ingresosuite.png, while img gives imgingresosuite.png.
            string strPathImage = ConfigurationSettings.AppSettings["PathImagenes"];
            string strBodyIngresoClienteExterno = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>"; 
            strBodyIngresoClienteExterno +="<html><head>"; 
            strBodyIngresoClienteExterno +="  <title>Tu paquete ha llegado a bodega y pronto lo verasreflejado en tu casillero.txt</title></head>"; 
            strBodyIngresoClienteExterno +="<body><center><table style='width: 650px; text-align: left; margin-left: auto; margin-right: auto;' cellpadding='0' cellspacing='0'>"; 
            strBodyIngresoClienteExterno +="  <tbody>"; 
            strBodyIngresoClienteExterno +="    <tr style='line-height: 0px;'>"; 
            strBodyIngresoClienteExterno +="      <td style='line-height: 0px;'> </td>"; 
            strBodyIngresoClienteExterno +="    </tr>"; 
            strBodyIngresoClienteExterno +="    <tr>"; 
            strBodyIngresoClienteExterno +="      <td style='height: 10px; text-align: center;'>"; 
            strBodyIngresoClienteExterno +=" <img src='" + strPathImage + "ingresosuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 100px;'></td>"; 
            strBodyIngresoClienteExterno +="    </tr>"; 
            strBodyIngresoClienteExterno +="    <tr bgcolor='#f3f3f3'>"; 
            strBodyIngresoClienteExterno +="      <td style='padding: 10px;'> "; 
            // The greeting holds the name exactly as the caller built it. EnviarEmail passes
            // Nombre, a space and Apellido, so an empty surname leaves a trailing space in the
            // name.
            strBodyIngresoClienteExterno +="        <span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica; color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>         " + strCliente + " tu &nbsp;envío esta disponible para despachar</span>";
            strBodyIngresoClienteExterno +="      <div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial; color: rgb(0, 0, 95); font-size: 12px;'>";
            strBodyIngresoClienteExterno +="      <div style='font-size: 14px;'>";
            strBodyIngresoClienteExterno +="      <table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); text-align: left; line-height: 18px;' border='0' cellpadding='0' cellspacing='0' width='100%'>";
            strBodyIngresoClienteExterno +="        <tbody>";
            strBodyIngresoClienteExterno +="          <tr>";
            // Each detail row pairs a bold label with one argument, inserted as given. An empty
            // string leaves the value cell blank, which is what type-1 guides from EnviarEmail
            // produce for proveedor, description and weight.
            strBodyIngresoClienteExterno +="            <td width='28%'><strong>Numero Suite:</strong></td>";
            strBodyIngresoClienteExterno +="            <td width='72%'>" + strSuite + "</td>";
            strBodyIngresoClienteExterno +="           </tr>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td><strong>Fecha ingreso:</strong></td>";
            strBodyIngresoClienteExterno +="            <td>" + strFecha + " </td>";
            strBodyIngresoClienteExterno +="          </tr>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td><strong>Proveedor:</strong></td>";
            strBodyIngresoClienteExterno +="            <td>" + strProveedor + "</td>";
            strBodyIngresoClienteExterno +="          </tr>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td><strong>Descripci&oacute;n:</strong></td>";
            strBodyIngresoClienteExterno +="            <td>" + strDescripcion + "</td>";
            strBodyIngresoClienteExterno +="          </tr>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td><strong>Peso:</strong></td>";
            strBodyIngresoClienteExterno +="            <td>" + strPeso + "</td>";
            strBodyIngresoClienteExterno +="          </tr>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td><strong>Gu&iacute;a Local:</strong></td>";
            strBodyIngresoClienteExterno +="            <td>" + strGuiaLocal + "</td>";
            strBodyIngresoClienteExterno +="          </tr>";
            strBodyIngresoClienteExterno +="        </tbody>" ;
            strBodyIngresoClienteExterno +="     </table>";
            strBodyIngresoClienteExterno +="      <p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); line-height: 18px; text-align: center;'><big><span style='font-weight: bold;'>Despacha&nbsp; </span><a href='http://envios.example/login.aspx' target='_blank'><span style='font-weight: bold;'>aqu&iacute;</span></a></big></p>" ;
            strBodyIngresoClienteExterno +="      </div>";
            strBodyIngresoClienteExterno +="      <p style='text-align: center;'>E-mail automatico, unicamente para la&nbsp; informacion de la suite.</p>";
            strBodyIngresoClienteExterno +="      </div>";
            strBodyIngresoClienteExterno +="      </td>";
            strBodyIngresoClienteExterno +="    </tr>";
            strBodyIngresoClienteExterno +="    <tr>";
            strBodyIngresoClienteExterno +="      <td><img src='" + strPathImage + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 2px;'></td>";
            strBodyIngresoClienteExterno +="    </tr>";
            strBodyIngresoClienteExterno +="  </tbody>";
            strBodyIngresoClienteExterno +="</table>";
            strBodyIngresoClienteExterno +="</center></body></html>";

            // Sends as HTML with the caller's subject. An SmtpException is caught inside SendMail
            // and does not reach EnviarEmail, so the remaining settings rows are still processed
            // after a failed send.
            SendMail(pstrEmail, strAsunto, strBodyIngresoClienteExterno, true);
        }
        
        /// <summary>
        /// Plantilla para una guia ya procesada
        /// </summary>
        /// <param name="pstrEmail"></param>
        /// <param name="strCliente"></param>
        /// <param name="strSuite"></param>
        /// <param name="strFecha"></param>
        /// <param name="strDescripcion"></param>
        /// <param name="strValor"></param>
        /// <param name="strPeso"></param>
        /// <param name="strGuia"></param>
        /// <param name="strAsunto"></param>
        public static void PlantillaProcesado(string pstrEmail, string strCliente, string strSuite, string strFecha,  
            string strDescripcion, string strValor, string strPeso, string strGuia, string strAsunto)
        {

            // Uses the same layout and images as PlantillaDespachar with a different heading. The
            // proveedor row becomes Valor a Pagar, and the local-guide row becomes the guide
            // number passed as strGuia.
            string strPathImage = ConfigurationSettings.AppSettings["PathImagenes"];
	        string strBodyIngresoClienteExterno = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>"; 
            strBodyIngresoClienteExterno +="<html><head>"; 
            strBodyIngresoClienteExterno +="  <title>Tu paquete ha llegado a bodega y pronto lo verasreflejado en tu casillero.txt</title></head>"; 
            strBodyIngresoClienteExterno +="<body><center><table style='width: 650px; text-align: left; margin-left: auto; margin-right: auto;' cellpadding='0' cellspacing='0'>"; 
            strBodyIngresoClienteExterno +="  <tbody>"; 
            strBodyIngresoClienteExterno +="    <tr style='line-height: 0px;'>"; 
            strBodyIngresoClienteExterno +="      <td style='line-height: 0px;'> </td>"; 
            strBodyIngresoClienteExterno +="    </tr>"; 
            strBodyIngresoClienteExterno +="    <tr>"; 
            strBodyIngresoClienteExterno +="      <td style='height: 10px; text-align: center;'>"; 
            strBodyIngresoClienteExterno +=" <img src='" + strPathImage + "ingresosuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 100px;'></td>"; 
            strBodyIngresoClienteExterno +="    </tr>"; 
            strBodyIngresoClienteExterno +="    <tr bgcolor='#f3f3f3'>"; 
            strBodyIngresoClienteExterno +="      <td style='padding: 10px;'> "; 
            strBodyIngresoClienteExterno +="        <span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica; color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>         " + strCliente + " tu &nbsp;envío ha sido procesado</span>";
            strBodyIngresoClienteExterno +="      <div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial; color: rgb(0, 0, 95); font-size: 12px;'>";
            strBodyIngresoClienteExterno +="      <div style='font-size: 14px;'>";
            strBodyIngresoClienteExterno +="      <table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); text-align: left; line-height: 18px;' border='0' cellpadding='0' cellspacing='0' width='100%'>";
            strBodyIngresoClienteExterno +="        <tbody>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td width='28%'><strong>Numero Suite:</strong></td>";
            strBodyIngresoClienteExterno +="            <td width='72%'>" + strSuite + "</td>";
            strBodyIngresoClienteExterno +="           </tr>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td><strong>Fecha ingreso:</strong></td>";
            strBodyIngresoClienteExterno +="            <td>" + strFecha + " </td>";
            strBodyIngresoClienteExterno +="          </tr>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td><strong>Descripci&oacute;n:</strong></td>";
            strBodyIngresoClienteExterno +="            <td>" + strDescripcion + "</td>";
            strBodyIngresoClienteExterno +="          </tr>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td><strong>Valor a Pagar:</strong></td>";
            // strValor is shown exactly as the caller formatted it. EnviarEmail passes the box's
            // Valor.ToString(), or an empty string for type 1.
            strBodyIngresoClienteExterno +="            <td>" + strValor + "</td>";
            strBodyIngresoClienteExterno +="          </tr>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td><strong>Peso:</strong></td>";
            strBodyIngresoClienteExterno +="            <td>" + strPeso + "</td>";
            strBodyIngresoClienteExterno +="          </tr>";
            strBodyIngresoClienteExterno +="          <tr>";
            strBodyIngresoClienteExterno +="            <td><strong>Gu&iacute;a:</strong></td>";
            strBodyIngresoClienteExterno +="            <td>" + strGuia + "</td>";
            strBodyIngresoClienteExterno +="          </tr>";
            strBodyIngresoClienteExterno +="        </tbody>" ;
            strBodyIngresoClienteExterno +="     </table>";
            strBodyIngresoClienteExterno +="      <p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); line-height: 18px; text-align: center;'><big><span style='font-weight: bold;'>Consulta Enviados&nbsp; </span><a href='http://envios.example/login.aspx' target='_blank'><span style='font-weight: bold;'>aqu&iacute;</span></a></big></p>" ;
            strBodyIngresoClienteExterno +="      </div>";
            strBodyIngresoClienteExterno +="      <p style='text-align: center;'>E-mail automatico, unicamente para la&nbsp; informacion de la suite.</p>";
            strBodyIngresoClienteExterno +="      </div>";
            strBodyIngresoClienteExterno +="      </td>";
            strBodyIngresoClienteExterno +="    </tr>";
            strBodyIngresoClienteExterno +="    <tr>";
            strBodyIngresoClienteExterno +="      <td><img src='" + strPathImage + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 2px;'></td>";
            strBodyIngresoClienteExterno +="    </tr>";
            strBodyIngresoClienteExterno +="  </tbody>";
            strBodyIngresoClienteExterno +="</table>";
            strBodyIngresoClienteExterno +="</center></body></html>";

            SendMail(pstrEmail, strAsunto, strBodyIngresoClienteExterno, true);
        }
        /// <summary>
        /// Plantilla para la cambios de estados
        /// </summary>
        /// <param name="pstrEmail"></param>
        /// <param name="strCliente"></param>
        /// <param name="strFecha"></param>
        /// <param name="strEstado"></param>
        /// <param name="strGuia"></param>
        /// <param name="strAsunto"></param>
        public static void PlantillaEstados(string pstrEmail, string strCliente,string strFecha, string strEstado, string strGuia, string strAsunto)
        {
            
            // A shorter status-change body with only the process date, the status name and the
            // guide. The header and divider images are the same as in the other shipment
            // templates.
            string strPathImage = ConfigurationSettings.AppSettings["PathImagenes"];
	        string strBodyIngresoClienteExterno = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>";
            strBodyIngresoClienteExterno += "<html><head>";
            strBodyIngresoClienteExterno += "<title>Tu \u00A0envío ha sido procesado</title></head>";
            strBodyIngresoClienteExterno += "<body>";
            strBodyIngresoClienteExterno += "<center>";
            strBodyIngresoClienteExterno += "<table style='width: 650px; text-align: left; margin-left: auto; margin-right: auto;' cellpadding='0' cellspacing='0'>";
            strBodyIngresoClienteExterno += "  <tbody>";
            strBodyIngresoClienteExterno += "    <tr style='line-height: 0px;'>";
            strBodyIngresoClienteExterno += "		<td style='line-height: 0px;'> </td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "    <tr>";
            strBodyIngresoClienteExterno += "		<td style='height: 10px; text-align: center;'>";
            strBodyIngresoClienteExterno += " <img src='" + strPathImage + "ingresosuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 100px;'></td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "    <tr bgcolor='#f3f3f3'>";
            strBodyIngresoClienteExterno += "		<td style='padding: 10px;'> ";
            strBodyIngresoClienteExterno += "		<span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica; color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>";
            strBodyIngresoClienteExterno += "			" + strCliente + " tu &nbsp;env&iacute;o ha cambiado de estado";
            strBodyIngresoClienteExterno += "		</span>.";
            strBodyIngresoClienteExterno += "		<div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial; color: rgb(0, 0, 95); font-size: 12px;'>";
            strBodyIngresoClienteExterno += "		<div style='font-size: 14px;'>";
            strBodyIngresoClienteExterno += "		<table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); text-align: left; line-height: 18px;' border='0' cellpadding='0' cellspacing='0' width='100%'>";
            strBodyIngresoClienteExterno += "        <tbody>";
            strBodyIngresoClienteExterno += "            <td><strong>Fecha proceso:</strong></td>";
            strBodyIngresoClienteExterno += "			<td>" + strFecha + "</td>";
            strBodyIngresoClienteExterno += "			</tr>";
            strBodyIngresoClienteExterno += "			<tr>";
            // strEstado is the display name that EnviarEmail read through EstadoGuia, so the email
            // shows that name rather than the numeric status code.
            strBodyIngresoClienteExterno += "				<td><strong>Estado" + "</strong><strong>:</strong></td>";
            strBodyIngresoClienteExterno += "				<td>" + strEstado + "</td>";
            strBodyIngresoClienteExterno += "			</tr>";
            strBodyIngresoClienteExterno += "			<tr>";
            strBodyIngresoClienteExterno += "				<td><strong>Gu&iacute;a:</strong></td>";
            strBodyIngresoClienteExterno += "				<td>" + strGuia + "</td>";
            strBodyIngresoClienteExterno += "			</tr>";
            strBodyIngresoClienteExterno += "        </tbody>";
            strBodyIngresoClienteExterno += "      </table>";
            strBodyIngresoClienteExterno += "      <p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); line-height: 18px; text-align: center;'>";
            strBodyIngresoClienteExterno += "			<big><span style='font-weight: bold;'>Para seguimiento de tu envio ingresa a historico</span>";
            strBodyIngresoClienteExterno += "			<a href='http://envios.example/login.aspx' target='_blank'>";
            strBodyIngresoClienteExterno += "			<span style='font-weight: bold;'>aqu&iacute;</span></a></big></p>";
            strBodyIngresoClienteExterno += "      </div>";
            strBodyIngresoClienteExterno += "      <p style='text-align: center;'>E-mail automatico, unicamente para la&nbsp; informacion de la suite.</p>";
            strBodyIngresoClienteExterno += "      </div>";
            strBodyIngresoClienteExterno += "      </td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "    <tr>";
            strBodyIngresoClienteExterno += "		<td><img src='" + strPathImage + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 2px;'></td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "  </tbody>";
            strBodyIngresoClienteExterno += "</table>";
            strBodyIngresoClienteExterno += "</center></body></html>";

            SendMail(pstrEmail, strAsunto, strBodyIngresoClienteExterno, true);
        }

        /// <summary>
        /// Plantilla para envio de las credenciales de cliente externo.
        /// </summary>
        /// <param name="pstrEmail"></param>
        /// <param name="strAsunto"></param>
        /// <param name="strCliente"></param>
        /// <param name="strSuite"></param>
        public static void PlantillaClienteExterno(string pstrEmail, string strAsunto, string strCliente, string strSuite)
        {

  
            // Welcome email for a newly registered external client. It uses a 750-pixel layout,
            // wider than the 650 pixels of the shipment templates, and both images are scaled to
            // that width. The suite number is shown next to a fixed Registrado status.
            string strPathImage = ConfigurationSettings.AppSettings["PathImagenes"];

	        string strBodyIngresoClienteExterno = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>";
            strBodyIngresoClienteExterno += "<html><head>";
            strBodyIngresoClienteExterno += "<title>Registro cliente externo</title></head>";
            strBodyIngresoClienteExterno += "<body>";
            strBodyIngresoClienteExterno += "<center>";
            strBodyIngresoClienteExterno += "<table style='width: 750px; text-align: left; margin-left: auto; margin-right: auto;' cellpadding='0' cellspacing='0'>";
            strBodyIngresoClienteExterno += "  <tbody>";
            strBodyIngresoClienteExterno += "    <tr style='line-height: 0px;'>";
            strBodyIngresoClienteExterno += "		<td style='line-height: 0px;'> </td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "    <tr>";
            strBodyIngresoClienteExterno += "		<td style='height: 10px; text-align: center;'>";
            strBodyIngresoClienteExterno += " <img src='" + strPathImage + "ingresosuite.png' alt='paquete' style='border: 0px solid ; width: 750px; height: 100px;'></td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "    <tr bgcolor='#f3f3f3'>";
            strBodyIngresoClienteExterno += "		<td style='padding: 10px;'> ";
            strBodyIngresoClienteExterno += "		<span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica; color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>";
            strBodyIngresoClienteExterno += "			 Bienvenido " + strCliente + ", registro exitoso.";
            strBodyIngresoClienteExterno += "		</span>.";
            strBodyIngresoClienteExterno += "		<div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial; color: rgb(0, 0, 95); font-size: 12px;'>";
            strBodyIngresoClienteExterno += "		<div style='font-size: 14px;'>";
            strBodyIngresoClienteExterno += "    <br>";
            strBodyIngresoClienteExterno += "		<table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); text-align: left; line-height: 16px;' border='0' cellpadding='0' cellspacing='0' width='75%'>";
            strBodyIngresoClienteExterno += "        <tbody>";
            strBodyIngresoClienteExterno += "           <td><strong>Numero Suite:</strong></td>";
            strBodyIngresoClienteExterno += "			<td>" + strSuite + "</td>";
            strBodyIngresoClienteExterno += "			</tr>";
            strBodyIngresoClienteExterno += "			<tr>";
            strBodyIngresoClienteExterno += "				<td><strong>Estado" + "</strong><strong>:</strong></td>";
            strBodyIngresoClienteExterno += "				<td>Registrado</td>";
            strBodyIngresoClienteExterno += "			</tr>";
            strBodyIngresoClienteExterno += "           <tr>";
            strBodyIngresoClienteExterno += "				<td><strong>Clave" + "</strong><strong>:</strong></td>";
            strBodyIngresoClienteExterno += "				<td>00000</td>";
            strBodyIngresoClienteExterno += "			</tr>";
            strBodyIngresoClienteExterno += "           <tr>";
            strBodyIngresoClienteExterno += "               <td></td>";
            strBodyIngresoClienteExterno += "           </tr>";
            strBodyIngresoClienteExterno += "			<tr>";
            strBodyIngresoClienteExterno += "				<td><strong>Esto clave aplica cuando no haya sido actualizada en el registro. Gracias,</strong></td>";
            strBodyIngresoClienteExterno += "			</tr>";
            strBodyIngresoClienteExterno += "           <tr>";
            strBodyIngresoClienteExterno += "           </tr>";
            strBodyIngresoClienteExterno += "			<tr>";
            strBodyIngresoClienteExterno += "				<td><strong>Equipo de seguridad.</strong></td>";
            strBodyIngresoClienteExterno += "			</tr>";
            strBodyIngresoClienteExterno += "        </tbody>";
            strBodyIngresoClienteExterno += "      </table>";
            strBodyIngresoClienteExterno += "      <p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); line-height: 18px; text-align: center;'>";
            strBodyIngresoClienteExterno += "			<big><span style='font-weight: bold;'></span>";
            strBodyIngresoClienteExterno += "			<a href='http://envios.example/login.aspx' target='_blank'>";
            strBodyIngresoClienteExterno += "			<span style='font-weight: bold;'>www.envios.example</span></a></big></p>";
            strBodyIngresoClienteExterno += "      </div>";
            strBodyIngresoClienteExterno += "      <p style='text-align: center;'>E-mail automatico, unicamente para la&nbsp; informacion de la suite.</p>";
            strBodyIngresoClienteExterno += "      </div>";
            strBodyIngresoClienteExterno += "      </td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "    <tr>";
            strBodyIngresoClienteExterno += "		<td><img src='" + strPathImage + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid ; width: 750px; height: 2px;'></td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "  </tbody>";
            strBodyIngresoClienteExterno += "</table>";
            strBodyIngresoClienteExterno += "</center></body></html>";

            SendMail(pstrEmail, strAsunto, strBodyIngresoClienteExterno, true);
        }

        /// <summary>
        /// Builds and sends one expiry alert for a third party, and does nothing unless
        /// intIdTercero is positive. strTipoTercero chooses which record to read, which expiry date
        /// to report and which detail rows to add. A non-empty EMAIL found in the lookup replaces
        /// pstrEmail. An unknown type skips the lookup but still sends a body with an empty name
        /// and message to pstrEmail.
        /// </summary>
        public static void PlantillaVencimientoLicencia(string pstrEmail, string strAsunto, int intIdTercero, string strTipoTercero, string strIdVehiculo)
        {

            if (intIdTercero > 0)
            {
                // Empresa is built with no arguments. Only its Nombre is used, as the bold footer
                // line and as the text of the footer link.
                BRIDEVEL.Clases.Transporte.Empresa objEmpresa = new BRIDEVEL.Clases.Transporte.Empresa();

                string strNombreDestinatario = string.Empty;
                string strNumeroLiciencia = string.Empty;
                string strProsaVencida = string.Empty;
                string strNumeroTarjeta = string.Empty;
                string strPlaca = string.Empty;
                int intDiasVencimiento = 0;
                DateTime? dtmFechaVencimiento;
                dtmFechaVencimiento = null;

                // The five vehicle cases read the first row of
                // GetListaTerceroProptierarioVencimiento for this third party and vehicle, and
                // each needs a non-empty strIdVehiculo. The driver-licence case reads the first
                // row of getListaConductor and ignores the vehicle.
                switch (strTipoTercero)
                {
                    case "VENCIMIENTOPROPIETARIOTOP":

                        if (!string.IsNullOrEmpty(strIdVehiculo))
                        {
                            // Convert.ToInt32 throws FormatException if strIdVehiculo is not
                            // numeric. The IsNullOrEmpty check above guards only the empty case,
                            // and the exception is not caught in this method.
                            DataSet dschek = BRIDEVEL.Clases.Transporte.Propietario.GetListaTerceroProptierarioVencimiento(intIdTercero, Convert.ToInt32(strIdVehiculo));

                            if (dschek != null && dschek.Tables[0].Rows.Count > 0)
                            {
                                // Each column test also filters out database nulls. A DBNull cell
                                // is not a C# null, but DBNull.ToString() returns an empty string,
                                // so the != string.Empty half is what skips it. Only the first row
                                // is read, even if the query returns more.
                                if (dschek.Tables[0].Rows[0]["EMAIL"] != null && dschek.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                    pstrEmail = dschek.Tables[0].Rows[0]["EMAIL"].ToString();

                                if (dschek.Tables[0].Rows[0]["NOMBRE"] != null && dschek.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                    strNombreDestinatario = dschek.Tables[0].Rows[0]["NOMBRE"].ToString();

                                if (dschek.Tables[0].Rows[0]["PLACA"] != null && dschek.Tables[0].Rows[0]["PLACA"].ToString() != string.Empty)
                                    strPlaca = dschek.Tables[0].Rows[0]["PLACA"].ToString();

                                // For this type the expiry date is read only when an
                                // operating-card number exists. Without a card number the date
                                // stays null, the message stays empty, and neither the plate row
                                // nor the card row is added to the body.
                                if (dschek.Tables[0].Rows[0]["TARJETAOPERACION"] != null && dschek.Tables[0].Rows[0]["TARJETAOPERACION"].ToString() != string.Empty)
                                {
                                    strNumeroTarjeta = dschek.Tables[0].Rows[0]["TARJETAOPERACION"].ToString();

                                    if (dschek.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"] != null && dschek.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"].ToString() != string.Empty)
                                    {
                                        dtmFechaVencimiento = Convert.ToDateTime(dschek.Tables[0].Rows[0]["FECHAVENCTARJETAOPERACION"].ToString());

                                        // Days left are counted from midnight today: DateTime.Now
                                        // is cut to its short date string and parsed back, which
                                        // drops the time of day, and both steps use the current
                                        // culture. An expiry at 00:00 three days ahead gives
                                        // TotalDays 3.0 and the text vence en 3 dias.
                                        // Convert.ToInt32 rounds to the nearest integer, with
                                        // halves going to the even number, so an expiry at 12:00
                                        // tomorrow gives 1.5 and becomes 2.
                                        TimeSpan ts = Convert.ToDateTime(dtmFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString());
                                        intDiasVencimiento = Convert.ToInt32(ts.TotalDays);


                                        // Only 0 and 1 get their own wording. Everything else
                                        // falls to default, including negative counts for dates
                                        // already past, so a date two days ago yields vence en -2
                                        // dias.
                                        switch (intDiasVencimiento)
                                        {
                                            case 0:
                                                strProsaVencida = "La tarjeta de operaci&oacute;n vence hoy";
                                                break;
                                            case 1:
                                                strProsaVencida = "La tarjeta de operaci&oacute;n vence mañana";
                                                break;
                                            default:
                                                strProsaVencida = "La tarjeta de operaci&oacute;n vence en " + intDiasVencimiento.ToString() + " dias. ";
                                                break;
                                        }
                                    }
                                }
                            }
                        }

                        break;

                    case "VENCIMIENTOPROPIETARIOSOAT":

                        if (!string.IsNullOrEmpty(strIdVehiculo))
                        {
                            DataSet dschek = BRIDEVEL.Clases.Transporte.Propietario.GetListaTerceroProptierarioVencimiento(intIdTercero, Convert.ToInt32(strIdVehiculo));

                            if (dschek != null && dschek.Tables[0].Rows.Count > 0)
                            {
                                if (dschek.Tables[0].Rows[0]["EMAIL"] != null && dschek.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                    pstrEmail = dschek.Tables[0].Rows[0]["EMAIL"].ToString();

                                if (dschek.Tables[0].Rows[0]["NOMBRE"] != null && dschek.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                    strNombreDestinatario = dschek.Tables[0].Rows[0]["NOMBRE"].ToString();

                                // When NOMBRE is empty, the company name becomes the addressee, so
                                // a company-owned vehicle is still greeted by name. The
                                // operating-card case above has no such fallback and leaves the
                                // name empty.
                                if (strNombreDestinatario.Trim() == string.Empty)
                                {
                                    if (dschek.Tables[0].Rows[0]["COMPANIA"] != null && dschek.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
                                        strNombreDestinatario = dschek.Tables[0].Rows[0]["COMPANIA"].ToString();
                                }


                                if (dschek.Tables[0].Rows[0]["PLACA"] != null && dschek.Tables[0].Rows[0]["PLACA"].ToString() != string.Empty)
                                    strPlaca = dschek.Tables[0].Rows[0]["PLACA"].ToString();


                                if (dschek.Tables[0].Rows[0]["FECHAVENCIMIENTOSOAT"] != null && dschek.Tables[0].Rows[0]["FECHAVENCIMIENTOSOAT"].ToString() != string.Empty)
                                {
                                    // Unlike the operating-card case, the SOAT date is read
                                    // whether or not any other column was found. The day count and
                                    // the 0, 1 and default wording follow the same rules as above.
                                    dtmFechaVencimiento = Convert.ToDateTime(dschek.Tables[0].Rows[0]["FECHAVENCIMIENTOSOAT"].ToString());

                                    TimeSpan ts = Convert.ToDateTime(dtmFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString());
                                    intDiasVencimiento = Convert.ToInt32(ts.TotalDays);


                                    switch (intDiasVencimiento)
                                    {
                                        case 0:
                                            strProsaVencida = "El SOAT vence hoy";
                                            break;
                                        case 1:
                                            strProsaVencida = "El SOAT vence mañana";
                                            break;
                                        default:
                                            strProsaVencida = "El SOAT vence en " + intDiasVencimiento.ToString() + " dias. ";
                                            break;
                                    }
                                }
                            }
                        }

                        break;

                    case "VENCIMIENTOLICENCIACONDUCTOR":
                        // The driver lookup passes 0 and null as its other arguments and keys only
                        // on intIdTercero. The licence number read here appears in the body only
                        // for this type and only when it is not empty.
                        DataSet dsChekConductor = BRIDEVEL.Clases.Transporte.Conductor.getListaConductor(intIdTercero, 0, null);
                        if (dsChekConductor != null && dsChekConductor.Tables[0].Rows.Count > 0)
                        {
                            if (dsChekConductor.Tables[0].Rows[0]["EMAIL"] != null && dsChekConductor.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                pstrEmail = dsChekConductor.Tables[0].Rows[0]["EMAIL"].ToString();

                            if (dsChekConductor.Tables[0].Rows[0]["NOMBRE"] != null && dsChekConductor.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                strNombreDestinatario = dsChekConductor.Tables[0].Rows[0]["NOMBRE"].ToString();

                            if (dsChekConductor.Tables[0].Rows[0]["LICENCIA"] != null && dsChekConductor.Tables[0].Rows[0]["LICENCIA"].ToString() != string.Empty)
                                strNumeroLiciencia = dsChekConductor.Tables[0].Rows[0]["LICENCIA"].ToString();

                            if (dsChekConductor.Tables[0].Rows[0]["VIGENCIALICENCIA"] != null && dsChekConductor.Tables[0].Rows[0]["VIGENCIALICENCIA"].ToString() != string.Empty)
                            {
                                dtmFechaVencimiento = Convert.ToDateTime(dsChekConductor.Tables[0].Rows[0]["VIGENCIALICENCIA"].ToString());

                                TimeSpan ts = Convert.ToDateTime(dtmFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString());
                                intDiasVencimiento = Convert.ToInt32(ts.TotalDays);


                                switch (intDiasVencimiento)
                                {
                                    case 0:
                                        strProsaVencida = "Su licencia de conducci&oacute;n vence hoy";
                                        break;
                                    case 1:
                                        strProsaVencida = "Su licencia de conducci&oacute;n vence mañana";
                                        break;
                                    default:
                                        strProsaVencida = "Su licencia de conducci&oacute;n vence en " + intDiasVencimiento.ToString() + " dias. ";
                                        break;
                                }
                            }
                        }
                        break;


                    case "FECHAVENCTECNICOMECANICA":
                        if (!string.IsNullOrEmpty(strIdVehiculo))
                        {
                            // The técnico-mecánica, preventiva and RCC cases repeat the SOAT
                            // pattern, including the COMPANIA fallback. Each reads its own date
                            // column: FECHAVENCTECNICOMECANICA, FECHAVENPREVENTIVA or FECHAVENRCC.
                            // The first of these case labels is also the name of its column.
                            DataSet dschek = BRIDEVEL.Clases.Transporte.Propietario.GetListaTerceroProptierarioVencimiento(intIdTercero, Convert.ToInt32(strIdVehiculo));

                            if (dschek != null && dschek.Tables[0].Rows.Count > 0)
                            {
                                if (dschek.Tables[0].Rows[0]["EMAIL"] != null && dschek.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                    pstrEmail = dschek.Tables[0].Rows[0]["EMAIL"].ToString();

                                if (dschek.Tables[0].Rows[0]["NOMBRE"] != null && dschek.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                    strNombreDestinatario = dschek.Tables[0].Rows[0]["NOMBRE"].ToString();

                                if (strNombreDestinatario.Trim() == string.Empty)
                                {
                                    if (dschek.Tables[0].Rows[0]["COMPANIA"] != null && dschek.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
                                        strNombreDestinatario = dschek.Tables[0].Rows[0]["COMPANIA"].ToString();
                                }


                                if (dschek.Tables[0].Rows[0]["PLACA"] != null && dschek.Tables[0].Rows[0]["PLACA"].ToString() != string.Empty)
                                    strPlaca = dschek.Tables[0].Rows[0]["PLACA"].ToString();


                                if (dschek.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"] != null && dschek.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"].ToString() != string.Empty)
                                {
                                    dtmFechaVencimiento = Convert.ToDateTime(dschek.Tables[0].Rows[0]["FECHAVENCTECNICOMECANICA"].ToString());

                                    TimeSpan ts = Convert.ToDateTime(dtmFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString());
                                    intDiasVencimiento = Convert.ToInt32(ts.TotalDays);


                                    switch (intDiasVencimiento)
                                    {
                                        case 0:
                                            strProsaVencida = "LA REVISION TECNOMECANICA vence hoy";
                                            break;
                                        case 1:
                                            strProsaVencida = "LA REVISION TECNOMECANICA vence mañana";
                                            break;
                                        default:
                                            strProsaVencida = "LA REVISION TECNOMECANICA vence en " + intDiasVencimiento.ToString() + " dias. ";
                                            break;
                                    }
                                }
                            }
                        }

                        break;

                    case "FECHAVENPREVENTIVA":
                        if (!string.IsNullOrEmpty(strIdVehiculo))
                        {
                            DataSet dschek = BRIDEVEL.Clases.Transporte.Propietario.GetListaTerceroProptierarioVencimiento(intIdTercero, Convert.ToInt32(strIdVehiculo));

                            if (dschek != null && dschek.Tables[0].Rows.Count > 0)
                            {
                                if (dschek.Tables[0].Rows[0]["EMAIL"] != null && dschek.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                    pstrEmail = dschek.Tables[0].Rows[0]["EMAIL"].ToString();

                                if (dschek.Tables[0].Rows[0]["NOMBRE"] != null && dschek.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                    strNombreDestinatario = dschek.Tables[0].Rows[0]["NOMBRE"].ToString();

                                if (strNombreDestinatario.Trim() == string.Empty)
                                {
                                    if (dschek.Tables[0].Rows[0]["COMPANIA"] != null && dschek.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
                                        strNombreDestinatario = dschek.Tables[0].Rows[0]["COMPANIA"].ToString();
                                }


                                if (dschek.Tables[0].Rows[0]["PLACA"] != null && dschek.Tables[0].Rows[0]["PLACA"].ToString() != string.Empty)
                                    strPlaca = dschek.Tables[0].Rows[0]["PLACA"].ToString();

                                if (dschek.Tables[0].Rows[0]["FECHAVENPREVENTIVA"] != null && dschek.Tables[0].Rows[0]["FECHAVENPREVENTIVA"].ToString() != string.Empty)
                                {
                                    dtmFechaVencimiento = Convert.ToDateTime(dschek.Tables[0].Rows[0]["FECHAVENPREVENTIVA"].ToString());

                                    TimeSpan ts = Convert.ToDateTime(dtmFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString());
                                    intDiasVencimiento = Convert.ToInt32(ts.TotalDays);


                                    switch (intDiasVencimiento)
                                    {
                                        case 0:
                                            strProsaVencida = "LA REVISION PREVENTIVA vence hoy";
                                            break;
                                        case 1:
                                            strProsaVencida = "LA REVISION PREVENTIVA vence mañana";
                                            break;
                                        default:
                                            strProsaVencida = "LA REVISION PREVENTIVA vence en " + intDiasVencimiento.ToString() + " dias. ";
                                            break;
                                    }
                                }
                            }
                        }

                        break;
                    case "FECHAVENRCC":
                        if (!string.IsNullOrEmpty(strIdVehiculo))
                        {
                            DataSet dschek = BRIDEVEL.Clases.Transporte.Propietario.GetListaTerceroProptierarioVencimiento(intIdTercero, Convert.ToInt32(strIdVehiculo));

                            if (dschek != null && dschek.Tables[0].Rows.Count > 0)
                            {
                                if (dschek.Tables[0].Rows[0]["EMAIL"] != null && dschek.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                                    pstrEmail = dschek.Tables[0].Rows[0]["EMAIL"].ToString();

                                if (dschek.Tables[0].Rows[0]["NOMBRE"] != null && dschek.Tables[0].Rows[0]["NOMBRE"].ToString() != string.Empty)
                                    strNombreDestinatario = dschek.Tables[0].Rows[0]["NOMBRE"].ToString();

                                if (strNombreDestinatario.Trim() == string.Empty)
                                {
                                    if (dschek.Tables[0].Rows[0]["COMPANIA"] != null && dschek.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
                                        strNombreDestinatario = dschek.Tables[0].Rows[0]["COMPANIA"].ToString();
                                }


                                if (dschek.Tables[0].Rows[0]["PLACA"] != null && dschek.Tables[0].Rows[0]["PLACA"].ToString() != string.Empty)
                                    strPlaca = dschek.Tables[0].Rows[0]["PLACA"].ToString();


                                if (dschek.Tables[0].Rows[0]["FECHAVENRCC"] != null && dschek.Tables[0].Rows[0]["FECHAVENRCC"].ToString() != string.Empty)
                                {
                                    dtmFechaVencimiento = Convert.ToDateTime(dschek.Tables[0].Rows[0]["FECHAVENRCC"].ToString());

                                    TimeSpan ts = Convert.ToDateTime(dtmFechaVencimiento) - Convert.ToDateTime(DateTime.Now.ToShortDateString());
                                    intDiasVencimiento = Convert.ToInt32(ts.TotalDays);


                                    switch (intDiasVencimiento)
                                    {
                                        case 0:
                                            strProsaVencida = "EL RCC vence hoy";
                                            break;
                                        case 1:
                                            strProsaVencida = "EL RCC vence mañana";
                                            break;
                                        default:
                                            strProsaVencida = "EL RCC vence en " + intDiasVencimiento.ToString() + " dias. ";
                                            break;
                                    }
                                }
                            }
                        }

                        break;

                }



                // UrlSite supplies the footer link. PathImagenes is put in front of the logo and
                // divider file names, with the same trailing-separator rule as in the other
                // templates.
                string url = ConfigurationSettings.AppSettings["UrlSite"];
                string strPathImage = ConfigurationSettings.AppSettings["PathImagenes"];
                // The opening markup puts the addressee and the expiry text in the heading. Both
                // are empty strings when the lookup found nothing or the type was not recognised.
                string strBodyFacturaParafiscal = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'><html><head><title>Alerta Vencimiento</title></head><body><center><table style='width: 750px; text-align: left; margin-left: auto; margin-right: auto;'cellpadding='0' cellspacing='0'><tbody><tr style='line-height: 0px;'><td style='line-height: 0px;'></td></tr><tr><td style='height: 10px; text-align: center;'><img src='" + strPathImage + "logo_internas.gif' alt='paquete' style='border: 0px solid;width: 750px; height: 100px;'></td></tr><tr bgcolor='#f3f3f3'><td style='padding: 10px;'><span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica;color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>Se&ntilde;or(a)." + strNombreDestinatario + ".</span>.<br/><span>" + strProsaVencida + ".</span>.<div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial;color: rgb(0, 0, 95); font-size: 12px;'><div style='font-size: 14px;'><br /><table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95);text-align: left; line-height: 16px;' border='0' cellpadding='0' cellspacing='0'width='75%'><tbody>";

                // Detail rows depend on the type. Drivers get the licence number. Operating cards
                // get the plate and card number, but only when a card number was found. The other
                // four vehicle types get the plate alone, even when it is empty.
                if (strTipoTercero == "VENCIMIENTOLICENCIACONDUCTOR" && !string.IsNullOrEmpty(strNumeroLiciencia))
                    strBodyFacturaParafiscal += "<tr><td><strong>Numero de licencia:</strong></td><td>" + strNumeroLiciencia + "</td></tr>";

                if (strTipoTercero == "VENCIMIENTOPROPIETARIOTOP" && !string.IsNullOrEmpty(strNumeroTarjeta))
                {
                    strBodyFacturaParafiscal += "<tr><td><strong>Placa:</strong></td><td>" + strPlaca + "</td></tr>";
                    strBodyFacturaParafiscal += "<tr><td><strong>Numero de tarjeta de operaci&oacute;n:</strong></td><td>" + strNumeroTarjeta + "</td></tr>";
                }

                if (strTipoTercero == "VENCIMIENTOPROPIETARIOSOAT")
                    strBodyFacturaParafiscal += "<tr><td><strong>Placa:</strong></td><td>" + strPlaca + "</td></tr>";

                if (strTipoTercero == "FECHAVENCTECNICOMECANICA")
                    strBodyFacturaParafiscal += "<tr><td><strong>Placa:</strong></td><td>" + strPlaca + "</td></tr>";

                if (strTipoTercero == "FECHAVENPREVENTIVA")
                    strBodyFacturaParafiscal += "<tr><td><strong>Placa:</strong></td><td>" + strPlaca + "</td></tr>";

                if (strTipoTercero == "FECHAVENRCC")
                    strBodyFacturaParafiscal += "<tr><td><strong>Placa:</strong></td><td>" + strPlaca + "</td></tr>";


                // When no expiry date was read, dtmFechaVencimiento is still null, and
                // Convert.ToDateTime turns that null into DateTime.MinValue. This row then shows
                // the short date of DateTime.MinValue.
                strBodyFacturaParafiscal += "<tr><td><strong>Fecha de vencimiento</strong><strong>:</strong></td><td>" + Convert.ToDateTime(dtmFechaVencimiento).ToShortDateString() + "</td></tr>";
                strBodyFacturaParafiscal += "</tbody></table></div></div></td></tr><tr><td><strong>" + objEmpresa.Nombre + "</strong></td></tr></tbody></table><table><tbody><tr><td><div><div><p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95);line-height: 18px; text-align: center;'><big><span style='font-weight: bold;'></span><a href='" + url + "'target='_blank'><span style='font-weight: bold;'>" + objEmpresa.Nombre + "</span></a></big></p></div><p style='text-align: center;'>E-mail automatico.</p></div></td></tr><tr><td><img src='" + strPathImage + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid; width: 750px;height: 2px;'></td></tr></tbody></table></center></body> </html>";                   
                // At this point pstrEmail is either the address passed in by the caller or the
                // EMAIL read during the lookup, whichever was set last.
                SendMail(pstrEmail, strAsunto, strBodyFacturaParafiscal, true);
            }
        }



        /// <summary>
        /// Se encarga de enviar un email.
        /// </summary>
        /// <param name="to">Para quien será el email.</param>
        /// <param name="subject">Asunto del mensaje.</param>
        /// <param name="body">Cuerpo del mensaje.</param>
        /// <param name="IsBodyHtml">Indica si el cuerpo va en formato HTML.</param>
        public static void SendMail(string to,
                            string subject,
                            string body,
                            bool IsBodyHtml)
        {
            // The sender address and SMTP password come from the app settings
            // EmailEnvioDespacho_From and EmailPassWord, and the host from mailServer. The port is
            // not set here, so SmtpClient uses the port from configuration or its default.
            string from = ConfigurationSettings.AppSettings["EmailEnvioDespacho_From"];

            MailMessage MyMail = new MailMessage();
            // MailAddressCollection.Add accepts one address or a comma-separated list, so one call
            // can reach several recipients. A null or empty value throws before any send attempt,
            // outside the try block below.
            MyMail.To.Add(to);
            // UTF-8 is set for the sender display name, the subject and the body so that the
            // accented Spanish text in the templates is encoded consistently.
            MyMail.From = new MailAddress(from, "", System.Text.Encoding.UTF8);
            MyMail.Subject = subject;
            MyMail.SubjectEncoding = System.Text.Encoding.UTF8;
            MyMail.Body = body;
            MyMail.BodyEncoding = System.Text.Encoding.UTF8;
            MyMail.IsBodyHtml = IsBodyHtml;  // Determina si el mensaje va a en formato HTML.
            SmtpClient smtp = new SmtpClient();
            NetworkCredential NetworkCred = new NetworkCredential(from,
            ConfigurationSettings.AppSettings["EmailPassWord"]);
            smtp.Credentials = NetworkCred;
            smtp.Host = ConfigurationSettings.AppSettings["mailServer"];
            // SSL is switched on for every send. SmtpClient then uses STARTTLS, so the mailServer
            // host has to offer it on the port in use, or Send fails with an SmtpException.
            smtp.EnableSsl = true;

            try
            {
                // Only SmtpException is caught. Other errors, such as a malformed sender address
                // from settings, are raised earlier or propagate to the caller.
                smtp.Send(MyMail);                   // Envia el  MyMail y se queda a la espera de un error. 
            }
            catch (SmtpException e)
            {
                Console.WriteLine(e.Message);         // Imprime el mensaje de error. 
                Console.ReadLine();                  // Pausa en la pantalla de dos. 
            }
        }



        /// <summary>
        /// Same behaviour as the four-argument SendMail, plus one attachment built from msStream
        /// whose name is strNombreArchivo with .pdf appended. A name of factura123 is attached as
        /// factura123.pdf.
        /// </summary>
        public static void SendMail(string to,
                                   string subject,
                                   string body,
                                   bool IsBodyHtml,
                                   MemoryStream msStream,
                                   string strNombreArchivo)
        {
            string from = ConfigurationSettings.AppSettings["EmailEnvioDespacho_From"];

            MailMessage MyMail = new MailMessage();
            MyMail.To.Add(to);
            MyMail.From = new MailAddress(from, "", System.Text.Encoding.UTF8);
            MyMail.Subject = subject;
            MyMail.SubjectEncoding = System.Text.Encoding.UTF8;
            MyMail.Body = body;
            MyMail.BodyEncoding = System.Text.Encoding.UTF8;
            MyMail.IsBodyHtml = IsBodyHtml;  // Determina si el mensaje va a en formato HTML.
                        
            // Attachment reads the stream from its current position when the message is sent. The
            // caller must therefore leave msStream positioned at the start and not dispose it
            // before this method returns.
            Attachment data = new Attachment(msStream, strNombreArchivo + ".pdf");

            MyMail.Attachments.Add(data);

            SmtpClient smtp = new SmtpClient();
            NetworkCredential NetworkCred = new NetworkCredential(from,
            ConfigurationSettings.AppSettings["EmailPassWord"]);
            smtp.Credentials = NetworkCred;
            smtp.Host = ConfigurationSettings.AppSettings["mailServer"];
            smtp.EnableSsl = true;

            try
            {
                smtp.Send(MyMail);                   // Envia el  MyMail y se queda a la espera de un error. 
            }
            catch (SmtpException e)
            {
                Console.WriteLine(e.Message);         // Imprime el mensaje de error. 
                Console.ReadLine();                  // Pausa en la pantalla de dos. 
            }
        }



        /// <summary>
        /// Plantilla para el envio de la factura en pdf.
        /// </summary>
        /// <param name="pstrEmail"></param>
        /// <param name="strCliente"></param>
        /// <param name="msStream"></param>
        /// <param name="strFecha"></param>
        /// <param name="strGuia"></param>
        /// <param name="strAsunto"></param>
        /// <param name="strNombreArchivo"></param>
        public static void PlantillaInvoicePdf(string pstrEmail, string strCliente, MemoryStream msStream, string strFecha, string strGuia, string strAsunto, string strNombreArchivo)
        {

            // Builds a short body with only the date and the guide, using logo_home.jpg as the
            // header image. It is sent through the attachment overload of SendMail together with
            // the PDF stream and file name.
            string strPathImage = ConfigurationSettings.AppSettings["PathImagenes"];
            string strBodyIngresoClienteExterno = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>";
            strBodyIngresoClienteExterno += "<html><head>";
            strBodyIngresoClienteExterno += "  <title>Envio de Factura</title></head>";
            strBodyIngresoClienteExterno += "<body><center><table style='width: 650px; text-align: left; margin-left: auto; margin-right: auto;' cellpadding='0' cellspacing='0'>";
            strBodyIngresoClienteExterno += "  <tbody>";
            strBodyIngresoClienteExterno += "    <tr style='line-height: 0px;'>";
            strBodyIngresoClienteExterno += "      <td style='line-height: 0px;'> </td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "    <tr>";
            strBodyIngresoClienteExterno += "      <td style='height: 10px; text-align: center;'>";
            strBodyIngresoClienteExterno += " <img src='" + strPathImage + "logo_home.jpg' alt='paquete' style='border: 0px solid ; width: 650px; height: 100px;'></td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "    <tr bgcolor='#f3f3f3'>";
            strBodyIngresoClienteExterno += "      <td style='padding: 10px;'> ";
            strBodyIngresoClienteExterno += "        <span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica; color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'>         " + strCliente + " tu guía ha sido generada</span>";
            strBodyIngresoClienteExterno += "      <div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial; color: rgb(0, 0, 95); font-size: 12px;'>";
            strBodyIngresoClienteExterno += "      <div style='font-size: 14px;'>";
            strBodyIngresoClienteExterno += "      <table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95); text-align: left; line-height: 18px;' border='0' cellpadding='0' cellspacing='0' width='100%'>";
            strBodyIngresoClienteExterno += "        <tbody>";
            strBodyIngresoClienteExterno += "          <tr>";
            strBodyIngresoClienteExterno += "            <td><strong>Fecha ingreso:</strong></td>";
            strBodyIngresoClienteExterno += "            <td>" + strFecha + " </td>";
            strBodyIngresoClienteExterno += "          </tr>";
            strBodyIngresoClienteExterno += "          <tr>";
            strBodyIngresoClienteExterno += "            <td><strong>Gu&iacute;a:</strong></td>";
            strBodyIngresoClienteExterno += "            <td>" + strGuia + "</td>";
            strBodyIngresoClienteExterno += "          </tr>";
            strBodyIngresoClienteExterno += "        </tbody>";
            strBodyIngresoClienteExterno += "     </table>";
            strBodyIngresoClienteExterno += "      </div>";
            strBodyIngresoClienteExterno += "      <p style='text-align: center;'>E-mail automatico, unicamente para informacion.</p>";
            strBodyIngresoClienteExterno += "      </div>";
            strBodyIngresoClienteExterno += "      </td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "    <tr>";
            strBodyIngresoClienteExterno += "      <td><img src='" + strPathImage + "lineainfereiorsuite.png' alt='paquete' style='border: 0px solid ; width: 650px; height: 2px;'></td>";
            strBodyIngresoClienteExterno += "    </tr>";
            strBodyIngresoClienteExterno += "  </tbody>";
            strBodyIngresoClienteExterno += "</table>";
            strBodyIngresoClienteExterno += "</center></body></html>";

            SendMail(pstrEmail, strAsunto, strBodyIngresoClienteExterno, true, msStream, strNombreArchivo);
        }

        /// <summary>
        /// Batch job that sends each due expiry alert once per third party and alert type. It lists
        /// expiry items for the date DiasAlertas days from now, checks each third party's send log,
        /// writes a log entry for new alerts and calls PlantillaVencimientoLicencia for them.
        /// </summary>
        public static void ComprobarCorreosVencimiento()
        {

            // A missing DiasAlertas key yields null, which Convert.ToInt32 turns into 0, so the
            // query uses the current time. A value of 3 queries with now plus three days, and a
            // non-numeric value throws FormatException before anything is read.
            int intDias = Convert.ToInt32(ConfigurationManager.AppSettings.Get("DiasAlertas"));

            // consultar vencimientos
            DataSet dschek = BRIDEVEL.Clases.Transporte.Tercero.getListaVencimiento(DateTime.Now.AddDays(intDias));



            if ( dschek != null && dschek.Tables[0].Rows.Count > 0)
            {
                string strEmail = string.Empty;
                string strTipoTercero = string.Empty;
                string strIdVehiculo = string.Empty;
                string strAsunto = "Alerta servicio de transportes";
                int intIdTercero = 0;
                int intIdTipoEnvioCorreo = 0;

                // Only strEmail and strIdVehiculo are cleared for each row. intIdTercero,
                // strTipoTercero and intIdTipoEnvioCorreo keep the previous row's values when the
                // current row has those columns empty.
                foreach (DataRow row in dschek.Tables[0].Rows)
                {
                    strEmail = string.Empty;
                    strIdVehiculo = string.Empty;
                    if (row["EMAIL"] != null && row["EMAIL"].ToString() != string.Empty)
                        strEmail = row["EMAIL"].ToString();

                    if (row["ID"] != null && row["ID"].ToString() != string.Empty)
                        intIdTercero = Convert.ToInt32(row["ID"].ToString());

                    if (row["IDVEHICULO"] != null && row["IDVEHICULO"].ToString() != string.Empty)
                        strIdVehiculo = row["IDVEHICULO"].ToString();

                    if (row["TIPOTERCERO"] != null && row["TIPOTERCERO"].ToString() != string.Empty)
                        strTipoTercero = row["TIPOTERCERO"].ToString();

                    if (row["IDTIPOENVIO"] != null && row["IDTIPOENVIO"].ToString() != string.Empty)
                        intIdTipoEnvioCorreo = Convert.ToInt32(row["IDTIPOENVIO"].ToString());


                    // A row without an email, without a type, or without a positive third-party id
                    // is skipped completely: no log entry is written and no mail is sent.
                    if (!string.IsNullOrEmpty(strEmail) && !string.IsNullOrEmpty(strTipoTercero) && intIdTercero > 0)
                    {
                        DataSet dsRegistroEnvioCorreo = FENTEDEX.Clases.Transporte.RegistroEnvioCorreos.getListaRegistroEnvioCorreos(intIdTercero);

                        bool blnEncontroEnLista = false;

                        if (dsRegistroEnvioCorreo != null)
                        {
                            string strIdRegistroEnvioCorreo = string.Empty;

                            FENTEDEX.Clases.Transporte.RegistroEnvioCorreos objRegistroEnvioCorreo = new FENTEDEX.Clases.Transporte.RegistroEnvioCorreos();
                            if (dsRegistroEnvioCorreo.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow rowRegistroEnvioCorreo in dsRegistroEnvioCorreo.Tables[0].Rows)
                                {
                                    // The match compares the raw IDTIPOENVIO text of the current
                                    // row, trimmed, with each log entry's ID_TIPOENVIOCORREO, not
                                    // with intIdTipoEnvioCorreo. A match means this alert type was
                                    // already logged for the third party, and no mail goes out.
                                    if (row["IDTIPOENVIO"].ToString().Trim() == rowRegistroEnvioCorreo["ID_TIPOENVIOCORREO"].ToString().Trim())
                                    {
                                        blnEncontroEnLista = true;
                                        strIdRegistroEnvioCorreo = rowRegistroEnvioCorreo["ID"].ToString();
                                    }
                                }

                                // When no log entry matches, a new one is written with DiaAntes
                                // true, NumEnvios 1 and the row's type. The empty-log branch below
                                // writes the same entry without searching.
                                if (!blnEncontroEnLista)
                                {
                                    objRegistroEnvioCorreo.IdTercero = intIdTercero;
                                    objRegistroEnvioCorreo.DiaAntes = true;
                                    objRegistroEnvioCorreo.NumEnvios = 1;
                                    objRegistroEnvioCorreo.IdTipoEnvioCorreo = intIdTipoEnvioCorreo;

                                    objRegistroEnvioCorreo.Adicionar();
                                }
                            }
                            else
                            {
                                objRegistroEnvioCorreo.IdTercero = intIdTercero;
                                objRegistroEnvioCorreo.DiaAntes = true;
                                objRegistroEnvioCorreo.NumEnvios = 1;
                                objRegistroEnvioCorreo.IdTipoEnvioCorreo = intIdTipoEnvioCorreo;

                                objRegistroEnvioCorreo.Adicionar();
                            }
                        }

                        // The log entry is written before the mail is sent, so a later run skips
                        // this pair even if this send raised an SmtpException. When the log query
                        // returns null, nothing is written and the mail is still sent, so that
                        // third party gets the alert on every run.
                        if (!blnEncontroEnLista)
                            PlantillaVencimientoLicencia(strEmail, strAsunto, intIdTercero, strTipoTercero, strIdVehiculo);

                    }


                }
            }


        }



        //CORREO DE CIERRE DE CAJA
        public static void CorreoCierreCaja()
        {
            // Sends the daily cash-closing summary to the company's EmailCaja when
            // getPagosCierreDiario returns at least one payment row. No rows, or no configured
            // address, means no mail and no date update.
            DataSet dsTotalPago = BRIDEVEL.Clases.Transporte.Pago.getPagosCierreDiario();

            if (dsTotalPago.Tables.Count > 0 && dsTotalPago.Tables[0].Rows.Count > 0)
            {
                BRIDEVEL.Clases.Transporte.Empresa objEmpresa = new BRIDEVEL.Clases.Transporte.Empresa();
                if (!string.IsNullOrEmpty(objEmpresa.EmailCaja))
                {
                    // The date in the text defaults to yesterday. If the company already has a
                    // stored FechaEmailCaja other than DateTime.MinValue, that date is used
                    // instead and the same date is saved back after sending. dtFecha only labels
                    // the email: the payment rows come from getPagosCierreDiario either way.
                    DateTime dtFecha = DateTime.Now.AddDays(-1);
                    if (objEmpresa.FechaEmailCaja != DateTime.MinValue)
                        dtFecha = objEmpresa.FechaEmailCaja;

                    PlantillaCierreCaja(objEmpresa.EmailCaja, "Cierre de caja diario", objEmpresa.Nombre, dtFecha, dsTotalPago);

                    BRIDEVEL.Clases.Transporte.Empresa.ActualizarFechaEmailCaja(dtFecha);
                }
            }
        }


        /// <summary>
        /// Turns the payment rows of the first table in dtsPagos into an HTML table, with the total
        /// of VALOR shown before and after the rows, and mails it to pstrEmail.
        /// </summary>
        public static void PlantillaCierreCaja(string pstrEmail, string strAsunto, string strDestinatario, DateTime dtFecha, DataSet dtsPagos)
        {
            //DESTINATARIO
            string strNombreDestinatario = strDestinatario;
            //OPERACION             
            string strCausalIntervencion = "A continuación encontrara el listado de pagos realizados el dia " + dtFecha.ToShortDateString();
            string url = ConfigurationSettings.AppSettings["UrlSite"];
            string strPathImage = ConfigurationSettings.AppSettings["PathImagenes"];

            // A separate Empresa is created here only for its Nombre in the footer link. The
            // addressee name in the heading comes in as strDestinatario.
            BRIDEVEL.Clases.Transporte.Empresa objEmpresa = new BRIDEVEL.Clases.Transporte.Empresa();

            string strBodyFacturaParafiscal = "<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'><html><head><title>Alerta intervenciones proximas a vencer</title></head><body><center><table style='width: 750px; text-align: left; margin-left: auto; margin-right: auto;'cellpadding='0' cellspacing='0'><tbody><tr style='line-height: 0px;'><td style='line-height: 0px;'></td></tr><tr><td style='height: 10px; text-align: center;'><img src='" + strPathImage + "logo_internas.gif' alt='paquete' style='border: 0px solid;width: 750px; height: 100px;'></td></tr><tr bgcolor='#f3f3f3'><td style='padding: 10px;'><span style='margin: 0px 0px 18px; text-align: left; line-height: 32px; font-family: Arial,Helvetica;color: rgb(0, 0, 95); font-size: 25px; font-weight: normal;'><center>Se&ntilde;or(a)." + strNombreDestinatario + ".</center></span><br/><span><center>" + strCausalIntervencion + ".</span></center><div style='margin: 0px 0px 8px; text-align: left; line-height: 18px; font-family: Verdana,Arial;color: rgb(0, 0, 95); font-size: 12px;'><div style='font-size: 14px;'><br /><table style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95);text-align: left; line-height: 16px;' border='0' cellpadding='0' cellspacing='0'width='75%'><tbody>";
            double totalRecaudo = Convert.ToDouble(dtsPagos.Tables[0].Compute("SUM(VALOR)", ""));
            strBodyFacturaParafiscal += "<tr><td colspan='2'><strong>TOTAL RECAUDO: </strong></td><td>" + totalRecaudo.ToString("C") + "</td></tr>";

                // The header puts empty cells between the labels to space the columns, and each
                // data row below uses the same pattern so that labels and values line up. The
                // MOVIL column is filled from the CODIGO field.
                strBodyFacturaParafiscal += "<tr>" 
                + "<td><strong>USUARIO</strong></td>" + "<td></td>" 
                + "<td><strong>MOVIL</strong></td>" + "<td></td>" 
                + "<td><strong>PLACA</strong></td>" + "<td></td>"
                + "<td><strong>CONCEPTO</strong></td>" + "<td></td>" + "<td></td>"
                + "<td><strong>AÑO</strong></td>" + "<td></td>" + "<td></td>"
                + "<td><strong>MES</strong></td>" + "<td></td>" + "<td></td>"
                + "<td><strong>VALOR</strong></td>" +
                    "</tr>";

            foreach (DataRow row in dtsPagos.Tables[0].Rows)
            {
                // MES must have at least six characters, year first. Characters 0 to 3 fill the
                // AÑO cell and 4 to 5 the MES cell, so 123456 is shown as 1234 and 56. A shorter
                // value makes Substring throw ArgumentOutOfRangeException, and no mail is sent.
                strBodyFacturaParafiscal += "<tr>" 
                    + "<td>" + row["USUARIO"] + "</td><td></td>" 
                    + "<td>" + row["CODIGO"] + "</td><td></td>"
                    + "<td>" + row["PLACA"] + "</td><td></td>"
                    + "<td>" + row["CONCEPTO"] + "</td><td></td><td></td>"
                    + "<td>" + row["MES"].ToString().Substring(0, 4) + "</td><td></td><td></td>"
                    + "<td>" + row["MES"].ToString().Substring(4, 2) + "</td><td></td><td></td>"
                    + "<td style='text-align:right'>" + Convert.ToDouble(row["VALOR"]).ToString("C") + "</td>"
                    + "</tr>";
            }

            strBodyFacturaParafiscal += "<tr><td colspan='2'><strong>TOTAL RECAUDO: </strong></td><td>" + totalRecaudo.ToString("C") + "</td></tr>";

            strBodyFacturaParafiscal += "</tbody></table></div></div></td></tr><tr><td></td></tr></tbody></table><table><tbody><tr><td><div><div><p style='margin: 0px 0px 8px; font-size: 11px; font-family: Verdana,Arial; color: rgb(0, 0, 95);line-height: 18px; text-align: center;'><big><span style='font-weight: bold;'></span><a href='" + url + "'target='_blank'><span style='font-weight: bold;'>" + objEmpresa.Nombre + "</span></a></big></p></div><p style='text-align: center;'>E-mail automatico.</p></div></td></tr></tbody></table></center></body> </html>";
            SendMail(pstrEmail, strAsunto, strBodyFacturaParafiscal, true);
        }



        /// <summary>
        /// Plantilla para estado Entregados
        /// </summary>
        /// <param name="pstrEmail"></param>
        /// <param name="fecha"></param>
        /// <param name="pedido1"></param>
        /// <param name="descon"></param>
        /// <param name="nombreDestinatario"></param>
        /// <param name="nombreRemitente"></param>
        public static void enviarCorreoEstadoEntregado(string pstrEmail, string fecha, string pedido1,string descon,
                                                            string nombreDestinatario,string nombreRemitente)
        {

            // Builds a delivery notice in which the caller's values fill label rows between a top
            // and a bottom banner image. The image base comes from PathImagenes, read through
            // ConfigurationManager, which reads the same appSettings section as
            // ConfigurationSettings in the other templates.
            string strPathImage = ConfigurationManager.AppSettings["PathImagenes"];
            string strBodyEstadoEntregado ="<!DOCTYPE html PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN'>";
            strBodyEstadoEntregado +="<html>";
            strBodyEstadoEntregado +="    <head>";
            strBodyEstadoEntregado +="    </head>";
            strBodyEstadoEntregado +="    <body>";
            strBodyEstadoEntregado +="        <table style='margin-left:12%;width:1062px;'>";
            strBodyEstadoEntregado +="            <tr>";
            strBodyEstadoEntregado +="                <td colspan='2'>";
            strBodyEstadoEntregado +="                    <img src='" + strPathImage + "BannerSuperior.png' width='100%' height='100%' />";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="            </tr>";
            strBodyEstadoEntregado +="            <tr>";
            strBodyEstadoEntregado +="                <td>";
            strBodyEstadoEntregado +="                    <label style='margin-left: 250px;display: ruby;'>Fecha Registro</label>";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="                <td>";
            strBodyEstadoEntregado +="                    <label style='margin-left: 80px;display: ruby;'>" + fecha + "</label>";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="            </tr>";
            strBodyEstadoEntregado +="            <tr>";
            strBodyEstadoEntregado +="                <td>";
            strBodyEstadoEntregado +="                    <label style='margin-left: 250px;display: ruby;'>Codigo Registro</label>";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="                <td>";
            strBodyEstadoEntregado +="                    <label style='margin-left: 80px;display: ruby;'>" + pedido1 + "</label>";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="            </tr>";
            strBodyEstadoEntregado +="            <tr>";
            strBodyEstadoEntregado +="                <td>";
            strBodyEstadoEntregado +="                    <label style='margin-left: 250px;display: ruby;'>Descripcion</label>";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="                <td>";
            strBodyEstadoEntregado +="                    <label style='margin-left: 80px;display: ruby;'>" + descon + "</label>";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="            </tr>";
            strBodyEstadoEntregado +="            <tr>";
            strBodyEstadoEntregado +="                <td>";
            strBodyEstadoEntregado +="                    <label style='margin-left: 250px;display: ruby;'>Destinatario</label>";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="                <td>";
            strBodyEstadoEntregado +="                    <label style='margin-left: 80px;display: ruby;'>" + nombreDestinatario + "</label>";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="            </tr>";
            strBodyEstadoEntregado +="            <tr>";
            strBodyEstadoEntregado +="                <td>";
            strBodyEstadoEntregado +="                    <label style='margin-left: 250px;display: ruby;'>Remitente</label>";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="                <td>";
            strBodyEstadoEntregado +="                    <label style='margin-left: 80px;display: ruby;'>" + nombreRemitente + "</label>";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="            </tr>";
            strBodyEstadoEntregado +="            <tr>";
            strBodyEstadoEntregado +="                <td colspan='2'>";
            strBodyEstadoEntregado +="                    <img src='" + strPathImage + "BannerInferior.png' width='100%' height='100%' />";
            strBodyEstadoEntregado +="                </td>";
            strBodyEstadoEntregado +="            </tr>";
            strBodyEstadoEntregado +="        </table>";
            strBodyEstadoEntregado +="    </body>";
            strBodyEstadoEntregado +="</html>";
            // The subject is fixed in code. The other templates take it from the caller or from
            // the settings row.
            SendMail(pstrEmail, "el envio ya llego a destino", strBodyEstadoEntregado, true);

        }
	
    }
}
