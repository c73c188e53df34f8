/*
 * Registers a shipment guide from a corporate web-service request and reports every outcome as
 * rows of one four-column result table. CrearEnvio checks the bono, the insured against the
 * declared value and the route and weight parameters, in that order, and returns early with a
 * message row on the first failure. It then prices the route through
 * Liquidacion.CalcularLiquidacion and builds an Envios.Guia with sender, recipient, payment,
 * liquidation concepts and optional content lines. After calling Adicionar it echoes the guide's
 * data back. TraeValor picks the total for the guide out of the liquidation table by formula code.
 */
#region "Directivas"
using System;
using System.Collections.Generic;
using System.Data;
using System.Security;
using System.Security.Cryptography;
using BRIDEVEL.Clases.WS;
#endregion

/// <summary>
/// Clase para centralizar las operaciones de negocio para la creación de guías
/// </summary>
/// <remarks>BRIDEVEL.Clases.RegistroEnvio</remarks>
namespace BRIDEVEL.Clases
{
    /// <summary>
    /// Clase
    /// </summary>
    public class RegistroEnvioCorpWS
    {
        /// <summary>
        /// Holds no state: CrearEnvio and TraeValor are static, so callers never need an instance.
        /// </summary>
        public RegistroEnvioCorpWS()
        {
        }

        #region "Acciones Asociadas"

