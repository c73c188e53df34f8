/*
 * Stores the workstation's barcode reader type in a long-lived cookie on the HTTP response and
 * reads it back from the request cookies. When the request has no such cookie, it falls back to
 * the LectorBarras application setting.
 */
using System;
using System.Web;
using System.Configuration;

namespace BraneTro.Clases.Seguridad
{
    /// <summary>
    /// Clase que encapsula la configuración del puesto de trabajo
    /// </summary>
    public class ConfiguracionPuestoTrabajo
    {
        private HttpRequest objRequest_l;
        private HttpResponse objResponse_l;

        /// <summary>
        /// Tipo de lector de barras en el puesto de trabajo
        /// </summary>
        public String LectorBarras
        {
            set
            {
                HttpCookie objCookieLectorBarras = new HttpCookie("LectorBarras", value);
                // An expiry one hundred years ahead keeps the setting in the browser as if it were
                // permanent.
                objCookieLectorBarras.Expires = System.DateTime.Now.AddYears(100);
                objResponse_l.Cookies.Add(objCookieLectorBarras);
            }
            get
            {
                // The config value is only the default. A request cookie with the same name
                // overrides it.
                String strLector = ConfigurationSettings.AppSettings["LectorBarras"];
                if (objRequest_l.Cookies["LectorBarras"] != null)
                {
                    strLector = objRequest_l.Cookies["LectorBarras"].Value;
                }
                return strLector;
            }
        }

        /// <summary>
        /// The setter writes only to the response and the getter reads only the request, so both
        /// objects must be supplied.
        /// </summary>
        public ConfiguracionPuestoTrabajo(HttpRequest objRequest_p, HttpResponse objResponse_p)
        {
            this.objRequest_l = objRequest_p;
            this.objResponse_l = objResponse_p;
        }

        public void GuardarConfiguracion ()
        {
            
        }
    }
}
