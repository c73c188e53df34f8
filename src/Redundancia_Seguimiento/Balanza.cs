/*
 * Exposes serial-port settings and a command string for one web user. Each value comes from the
 * application's appSettings unless the browser sent a cookie of the same name, and assigning a
 * value writes that cookie to the response. The request and response passed to the constructor are
 * used by every getter and setter, which ties an instance to one HTTP exchange.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Web;

namespace BRIDEVEL.Clases.Envios
{
    public class Balanza
	{
		#region PropertyBindings

        /// <summary>
        /// Getters read cookies from this request; setters add cookies to the paired response.
        /// </summary>
        private HttpRequest objRequest_l;
        private HttpResponse objResponse_l;

		/// <summary>
		/// A browser cookie overrides the appSettings value. With neither present, the result is
		/// null.
		/// </summary>
		public string BaudRate
		{
			get
			{
				//Get configuration setting
				String strValor_l = ConfigurationSettings.AppSettings["BaudRate"];
				if (objRequest_l.Cookies["BaudRate"] != null)
				{
					// Found a custom setting
					strValor_l = objRequest_l.Cookies["BaudRate"].Value;
				}

				//Return the value.
				return strValor_l;
			}
			// The new value goes out in this response, but the getter reads the incoming request,
			// so it returns the old value until the next request brings the cookie back. The
			// cookie expires a hundred years from now.
			set
			{
				HttpCookie objCookie_l = new HttpCookie("BaudRate", value);
				objCookie_l.Expires = DateTime.Now.AddYears(100);
                objResponse_l.Cookies.Add(objCookie_l);
			}
		}


		/// <summary>
		/// Same lookup and cookie rule as BaudRate, under the key ParitySetting.
		/// </summary>
		public string ParitySetting
		{
			get
			{
				//Get configuration setting
				System.String strValor_l = ConfigurationSettings.AppSettings["ParitySetting"];
				if (objRequest_l.Cookies["ParitySetting"] != null)
				{
					// Found a custom setting
					strValor_l = objRequest_l.Cookies["ParitySetting"].Value;
				}

				//Return the value.
				return strValor_l;
			}
			set
			{
				HttpCookie objCookie_l = new HttpCookie("ParitySetting", value);
				objCookie_l.Expires = DateTime.Now.AddYears(100);
                objResponse_l.Cookies.Add(objCookie_l);
			}
		}


		/// <summary>
		/// Same lookup and cookie rule as BaudRate, under the key DataBits.
		/// </summary>
		public string DataBits
		{
			get
			{
				//Get configuration setting
				String strValor_l = ConfigurationSettings.AppSettings["DataBits"];
				if (objRequest_l.Cookies["DataBits"] != null)
				{
					// Found a custom setting
					strValor_l = objRequest_l.Cookies["DataBits"].Value;
				}

				//Return the value.
				return strValor_l;
			}
			set
			{
				HttpCookie objCookie_l = new HttpCookie("DataBits", value);
				objCookie_l.Expires = DateTime.Now.AddYears(100);
                objResponse_l.Cookies.Add(objCookie_l);
			}
		}


		/// <summary>
		/// Same lookup and cookie rule as BaudRate, under the key StopBits.
		/// </summary>
		public string StopBits
		{
			get
			{
				//Get configuration setting
				String strValor_l = ConfigurationSettings.AppSettings["StopBits"];
				if (objRequest_l.Cookies["StopBits"] != null)
				{
					// Found a custom setting
					strValor_l = objRequest_l.Cookies["StopBits"].Value;
				}

				//Return the value.
				return strValor_l;
			}
			set
			{
				HttpCookie objCookie_l = new HttpCookie("StopBits", value);
				objCookie_l.Expires = DateTime.Now.AddYears(100);
                objResponse_l.Cookies.Add(objCookie_l);
			}
		}


		/// <summary>
		/// Same lookup and cookie rule as BaudRate, under the key CommPort.
		/// </summary>
		public string CommPort
		{
			get
			{
				//Get configuration setting
				String strValor_l = ConfigurationSettings.AppSettings["CommPort"];
				if (objRequest_l.Cookies["CommPort"] != null)
				{
					// Found a custom setting
					strValor_l = objRequest_l.Cookies["CommPort"].Value;
				}

				//Return the value.
				return strValor_l;
			}
			set
			{
				HttpCookie objCookie_l = new HttpCookie("CommPort", value);
				objCookie_l.Expires = DateTime.Now.AddYears(100);
                objResponse_l.Cookies.Add(objCookie_l);
			}
		}


		/// <summary>
		/// Same lookup and cookie rule as BaudRate, under the key Command.
		/// </summary>
		public string Command
		{
			get
			{
				//Get configuration setting
				string strValor_l = ConfigurationSettings.AppSettings["Command"];
				if (objRequest_l.Cookies["Command"] != null)
				{
					// Found a custom setting
					strValor_l = objRequest_l.Cookies["Command"].Value;
				}

				//Return the value.
				return strValor_l;
			
			}
			set
			{
				
				HttpCookie objCookie_l = new HttpCookie("Command", value);
				objCookie_l.Expires = DateTime.Now.AddYears(100);
                objResponse_l.Cookies.Add(objCookie_l);
			}
		}
		#endregion

        public Balanza(HttpRequest objRequest_p,HttpResponse objResponse_p)
        {
            objRequest_l = objRequest_p;
            objResponse_l = objResponse_p;
        }

        public void GuardarConfiguracion()
		{
		}
     }
}
