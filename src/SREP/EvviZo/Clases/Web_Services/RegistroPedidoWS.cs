/*
 * Registers a shipment order received through a web service and reports the outcome as a DataSet
 * holding one table, ResultadoRegistroEnvio, with four string columns. CrearPedido resolves the
 * destination city, then rejects an insured value above the declared value or parameters that
 * Preliquidacion refuses. It then computes the liquidation and builds a Guia with its client,
 * recipient, payment and charge concepts, adds it, and writes an audit log entry. TraeValor
 * supplies the total by picking one formula row out of the liquidation table. Every outcome,
 * including early rejections and caught exceptions, comes back in the same four-column table, so
 * callers read TIPORESULTADO to tell data rows from message rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BRIDEVEL; using BRIDEVEL.Componentes;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Componentes.Logs;
using BraneTro.Clases.WS;
using BraneTro.Clases.Seguridad;
using BraneTro.Clases.Administracion;
using BraneTro.Clases.Productos;
using BraneTro.Clases.Clientes;
using BraneTro.Clases.Envios;
using BraneTro.Clases.Envios.Destinatarios;
using BraneTro.Clases.Pagos;
using BraneTro.Clases.FormulacionEnvio;


namespace BraneTro.Clases
{
    /// <summary>
    /// Describe las propiedades y métodos del método web de registro de pedido Suite
    /// </summary>
    public class RegistroPedidoWS
    {
        #region Constructores
        public RegistroPedidoWS() { }
        #endregion

        #region Propiedades y métodos compratidos

        /// <summary>
        /// Registra un pedido de Q-Bien
        /// </summary>
        /// <param name="DatosPedido">Datos que describen la información al registrar un pedido de Q-Bien</param>
        /// <returns></returns>
        public static DataSet CrearPedido(WSPedido DatosPedido)
        {
            string strResultado = "";
            DataRow drwResultado;
            DataTable datConceptos = new DataTable("LiquidacionMostrar");
            DataTable datFormulaEnvio = new DataTable("Liquidacion");

            // Result table shared by every exit path: success adds rows typed "Datos pedido" and
            // each failure adds a single row typed "Mensajes", so all four columns must exist
            // before the first early return.
            DataTable datResultado = new DataTable("ResultadoRegistroEnvio");
            datResultado.Columns.Add("TIPORESULTADO", typeof(string)); 
            datResultado.Columns.Add("CODIGORESULTADO", typeof(string));
            datResultado.Columns.Add("DESCRIPTIVORESULTADO", typeof(string));
            datResultado.Columns.Add("VALORRESULTADO", typeof(string));

            try
            {
                System.Collections.IDictionary hashConceptos = new System.Collections.Hashtable();
                decimal dcmFormula;
                dcmFormula = 0;
                TipoEnvio clsTipoEnvio = new TipoEnvio(DatosPedido.TipoEnvio);
                string strTipoRuta = "";

                Usuario objUsuario = new Usuario(Convert.ToInt32(DatosPedido.Usuario));
                Ciudad clsCiudad = new Ciudad();
                // The recipient's postal code is looked up first, and a city found this way takes
                // precedence over the city name the caller sent.
                DataTable ciudad = Ciudad.TraerCiudadBusqueda(DatosPedido.Destinatario.Contacto.CodigoPostal);
                Destinatario destinatario = new Destinatario();

                // When the lookup returns several rows the loop keeps overwriting, so the last
                // row's CODCIU is used; with no rows the city named in the request is used
                // instead. The resulting code is what CalcularLiquidacion and the recipient search
                // receive below.
                if (ciudad.Rows.Count > 0)
                {
                    foreach (DataRow dtrCiudad in ciudad.Rows)
                    {
                        destinatario.Ciudad = new Ciudad(dtrCiudad["CODCIU"].ToString());    
                    }
                }
                else
                {
                     destinatario.Ciudad = new Ciudad(DatosPedido.Destinatario.Contacto.Ciudad.Ciudad);
                }

                // Checked before any liquidation or guide is created: for example, ValorAsegurado
                // 500 against ValorDeclarado 400 returns only the message row, while equal values
                // pass.
                if (DatosPedido.ValorAsegurado > DatosPedido.ValorDeclarado)
                {
                    drwResultado = datResultado.NewRow();
                    drwResultado["TIPORESULTADO"] = "Mensajes";
                    drwResultado["CODIGORESULTADO"] = "";
                    drwResultado["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    drwResultado["VALORRESULTADO"] = "El valor asegurado no debe ser mayor al Valor Declarado Aduana Aduana. ";
                    datResultado.Rows.Add(drwResultado);

                    DataSet dstResultadoError = new DataSet();
                    dstResultadoError.Tables.Add(datResultado);

                    return dstResultadoError;
                }

                // Origin, destination, product, shipment type and weight must pass this check or
                // the call ends with a single message row, again before any guide is added.
                bool bolValido = Preliquidacion.parametrosValidos(DatosPedido.Origen.Ciudad, DatosPedido.Origen.Pais, DatosPedido.PaisDestino, DatosPedido.TipoProducto,DatosPedido.TipoEnvio,DatosPedido.Peso);

                if (!bolValido)
                {
                    drwResultado = datResultado.NewRow();
                    drwResultado["TIPORESULTADO"] = "Mensajes";
                    drwResultado["CODIGORESULTADO"] = "";
                    drwResultado["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    drwResultado["VALORRESULTADO"] = "Los datos suministrados para Cotizar son inconsistentes, por favor verifique que correspondan a usuario, ruta y límites de peso. ";
                    datResultado.Rows.Add(drwResultado);

                    DataSet dstResultadoError = new DataSet();
                    dstResultadoError.Tables.Add(datResultado);

                    return dstResultadoError;
                }

                DataSet dsLiquidacion = new DataSet("dsLiquidacion");
                // Each flag is passed as 1 only when the request value is true and 0 otherwise.
                // Convert.ToInt32 on Codcli throws OverflowException for values outside the int
                // range, which the catch below reports with code 0002. Table 1 holds the formula
                // rows read later by TraeValor and the concept loop; table 0 is kept as
                // datConceptos.
                dsLiquidacion = Liquidacion.CalcularLiquidacion(DatosPedido.CodigoDependencia, DatosPedido.Origen.Ciudad, DatosPedido.Origen.Pais, DatosPedido.PaisDestino, DatosPedido.TipoProducto, DatosPedido.TipoEnvio, Convert.ToDouble(DatosPedido.Peso), Convert.ToDouble(DatosPedido.ValorDeclarado), Convert.ToDouble(DatosPedido.ValorAsegurado), DatosPedido.EsDomilicio == true ? (sbyte)1 : (sbyte)0, string.Empty, DatosPedido.EsPagoContraEntrega == true ? (sbyte)1 : (sbyte)0, Convert.ToDouble(0), decimal.Zero, Convert.ToInt32(DatosPedido.Codcli), destinatario.Ciudad.Codigo);
                datFormulaEnvio = dsLiquidacion.Tables[1];
                datConceptos = dsLiquidacion.Tables[0];

                #region Registro del pedido

                //Envía el código del cliente si éste se introdujo en 
                //el ingreso de cotizacion, para que los datos no se pierdan en la guía.
                Guia datGuia = new Guia();
                // The guide starts in the initial state, which is also the state later attached to
                // its observation.
                datGuia.Estado = Envios.Estados.EstadoGuia.EstadoInicial();
                datGuia.Oficina = new Oficina(DatosPedido.CodigoDependencia);

                Cliente datCliente = new Cliente();

                #region Cliente
                // A positive Codcli is taken as an existing client code; otherwise a Cliente is
                // built from the sender's surname, name and phone. Any exception in either branch,
                // such as a null name, falls back to an empty Cliente rather than aborting the
                // order.
                try
                {
                    if (DatosPedido.Codcli != null && DatosPedido.Codcli > 0)
                    {
                        datCliente.Codigo = Convert.ToInt32(DatosPedido.Codcli);
                    }
                    else
                    {
                        datCliente = new Cliente(DatosPedido.Remitente.Nombre.Apellido.Trim(), DatosPedido.Remitente.Nombre.Nombre.Trim(), DatosPedido.Remitente.Contacto.Telefono.Trim());
                    }
                }
                catch
                {
                    datCliente = new Cliente();
                }

                // These assignments run whichever branch was taken above, so the listed fields
                // always come from the request's sender. Trim on a null field raises an exception
                // that ends in the generic 0003 message.
                datCliente.Apellido = DatosPedido.Remitente.Nombre.Apellido.Trim();
                datCliente.Nombre = DatosPedido.Remitente.Nombre.Nombre.Trim();
                datCliente.Ciudad = new Ciudad(DatosPedido.Remitente.Contacto.Ciudad.Ciudad.ToUpper());
                datCliente.CodigoPostal = DatosPedido.Remitente.Contacto.CodigoPostal.Trim();
                datCliente.Direccion = DatosPedido.Remitente.Contacto.Direccion.Trim();
                datCliente.Telefono = DatosPedido.Remitente.Contacto.Telefono.Trim();
                datCliente.EMail = DatosPedido.Remitente.Contacto.Email.Trim();
                datCliente.LicenciaConduccion = string.Empty;
                datCliente.IdentificacionCliente = DatosPedido.Remitente.Id.Trim();
                datCliente.NombreCompañia = DatosPedido.Remitente.Nombre.NombreCia;
                datGuia.Cliente = datCliente;
                #endregion

                #region Destinatario
                //Busca el destinatario para saber si existe
                destinatario.Apellido = DatosPedido.Destinatario.Nombre.Apellido != null ? DatosPedido.Destinatario.Nombre.Apellido.Trim() : "";
                // Null recipient names become empty strings, while the other fields are trimmed
                // directly, so a null among them ends in the generic 0003 message.
                destinatario.Nombre = DatosPedido.Destinatario.Nombre.Nombre != null ? DatosPedido.Destinatario.Nombre.Nombre.Trim() : "";
                destinatario.CodigoPostal = DatosPedido.Destinatario.Contacto.CodigoPostal.Trim();
                destinatario.NombreCompania = DatosPedido.Destinatario.Nombre.NombreCia.Trim();
                destinatario.Direccion = DatosPedido.Destinatario.Contacto.Direccion.Trim();
                destinatario.Telefono = DatosPedido.Destinatario.Contacto.Telefono.Trim();
                destinatario.Identificacion = DatosPedido.Destinatario.Id.Trim();

                // An identification of exactly "?" is replaced by the recipient's name as the
                // search key; the search is scoped to this client's code and the resolved city
                // code.
                string strIdentificacion = destinatario.Identificacion != "?" ? destinatario.Identificacion : destinatario.Nombre;
                DataTable datDestinatario = Destinatario.TraerDestinatarioBusqueda(0, "", "", "", datCliente.Codigo, destinatario.Ciudad.Codigo, strIdentificacion, "identificacion");

                // If matches exist, the last row's CODDES is kept, as with the city loop;
                // otherwise the recipient is inserted under this client's code. A repeated order
                // with the same key, client and city therefore finds the existing record.
                if (datDestinatario.Rows.Count > 0)
                {
                    foreach (DataRow dtrDestinatario in datDestinatario.Rows)
                    {
                        destinatario.CodigoDestinatario = Convert.ToInt32(dtrDestinatario["CODDES"].ToString());
                    }
                }
                else
                {
                    destinatario.CodigoCliente = datCliente.Codigo;
                    destinatario.Insertar(null);
                }

                datGuia.Destinatario = destinatario;
                #endregion

                datGuia.Contenido = DatosPedido.DescripcionContenido.Trim();
                datGuia.Observaciones = DatosPedido.Observaciones.Trim();
                datGuia.EntregaDomicilio = Convert.ToBoolean(DatosPedido.EsDomilicio);
                datGuia.AceptaPagoImpuestos = false;
                datGuia.ValorDeclarado = DatosPedido.ValorDeclarado;
                datGuia.ValorAsegurado = DatosPedido.ValorAsegurado;
                datGuia.Peso = DatosPedido.Peso;
                datGuia.Producto = new Producto(DatosPedido.TipoProducto);
                datGuia.TipoEnvio = new TipoEnvio(DatosPedido.TipoEnvio);
                datGuia.Fragil = Convert.ToBoolean(DatosPedido.EsFragil);
                datGuia.esCollect = Convert.ToBoolean(DatosPedido.EsPagoContraEntrega);
                datGuia.esSoltalix = true;
                datGuia.LicenciaConduccion = string.Empty;
                datGuia.IdentificacionCliente = DatosPedido.Remitente.Id.Trim();
                // Both real and volumetric weight take the single Peso the caller sent.
                datGuia.PesoReal = DatosPedido.Peso;
                datGuia.PesoVolumetrico = DatosPedido.Peso;
                datGuia.Pedido1 = DatosPedido.Pedido;
                datGuia.Pedido2 = string.Empty;
                datGuia.Cantidad = DatosPedido.Cantidad;

                Pago datPagos = new Pago();
                datPagos.Oficina = datGuia.Oficina.Codigo;
                datPagos.FormaPago = DatosPedido.FormaPago;
                FormaPago datFormaPago = new FormaPago(DatosPedido.FormaPago);
                datPagos.NombreFormaPago = datFormaPago.Nombre;

                // The route's tax-free formula code for the origin and destination countries
                // selects one row from the liquidation's formula table; its VALOR becomes both the
                // guide total and the payment amount. If that code has no row, TraeValor throws
                // and the generic 0003 message is returned.
                datGuia.ValorTotal = TraeValor(FormulasRuta.FormulaSinImpuestos(DatosPedido.Origen.Pais, DatosPedido.PaisDestino), datFormulaEnvio);
                
                datPagos.Valor = datGuia.ValorTotal;
                datPagos.Referencia = string.Empty;
                // Facturado is false only when the payment form is both credit and a corporate
                // account: credit true with corporate false gives true, and so does any non-credit
                // form.
                datPagos.Facturado = datFormaPago.Credito == true && datFormaPago.CuentaCorporativa == true ? false : true; ;
                datGuia.IncluirPago(datPagos);

                // An observation entry is added only for non-empty text, tagged with the guide's
                // initial state and the requesting user.
                if (datGuia.Observaciones != "")
                    datGuia.IncluirObservacion(datGuia.Estado, datGuia.Observaciones, DatosPedido.Usuario);

                // Every formula row, not only the one used for the total, is attached to the guide
                // as a liquidation concept carrying the office code, its CODVALFOR code, its name
                // and its value.
                foreach (DataRow dr in datFormulaEnvio.Rows)
                {
                    ConceptoLiquidacionGuia detalle = new ConceptoLiquidacionGuia();
                    detalle.Oficina = datGuia.Oficina.Codigo;
                    detalle.Concepto = Convert.ToInt32(dr["CODVALFOR"]);
                    detalle.NombreConcepto = Convert.ToString(dr["NOMVALFOR"]);
                    detalle.Valor = Convert.ToDouble(dr["VALOR"]);
                    datGuia.IncluirConceptoLiquidacion(detalle);
                }

                datGuia.BonoEncuesta = string.Empty;
                datGuia.FechaUtilizado = DateTime.Now;
                datGuia.Usuario = DatosPedido.Usuario;
                datGuia.UsuarioCrea = DatosPedido.Usuario;
                // The guide is added with its client, recipient, payment, concepts and
                // observation; the result rows below read Consecutivo and FechaRegistro from it
                // after this call.
                datGuia.Adicionar(null, false, "");
                #endregion Registro del pedido

                #region Retorno de resultado
                // Success returns four rows keyed by CODIGORESULTADO: PEDIDO1 with the caller's
                // order reference, CONGUI with the guide consecutive, CODOFI with the office code,
                // and FECREGGUI with the registration date, the last two converted to strings.
                drwResultado = datResultado.NewRow();
                drwResultado["TIPORESULTADO"] = "Datos pedido";
                drwResultado["CODIGORESULTADO"] = "PEDIDO1";
                drwResultado["DESCRIPTIVORESULTADO"] = "Pedido";
                drwResultado["VALORRESULTADO"] = datGuia.Pedido1;
                datResultado.Rows.Add(drwResultado);

                drwResultado = datResultado.NewRow();
                drwResultado["TIPORESULTADO"] = "Datos pedido";
                drwResultado["CODIGORESULTADO"] = "CONGUI";
                drwResultado["DESCRIPTIVORESULTADO"] = "Consecutivo de guía";
                drwResultado["VALORRESULTADO"] = datGuia.Consecutivo;
                datResultado.Rows.Add(drwResultado);

                drwResultado = datResultado.NewRow();
                drwResultado["TIPORESULTADO"] = "Datos pedido";
                drwResultado["CODIGORESULTADO"] = "CODOFI";
                drwResultado["DESCRIPTIVORESULTADO"] = "Código oficina";
                drwResultado["VALORRESULTADO"] = datGuia.Oficina.Codigo.ToString();
                datResultado.Rows.Add(drwResultado);

                drwResultado = datResultado.NewRow();
                drwResultado["TIPORESULTADO"] = "Datos pedido";
                drwResultado["CODIGORESULTADO"] = "FECREGGUI";
                drwResultado["DESCRIPTIVORESULTADO"] = "Fecha registro guia";
                drwResultado["VALORRESULTADO"] = datGuia.FechaRegistro.ToString();
                datResultado.Rows.Add(drwResultado);

               
                DataSet dstResultado = new DataSet();
                dstResultado.Tables.Add(datResultado);

                //Se registra el log de auditoria manual, teniendo en cuenta que es un Web Service, 
                //el cual no guarda en sesion el usuario que esta logueado
                LogAuditoria log = new LogAuditoria();
                log.codigoOpcion = 0; //opción 0: Web Services
                log.CodUsuario = DatosPedido.Usuario;
                log.tipoOperacion = OperacionLog.INSERT;
                // The description joins the guide consecutive with descriptions of the guide and
                // the client. If registering the log throws, control reaches the general catch and
                // the caller gets an error row even though Adicionar has already run.
                log.descripcion = "Q.Bien Código Nro." + datGuia.Consecutivo + " " + LogAuditoria.describirObjeto(datGuia) + LogAuditoria.describirObjeto(datCliente);
                log.registrar();
                #endregion Retorno de resultado

                return dstResultado;
            }
            catch (OverflowException ex)
            {
                // OverflowException gets its own code, 0002, with the exception text appended;
                // this catch must stay ahead of the general one, since C# rejects a more specific
                // catch placed after catch (Exception).
                drwResultado = datResultado.NewRow();
                drwResultado["TIPORESULTADO"] = "Mensajes";
                drwResultado["CODIGORESULTADO"] = "0002";
                drwResultado["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                drwResultado["VALORRESULTADO"] = "El tipo de dato no es correcto. Verifique la consistencia de los datos suministrados. " + ex.Message;
                datResultado.Rows.Add(drwResultado);

                DataSet dstResultado = new DataSet();
                dstResultado.Tables.Add(datResultado);

                return dstResultado;
            }
            catch (Exception ex)
            {

                // Exceptions whose message is exactly "0004" or "0005" are treated as validation
                // codes and translated into fixed texts; any other exception yields code ".0003"
                // with its text appended after a line break.
                if (ex.Message == "0004")
                {
                    drwResultado = datResultado.NewRow();
                    drwResultado["TIPORESULTADO"] = "Mensajes";
                    drwResultado["CODIGORESULTADO"] = "0004";
                    drwResultado["DESCRIPTIVORESULTADO"] = "Mensaje de validacion";
                    drwResultado["VALORRESULTADO"] = "No esta definido el codigo de seguridad para el cliente y el usuario seleccionado, o ya fue utilizado.";
                    datResultado.Rows.Add(drwResultado);
                }
                else if (ex.Message == "0005")
                {
                    drwResultado = datResultado.NewRow();
                    drwResultado["TIPORESULTADO"] = "Mensajes";
                    drwResultado["CODIGORESULTADO"] = "0005";
                    drwResultado["DESCRIPTIVORESULTADO"] = "Mensaje de validacion";
                    drwResultado["VALORRESULTADO"] = "El cliente NO ha sido asignado al usuario seleccionado";
                    datResultado.Rows.Add(drwResultado);
                }
                else
                {
                    drwResultado = datResultado.NewRow();
                    drwResultado["TIPORESULTADO"] = "Mensajes";
                    drwResultado["CODIGORESULTADO"] = ".0003";
                    drwResultado["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    drwResultado["VALORRESULTADO"] = "El registro de envio no se ha podido realizar. Verifique la consistencia de todos los datos suministrados. " + System.Environment.NewLine + ex.Message;
                    datResultado.Rows.Add(drwResultado);
                }

                DataSet dstResultado = new DataSet();
                dstResultado.Tables.Add(datResultado);

                return dstResultado;
            }
        }

        /// <summary> 
        /// Recupera un dato de la tabla de conceptos de facturación relacionados con un envío.
        /// </summary>
        /// <param name="intCodigoFormula_p">Corresponde al código de la fórmula a extraer, conforme con tabla ENV_VALFOR.</param>
        /// <param name="datFormulas_p">Corresponde a la tabla de conceptos de facturación de un envío.</param>
        /// <returns>Valor de la fórmula requerida.</returns>
        private static double TraeValor(int intCodigoFormula_p, DataTable datFormulas_p)
        {
            DataRow[] datRenglon;
            // Select returns every row whose CODVALFOR equals the code, as in "CODVALFOR = 7", and
            // only the first is read. With no match, GetValue(0) throws IndexOutOfRangeException.
            datRenglon = datFormulas_p.Select("CODVALFOR = " + intCodigoFormula_p);
            return Convert.ToDouble(((DataRow)datRenglon.GetValue(0))["VALOR"]);
        }

        #endregion Propiedades y métodos compratidos
    }
}
