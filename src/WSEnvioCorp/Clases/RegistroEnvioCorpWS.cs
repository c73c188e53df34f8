/*
 * Registers a corporate shipment guide from a web-service request and reports every outcome as
 * rows of one four-column string table wrapped in a DataSet, rather than by throwing. CrearEnvio
 * first checks the discount bonus, that the insured value does not exceed the declared value, and
 * the route parameters. It then gets the priced liquidation and builds a Guia with sender,
 * recipient, payment, liquidation concepts and optional contents. It saves the guide, adds result
 * rows and writes an audit entry. TraeValor picks the total out of the liquidation by formula
 * code, and exceptions are turned into message rows by the two catch blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using BraneTro.Clases.Envios;
using BraneTro.Clases.Envios.Destinatarios;
using BraneTro.Clases.Administracion;
using BraneTro.Clases.Productos;
using BraneTro.Clases.FormulacionEnvio;
using BraneTro.Clases.Envios.Estados;
using BraneTro.Clases.Clientes;
using BraneTro.Clases.Pagos;



namespace BraneTro.Clases

{
    /// <summary>
    /// Stateless holder for the static CrearEnvio entry point; callers need no instance.
    /// </summary>
    public class RegistroEnvioCorpWS
    {
        #region "Constructores"
        /// <summary>
        /// Does nothing, because all work happens in static members.
        /// </summary>
        public RegistroEnvioCorpWS()
        { }
        #endregion

        #region "CrearGuias"
        /// <summary>
        /// Crear Envio corporativo
        /// </summary>
        public static System.Data.DataSet CrearEnvio(Clases.WS.WSEnvioCorp DatosEnvio)
        {

            // Holds the text of whichever early validation failed, so the error row below can show
            // it.
            String varMessage = "";

            DataTable tablaResultado;

            // Every row of the answer uses these four string columns. TIPORESULTADO groups them as
            // "Mensajes", "Datos liquidación", "Datos guía", "Datos envío" or "Codigo de Seguridad
            // vs Guia", so callers must read rows by group and code, not by position.
            tablaResultado = new DataTable("ResultadoRegistroEnvio");
            tablaResultado.Columns.Add("TIPORESULTADO", typeof(String));
            tablaResultado.Columns.Add("CODIGORESULTADO", typeof(String));
            tablaResultado.Columns.Add("DESCRIPTIVORESULTADO", typeof(String));
            tablaResultado.Columns.Add("VALORRESULTADO", typeof(String));
            DataRow filaGenerica;

            // Empty placeholders, replaced by the two tables returned from the liquidation
            // calculation.
            DataTable datLiquidacionMostrar, datLiquidacion;

            datLiquidacionMostrar = new DataTable("LiquidacionMostrar");
            datLiquidacion = new DataTable("Liquidacion");

            try
            {

                // Only PRCDESBON is ever put into this map here, holding the bonus discount
                // percentage or 0.
                System.Collections.IDictionary ColFormula = new Hashtable();

                /* BONO DE DESCUENTO */
                decimal prcDescuento = 0;

                // Generales
                Productos.TipoEnvio tipo_envio = new Clases.Productos.TipoEnvio(DatosEnvio.TipoEnvio);

                string mensaje = "";

                // A blank or whitespace-only bonus skips the check entirely. A non-blank one must
                // exist, or the method returns at once with the message that ExisteBono supplied.
                if( DatosEnvio.Bono != null && DatosEnvio.Bono.Trim().Length > 0 )
                {
                    if( !BraneTro.Clases.Envios.Guia.ExisteBono(DatosEnvio.Bono, out mensaje )) 
                    {
                        varMessage = mensaje;
                        // Early validation errors leave CODIGORESULTADO empty, unlike the coded
                        // errors 0002 to 0005 produced by the catch blocks.
                        filaGenerica = tablaResultado.NewRow();
                        filaGenerica["TIPORESULTADO"] = "Mensajes";
                        filaGenerica["CODIGORESULTADO"] = "";
                        filaGenerica["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                        filaGenerica["VALORRESULTADO"] = varMessage;
                        tablaResultado.Rows.Add(filaGenerica);
                        // Each exit builds a fresh DataSet around the same results table, so any
                        // rows already added travel with the error.
                        DataSet dsErrores = new DataSet();
                        dsErrores.Tables.Add(tablaResultado);
                        return dsErrores;
                    }

                }

                // Convert.ToInt32 throws if Usuario is not a valid integer. An out-of-range value
                // lands in the OverflowException catch with code 0002; any other failure gets the
                // generic error row.
                Clases.Seguridad.Usuario infoUsuario = new Clases.Seguridad.Usuario(Convert.ToInt32(DatosEnvio.Usuario));

                // Repeats the non-blank test so that the discount is read only for a bonus that
                // passed ExisteBono. Without a bonus prcDescuento stays 0.
                if (DatosEnvio.Bono != null && DatosEnvio.Bono.Trim().Length > 0)
                {
                    BonoDescuento bono = new BonoDescuento(DatosEnvio.Bono.Trim());
                    prcDescuento = bono.Porcentaje;

                }
                ColFormula.Add("PRCDESBON", prcDescuento);

                // Equal values are accepted; only a strictly larger insured value is rejected. For
                // example, insured 100 against declared 80 returns this error, and 80 against 80
                // continues.
                if (DatosEnvio.ValorAsegurado > DatosEnvio.ValorDeclarado)
                {
                    varMessage = "El valor asegurado no debe ser mayor al Valor Declarado Aduana Aduana. ";

                    filaGenerica = tablaResultado.NewRow();
                    filaGenerica["TIPORESULTADO"] = "Mensajes";
                    filaGenerica["CODIGORESULTADO"] = "";
                    filaGenerica["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    filaGenerica["VALORRESULTADO"] = varMessage;
                    tablaResultado.Rows.Add(filaGenerica);
                    DataSet dsErrores = new DataSet();
                    dsErrores.Tables.Add(tablaResultado);
                    return dsErrores;
                }
                // The route, product, shipment type and weight are checked before any pricing, so
                // an invalid combination never reaches CalcularLiquidacion.
                bool parametrosValidos = Preliquidacion.parametrosValidos(DatosEnvio.Origen.Ciudad, DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino, DatosEnvio.TipoProducto, DatosEnvio.TipoEnvio, DatosEnvio.Peso);
                if (!parametrosValidos) {
                    varMessage = "Los datos suministrados para Cotizar son inconsistentes, por favor verifique que correspondan a usuario, ruta y límites de peso. ";
                    filaGenerica = tablaResultado.NewRow();
                    filaGenerica["TIPORESULTADO"] = "Mensajes";
                    filaGenerica["CODIGORESULTADO"] = "";
                    filaGenerica["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    filaGenerica["VALORRESULTADO"] = varMessage;
                    tablaResultado.Rows.Add(filaGenerica);
                    DataSet dsErrores = new DataSet();
                    dsErrores.Tables.Add(tablaResultado);
                    return dsErrores;
                }

                /* CALCULAR LIQUIDACION DE GUIA */
                DataSet dsLiquidacion = new DataSet("dsLiquidacion");

                // Booleans are passed as sbyte 1 or 0, and a null bonus as an empty string. The
                // last four arguments are fixed zero or empty values on this path.
                dsLiquidacion = Liquidacion.CalcularLiquidacion(

                    DatosEnvio.Oficina,
                    DatosEnvio.Origen.Ciudad,
                    DatosEnvio.Origen.Pais,
                    DatosEnvio.PaisDestino,
                    DatosEnvio.TipoProducto,
                    DatosEnvio.TipoEnvio,
                    Convert.ToDouble(DatosEnvio.Peso),
                    Convert.ToDouble(DatosEnvio.ValorDeclarado),
                    Convert.ToDouble(DatosEnvio.ValorAsegurado),
                    DatosEnvio.EsDomilicio ? (sbyte)1 : (sbyte)0,
                    DatosEnvio.Bono == null ? string.Empty : DatosEnvio.Bono,
                    DatosEnvio.EsCollect ? (sbyte)1 : (sbyte)0,
                    Convert.ToDouble(0),
                    0,
                    0,
                    ""

                );

                // Index 1 is taken as the full list of liquidation concepts and index 0 as the
                // subset shown to the caller. If fewer than two tables come back, indexing throws
                // and the generic error row is returned.
                datLiquidacion = dsLiquidacion.Tables[1];
                datLiquidacionMostrar = dsLiquidacion.Tables[0];


                // Liquidation rows are added before the guide is saved, so if saving later fails,
                // they are returned together with the error message.
                foreach (DataRow filCalculos_l in datLiquidacionMostrar.Rows)
                {
                    filaGenerica = tablaResultado.NewRow();
                    filaGenerica["TIPORESULTADO"] = "Datos liquidación";
                    filaGenerica["CODIGORESULTADO"] = filCalculos_l["CODVALFOR"];
                    filaGenerica["DESCRIPTIVORESULTADO"] = filCalculos_l["NOMVALFOR"];
                    filaGenerica["VALORRESULTADO"] = filCalculos_l["VALOR"];
                    tablaResultado.Rows.Add(filaGenerica);
                }

                // The guide starts in the initial state. That same state object is used later when
                // attaching the observation.
                Clases.Envios.Guia Guia = new Clases.Envios.Guia();
                Guia.Estado = Clases.Envios.Estados.EstadoGuia.EstadoInicial();
                Guia.Oficina = new Clases.Administracion.Oficina(DatosEnvio.Oficina);

                Clases.Clientes.Cliente cliente;

                // Tries to load an existing client by surname, name and phone. If that throws, for
                // any reason, a blank client is used instead.
                try
                {
                    cliente = new Clases.Clientes.Cliente(DatosEnvio.Remitente.Nombre.Apellido.Trim(), DatosEnvio.Remitente.Nombre.Nombre.Trim(), DatosEnvio.Remitente.Contacto.Telefono.Trim());
                }
                catch {
                    cliente = new Clases.Clientes.Cliente();
                }

                // The fields are overwritten from the request whether or not a client was found. A
                // null name part also throws again here and reaches the outer catch.
                cliente.Apellido = DatosEnvio.Remitente.Nombre.Apellido.Trim();
                cliente.Nombre = DatosEnvio.Remitente.Nombre.Nombre.Trim();
                // The sender's city name is uppercased before the Ciudad lookup; the recipient's
                // city below is passed as received.
                cliente.Ciudad = new Clases.Administracion.Ciudad(DatosEnvio.Remitente.Contacto.Ciudad.Ciudad.ToUpper());
                cliente.CodigoPostal = DatosEnvio.Remitente.Contacto.CodigoPostal.Trim();
                cliente.Direccion = DatosEnvio.Remitente.Contacto.Direccion.Trim();
                cliente.Telefono = DatosEnvio.Remitente.Contacto.Telefono.Trim();
                cliente.EMail = DatosEnvio.Remitente.Contacto.Email.Trim();
                cliente.LicenciaConduccion = DatosEnvio.Remitente.Conduccion.Trim();
                cliente.IdentificacionCliente = DatosEnvio.Remitente.Id.Trim();
                cliente.NombreCompañia = DatosEnvio.Remitente.Nombre.NombreCia;
                // The birthday is set only when both day and month are non-zero. The year 2000 is
                // a leap year, so 29 February is accepted, while an impossible day or month throws
                // and produces the generic error row.
                if (!DatosEnvio.Remitente.DiaCumple.Equals(0) && !DatosEnvio.Remitente.MesCumple.Equals(0))
                    cliente.FechaCumpleanos = new DateTime(2000, DatosEnvio.Remitente.MesCumple, DatosEnvio.Remitente.DiaCumple);

                Guia.Cliente = cliente;

                // The recipient is always a new object built purely from the request, with no
                // lookup of an existing record.
                Destinatario destinatario = new Destinatario();
                destinatario.Apellido = DatosEnvio.Destinatario.Nombre.Apellido.Trim();
                destinatario.Nombre = DatosEnvio.Destinatario.Nombre.Nombre.Trim();
                destinatario.Ciudad = new Clases.Administracion.Ciudad(DatosEnvio.Destinatario.Contacto.Ciudad.Ciudad);
                destinatario.CodigoPostal = DatosEnvio.Destinatario.Contacto.CodigoPostal.Trim();
                destinatario.NombreCompania = DatosEnvio.Destinatario.Nombre.NombreCia.Trim();
                destinatario.Direccion = DatosEnvio.Destinatario.Contacto.Direccion.Trim();
                destinatario.Telefono = DatosEnvio.Destinatario.Contacto.Telefono.Trim();
                destinatario.Identificacion = DatosEnvio.Destinatario.Id.Trim();

                Guia.Destinatario = destinatario;

                // Trim calls here and above throw on null strings in the request, which ends in
                // the generic error row.
                Guia.Contenido = DatosEnvio.DescripcionContenido.Trim();
                Guia.Observaciones = DatosEnvio.Observaciones.Trim();
                Guia.EntregaDomicilio = Convert.ToBoolean(DatosEnvio.EsDomilicio);
                Guia.AceptaPagoImpuestos = Convert.ToBoolean(DatosEnvio.TaxesOrigen);
                Guia.ValorDeclarado = DatosEnvio.ValorDeclarado;
                Guia.ValorAsegurado = DatosEnvio.ValorAsegurado;
                Guia.Peso = DatosEnvio.Peso;

                Guia.Producto = new Clases.Productos.Producto(DatosEnvio.TipoProducto);
                Guia.TipoEnvio = new Clases.Productos.TipoEnvio(DatosEnvio.TipoEnvio);

                Guia.Fragil = Convert.ToBoolean(DatosEnvio.EsFragil);
                Guia.esCollect = Convert.ToBoolean(DatosEnvio.EsCollect);
                // This web-service path always flags the guide with esSoltalix.
                Guia.esSoltalix = true;
                Guia.LicenciaConduccion = DatosEnvio.Remitente.Conduccion.Trim();
                Guia.IdentificacionCliente = DatosEnvio.Remitente.Id.Trim();
                // Real and volumetric weight are both set to the single declared weight; no
                // separate volumetric calculation happens here.
                Guia.PesoReal = DatosEnvio.Peso;
                Guia.PesoVolumetrico = DatosEnvio.Peso;

                // The payment takes its office from the guide, so Guia.Oficina must be set before
                // this point.
                Clases.Envios.Pago Pago = new Clases.Envios.Pago();
                Pago.Oficina = Guia.Oficina.Codigo;
                Pago.FormaPago = DatosEnvio.FormaPago;

                FormaPago formapago = new FormaPago(DatosEnvio.FormaPago);
                Pago.NombreFormaPago = formapago.Nombre;

                // The route decides which formula code holds the total, and TaxesOrigen chooses
                // between the taxes-included and taxes-excluded formula.
                if (Convert.ToBoolean(DatosEnvio.TaxesOrigen))
                    //Se adiciona esta línea en caso que el pago de los impuestos lo asuma el remitente
                    Guia.ValorTotal = TraeValor(FormulasRuta.FormulaConImpuestos(DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino), datLiquidacion);
                else
                    //Se adiciona esta línea en caso que el pago de los impuestos lo asume el destinatario
                    Guia.ValorTotal = TraeValor(FormulasRuta.FormulaSinImpuestos(DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino), datLiquidacion);
                // The payment amount always equals the guide total chosen above.
                Pago.Valor = Guia.ValorTotal;

                // A reference is stored only when the payment method requires one; otherwise it is
                // forced to empty, even if the request carried one.
                if (formapago.RequiereReferencia)
                {
                    Pago.Referencia = DatosEnvio.Referencia;
                }
                else
                {
                    Pago.Referencia = "";
                }
                // Facturado is false only when the payment method is both credit and a corporate
                // account. Every other combination marks the payment as invoiced.
                Pago.Facturado = (formapago.Credito && formapago.CuentaCorporativa) ? false : true;
                Guia.IncluirPago(Pago);

                // An observation entry is recorded only for non-empty observations, tied to the
                // guide's initial state and the requesting user.
                if (Guia.Observaciones != "")
                    Guia.IncluirObservacion(Guia.Estado, Guia.Observaciones, DatosEnvio.Usuario);

                // Every concept from the full liquidation table is stored on the guide, not just
                // the displayed subset. Convert throws if CODVALFOR or VALOR is DBNull or not
                // numeric.
                foreach (DataRow valor in datLiquidacion.Rows)
                {
                    BraneTro.Clases.Envios.ConceptoLiquidacionGuia concepto = new BraneTro.Clases.Envios.ConceptoLiquidacionGuia();
                    concepto.Oficina = Guia.Oficina.Codigo;
                    concepto.Concepto = Convert.ToInt32(valor["CODVALFOR"]);
                    concepto.NombreConcepto = Convert.ToString(valor["NOMVALFOR"]);
                    concepto.Valor = Convert.ToDouble(valor["VALOR"]);
                    Guia.IncluirConceptoLiquidacion(concepto);
                }

                // The bonus is copied as received, including null when none was sent.
                Guia.BonoEncuesta = DatosEnvio.Bono;

                // Contents are attached only when the array is non-null and non-empty. Otherwise
                // ContenidoGuia keeps whatever the new Guia had.
                if (DatosEnvio.Contenido != null )
                {
                    if( DatosEnvio.Contenido.Length != 0)
                    { 
                    ContenidoData datos = new ContenidoData();
                    foreach (BraneTro.Clases.WS.TipoContenidoItemContenidoCorp contenido in DatosEnvio.Contenido)
                    {
                        DataRow drContenido = datos.Tables["CONTENIDO"].NewRow();
                        // Each content line gets a new GUID as its ID, so repeated products stay
                        // separate rows.
                        drContenido["ID"] = Guid.NewGuid().ToString();
                        drContenido["PRODUCTO"] = contenido.Producto;
                        drContenido["CANTIDAD"] = Convert.ToDecimal(contenido.Cantidad);
                        drContenido["VALOR_UNITARIO"] = contenido.ValorUnitario;
                        // Line total is quantity times unit price. For example, quantity 3 at
                        // 12.50 gives 37.50.
                        drContenido["VALOR_TOTAL"] = Convert.ToDecimal(contenido.Cantidad) * contenido.ValorUnitario;
                        datos.addContenido(drContenido);
                    }

                    Guia.ContenidoGuia = new Clases.Administracion.Contenido(datos);
                    } 
                }

                // A null Seguridad block in the request throws here and produces the generic error
                // row.
                Guia.CodigoSeguridad = DatosEnvio.Seguridad.CodigoBarrasSeguridad;
                // The moment of use is the server's local time at registration.
                Guia.FechaUtilizado = System.DateTime.Now;
                Guia.Usuario = DatosEnvio.Usuario;

                // Saves the guide. The result rows below read Consecutivo and FechaRegistro from
                // the guide after this call.
                Guia.Adicionar(null, false, "");

                // The "Datos guía" rows echo the saved guide back to the caller, one field per
                // row, identified by CODIGORESULTADO.
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "CONGUI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Consecutivo de guía";
                filaGenerica["VALORRESULTADO"] = Guia.Consecutivo;
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "CODOFI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Código oficina";
                filaGenerica["VALORRESULTADO"] = Guia.Oficina.Codigo.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "FECREGGUI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Fecha registro guia";
                // ToString formats the date with the server's current culture.
                filaGenerica["VALORRESULTADO"] = Guia.FechaRegistro.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "APECLI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Apellidos remitente";
                filaGenerica["VALORRESULTADO"] = Guia.Cliente.Apellido;
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "NOMCLI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Nombres remitente";
                filaGenerica["VALORRESULTADO"] = Guia.Cliente.Nombre;
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "APEDES";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Apellidos destinatario";
                filaGenerica["VALORRESULTADO"] = Guia.Destinatario.Apellido;
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "NOMDES";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Nombres destinatario";
                filaGenerica["VALORRESULTADO"] = Guia.Destinatario.Nombre;
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "DIRCLI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Dirección remitente";
                filaGenerica["VALORRESULTADO"] = Guia.Cliente.Direccion;
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "DIRDES";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Dirección destinatario";
                filaGenerica["VALORRESULTADO"] = Guia.Destinatario.Direccion;
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "CODCIUCLI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Ciudad origen";
                // City code, department and country are read from the Ciudad objects built from
                // the request city names.
                filaGenerica["VALORRESULTADO"] = Guia.Cliente.Ciudad.Codigo.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "CODCIUDES";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Ciudad destino";
                filaGenerica["VALORRESULTADO"] = Guia.Destinatario.Ciudad.Codigo.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "CODDEPCLI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Depto origen";
                filaGenerica["VALORRESULTADO"] = Guia.Cliente.Ciudad.Departamento.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "CODDEPDES";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Depto destino";
                filaGenerica["VALORRESULTADO"] = Guia.Destinatario.Ciudad.Departamento.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "ZIPCODCLI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Código postal remitente";
                filaGenerica["VALORRESULTADO"] = Guia.Cliente.CodigoPostal.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "CODPAIDES";
                filaGenerica["DESCRIPTIVORESULTADO"] = "País destino";
                filaGenerica["VALORRESULTADO"] = Guia.Destinatario.Ciudad.Pais.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "TELCLI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Teléfono remitente";
                filaGenerica["VALORRESULTADO"] = Guia.Cliente.Telefono.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "TELDES";
                filaGenerica["DESCRIPTIVORESULTADO"] = "teléfono destinatario";
                filaGenerica["VALORRESULTADO"] = Guia.Destinatario.Telefono.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "DESCON";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Descrición de contenido";
                filaGenerica["VALORRESULTADO"] = Guia.Contenido.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos guía";
                filaGenerica["CODIGORESULTADO"] = "OBSGEN";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Observaciones/Observaciones";
                filaGenerica["VALORRESULTADO"] = Guia.Observaciones.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                // Flags in the "Datos envío" group are reported as "Si" or "No" rather than as
                // booleans.
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos envío";
                filaGenerica["CODIGORESULTADO"] = "INDENTDOM";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Entrega a domicilio";
                if (Guia.EntregaDomicilio)
                {
                    filaGenerica["VALORRESULTADO"] = "Si";
                }
                else
                {
                    filaGenerica["VALORRESULTADO"] = "No";
                }
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos envío";
                filaGenerica["CODIGORESULTADO"] = "INDACESEG";
                filaGenerica["DESCRIPTIVORESULTADO"] = "aceptación de seguro";
                // The INDACESEG row reports AceptaPagoImpuestos, which was set from TaxesOrigen.
                if (Guia.AceptaPagoImpuestos)
                {
                    filaGenerica["VALORRESULTADO"] = "Si";
                }
                else
                {
                    filaGenerica["VALORRESULTADO"] = "No";
                }
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos envío";
                filaGenerica["CODIGORESULTADO"] = "VALASE";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Valor asegurado";
                filaGenerica["VALORRESULTADO"] = Guia.ValorAsegurado.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos envío";
                filaGenerica["CODIGORESULTADO"] = "VALDEC";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Valor declarado";
                filaGenerica["VALORRESULTADO"] = Guia.ValorDeclarado.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos envío";
                filaGenerica["CODIGORESULTADO"] = "CODFORPAG";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Forma de pago";
                // This reports the code from the loaded FormaPago object, not the raw request
                // value.
                filaGenerica["VALORRESULTADO"] = formapago.Codigo.ToString();
                tablaResultado.Rows.Add(filaGenerica);
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Datos envío";
                filaGenerica["CODIGORESULTADO"] = "PESPAQ";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Peso";
                filaGenerica["VALORRESULTADO"] = Guia.Peso.ToString();
                tablaResultado.Rows.Add(filaGenerica);

                // The security group repeats the office and consecutive number, so these rows can
                // be read on their own.
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Codigo de Seguridad vs Guia";
                filaGenerica["CODIGORESULTADO"] = "CODSEG";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Codigo seguridad";
                filaGenerica["VALORRESULTADO"] = Guia.CodigoSeguridad;
                tablaResultado.Rows.Add(filaGenerica);

                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Codigo de Seguridad vs Guia";
                filaGenerica["CODIGORESULTADO"] = "FECCREACION";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Fecha de creacion";
                // A DateTime is stored into the string column, so the DataRow converts it to text.
                filaGenerica["VALORRESULTADO"] = Guia.FechaRegistro;
                tablaResultado.Rows.Add(filaGenerica);

                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Codigo de Seguridad vs Guia";
                filaGenerica["CODIGORESULTADO"] = "FECUTILIZADO";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Fecha de en que se utilizo";
                filaGenerica["VALORRESULTADO"] = Guia.FechaUtilizado;
                tablaResultado.Rows.Add(filaGenerica);

                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Codigo de Seguridad vs Guia";
                filaGenerica["CODIGORESULTADO"] = "CODOFI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Código oficina";
                filaGenerica["VALORRESULTADO"] = Guia.Oficina.Codigo.ToString();
                tablaResultado.Rows.Add(filaGenerica);

                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Codigo de Seguridad vs Guia";
                filaGenerica["CODIGORESULTADO"] = "CONGUI";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Consecutivo de guía";
                filaGenerica["VALORRESULTADO"] = Guia.Consecutivo;
                tablaResultado.Rows.Add(filaGenerica);

                // Success is signalled by a "Mensajes" row with code 0000 and an empty value. This
                // row is added only after the guide is saved.
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Mensajes";
                filaGenerica["CODIGORESULTADO"] = "0000";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Proceso Exitoso";
                filaGenerica["VALORRESULTADO"] = string.Empty;
                tablaResultado.Rows.Add(filaGenerica);

                // The results table is attached to the returned DataSet before auditing, so an
                // audit failure reaches the generic catch after the guide is already saved.
                DataSet datosEnvio = new DataSet();
                datosEnvio.Tables.Add(tablaResultado);


                // The audit entry records an insert by the requesting user. Its description joins
                // the consecutive number with text descriptions of the guide and the client.
                BRIDEVEL.Componentes.Logs.LogAuditoria logAuditoria = new BRIDEVEL.Componentes.Logs.LogAuditoria();
                logAuditoria.codigoOpcion = 0;
                logAuditoria.CodUsuario = DatosEnvio.Usuario;
                logAuditoria.tipoOperacion = BRIDEVEL.Componentes.Logs.OperacionLog.INSERT;
                logAuditoria.descripcion = "Código Nro." + Guia.Consecutivo + " " + BRIDEVEL.Componentes.Logs.LogAuditoria.describirObjeto(Guia) +
                                             BRIDEVEL.Componentes.Logs.LogAuditoria.describirObjeto(cliente);
                logAuditoria.registrar();

                return datosEnvio;

            }
            catch (OverflowException ex)
            {
                // Overflow from any conversion in the try block is reported as code 0002, with the
                // exception text appended.
                filaGenerica = tablaResultado.NewRow();
                filaGenerica["TIPORESULTADO"] = "Mensajes";
                filaGenerica["CODIGORESULTADO"] = "0002";
                filaGenerica["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                filaGenerica["VALORRESULTADO"] = "El tipo de dato no es correcto. Verifique la consistencia de los datos suministrados. " + ex.Message;
                tablaResultado.Rows.Add(filaGenerica);
                DataSet dsErrores = new DataSet();
                dsErrores.Tables.Add(tablaResultado);
                return dsErrores;
            }
            catch (Exception exx)
            {
                // Exceptions whose message is exactly "0004" or "0005" are treated as validation
                // codes and replaced by fixed explanatory texts. Any other message falls through
                // to the generic branch.
                if (exx.Message == "0004")
                {
                    filaGenerica = tablaResultado.NewRow();
                    filaGenerica["TIPORESULTADO"] = "Mensajes";
                    filaGenerica["CODIGORESULTADO"] = "0004";
                    filaGenerica["DESCRIPTIVORESULTADO"] = "Mensaje de validacion";
                    filaGenerica["VALORRESULTADO"] = "No esta definido el codigo de seguridad para el cliente y el usuario seleccionado, o ya fue utilizado.";
                    tablaResultado.Rows.Add(filaGenerica);
                }
                else if (exx.Message == "0005")
                {
                    filaGenerica = tablaResultado.NewRow();
                    filaGenerica["TIPORESULTADO"] = "Mensajes";
                    filaGenerica["CODIGORESULTADO"] = "0005";
                    filaGenerica["DESCRIPTIVORESULTADO"] = "Mensaje de validacion";
                    filaGenerica["VALORRESULTADO"] = "El cliente NO ha sido asignado al usuario seleccionado";
                    tablaResultado.Rows.Add(filaGenerica);
                }
                else
                {
                    // The generic branch appends the original exception message after a newline,
                    // so the caller sees the underlying cause.
                    filaGenerica = tablaResultado.NewRow();
                    filaGenerica["TIPORESULTADO"] = "Mensajes";
                    filaGenerica["CODIGORESULTADO"] = "..0003";
                    filaGenerica["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    filaGenerica["VALORRESULTADO"] = "El registro de envio no se ha podido realizar. Verifique la consistencia de todos los datos suministrados. " + System.Environment.NewLine + exx.Message;
                    tablaResultado.Rows.Add(filaGenerica);
                }
                // Every path through this catch returns data instead of rethrowing, so callers
                // must inspect the rows to detect failure.
                DataSet dsErrores = new DataSet();
                dsErrores.Tables.Add(tablaResultado);
                return dsErrores;
            }

        }

        #endregion

        /// <summary>
        /// Returns the VALOR of the first row whose CODVALFOR equals the given formula code. For
        /// example, code 12 selects the row with CODVALFOR 12. With no matching row, fila[0] throws
        /// IndexOutOfRangeException, which CrearEnvio reports as a generic error.
        /// </summary>
        private static double TraeValor(int intCodigoFormula_p, DataTable datFormulas_p)
        {
            // The integer is appended directly into the filter expression, so the comparison is
            // numeric and needs no quoting.
            DataRow[] fila = datFormulas_p.Select("CODVALFOR = " + intCodigoFormula_p);
            return Convert.ToDouble(fila[0]["VALOR"]);
        }

    }
}
