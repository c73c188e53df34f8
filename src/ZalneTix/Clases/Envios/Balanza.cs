/*
 * Serves the serial-port settings of a scale (baud rate, parity, data bits, stop bits, port and
 * command) as strings, each resolved per browser. Every getter starts from the application's
 * appSettings value of the same key and replaces it with the request cookie of that name when the
 * browser sent one. Every setter only writes a long-lived cookie to the response, so the new value
 * is read back from the browser's next request. The instance has to be built with the current
 * request and response before any property is used.
 */
using System;
using System.Web;
using System.Configuration;

namespace BraneTro.Clases.Envios
{
    /// <summary>
    /// Configuración de balanza 
    /// </summary>
    public class Balanza
    {

        /// <summary>
        /// Read only by the getters; if it is null, every getter throws.
        /// </summary>
        private HttpRequest objRequest_l;
        /// <summary>
        /// Written only by the setters, which add a cookie to it.
        /// </summary>
        private HttpResponse objResponse_l;

        /// <summary>
        /// Baud
        /// </summary>
        public string BaudRate
        {
            get
            {
                // Fallback value; AppSettings returns null when the key is missing, so the getter
                // can return null.
                string lblBaud = ConfigurationSettings.AppSettings["BaudRate"];
                // A cookie that is present wins even if its value is empty, so an empty cookie
                // hides the configured value.
                if (this.objRequest_l.Cookies["BaudRate"] != null)
                {
                    lblBaud = this.objRequest_l.Cookies["BaudRate"].Value;
                }
                return lblBaud;
            }
            set
            {
                // The cookie name must match the name the getter looks up, or the stored value is
                // never read back.
                HttpCookie objValor = new HttpCookie("BaudRate", value);
                // Without Expires this would be a session cookie that is lost when the browser
                // closes; a hundred years from server time keeps it in practice.
                objValor.Expires = DateTime.Now.AddYears(100);
                this.objResponse_l.Cookies.Add(objValor);
            }
        }

        /// <summary>
        /// ParitySetting
        /// </summary>
        public string ParitySetting
        {
            get
            {
                string lblParityString = ConfigurationSettings.AppSettings["ParitySetting"];
                if (this.objRequest_l.Cookies["ParitySetting"] != null)
                {
                    lblParityString = this.objRequest_l.Cookies["ParitySetting"].Value;
                }
                return lblParityString;
            }
            set
            {
                HttpCookie objValor = new HttpCookie("ParitySetting", value);
                objValor.Expires = DateTime.Now.AddYears(100);
                this.objResponse_l.Cookies.Add(objValor);
            }
        }

        /// <summary>
        /// DataBits
        /// </summary>
        public string DataBits
        {
            get
            {
                string lblDataBits = ConfigurationSettings.AppSettings["DataBits"];
                if (this.objRequest_l.Cookies["DataBits"] != null)
                {
                    lblDataBits = this.objRequest_l.Cookies["DataBits"].Value;
                }
                return lblDataBits;
            }
            set
            {
                HttpCookie objValor = new HttpCookie("DataBits", value);
                objValor.Expires = DateTime.Now.AddYears(100);
                this.objResponse_l.Cookies.Add(objValor);
            }
        }

        /// <summary>
        /// StopBits
        /// </summary>
        public string StopBits
        {
            get
            {
                string lblStopBits = ConfigurationSettings.AppSettings["StopBits"];
                if (this.objRequest_l.Cookies["StopBits"] != null)
                {
                    lblStopBits = this.objRequest_l.Cookies["StopBits"].Value;
                }
                return lblStopBits;
            }
            set
            {
                HttpCookie objValor = new HttpCookie("StopBits", value);
                objValor.Expires = DateTime.Now.AddYears(100);
                this.objResponse_l.Cookies.Add(objValor);
            }
        }

        /// <summary>
        /// CommPort
        /// </summary>
        public string CommPort
        {
            get
            {
                // Same rule as the other settings: with a CommPort cookie present the config value
                // is ignored, otherwise the config value (or null) is returned.
                string lblCommPort = ConfigurationSettings.AppSettings["CommPort"];
                if (this.objRequest_l.Cookies["CommPort"] != null)
                {
                    lblCommPort = this.objRequest_l.Cookies["CommPort"].Value;
                }
                return lblCommPort;
            }
            set
            {
                HttpCookie objValor = new HttpCookie("CommPort", value);
                objValor.Expires = DateTime.Now.AddYears(100);
                this.objResponse_l.Cookies.Add(objValor);
            }
        }

        /// <summary>
        /// Command
        /// </summary>
        public string Command
        {
            get
            {
                string lblCommand = ConfigurationSettings.AppSettings["Command"];
                if (this.objRequest_l.Cookies["Command"] != null)
                {
                    lblCommand = this.objRequest_l.Cookies["Command"].Value;
                }
                return lblCommand;
            }
            set
            {
                // Adding the cookie again in a later request replaces the browser's earlier copy,
                // because the name is the same.
                HttpCookie objValor = new HttpCookie("Command", value);
                objValor.Expires = DateTime.Now.AddYears(100);
                this.objResponse_l.Cookies.Add(objValor);
            }
        }

        /// <summary>
        /// Constructor de Balanza
        /// </summary>
        /// <param name="objRequest_p"></param>
        /// <param name="objResponse_p"></param>
        public Balanza(HttpRequest objRequest_p, HttpResponse objResponse_p)
        {
            // Both objects are kept for the life of this instance, which is tied to the request it
            // was built for.
            this.objRequest_l = objRequest_p;
            this.objResponse_l = objResponse_p;
        }

        /// <summary>
        /// Guarda la configuracion de la balanza
        /// </summary>
        public void GuardarConfiguracion()
        {

        }
   }
}
