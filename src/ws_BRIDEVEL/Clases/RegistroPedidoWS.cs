/*
 * Registers a shipment order received through the web service and reports the outcome as a DataSet
 * holding one four-column table. CrearPedido first rejects an insured value above the declared
 * value and parameters that fail route validation. It then computes the liquidation, builds a
 * guide with its client, recipient, payment and liquidation concepts, and stores it through
 * Adicionar. On success it returns rows with the order, consecutive, office and registration date
 * and writes an audit entry; on failure it returns a single message row whose code tells the kind
 * of error.
 */
using System;
using System.Data;
using BRIDEVEL.Clases.Envios.Destinatarios;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Clases.Clientes;
using BRIDEVEL.Clases.Envios;
using BRIDEVEL.Clases.Envios.Estados;
using BRIDEVEL.Clases.FormulacionEnvio;
using BRIDEVEL.Clases.Pagos;
using BRIDEVEL.Clases.Productos;
using BRIDEVEL.Clases.Seguridad;
using BRIDEVEL.Clases.WS;
using BRIDEVEL.Componentes.Logs;

namespace BRIDEVEL.Clases
{
    public class RegistroPedidoWS
    {
        public RegistroPedidoWS()
        {
        }


        /// <summary>
        /// Validation and processing errors are not thrown to the caller: each exit path returns a
        /// new DataSet containing the ResultadoRegistroEnvio table, with either the "Datos pedido"
        /// rows or one "Mensajes" row.
        /// </summary>
        public static System.Data.DataSet CrearPedido(WSPedido DatosPedido)
        {
            // All four result columns are strings, so numbers and dates in the response are
            // written as text.
            DataTable datResultadoEstadoGuia = new System.Data.DataTable("ResultadoRegistroEnvio");
            DataRow drwFila;
            DataTable datLiquidacion = new System.Data.DataTable("Liquidacion");


            datResultadoEstadoGuia.Columns.Add("TIPORESULTADO", Type.GetType("System.String"));
            datResultadoEstadoGuia.Columns.Add("CODIGORESULTADO", Type.GetType("System.String"));
            datResultadoEstadoGuia.Columns.Add("DESCRIPTIVORESULTADO", Type.GetType("System.String"));
            datResultadoEstadoGuia.Columns.Add("VALORRESULTADO", Type.GetType("System.String"));

            try
            {
                ///////////////////////////VALIDACIONES/////////////////////////////
                TipoEnvio tenTipoEnvio = new BRIDEVEL.Clases.Productos.TipoEnvio(DatosPedido.TipoEnvio);
                // The shipment type lookup and the user code conversion run inside the try, so a
                // non-numeric user code reaches the general handler (code 0003) and one out of
                // Int32 range reaches the overflow handler (code 0002).
                Usuario usuario = new Usuario(Convert.ToInt32(DatosPedido.Usuario));

                //validar valor asegurado
                if (DatosPedido.ValorAsegurado > DatosPedido.ValorDeclarado)
                {
                    // A rejected check adds one error row with an empty code and returns at once,
                    // before any liquidation or write; e.g. insured 500 with declared 400 stops
                    // here, while equal values pass.
                    drwFila = datResultadoEstadoGuia.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    drwFila["VALORRESULTADO"] = "El valor asegurado no debe ser mayor al Valor Declarado Aduana Aduana. ";
                    datResultadoEstadoGuia.Rows.Add(drwFila);
                    System.Data.DataSet dstResultado_P = new System.Data.DataSet();
                    dstResultado_P.Tables.Add(datResultadoEstadoGuia);
                    return dstResultado_P;
                }

                //validar tipoenvio, tipoproducto , modalidad
                if (!Preliquidacion.parametrosValidos(DatosPedido.Origen.Ciudad, DatosPedido.Origen.Pais, DatosPedido.PaisDestino, DatosPedido.TipoProducto, DatosPedido.TipoEnvio, DatosPedido.Peso))
                {
                    // Route, product, shipment type and weight are checked together by
                    // Preliquidacion.parametrosValidos; a false result ends the call with one
                    // generic message that does not say which value failed.
                    drwFila = datResultadoEstadoGuia.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    drwFila["VALORRESULTADO"] = "Los datos suministrados para Cotizar son inconsistentes, por favor verifique que correspondan a usuario, ruta y límites de peso. ";
                    datResultadoEstadoGuia.Rows.Add(drwFila);
                    System.Data.DataSet dstResultado_P = new System.Data.DataSet();
                    dstResultado_P.Tables.Add(datResultadoEstadoGuia);
                    return dstResultado_P;
                }
            
                //////////////////////////FIN VALIDACIONES//////////////////////////



                ///////////////////////////Preliquidar guía//////////////////////////
                System.Data.DataSet dstLiquidacion_P = new System.Data.DataSet("dsLiquidacion");

                // The liquidation receives the domicile and cash-on-delivery flags as 1 or 0; of
                // its result only the second table is used, listing charges with a formula code
                // (CODVALFOR), name (NOMVALFOR) and value (VALOR).
                dstLiquidacion_P = Liquidacion.CalcularLiquidacion(DatosPedido.CodigoDependencia, DatosPedido.Origen.Ciudad, DatosPedido.Origen.Pais, DatosPedido.PaisDestino, DatosPedido.TipoProducto, DatosPedido.TipoEnvio, Convert.ToDouble(DatosPedido.Peso), Convert.ToDouble(DatosPedido.ValorDeclarado), Convert.ToDouble(DatosPedido.ValorAsegurado), (sbyte)(DatosPedido.EsDomilicio == true ? 1 : 0), string.Empty, (sbyte)(DatosPedido.EsPagoContraEntrega == true ? 1 : 0), 0, 0);

                // Table 1 is taken without checking the table count, so a result with fewer tables
                // raises an exception reported as code 0003.
                datLiquidacion = dstLiquidacion_P.Tables[1];
                Guia gui = new Guia();
                gui.Estado = BRIDEVEL.Clases.Envios.Estados.EstadoGuia.EstadoInicial();
                gui.Oficina = new Oficina(DatosPedido.CodigoDependencia);

                Cliente cli;
                try
                {
                    // An existing client is looked up by surname, name and phone; if that
                    // constructor throws, an empty client is used instead. In both cases the
                    // assignments below overwrite the client's data with the request values.
                    cli = new Cliente(DatosPedido.Remitente.Nombre.Apellido.Trim(), DatosPedido.Remitente.Nombre.Nombre.Trim(), DatosPedido.Remitente.Contacto.Telefono.Trim());
                }
                catch
                {
                    cli = new Cliente();
                }
                // Trim is called on these request fields, so a null in any of them throws and the
                // order is reported under code 0003.
                cli.Apellido = DatosPedido.Remitente.Nombre.Apellido.Trim();
                cli.Nombre = DatosPedido.Remitente.Nombre.Nombre.Trim();
                // The sender's city code is uppercased before the lookup, while the recipient's
                // city code below is passed as given.
                cli.Ciudad = new Ciudad(DatosPedido.Remitente.Contacto.Ciudad.Ciudad.ToUpper());
                cli.CodigoPostal = DatosPedido.Remitente.Contacto.CodigoPostal.Trim();
                cli.Direccion = DatosPedido.Remitente.Contacto.Direccion.Trim();
                cli.Telefono = DatosPedido.Remitente.Contacto.Telefono.Trim();
                cli.EMail = DatosPedido.Remitente.Contacto.Email.Trim();
                cli.LicenciaConduccion = string.Empty;
                cli.IdentificacionCliente = DatosPedido.Remitente.Id.Trim();
                cli.NombreCompañia = DatosPedido.Remitente.Nombre.NombreCia;

                gui.Cliente = cli;
                Destinatario des = new BRIDEVEL.Clases.Envios.Destinatarios.Destinatario();
                des.Apellido = DatosPedido.Destinatario.Nombre.Apellido.Trim();
                des.Nombre = DatosPedido.Destinatario.Nombre.Nombre.Trim();
                des.Ciudad = new Ciudad(DatosPedido.Destinatario.Contacto.Ciudad.Ciudad);
                des.CodigoPostal = DatosPedido.Destinatario.Contacto.CodigoPostal.Trim();
                des.NombreCompania = DatosPedido.Destinatario.Nombre.NombreCia.Trim();
                des.Direccion = DatosPedido.Destinatario.Contacto.Direccion.Trim();
                des.Telefono = DatosPedido.Destinatario.Contacto.Telefono.Trim();
                des.Identificacion = DatosPedido.Destinatario.Id.Trim();

                gui.Destinatario = des;
                gui.Contenido = DatosPedido.DescripcionContenido.Trim();
                gui.Observaciones = DatosPedido.Observaciones.Trim();
                gui.EntregaDomicilio = Convert.ToBoolean(DatosPedido.EsDomilicio);
                gui.AceptaPagoImpuestos = false;
                gui.ValorDeclarado = DatosPedido.ValorDeclarado;
                gui.ValorAsegurado = DatosPedido.ValorAsegurado;

                gui.Peso = DatosPedido.Peso;
                gui.Producto = new BRIDEVEL.Clases.Productos.Producto(DatosPedido.TipoProducto);
                gui.TipoEnvio = new BRIDEVEL.Clases.Productos.TipoEnvio(DatosPedido.TipoEnvio);
                gui.Fragil = Convert.ToBoolean(DatosPedido.EsFragil);
                gui.esCollect = Convert.ToBoolean(DatosPedido.EsPagoContraEntrega);
                // Every order created here is marked as Flybox and as not accepting tax payment,
                // whatever the request holds.
                gui.esFlybox = true;

                gui.LicenciaConduccion = string.Empty;
                gui.IdentificacionCliente = DatosPedido.Remitente.Id.Trim();

                // Real and volumetric weight are both set from the single request weight, the same
                // value passed to the liquidation.
                gui.PesoReal = DatosPedido.Peso;
                gui.PesoVolumetrico = DatosPedido.Peso;
                gui.Pedido1 = DatosPedido.Pedido;
                gui.Pedido2 = string.Empty;


                Pago pag = new Pago();
                pag.Oficina = gui.Oficina.Codigo;
                pag.FormaPago = DatosPedido.FormaPago;
                FormaPago fap = new FormaPago(DatosPedido.FormaPago);
                pag.NombreFormaPago = fap.Nombre;
                // The guide total is the liquidation value whose formula code matches the route's
                // pre-tax formula for the origin and destination countries, and the payment
                // carries the same amount.
                gui.ValorTotal = TraeValor(FormulasRuta.FormulaSinImpuestos(DatosPedido.Origen.Pais, DatosPedido.PaisDestino), datLiquidacion);
                pag.Valor = gui.ValorTotal;
                pag.Referencia = string.Empty;
                // The payment is marked invoiced unless the payment form is both credit and
                // corporate account; credit alone or corporate alone still counts as invoiced.
                pag.Facturado = !(fap.Credito && fap.CuentaCorporativa);

                // The payment is attached before the observation and the liquidation concepts; the
                // observation is added only when the trimmed text is not empty, under the guide's
                // initial state.
                gui.IncluirPago(pag);
                if (gui.Observaciones != "") gui.IncluirObservacion(gui.Estado, gui.Observaciones, DatosPedido.Usuario);

                // Every row of the liquidation table, including the one used for the total above,
                // becomes a concept of the guide under the guide's office code.
                foreach (DataRow fila in datLiquidacion.Rows)
                {
                    ConceptoLiquidacionGuia cg = new BRIDEVEL.Clases.Envios.ConceptoLiquidacionGuia();
                    cg.Oficina = gui.Oficina.Codigo;
                    cg.Concepto = Convert.ToInt32(fila["CODVALFOR"]);
                    cg.NombreConcepto = Convert.ToString(fila["NOMVALFOR"]);
                    cg.Valor = Convert.ToDouble(fila["VALOR"]);
                    gui.IncluirConceptoLiquidacion(cg);
                }
                gui.BonoEncuesta = string.Empty;

                gui.FechaUtilizado = System.DateTime.Now;
                gui.Usuario = DatosPedido.Usuario;

                // Adicionar stores the guide; Consecutivo and FechaRegistro are read only after
                // this call, for the response rows and the audit text.
                gui.Adicionar(null, false, "");




                // Success rows come in a fixed order, PEDIDO1, CONGUI, CODOFI and FECREGGUI, all
                // under TIPORESULTADO "Datos pedido".
                drwFila = datResultadoEstadoGuia.NewRow();
                drwFila["TIPORESULTADO"] = "Datos pedido";
                drwFila["CODIGORESULTADO"] = "PEDIDO1";
                drwFila["DESCRIPTIVORESULTADO"] = "Pedido";
                drwFila["VALORRESULTADO"] = gui.Pedido1;
                datResultadoEstadoGuia.Rows.Add(drwFila);

                drwFila = datResultadoEstadoGuia.NewRow();
                drwFila["TIPORESULTADO"] = "Datos pedido";
                drwFila["CODIGORESULTADO"] = "CONGUI";
                drwFila["DESCRIPTIVORESULTADO"] = "Consecutivo de guía";
                drwFila["VALORRESULTADO"] = gui.Consecutivo;
                datResultadoEstadoGuia.Rows.Add(drwFila);

                drwFila = datResultadoEstadoGuia.NewRow();
                drwFila["TIPORESULTADO"] = "Datos pedido";
                drwFila["CODIGORESULTADO"] = "CODOFI";
                drwFila["DESCRIPTIVORESULTADO"] = "Código oficina";
                drwFila["VALORRESULTADO"] = gui.Oficina.Codigo.ToString();
                datResultadoEstadoGuia.Rows.Add(drwFila);

                drwFila = datResultadoEstadoGuia.NewRow();
                drwFila["TIPORESULTADO"] = "Datos pedido";
                drwFila["CODIGORESULTADO"] = "FECREGGUI";
                drwFila["DESCRIPTIVORESULTADO"] = "Fecha registro guia";
                drwFila["VALORRESULTADO"] = gui.FechaRegistro.ToString();
                datResultadoEstadoGuia.Rows.Add(drwFila);

                DataSet dstResultado = new DataSet();
                dstResultado.Tables.Add(datResultadoEstadoGuia);

                // The audit entry is written after the guide is stored but still inside the try,
                // so an exception from it is reported as an error message even though Adicionar
                // has already completed.
                LogAuditoria log = new LogAuditoria();
                log.codigoOpcion = 0;
                log.CodUsuario = DatosPedido.Usuario;
                log.tipoOperacion = OperacionLog.INSERT;
                log.descripcion = "Q.Bien Código Nro." + gui.Consecutivo + " " + BRIDEVEL.Componentes.Logs.LogAuditoria.describirObjeto(gui) + BRIDEVEL.Componentes.Logs.LogAuditoria.describirObjeto(cli);
                log.registrar();

                return dstResultado;
            }
            catch (System.OverflowException ex)
            {
                // Conversions out of numeric range anywhere in the try end here, reported as code
                // 0002 with the exception text appended.
                drwFila = datResultadoEstadoGuia.NewRow();
                drwFila["TIPORESULTADO"] = "Mensajes";
                drwFila["CODIGORESULTADO"] = "0002";
                drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                drwFila["VALORRESULTADO"] = "El tipo de dato no es correcto. Verifique la consistencia de los datos suministrados. " + ex.Message;
                datResultadoEstadoGuia.Rows.Add(drwFila);
                System.Data.DataSet dstResultado_P = new System.Data.DataSet();
                dstResultado_P.Tables.Add(datResultadoEstadoGuia);
                return dstResultado_P;
            }
            catch (Exception ex)
            {
                // Called code can signal validation errors by throwing with the message "0004" or
                // "0005"; these two map to fixed texts, and any other exception becomes code 0003
                // with its message after a line break.
                if (ex.Message == "0004")
                {
                    drwFila = datResultadoEstadoGuia.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "0004";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de validacion";
                    drwFila["VALORRESULTADO"] = "No esta definido el codigo de seguridad para el cliente y el usuario seleccionado, o ya fue utilizado.";
                    datResultadoEstadoGuia.Rows.Add(drwFila);
                }
                else if (ex.Message == "0005")
                {
                    drwFila = datResultadoEstadoGuia.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "0005";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de validacion";
                    drwFila["VALORRESULTADO"] = "El cliente NO ha sido asignado al usuario seleccionado";
                    datResultadoEstadoGuia.Rows.Add(drwFila);
                }
                else
                {
                    drwFila = datResultadoEstadoGuia.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "0003";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    drwFila["VALORRESULTADO"] = "El registro de envio no se ha podido realizar. Verifique la consistencia de todos los datos suministrados. " + Environment.NewLine + ex.Message;
                    datResultadoEstadoGuia.Rows.Add(drwFila);
                }
                System.Data.DataSet dstResultado_P = new System.Data.DataSet();
                dstResultado_P.Tables.Add(datResultadoEstadoGuia);
                return dstResultado_P;
            }
        }

        /// <summary>
        /// Returns VALOR from the first row whose CODVALFOR equals the given code, e.g. code 7 with
        /// rows for 3 and 7 gives the value of the row with 7; Select returns an empty array when
        /// nothing matches, so GetValue(0) then throws IndexOutOfRangeException, which CrearPedido
        /// reports as code 0003.
        /// </summary>
        private static double TraeValor(int intCodigoFormula_p, System.Data.DataTable datFormulas_p)
        {
            return Convert.ToDouble(((System.Data.DataRow)(datFormulas_p.Select("CODVALFOR = " + intCodigoFormula_p)).GetValue(0))["VALOR"]);
        }

    }
}
