/*
 * Sends an order status update to a remote HTTP API in two steps. Response posts the user and
 * password from the app settings as JSON to the authenticate endpoint, and with the returned token
 * calls StatusOrderUpdate. StatusOrderUpdate builds a multipart/form-data PUT body by hand: the
 * order number, a derived status, a fixed provider value, an optional return reason and the
 * order's JPEG read from disk. Both methods turn errors raised inside their try blocks into a
 * DataResponse holding Error, a message and an HTTP status. The small classes at the end are the
 * JSON reply shapes, the update input and the status-to-reason mapping.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvviZo.Clases
{
    public class GalnolioApi
    {
        /// <summary>
        /// _pedido is passed on unchanged and becomes both the NumeroPedido field and the image
        /// file name. _estado is the raw status code that StatusOrderUpdate converts. On success
        /// the update's DataResponse is returned as it is.
        /// </summary>
        public DataResponse Response(string _pedido, int _estado)
        {
            DataResponse dataResponse = new DataResponse();
            // These settings are read before the try block. A missing key makes ToString throw
            // here, and that exception reaches the caller instead of becoming an error
            // DataResponse.
            var urlApi = ConfigurationManager.AppSettings["galnolio_url"].ToString() + "/auth/authenticate";
            var dataRequest = new
            {
                user = ConfigurationManager.AppSettings["galnolio_user"].ToString(),
                password = ConfigurationManager.AppSettings["galnolio_pas"].ToString()
            };
            try
            {
                var httpWebRequest = WebRequest.Create(urlApi) as HttpWebRequest;
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                var json = JsonConvert.SerializeObject(dataRequest);
                // Disposing the writer flushes the JSON into the request stream before GetResponse
                // sends the request.
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(json);
                }

                var httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;
                using (var reader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = reader.ReadToEnd();

                    var objResult = JsonConvert.DeserializeObject<AutoResponseToken>(result);
                    // A reply without a token is reported as BadRequest with a fixed message, and
                    // no update is attempted.
                    if (objResult.token != null)
                    {
                        var objUpdate = new DatosResponseEnvioUpdate { User = ConfigurationManager.AppSettings["galnolio_user"].ToString(), Token = objResult.token, Pedido = _pedido,  Estado = _estado };
                        dataResponse = StatusOrderUpdate(objUpdate);
                    }
                    else
                    {
                        dataResponse.Error = true;
                        dataResponse.MessegeError = "No se puedo obtener el token";
                        dataResponse.Status = HttpStatusCode.BadRequest;
                    }
                }
            }
            catch (WebException  ex)
            {

                // GetResponse throws WebException for non-success HTTP statuses. When a body
                // exists, its message is used, or a fixed text if it has none, and the real status
                // code is kept. Failures with no response, such as a connection error, report
                // ex.Message with BadRequest.
                if (ex.Response != null)
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        var response = reader.ReadToEnd();
                        var reponseMessege = JsonConvert.DeserializeObject<AutoResponseToken>(response);
                        dataResponse.Error = true;
                        dataResponse.MessegeError =  reponseMessege?.message ?? "Error al consumir el servicio.";
                        dataResponse.Status = ((HttpWebResponse)ex.Response).StatusCode; // Código HTTP
                    }
                }
                else
                {
                    dataResponse.Error = true;
                    dataResponse.MessegeError = ex.Message;
                    dataResponse.Status = HttpStatusCode.BadRequest; // Código HTTP
                }

              }
            catch (Exception ex)
            {
                Console.WriteLine("Error al consumir el servicio: " + ex.Message);
                dataResponse.Error = true;
                dataResponse.MessegeError = ex.Message;
                dataResponse.Status = HttpStatusCode.BadRequest; // Código HTTP
            }
            return dataResponse;
        }

        /// <summary>
        /// This method needs HttpContext.Current to resolve the image folder, and the order's image
        /// file must exist. If either fails, the general catch reports the exception message with
        /// BadRequest.
        /// </summary>
        public DataResponse StatusOrderUpdate(DatosResponseEnvioUpdate _object)
        {
            DataResponse dataResponse = new DataResponse();
            try
            {
                // Only status 600 is sent as 1, and every other code is sent as 2. Example: 600
                // gives "1", and 551 gives "2".
                var estado = _object.Estado == 600 ? 1 : 2;

                DevolucionResponse devolucionResponse = new DevolucionResponse();

                // The enum value becomes the MotivoDevolucion number. Example: Estado 556 maps to
                // FaltaDePago, so the field is "3". Estado 600 maps to null, so the field is left
                // out at the check below.
                int? motivoDevolucion = devolucionResponse.MapEstadoToErrorResult(_object.Estado) is var errorResult && errorResult.HasValue
                    ? (int)errorResult.Value
                    : (int?)null;

                var urlApi = ConfigurationManager.AppSettings["galnolio_url"].ToString() + "/distribution/updateStatusOrdersSupport";
                var httpWebRequest = WebRequest.Create(urlApi) as HttpWebRequest;
                httpWebRequest.Method = "PUT";
                httpWebRequest.ContentType = "multipart/form-data; boundary=---------------------------" + DateTime.Now.Ticks.ToString("x");
                // The user and the token from the authenticate step travel as custom headers, not
                // as form fields.
                httpWebRequest.Headers.Add("usuario", _object.User);
                httpWebRequest.Headers.Add("token", _object.Token);

                // This boundary value goes into the Content-Type header and into every part
                // delimiter written to the body. The two must match for the server to split the
                // parts.
                var boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
                httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;

                // The whole body is assembled in memory first, so it is complete before any bytes
                // go into the request stream.
                using (var memoryStream = new MemoryStream())
                {
                    // Escribir campos de formulario
                    WriteFormField("NumeroPedido", _object.Pedido, boundary, memoryStream);
                    WriteFormField("EstadoPedido", estado.ToString(), boundary, memoryStream);
                    WriteFormField("Prestador", "2", boundary, memoryStream);
                    if (motivoDevolucion.HasValue)
                        WriteFormField("MotivoDevolucion", motivoDevolucion.Value.ToString(), boundary, memoryStream);

                    // Especificar la ruta al archivo de imagen
                    var strPathApp = System.Web.HttpContext.Current.Server.MapPath("~/ImagesPruebaEntrega/");
                    // The image path is the mapped ~/ImagesPruebaEntrega/ folder plus the order
                    // number with .jpg. Example: order 123 reads 123.jpg from that folder.
                    var imgName = _object.Pedido + ".jpg";
                    var filePath = strPathApp + imgName;

                    // Leer la imagen desde el archivo
                    byte[] imageBytes = File.ReadAllBytes(filePath);

                    // The file part is named im and is always labelled image/jpeg, whatever the
                    // file holds.
                    WriteFileField("im", imageBytes, _object.Pedido + ".jpg", boundary, memoryStream);

                    // The closing delimiter ends with an extra "--", which marks the end of the
                    // multipart body.
                    var endBoundaryBytes = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
                    memoryStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
                    var prueba = Encoding.UTF8.GetString(memoryStream.ToArray());
                    Console.WriteLine(prueba); // Aquí se imprime el cuerpo antes de enviarlo.

                    // The writes left the position at the end of the stream. Without rewinding,
                    // CopyTo would send an empty body.
                    memoryStream.Position = 0;
                    memoryStream.CopyTo(httpWebRequest.GetRequestStream());
                }

                using (var httpResponse = httpWebRequest.GetResponse() as HttpWebResponse)
                using (var reader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = reader.ReadToEnd();

                    var objResult = JsonConvert.DeserializeObject<AutoReponseUpdate>(result);
                    // Success depends on datos being non-null, not on the HTTP status. mensaje is
                    // copied in both branches.
                    if (objResult.datos != null)
                    {
                        dataResponse.Error = false;
                        dataResponse.MessegeError = objResult.mensaje;
                        dataResponse.Datos = objResult.datos;
                        dataResponse.Status = HttpStatusCode.OK;
                    }
                    else
                    {
                        dataResponse.Error = true;
                        dataResponse.MessegeError = objResult.mensaje;
                        dataResponse.Status = HttpStatusCode.BadRequest;
                    }
                }
            }
            catch (WebException ex)
            {
                // Unlike Response, this handler always reports BadRequest, even when the service
                // answered with another status code.
                if (ex.Response != null)
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        var response = reader.ReadToEnd();
                        var reponseMessege = JsonConvert.DeserializeObject<AutoReponseUpdate>(response);
                        dataResponse.Error = true;
                        dataResponse.MessegeError = reponseMessege?.mensaje ?? "Error al consumir el servicio.";
                        dataResponse.Status = HttpStatusCode.BadRequest;
                    }
                }
                else
                {
                    dataResponse.Error = true;
                    dataResponse.MessegeError = ex.Message;
                    dataResponse.Status = HttpStatusCode.BadRequest; // Código HTTP
                }

            }
            catch (Exception ex)
            {
                dataResponse.Error = true;
                dataResponse.MessegeError = ex.Message;
                dataResponse.Status = HttpStatusCode.BadRequest; // Código HTTP
            }
            return dataResponse;
        }

        private byte[] CreateTempImage()
        {
            using (var bitmap = new System.Drawing.Bitmap(100, 100))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.Red);
                }
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Writes one text part: the delimiter line, a Content-Disposition header naming the field,
        /// a blank line, the value and a closing CRLF. Example: EstadoPedido with value 1 produces
        /// the delimiter, name="EstadoPedido", an empty line, 1, then CRLF.
        /// </summary>
        private static void WriteFormField(string fieldName, string fieldValue, string boundary, MemoryStream memoryStream)
        {
            var formField = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fieldName + "\"\r\n\r\n" + fieldValue + "\r\n");
            memoryStream.Write(formField, 0, formField.Length);

        }

        /// <summary>
        /// The header text is UTF-8 encoded, and the file bytes are written raw after it. The
        /// trailing CRLF, two bytes, puts the next delimiter on its own line.
        /// </summary>
        private static void WriteFileField(string fieldName, byte[] fileContent, string fileName, string boundary, MemoryStream memoryStream)
        {
            var fileField = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fieldName + "\"; filename=\"" + fileName + "\"\r\nContent-Type: image/jpeg\r\n\r\n");
            memoryStream.Write(fileField, 0, fileField.Length);
            memoryStream.Write(fileContent, 0, fileContent.Length);
            memoryStream.Write(Encoding.UTF8.GetBytes("\r\n"), 0, 2);
        }

    }
    /// <summary>
    /// The JSON reply of the authenticate call. token is read on success, and message is read from
    /// error bodies.
    /// </summary>
    public class AutoResponseToken
    {
        public string token { get; set; }
        public string message { get; set; }
    }
    /// <summary>
    /// The JSON reply of the update call. A non-null datos is treated as success.
    /// </summary>
    public class AutoReponseUpdate
    {
        public string mensaje { get; set; }
        public string datos { get; set; }
    }
    /// <summary>
    /// The input to StatusOrderUpdate. It joins the authenticated user and token with the order
    /// number and the raw status code.
    /// </summary>
    public class DatosResponseEnvioUpdate
    {
        public string User { get; set; }
        public string Token { get; set; }
        public string Pedido { get; set; }
        public int Estado { get; set; }
        public string Imagen { get; set; }

    }
    public class DevolucionResponse
    {
        public enum ErrorResult
        {
            DireccionErrada = 1,
            DatosErrados = 2,
            FaltaDePago = 3
        }
        /// <summary>
        /// Only 551, 556, 557 and 558 yield a reason, and 556 and 557 share FaltaDePago. Any other
        /// code returns null, so no MotivoDevolucion field is sent.
        /// </summary>
        public ErrorResult? MapEstadoToErrorResult(int _est)
        {
            switch (_est)
            {
                case 551:
                    return ErrorResult.DireccionErrada; // 1
                case 558:
                    return ErrorResult.DatosErrados;   // 2
                case 556:
                case 557:
                    return ErrorResult.FaltaDePago;    // 3
                default:
                    return null;
            }
        }
    }
}
