/*
 * Registers an order through a SOAP method after checking the header credentials. Before the order
 * is created, the method converts three DANE city codes in the input (origin, sender and
 * recipient) into internal city codes and writes them back into the same input object. A single
 * Ciudad instance does every lookup, so each result must be read before the next lookup runs. When
 * EnableLog is true, the method reads the guide number from the CODOFI and CONGUI result rows the
 * same way the shipment services do.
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
using BraneTro.Clases.Administracion;

namespace EvviZo.Servicios.Envios
{
    [WebService(Namespace = "http://www.BRIDEVEL.co/evvizo/servicios/envios",
                Description="Web Service para registrar pedidos..")]    
    public class RegistrarPedido : System.Web.Services.WebService
    {
        private System.ComponentModel.IContainer components = null;

        public RegistrarPedido()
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
        /// Bound by name through SoapHeaderAttribute("sHeader") on the web method.
        /// </summary>
        public AuthHeader sHeader = new AuthHeader();


        #region GenerarRegistroPedido

        /// <summary>
        /// Método que genera registro de pedido
        /// </summary>
        /// <param name="DatosPedido">Clase <see cref="WSPedido"/></param>
        [WebMethod(Description = "Metodo para registrar el pedido")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("sHeader")]
        public DataSet GenerarRegistroPedido(WSPedido DatosPedido)
        {
            try
            {
                DateTime dtmStartTime = DateTime.Now;

                if (sHeader == null || !WSSecurity.ConsultarUsuarioWS(sHeader.Username, sHeader.Password))
                {
                    throw new Exception("Acceso denegado, usuario no valido.");
                }

                // One Ciudad is reused for all three lookups, and each Codigo is copied out right
                // after its getCiudadByDane call, before the next call overwrites it.
                Ciudad ciudad = new Ciudad();

                // On input, Origen.Ciudad holds a DANE code; the next line replaces it in place
                // with the internal code.
                ciudad.getCiudadByDane(DatosPedido.Origen.Ciudad);

                DatosPedido.Origen.Ciudad = ciudad.Codigo;

                // The nested path requires Remitente, Contacto and Ciudad to be non-null; a
                // NullReferenceException here reaches the caller through the rethrow.
                ciudad.getCiudadByDane(DatosPedido.Remitente.Contacto.Ciudad.Ciudad);

                DatosPedido.Remitente.Contacto.Ciudad.Ciudad = ciudad.Codigo;

                ciudad.getCiudadByDane(DatosPedido.Destinatario.Contacto.Ciudad.Ciudad);

                DatosPedido.Destinatario.Contacto.Ciudad.Ciudad = ciudad.Codigo;


                // CrearPedido receives the object with internal city codes already substituted.
                DataSet ds = RegistroPedidoWS.CrearPedido(DatosPedido);


                // bool.Parse throws if EnableLog is missing or not true or false, after the order
                // already exists.
                if (bool.Parse(ConfigurationSettings.AppSettings["EnableLog"]))
                {
                    DateTime dtmEndTime = DateTime.Now;

                    String strGuia = "S/N";
                    String strError = String.Empty;

                    try
                    {
                        // Checking for CODOFI first avoids an index exception when that row is
                        // absent; a missing CONGUI still throws and is caught below.
                        if (ds.Tables[0].Select("CODIGORESULTADO = 'CODOFI'").Length > 0)
                        {
                            DataRow dtrOficinaGuia = ds.Tables[0].Select("CODIGORESULTADO = 'CODOFI'")[0];
                            DataRow dtrConsecutivoGuia = ds.Tables[0].Select("CODIGORESULTADO = 'CONGUI'")[0];
                            strGuia = dtrOficinaGuia["VALORRESULTADO"].ToString() + "-" + dtrConsecutivoGuia["VALORRESULTADO"].ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error text only goes into strError; the DataSet is still returned.
                        strError = "|Error: " + ex.ToString();
                    }
                }

                return ds;
            }
            catch (Exception)
            {
                
                throw;
            }
        }      
        #endregion
    
    }
}