        /// <summary>
        /// Método para la creación de envíos mediante WebService
        /// </summary>
        /// <param name="DatosEnvio">Se le pasa lógica</param>
        /// <returns>Se obtiene un dataset con la respuesta obtenida</returns>
        public static DataSet CrearEnvio(WSEnvioCorp DatosEnvio)
        {
            // Filled only on the invalid-bono path, where it carries the text that ExisteBono
            // hands back through its out parameter.
            string Mensaje = "";
            DataTable tdtbResultado;

            DataRow drwFila;
            DataSet dstResultado;
            // Starts as an empty table and is replaced by table 1 of the liquidation result. The
            // concept loop and TraeValor both read it, so it must be assigned before either runs.
            DataTable datLiquidacion = new DataTable("Liquidacion"); //DataTable devuelto a la aplicación que contiene los datos de la liquidación

            // Every outcome, success or failure, is returned as a new DataSet holding only this
            // table. Callers read TIPORESULTADO to group rows, and a "Mensajes" row to learn the
            // result code.
            tdtbResultado = new DataTable("ResultadoRegistroEnvio");
            new DataSet("dsLiquidacion");
            new DataTable("LiquidacionMostrar");

            // All four columns are strings, so numeric and date values stored in them later reach
            // the caller as text.
            tdtbResultado.Columns.Add("TIPORESULTADO", typeof(string));
            tdtbResultado.Columns.Add("CODIGORESULTADO", typeof(string));
            tdtbResultado.Columns.Add("DESCRIPTIVORESULTADO", typeof(string));
            tdtbResultado.Columns.Add("VALORRESULTADO", typeof(string));

            try
            {
                System.Collections.IDictionary idiBonoDescuento = new System.Collections.Hashtable();
                decimal decPorcentajeBono = 0;
                Productos.TipoEnvio objTipoEnvio = new Productos.TipoEnvio(DatosEnvio.TipoEnvio);

                //Valida que exista el bono
                String nombreUsuario;
                // Short-circuit order matters here: ExisteBono is called only when Bono is
                // non-null and not blank after trimming. A missing or blank bono skips this check
                // and also the discount lookup below.
                if (DatosEnvio.Bono != null && DatosEnvio.Bono.Trim().Length > 0 && !Envios.Guia.ExisteBono(DatosEnvio.Bono, out nombreUsuario))
                {
                    Mensaje = nombreUsuario;

                    // Validation failures use an empty CODIGORESULTADO, unlike the coded results
                    // ("0000", "0002" to "0005") produced further down. Callers that test only the
                    // code cannot tell these cases apart.
                    drwFila = tdtbResultado.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    drwFila["VALORRESULTADO"] = Mensaje;
                    tdtbResultado.Rows.Add(drwFila);

                    dstResultado = new DataSet();
                    dstResultado.Tables.Add(tdtbResultado);

                    return dstResultado;
                }

                //Obtiene el usuario
                new Seguridad.Usuario(Convert.ToInt32(DatosEnvio.Usuario));

                // Si el bono existe calcula el porcentaje de descuento
                if (DatosEnvio.Bono != null && DatosEnvio.Bono.Trim().Length > 0)
                {
                    // The bono is trimmed before the lookup, and the same non-blank condition as
                    // the check above guards it, so only a bono that passed ExisteBono reaches
                    // here. Without a bono the percentage stays 0.
                    Administracion.BonoDescuento objBono = new Administracion.BonoDescuento(DatosEnvio.Bono.Trim());
                    decPorcentajeBono = objBono.Porcentaje;
                }

                idiBonoDescuento.Add("PRCDESBON", decPorcentajeBono);

                // Equal values pass; only a strictly larger insured value is rejected. For
                // example, declared 100 with insured 150 returns the error row, while 100 with 100
                // continues.
                if (DatosEnvio.ValorAsegurado > DatosEnvio.ValorDeclarado)
                {
                    drwFila = tdtbResultado.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    drwFila["VALORRESULTADO"] = "El valor asegurado no debe ser mayor al Valor Declarado Aduana Aduana. ";
                    tdtbResultado.Rows.Add(drwFila);

                    dstResultado = new DataSet();
                    dstResultado.Tables.Add(tdtbResultado);

                    return dstResultado;
                }

                // Route, product, shipment type and weight are checked before any pricing, so
                // CalcularLiquidacion is never called with a combination this check rejects.
                if (!Preliquidacion.parametrosValidos(
                    DatosEnvio.Origen.Ciudad,
                    DatosEnvio.Origen.Pais,
                    DatosEnvio.PaisDestino,
                    DatosEnvio.TipoProducto,
                    DatosEnvio.TipoEnvio,
                    DatosEnvio.Peso))
                {
                    drwFila = tdtbResultado.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    drwFila["VALORRESULTADO"] = "Los datos suministrados para Cotizar son inconsistentes, por favor verifique que correspondan a usuario, ruta y límites de peso. ";
                    tdtbResultado.Rows.Add(drwFila);

                    dstResultado = new DataSet();
                    dstResultado.Tables.Add(tdtbResultado);

                    return dstResultado;
                }

                // Booleans are passed as sbyte 1 or 0, a null bono becomes an empty string, and
                // the last two arguments are always zero. Weight and values are converted to
                // double, so out-of-range values can raise the OverflowException handled below.
                DataSet dstResultadoLiquidacion = Liquidacion.CalcularLiquidacion(
                        DatosEnvio.Oficina,
                        DatosEnvio.Origen.Ciudad,
                        DatosEnvio.Origen.Pais,
                        DatosEnvio.PaisDestino,
                        DatosEnvio.TipoProducto,
                        DatosEnvio.TipoEnvio,
                        Convert.ToDouble(DatosEnvio.Peso),
                        Convert.ToDouble(DatosEnvio.ValorDeclarado),
                        Convert.ToDouble(DatosEnvio.ValorAsegurado),
                        (sbyte)(DatosEnvio.EsDomilicio ? 1 : 0),
                        DatosEnvio.Bono == null ? string.Empty : DatosEnvio.Bono,
                        (sbyte)(DatosEnvio.EsCollect ? 1 : 0),
                        Convert.ToDouble(0),
                        0);

                // Table 0 is copied to the caller as "Datos liquidación" rows, and table 1 feeds
                // the guide's concepts and total. Both must expose CODVALFOR, NOMVALFOR and VALOR,
                // because the code reads those columns by name from each.
                datLiquidacion = dstResultadoLiquidacion.Tables[1];

                foreach (DataRow drwItem in dstResultadoLiquidacion.Tables[0].Rows)
                {
                    drwFila = tdtbResultado.NewRow();
                    drwFila["TIPORESULTADO"] = "Datos liquidación";
                    drwFila["CODIGORESULTADO"] = drwItem["CODVALFOR"];
                    drwFila["DESCRIPTIVORESULTADO"] = drwItem["NOMVALFOR"];
                    drwFila["VALORRESULTADO"] = drwItem["VALOR"];
                    tdtbResultado.Rows.Add(drwFila);
                }

                Envios.Guia objGuia = new Envios.Guia();

                // The initial state set here is also the state passed to IncluirObservacion, so it
                // has to be assigned before that call.
                objGuia.Estado = Envios.Estados.EstadoGuia.EstadoInicial();
                objGuia.Oficina = new Administracion.Oficina(DatosEnvio.Oficina);

                Clientes.Cliente objRem;
                try
                {
                    // Tries to load an existing sender by last name, first name and phone, all
                    // trimmed. If that constructor throws for any reason, a blank Cliente is used
                    // instead. In both cases every field below overwrites what was loaded.
                    objRem = new Clientes.Cliente(DatosEnvio.Remitente.Nombre.Apellido.Trim(), DatosEnvio.Remitente.Nombre.Nombre.Trim(), DatosEnvio.Remitente.Contacto.Telefono.Trim());
                }
                catch
                {
                    objRem = new Clientes.Cliente();
                }

                objRem.Apellido = DatosEnvio.Remitente.Nombre.Apellido.Trim();
                objRem.Nombre = DatosEnvio.Remitente.Nombre.Nombre.Trim();
                // Only the origin city name is uppercased before the Ciudad lookup. The
                // recipient's city below is passed as received.
                objRem.Ciudad = new Administracion.Ciudad(DatosEnvio.Remitente.Contacto.Ciudad.Ciudad.ToUpper());
                objRem.CodigoPostal = DatosEnvio.Remitente.Contacto.CodigoPostal.Trim();
                objRem.Direccion = DatosEnvio.Remitente.Contacto.Direccion.Trim();
                objRem.Telefono = DatosEnvio.Remitente.Contacto.Telefono.Trim();
                objRem.EMail = DatosEnvio.Remitente.Contacto.Email.Trim();
                objRem.LicenciaConduccion = DatosEnvio.Remitente.Conduccion.Trim();
                objRem.IdentificacionCliente = DatosEnvio.Remitente.Id.Trim();
                objRem.NombreCompañia = DatosEnvio.Remitente.Nombre.NombreCia;

                // Both day and month must be non-zero to set a birthday. Year 2000 is a leap year,
                // so 29 February is accepted. An impossible day or month, such as month 13, makes
                // the DateTime constructor throw, and the general catch turns that into result
                // "0003".
                if (!DatosEnvio.Remitente.DiaCumple.Equals(0) && !DatosEnvio.Remitente.MesCumple.Equals(0))
                {
                    objRem.FechaCumpleanos = new DateTime(2000, DatosEnvio.Remitente.MesCumple, DatosEnvio.Remitente.DiaCumple);
                }

                objGuia.Cliente = objRem;

                // Unlike the sender, the recipient is always a new object and is never looked up
                // first.
                Envios.Destinatarios.Destinatario objDest = new Envios.Destinatarios.Destinatario();

                objDest.Apellido = DatosEnvio.Destinatario.Nombre.Apellido.Trim();
                objDest.Nombre = DatosEnvio.Destinatario.Nombre.Nombre.Trim();
                objDest.Ciudad = new Administracion.Ciudad(DatosEnvio.Destinatario.Contacto.Ciudad.Ciudad);
                objDest.CodigoPostal = DatosEnvio.Destinatario.Contacto.CodigoPostal.Trim();
                objDest.NombreCompania = DatosEnvio.Destinatario.Nombre.NombreCia.Trim();
                objDest.Direccion = DatosEnvio.Destinatario.Contacto.Direccion.Trim();
                objDest.Telefono = DatosEnvio.Destinatario.Contacto.Telefono.Trim();
                objDest.Identificacion = DatosEnvio.Destinatario.Id.Trim();

                objGuia.Destinatario = objDest;
                // Observaciones is stored trimmed, so a value made only of spaces becomes empty
                // and later skips IncluirObservacion.
                objGuia.Contenido = DatosEnvio.DescripcionContenido.Trim();
                objGuia.Observaciones = DatosEnvio.Observaciones.Trim();
                objGuia.EntregaDomicilio = Convert.ToBoolean(DatosEnvio.EsDomilicio);
                objGuia.AceptaPagoImpuestos = Convert.ToBoolean(DatosEnvio.TaxesOrigen);
                objGuia.ValorDeclarado = DatosEnvio.ValorDeclarado;
                objGuia.ValorAsegurado = DatosEnvio.ValorAsegurado;
                objGuia.Peso = DatosEnvio.Peso;
                objGuia.Producto = new Productos.Producto(DatosEnvio.TipoProducto);
                objGuia.TipoEnvio = new Productos.TipoEnvio(DatosEnvio.TipoEnvio);
                objGuia.Fragil = Convert.ToBoolean(DatosEnvio.EsFragil);
                objGuia.esCollect = Convert.ToBoolean(DatosEnvio.EsCollect);
                objGuia.esSoltalix = true;
                objGuia.LicenciaConduccion = DatosEnvio.Remitente.Conduccion.Trim();
                objGuia.IdentificacionCliente = DatosEnvio.Remitente.Id.Trim();
                // Both the real and the volumetric weight are set to the single weight from the
                // request.
                objGuia.PesoReal = DatosEnvio.Peso;
                objGuia.PesoVolumetrico = DatosEnvio.Peso;

                Envios.Pago objEnvPago = new Envios.Pago();


                // Reads the office code from the guide, so it depends on objGuia.Oficina having
                // been set above.
                objEnvPago.Oficina = objGuia.Oficina.Codigo;
                objEnvPago.FormaPago = DatosEnvio.FormaPago;

                // The payment method is loaded once by its code. Its Nombre, RequiereReferencia,
                // Credito, CuentaCorporativa and Codigo drive the payment and the echoed
                // "CODFORPAG" row.
                Pagos.FormaPago objFormPago = new Pagos.FormaPago(DatosEnvio.FormaPago);

                objEnvPago.NombreFormaPago = objFormPago.Nombre;

                // TaxesOrigen chooses which formula code to use for the origin and destination
                // countries, and TraeValor finds that code's VALOR in the liquidation table. For
                // example, if the chosen formula code is 12, the first row with CODVALFOR = 12
                // supplies ValorTotal.
                if (Convert.ToBoolean(DatosEnvio.TaxesOrigen))
                {
                    objGuia.ValorTotal = TraeValor(Clases.FormulacionEnvio.FormulasRuta.FormulaConImpuestos(DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino), datLiquidacion);
                }
                else
                {
                    objGuia.ValorTotal = TraeValor(Clases.FormulacionEnvio.FormulasRuta.FormulaSinImpuestos(DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino), datLiquidacion);
                }

                // The payment amount copies ValorTotal, so this has to follow the formula lookup
                // above.
                objEnvPago.Valor = objGuia.ValorTotal;

                // A reference from the request is kept only when the payment method requires one.
                // Otherwise it is cleared to an empty string even if the request supplied one.
                if (objFormPago.RequiereReferencia)
                    objEnvPago.Referencia = DatosEnvio.Referencia;
                else
                    objEnvPago.Referencia = "";

                // Facturado is false only when the method is both credit and a corporate account.
                // Any other combination, such as credit without a corporate account, marks the
                // payment as billed.
                if (objFormPago.Credito && objFormPago.CuentaCorporativa)
                    objEnvPago.Facturado = false;
                else
                    objEnvPago.Facturado = true;

                //Instancia la lista de pagos y añade el pago nuevo
                objGuia.IncluirPago(objEnvPago);


                // Compared after trimming, so only a non-blank observation is attached, using the
                // initial state and the requesting user.
                if (objGuia.Observaciones != "")
                {
                    objGuia.IncluirObservacion(objGuia.Estado, objGuia.Observaciones, DatosEnvio.Usuario);
                }

                // Each row of liquidation table 1 becomes one concept on the guide. CODVALFOR must
                // convert to Int32 and VALOR to double, or the conversion exception ends the
                // registration through the catch blocks.
                foreach (DataRow dtrLiqFormula in datLiquidacion.Rows)
                {
                    Envios.ConceptoLiquidacionGuia objConcGuia = new Envios.ConceptoLiquidacionGuia();

                    objConcGuia.Oficina = objGuia.Oficina.Codigo;
                    objConcGuia.Concepto = Convert.ToInt32(dtrLiqFormula["CODVALFOR"]);
                    objConcGuia.NombreConcepto = Convert.ToString(dtrLiqFormula["NOMVALFOR"]);
                    objConcGuia.Valor = Convert.ToDouble(dtrLiqFormula["VALOR"]);

                    objGuia.IncluirConceptoLiquidacion(objConcGuia);
                }


                // Stored as received, without trimming, and possibly null.
                objGuia.BonoEncuesta = DatosEnvio.Bono;


                //Lista Documentos

                if (DatosEnvio.Contenido != null && DatosEnvio.Contenido.Length > 0 )
                {
                    // Content lines are built only when the request's Contenido array is non-null
                    // and non-empty. Otherwise ContenidoGuia is left as the guide sets it.
                    ContenidoData objContenidoDefinicion = new ContenidoData();
                    DataRow dr_Contenido;

                    foreach (var objItem in DatosEnvio.Contenido)
                    {
                        dr_Contenido = objContenidoDefinicion.Tables["CONTENIDO"].NewRow();
                        // Each line gets a fresh GUID as its ID, so two identical items in the
                        // request still produce distinct rows.
                        dr_Contenido["ID"] = Guid.NewGuid().ToString();
                        dr_Contenido["PRODUCTO"] = objItem.Producto;
                        dr_Contenido["CANTIDAD"] = Convert.ToDecimal(objItem.Cantidad);
                        dr_Contenido["VALOR_UNITARIO"] = objItem.ValorUnitario;
                        // The line total is quantity times unit value; for example, a quantity of
                        // 3 at 12.5 gives 37.5.
                        dr_Contenido["VALOR_TOTAL"] = Convert.ToDecimal(objItem.Cantidad) * objItem.ValorUnitario;
                        objContenidoDefinicion.addContenido(dr_Contenido);
                    }

                    objGuia.ContenidoGuia = new global::BRIDEVEL.Clases.Administracion.Contenido(objContenidoDefinicion);
                }



                //Asigna codigo de seguridad para la guia



                objGuia.CodigoSeguridad = DatosEnvio.Seguridad.CodigoBarrasSeguridad;
                // Records the moment the security code is used, and this value is echoed later as
                // "FECUTILIZADO".
                objGuia.FechaUtilizado = DateTime.Now;

                //Define el usuario en la instancia

                objGuia.Usuario = DatosEnvio.Usuario;

                // Consecutivo and FechaRegistro are read only after this call, for the rows below
                // and the audit log. Exceptions raised here fall into the catch blocks, where
                // "0004" and "0005" messages have their own texts.
                objGuia.Adicionar(null, false, "");

                // Success rows follow a fixed order: the "Datos guía" rows, the "Datos envío"
                // rows, the "Codigo de Seguridad vs Guia" rows, then a closing "Mensajes" row with
                // code "0000".
                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "CONGUI";
                drwFila["DESCRIPTIVORESULTADO"] = "Consecutivo de guía";
                drwFila["VALORRESULTADO"] = objGuia.Consecutivo;
                tdtbResultado.Rows.Add(drwFila);


                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "CODOFI";
                drwFila["DESCRIPTIVORESULTADO"] = "Código oficina";
                drwFila["VALORRESULTADO"] = objGuia.Oficina.Codigo.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "FECREGGUI";
                drwFila["DESCRIPTIVORESULTADO"] = "Fecha registro guia";
                drwFila["VALORRESULTADO"] = objGuia.FechaRegistro.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "APECLI";
                drwFila["DESCRIPTIVORESULTADO"] = "Apellidos remitente";
                drwFila["VALORRESULTADO"] = objGuia.Cliente.Apellido;
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "NOMCLI";
                drwFila["DESCRIPTIVORESULTADO"] = "Nombres remitente";
                drwFila["VALORRESULTADO"] = objGuia.Cliente.Nombre;
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "APEDES";
                drwFila["DESCRIPTIVORESULTADO"] = "Apellidos destinatario";
                drwFila["VALORRESULTADO"] = objGuia.Destinatario.Apellido;
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "NOMDES";
                drwFila["DESCRIPTIVORESULTADO"] = "Nombres destinatario";
                drwFila["VALORRESULTADO"] = objGuia.Destinatario.Nombre;
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "DIRCLI";
                drwFila["DESCRIPTIVORESULTADO"] = "Dirección remitente";
                drwFila["VALORRESULTADO"] = objGuia.Cliente.Direccion;
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "DIRDES";
                drwFila["DESCRIPTIVORESULTADO"] = "Dirección destinatario";
                drwFila["VALORRESULTADO"] = objGuia.Destinatario.Direccion;
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "CODCIUCLI";
                drwFila["DESCRIPTIVORESULTADO"] = "Ciudad origen";
                // Ciudad, department and country values are echoed from the Ciudad objects built
                // from the request's city names, not from the request directly.
                drwFila["VALORRESULTADO"] = objGuia.Cliente.Ciudad.Codigo.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "CODCIUDES";
                drwFila["DESCRIPTIVORESULTADO"] = "Ciudad destino";
                drwFila["VALORRESULTADO"] = objGuia.Destinatario.Ciudad.Codigo.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "CODDEPCLI";
                drwFila["DESCRIPTIVORESULTADO"] = "Depto origen";
                drwFila["VALORRESULTADO"] = objGuia.Cliente.Ciudad.Departamento.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "CODDEPDES";
                drwFila["DESCRIPTIVORESULTADO"] = "Depto destino";
                drwFila["VALORRESULTADO"] = objGuia.Destinatario.Ciudad.Departamento.ToString();
                tdtbResultado.Rows.Add(drwFila);

                // Calls ToString on CodigoPostal, Telefono, Contenido and Observaciones, which
                // were assigned trimmed strings above.
                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "ZIPCODCLI";
                drwFila["DESCRIPTIVORESULTADO"] = "Código postal remitente";
                drwFila["VALORRESULTADO"] = objGuia.Cliente.CodigoPostal.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "CODPAIDES";
                drwFila["DESCRIPTIVORESULTADO"] = "País destino";
                drwFila["VALORRESULTADO"] = objGuia.Destinatario.Ciudad.Pais.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "TELCLI";
                drwFila["DESCRIPTIVORESULTADO"] = "Teléfono remitente";
                drwFila["VALORRESULTADO"] = objGuia.Cliente.Telefono.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "TELDES";
                drwFila["DESCRIPTIVORESULTADO"] = "teléfono destinatario";
                drwFila["VALORRESULTADO"] = objGuia.Destinatario.Telefono.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "DESCON";
                drwFila["DESCRIPTIVORESULTADO"] = "Descrición de contenido";
                drwFila["VALORRESULTADO"] = objGuia.Contenido.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos guía";
                drwFila["CODIGORESULTADO"] = "OBSGEN";
                drwFila["DESCRIPTIVORESULTADO"] = "Observaciones/Observaciones";
                drwFila["VALORRESULTADO"] = objGuia.Observaciones.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos envío";
                drwFila["CODIGORESULTADO"] = "INDENTDOM";
                drwFila["DESCRIPTIVORESULTADO"] = "Entrega a domicilio";
                if (objGuia.EntregaDomicilio == true)
                {
                    drwFila["VALORRESULTADO"] = "Si";
                }
                else
                {
                    drwFila["VALORRESULTADO"] = "No";
                }
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos envío";
                // Although labelled as insurance acceptance, the Si/No value is taken from
                // AceptaPagoImpuestos, which came from TaxesOrigen.
                drwFila["CODIGORESULTADO"] = "INDACESEG";
                drwFila["DESCRIPTIVORESULTADO"] = "aceptación de seguro";

                if (objGuia.AceptaPagoImpuestos == true)
                {
                    drwFila["VALORRESULTADO"] = "Si";
                }
                else
                {
                    drwFila["VALORRESULTADO"] = "No";
                }

                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos envío";
                drwFila["CODIGORESULTADO"] = "VALASE";
                drwFila["DESCRIPTIVORESULTADO"] = "Valor asegurado";
                drwFila["VALORRESULTADO"] = objGuia.ValorAsegurado.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos envío";
                drwFila["CODIGORESULTADO"] = "VALDEC";
                drwFila["DESCRIPTIVORESULTADO"] = "Valor declarado";
                drwFila["VALORRESULTADO"] = objGuia.ValorDeclarado.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos envío";
                drwFila["CODIGORESULTADO"] = "CODFORPAG";
                drwFila["DESCRIPTIVORESULTADO"] = "Forma de pago";
                // Echoes the code of the payment method loaded above, not the raw value from the
                // request.
                drwFila["VALORRESULTADO"] = objFormPago.Codigo.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Datos envío";
                drwFila["CODIGORESULTADO"] = "PESPAQ";
                drwFila["DESCRIPTIVORESULTADO"] = "Peso";
                drwFila["VALORRESULTADO"] = objGuia.Peso.ToString();
                tdtbResultado.Rows.Add(drwFila);

                // These rows repeat the office and consecutive already sent under "Datos guía",
                // grouped with the security code and both dates under a separate TIPORESULTADO.
                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Codigo de Seguridad vs Guia";
                drwFila["CODIGORESULTADO"] = "CODSEG";
                drwFila["DESCRIPTIVORESULTADO"] = "Codigo seguridad";
                drwFila["VALORRESULTADO"] = objGuia.CodigoSeguridad;
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Codigo de Seguridad vs Guia";
                drwFila["CODIGORESULTADO"] = "FECCREACION";
                drwFila["DESCRIPTIVORESULTADO"] = "Fecha de creacion";
                drwFila["VALORRESULTADO"] = objGuia.FechaRegistro;
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Codigo de Seguridad vs Guia";
                drwFila["CODIGORESULTADO"] = "FECUTILIZADO";
                drwFila["DESCRIPTIVORESULTADO"] = "Fecha de en que se utilizo";
                drwFila["VALORRESULTADO"] = objGuia.FechaUtilizado;
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Codigo de Seguridad vs Guia";
                drwFila["CODIGORESULTADO"] = "CODOFI";
                drwFila["DESCRIPTIVORESULTADO"] = "Código oficina";
                drwFila["VALORRESULTADO"] = objGuia.Oficina.Codigo.ToString();
                tdtbResultado.Rows.Add(drwFila);

                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Codigo de Seguridad vs Guia";
                drwFila["CODIGORESULTADO"] = "CONGUI";
                drwFila["DESCRIPTIVORESULTADO"] = "Consecutivo de guía";
                drwFila["VALORRESULTADO"] = objGuia.Consecutivo;
                tdtbResultado.Rows.Add(drwFila);

                // The only row with code "0000". Its presence marks a completed registration, and
                // its value column is left empty.
                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Mensajes";
                drwFila["CODIGORESULTADO"] = "0000";
                drwFila["DESCRIPTIVORESULTADO"] = "Proceso Exitoso";
                drwFila["VALORRESULTADO"] = String.Empty;
                tdtbResultado.Rows.Add(drwFila);

                DataSet dstDataSet = new DataSet();
                dstDataSet.Tables.Add(tdtbResultado);

                // Registrar la acción en el log de auditoria
                Componentes.Logs.LogAuditoria log = new Componentes.Logs.LogAuditoria();
                // The audit entry is written only on the success path, after the result DataSet is
                // built. Its description joins the consecutive with the descriptions of the guide
                // and of the sender.
                log.codigoOpcion = 0;//No opción de Menú
                log.CodUsuario = DatosEnvio.Usuario;
                log.tipoOperacion = BRIDEVEL.Componentes.Logs.OperacionLog.INSERT;
                log.descripcion = "Código Nro." + objGuia.Consecutivo + " " + BRIDEVEL.Componentes.Logs.LogAuditoria.describirObjeto(objGuia) + BRIDEVEL.Componentes.Logs.LogAuditoria.describirObjeto(objRem);
                log.registrar();

                return dstDataSet;
            }

            catch (OverflowException e)
            {
                drwFila = tdtbResultado.NewRow();
                drwFila["TIPORESULTADO"] = "Mensajes";
                drwFila["CODIGORESULTADO"] = "0002";
                drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                drwFila["VALORRESULTADO"] = "El tipo de dato no es correcto. Verifique la consistencia de los datos suministrados. " + e.Message;
                tdtbResultado.Rows.Add(drwFila);

                dstResultado = new DataSet();
                dstResultado.Tables.Add(tdtbResultado);

                return dstResultado;
            }
            catch (Exception e)
            {
                // The codes are matched against the exact exception message. Any other text,
                // including wrapped or longer messages, falls through to the generic "0003" row.
                if (e.Message == "0004")
                {
                    drwFila = tdtbResultado.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "0004";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de validacion";
                    drwFila["VALORRESULTADO"] = "No esta definido el codigo de seguridad para el cliente y el usuario seleccionado, o ya fue utilizado.";
                    tdtbResultado.Rows.Add(drwFila);
                }
                else if(e.Message == "0005")
                {
                    drwFila = tdtbResultado.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "0005";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de validacion";
                    drwFila["VALORRESULTADO"] ="El cliente NO ha sido asignado al usuario seleccionado";
                    tdtbResultado.Rows.Add(drwFila);
                }
                else
                {
                    // For result "0003" the original exception message follows a line break, so it
                    // is the only part of the row that varies.
                    drwFila = tdtbResultado.NewRow();
                    drwFila["TIPORESULTADO"] = "Mensajes";
                    drwFila["CODIGORESULTADO"] = "0003";
                    drwFila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    drwFila["VALORRESULTADO"] = "El registro de envio no se ha podido realizar. Verifique la consistencia de todos los datos suministrados. " + Environment.NewLine + e.Message;
                    tdtbResultado.Rows.Add(drwFila);
                }

                // As in the other catch, rows added before the exception stay in the returned
                // table together with this message row.
                dstResultado = new DataSet();
                dstResultado.Tables.Add(tdtbResultado);

                return dstResultado;
            }
        }

        #endregion

        private static double TraeValor(int intCodigoFormula_p, DataTable datFormulas_p)
        {
            return Convert.ToDouble(((DataRow)datFormulas_p.Select("CODVALFOR = " + intCodigoFormula_p).GetValue(0))["VALOR"]);
        }

    }
}
