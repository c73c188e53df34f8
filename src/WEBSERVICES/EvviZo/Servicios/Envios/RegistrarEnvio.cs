/*
 * Two SOAP services register a shipment from a request object and return the creator's DataSet.
 * Each one checks the credentials in the SOAP header, passes the input to its creator, and, when
 * the EnableLog app setting is true, reads the guide number from the result rows keyed CODOFI and
 * CONGUI. The two services differ in their input type and in how they check credentials. The first
 * one also writes a timing line to LogRegistroEnvio.txt that holds the guide number or the error
 * from reading it.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using BraneTro.Clases.WS;
using BraneTro.Clases.Envios;
using BRIDEVEL.Componentes.Utilidades;
using BraneTro.Clases;
using BraneTro.Clases.Seguridad;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace EvviZo.Servicios.Envios
{
    [WebService(Namespace = "http://www.BRIDEVEL.co/evvizo/servicios/envios",
                Description="Web Service para consultar preliquidación de Registros")]    
    public class RegistrarEnvio : System.Web.Services.WebService
    {
        private System.ComponentModel.IContainer components = null;

        public RegistrarEnvio()
        {
            InitializeComponent();
        }
        
        #region Componentes
        
        private void InitializeComponent()
        {
        }
        
        protected override void Dispose( bool disposing )
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// The SoapHeaderAttribute("sHeader") on the method binds the incoming header to this field
        /// by name, so renaming the field breaks that binding.
        /// </summary>
        public AuthHeader sHeader = new AuthHeader();

        /// <summary>
        /// Método que genera registro de envio
        /// </summary>
        /// <param name="DatosEnvio">Clase <see cref="WSEnvio"/></param>
        [WebMethod(Description = "Metodo para registrar el envío en Sócrates")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("sHeader")]
        public DataSet GenerarRegistroEnvio(WSEnvio DatosEnvio)
        {
            // The start time is taken before the credential check, so the logged elapsed time
            // covers authentication as well as shipment creation.
            DateTime dtmStartTime = DateTime.Now;

            // A missing header or rejected credentials throw before any shipment is created, and
            // ASMX returns the exception to the caller as a SOAP fault.
            if (sHeader == null || !WSSecurity.ConsultarUsuarioWS(sHeader.Username, sHeader.Password))
            {
                throw new Exception("Acceso denegado, usuario no valido.");
            }

            DataSet ds = RegistroEnvioWS.CrearEnvio(DatosEnvio);

            // EnableLog must be present and parse as true or false, case-insensitive; otherwise
            // bool.Parse throws here, after CrearEnvio has already run.
            if (bool.Parse(ConfigurationSettings.AppSettings["EnableLog"]))
            {
                DateTime dtmEndTime = DateTime.Now;
                String strGuia = "S/N";
                String strError = String.Empty;

                try
                {
                    // Select returns the matching rows, and [0] throws if there are none; the
                    // catch then leaves strGuia as "S/N". For example, a CODOFI value of 1101 and
                    // a CONGUI value of 123456 give "1101-123456".
                    DataRow dtrOficinaGuia = ds.Tables[0].Select("CODIGORESULTADO = 'CODOFI'")[0];
                    DataRow dtrConsecutivoGuia = ds.Tables[0].Select("CODIGORESULTADO = 'CONGUI'")[0];
                    strGuia = dtrOficinaGuia["VALORRESULTADO"].ToString() + "-" + dtrConsecutivoGuia["VALORRESULTADO"].ToString();
                }
                catch (Exception ex)
                {
                    // A failure to read the guide number does not fail the request; its full text
                    // is appended to the log line instead.
                    strError = "|Error: " + ex.ToString();
                }

                // The file sits in the directory that Server.MapPath(".") resolves for the current
                // request; the line holds the start, end, elapsed TimeSpan, guide and optional
                // error suffix.
                UtilidadesWeb.LogInFile(Server.MapPath(".") + "\\LogRegistroEnvio.txt",
                string.Format("Inicia WS: {0} |Finaliza WS:{1} |Tiempo transcurrido: {2} |Guía: {3}{4}", dtmStartTime, dtmEndTime,
                dtmEndTime - dtmStartTime, strGuia, strError));
            }
            

            return ds;
        }      
    }

    /// <summary>
    /// Shares the namespace and description of RegistrarEnvio but takes WSEnvioCorp and checks
    /// credentials through a Usuario instance instead of WSSecurity.
    /// </summary>
    [WebService(Namespace = "http://www.BRIDEVEL.co/evvizo/servicios/envios",
           Description = "Web Service para consultar preliquidación de Registros")]
    public class RegistrarEnviocorp : System.Web.Services.WebService
    {
        private System.ComponentModel.IContainer components = null;

        public RegistrarEnviocorp()
        {
            InitializeComponent();
        }

        #region Componentes

        private void InitializeComponent()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        public AuthHeader sHeader = new AuthHeader();

        /// <summary>
        /// Método que genera registro de envio
        /// </summary>
        /// <param name="DatosEnvio">Clase <see cref="WSEnvioCorp"/></param>
        [WebMethod(Description = "Metodo para registrar el envío en Sócrates")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("sHeader")]
        public DataSet GenerarRegistroEnvio(WSEnvioCorp DatosEnvio)
        {
            try
            {
                DateTime dtmStartTime = DateTime.Now;
                var usuariows = new BraneTro.Clases.Seguridad.Usuario();

                if (usuariows.AutenticacionValida(sHeader.Username, sHeader.Password))
                {


                    DataSet ds = RegistroEnvioCorpWS.CrearEnvio(DatosEnvio);

                    if (bool.Parse(ConfigurationSettings.AppSettings["EnableLog"]))
                    {
                        DateTime dtmEndTime = DateTime.Now;
                        String strGuia = "S/N";
                        String strError = String.Empty;

                        try
                        {
                            // Only CODOFI is checked for existence; a result that has CODOFI but
                            // no CONGUI still throws on the next-but-one line and ends up in
                            // strError.
                            if (ds.Tables[0].Select("CODIGORESULTADO = 'CODOFI'").Length > 0)
                            {
                                DataRow dtrOficinaGuia = ds.Tables[0].Select("CODIGORESULTADO = 'CODOFI'")[0];
                                DataRow dtrConsecutivoGuia = ds.Tables[0].Select("CODIGORESULTADO = 'CONGUI'")[0];
                                strGuia = dtrOficinaGuia["VALORRESULTADO"].ToString() + "-" + dtrConsecutivoGuia["VALORRESULTADO"].ToString();
                            }

                        }
                        catch (Exception ex)
                        {
                            strError = "|Error: " + ex.ToString();
                        }
                    }


                    return ds;
                }
                else
                {
                    // Failed authentication throws here, inside the try, and the catch below
                    // rethrows it unchanged.
                    throw new Exception("Acceso denegado, usuario no valido.");
                }
            }
            catch (Exception)
            {
                
                throw;
            }            
        }
    }

}
