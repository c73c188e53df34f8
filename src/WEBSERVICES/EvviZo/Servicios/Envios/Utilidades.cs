/*
 * Returns the exchange rate for a country and date after checking the SOAP header credentials. It
 * also declares the AuthHeader type in EvviZo.Servicios.Envios, which is the type the services in
 * that namespace resolve for their sHeader fields.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Net.Mail;
using BraneTro.Clases.Administracion;
using BraneTro.Clases.Seguridad;

namespace EvviZo.Servicios.Envios
{
    [WebService(Namespace = "http://www.BRIDEVEL.co/evvizo/servicios/envios", 
                Description = "Web Service de consulta de tablas administración")]
    public class Utilidades : System.Web.Services.WebService
    {
        private System.ComponentModel.IContainer components = null;

        public Utilidades()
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

        /// <summary>
        /// Bound by name through SoapHeaderAttribute("sHeader") on ConsultarTasaCambio.
        /// </summary>
        public AuthHeader sHeader = new AuthHeader();

        #region ConsultarTasaCambio

        /// <summary>
        /// Método que obtiene la tasa de cambio por país
        /// </summary>
        /// <param name="strPais_p">Nombre País</param>
        /// <param name="dateFecha_p">Fecha a evaluar</param>
        [WebMethod(Description = "Metodo para obtener tasa de cambio por país")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("sHeader")]
        public double ConsultarTasaCambio(String strPais_p, DateTime dateFecha_p)
        {
            // Rejected or missing credentials throw, and ASMX returns this as a SOAP fault.
            if (sHeader == null || !WSSecurity.ConsultarUsuarioWS(sHeader.Username, sHeader.Password))
                throw new Exception("Acceso denegado, usuario no valido.");
                        
            // The rate is looked up by country name and date, and its Valor is returned as a
            // double.
            TasasCambio oTasaCambio = new TasasCambio(strPais_p, dateFecha_p);

            return oTasaCambio.Valor;
        }
        #endregion
    }

    /// <summary>
    /// Its public fields become the header's elements; the Distribucion namespace declares a
    /// separate type with the same name and shape.
    /// </summary>
    public class AuthHeader : SoapHeader
    {
        public string Username;
        public string Password;
    }
}
