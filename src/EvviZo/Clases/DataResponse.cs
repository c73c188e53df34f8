/*
 * Carries the outcome of a call as an error flag with its message, an HTTP status code and a
 * string payload.
 */
using System.Net;

namespace EvviZo.Clases
{
    public class DataResponse
    {        
        public string MessegeError { get; set; }
        public bool Error { get; set; }
        public HttpStatusCode Status { get; set; }
        public string Datos { get; set; }        
    }
}
