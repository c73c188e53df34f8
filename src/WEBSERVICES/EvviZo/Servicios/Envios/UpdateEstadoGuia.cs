/*
 * Updates a guide's state through a SOAP method that returns "true" on success or an exception's
 * message, never a fault. The method splits the reference into an office part and a consecutive
 * part, and resolves the city from the DANE code, falling back to the guide's stored CODCIUDES. It
 * then looks up the state and updates it. A history entry is then updated with the date, state and
 * city, and an observation is added when IdNovedad is positive. The state update, history,
 * observation and final commit all use the same transaction variable, and any failure rolls it
 * back.
 */
using System;
using System.Data;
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
using BraneTro.Clases.Envios.Estados;

namespace EvviZo.Servicios.Envios
{
    [WebService(Namespace = "http://tempuri.org/",
                Description = "Servicio para actualizar el estado de una guia")]
    public class UpdateEstadoGuia : System.Web.Services.WebService
    {
        /// <summary>
        /// Bound by name through SoapHeader("sHeader") on the method.
        /// </summary>
        public AuthHeader sHeader = new AuthHeader();

        [WebMethod(Description = "Metodo para actualizar el estado de una guia")]
        [SoapHeader("sHeader")]
        public string ActualizarEstadoGuia(string DocumentoReferencia, DateTime Fecha, int IdProceso, int IdNovedad, string Descripcion, string CodigoDane)
        {
            // Starts null and is passed by ref to ActualizarEstado, which can assign it; the
            // history call, the observation and Commit then use whatever that call leaves here.
            SqlTransaction myTransaction = null;
            try
            {
                // Unlike the other services, this rejection becomes the returned message string
                // through the catch, not a SOAP fault.
                if (sHeader == null || !WSSecurity.ConsultarUsuarioWS(sHeader.Username, sHeader.Password))
                {
                    throw new Exception("Acceso denegado, usuario no valido.");
                }

                String CiuOfi, Consecutivo;

                // The reference must be at least 10 characters: "1101123456" gives CiuOfi "1101"
                // and Consecutivo "123456", and characters beyond the tenth are ignored. A shorter
                // value throws ArgumentOutOfRangeException, whose message is returned.
                CiuOfi = DocumentoReferencia.Substring(0, 4);
                Consecutivo = DocumentoReferencia.Substring(4, 6);


                Ciudad oCiudades = new Ciudad();
                oCiudades.getCiudadByDane(CodigoDane);
                // A null Codigo after the DANE lookup falls back to CODCIUDES in the first row of
                // the guide's data; a guide with no rows throws there.
                if (oCiudades.Codigo == null)
                {
                    DataSet dsDatosCiudad = Guia.TraerDatosGuia(CiuOfi, Consecutivo);
                    oCiudades= new Ciudad(dsDatosCiudad.Tables[0].Rows[0]["CODCIUDES"].ToString());
                }

                EstadoGuia oEstado;

                oEstado = new EstadoGuia(IdProceso.ToString());

                // A Codigo of 0 is treated as "state not found" for the given IdProceso.
                if (oEstado.Codigo == 0)
                    throw new Exception("No esta creado el codigo de estado " + IdProceso.ToString() + " en los estados de LANTALIA");

                // Codigo can still be null here if the fallback city also resolved to none.
                if (oCiudades.Codigo != null)
                {
                     Guia.ActualizarEstado(ref myTransaction, CiuOfi, Consecutivo, oEstado, null, null);
                }
                else
                    throw new Exception("No se encontro la ciudad con codigo DANE " + CodigoDane);

                //actualizar fecha en histórico

                BraneTro.Clases.HistoricoGuia.ActualizarFechaCiudadRegistro(CiuOfi, Consecutivo, Fecha, oEstado, oCiudades.Codigo, myTransaction, null, null);

                // Zero or negative IdNovedad skips the observation entirely.
                if (IdNovedad > 0)
                {
                    ObservacionGuia obswebservices = new ObservacionGuia();
                    DataSet dsnovedad = EstadoGuia.ConsultarObservacionesEstadoLANTALIA(IdNovedad);

                    // A null DataSet, no tables and no rows all produce the same message.
                    if (dsnovedad == null)
                        throw new Exception("No esta creado el codigo de estado " + IdNovedad.ToString() + " en los estados de observaciones de LANTALIA");

                    if (dsnovedad.Tables.Count == 0)
                        throw new Exception("No esta creado el codigo de estado " + IdNovedad.ToString() + " en los estados de observaciones de LANTALIA");

                    if (dsnovedad.Tables[0].Rows.Count == 0)
                        throw new Exception("No esta creado el codigo de estado " + IdNovedad.ToString() + " en los estados de observaciones de LANTALIA");

                   obswebservices.ConsecutivoGuia = Consecutivo;
                   // The first row's CODOBS maps IdNovedad to the observation state that is
                   // stored.
                   obswebservices.Estado = Convert.ToInt32(dsnovedad.Tables[0].Rows[0]["CODOBS"]);
                   obswebservices.FechaRegistro =  Fecha;
                   obswebservices.Observacion = Descripcion;
                   obswebservices.Oficina = CiuOfi;
                   // Every observation recorded through this method gets the fixed value 1.
                   obswebservices.UsuarioRegistro = 1;
                   obswebservices.AdicionarObservacion(myTransaction);
                }
               
                // Reached only after every step above has succeeded; the caller recognizes success
                // by the exact string "true".
                myTransaction.Commit();
                return "true";
            }
            catch (Exception ex)
            {                
                // Rollback is called only if a transaction was assigned; a failure before
                // ActualizarEstado has nothing to roll back.
                if (myTransaction != null)
                    myTransaction.Rollback();
                return ex.Message;
            }
        }      
    }
} 
