/*
 * Declares a SOAP header that carries a username and password for web method calls.
 */
using System.Web.Services.Protocols;

namespace EvviZo.Servicios.Distribucion
{
    public class AuthHeader : SoapHeader
    {
        public string Username;
        public string Password;
    }
}
