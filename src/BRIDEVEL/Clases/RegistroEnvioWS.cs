/*
 * Registers a shipment received as a WSEnvio and reports the outcome as a DataSet holding one
 * four-column string table named ResultadoRegistroEnvio. CrearEnvio first validates the bono, the
 * insured versus declared values and the route parameters. It then prices the shipment through
 * Liquidacion.CalcularLiquidacion and builds a Guia with sender, recipient, payment, pricing
 * concepts and content lines. It stores the Guia with Adicionar, then echoes its key fields back
 * as result rows and writes an audit entry. Each failure, whether a validation or an exception,
 * comes back as a row whose TIPORESULTADO is "Mensajes", never as a thrown exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using BRIDEVEL.Clases.Envios;
using BRIDEVEL.Clases.WS;
using BRIDEVEL.Clases.Envios.Estados;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Clases.Envios.Destinatarios;
using BRIDEVEL.Clases.Productos;
using BRIDEVEL.Clases.FormulacionEnvio;
using BRIDEVEL.Clases.Pagos;
using BRIDEVEL.Clases.Clientes;
using BRIDEVEL.Clases.Seguridad;
using BRIDEVEL.Componentes.Logs;
using System.Collections;

namespace BRIDEVEL.Clases
{
    /// <summary>
    /// Has only static members; the web-service layer calls CrearEnvio to register a shipment.
    /// </summary>
    public class RegistroEnvioWS
    {
        /// <summary>
        /// Empty constructor; the class holds no state.
        /// </summary>
        public RegistroEnvioWS()
        {
        }

        /// <summary>
        /// Builds, stores and reports one shipment. A rejected validation returns only a single
        /// "Mensajes" row. On success the table holds "Datos liquidación" rows first, then "Datos
        /// guía" rows, then "Datos envío" rows, in that order. Every column is typed string, so
        /// numeric and date values are stored as text.
        /// </summary>
        public static DataSet CrearEnvio(WSEnvio DatosEnvio)
        {
            // Holds the message from Guia.ExisteBono so it can be placed in the error row.
            string strError = "";
            // Result table returned to the caller in every outcome; its four columns are defined
            // just below.
            DataTable datRegistro = new DataTable("ResultadoRegistroEnvio");
            DataTable datGrilla = new DataTable("LiquidacionMostrar");
            DataRow fila;
            // Replaced by Tables[1] of the pricing result; both the total lookup and the pricing
            // concepts on the guía read from it.
            DataTable datDatosLiquidacion = new DataTable("Liquidacion");

            datRegistro.Columns.Add("TIPORESULTADO", typeof(string));
            datRegistro.Columns.Add("CODIGORESULTADO", typeof(string));
            datRegistro.Columns.Add("DESCRIPTIVORESULTADO", typeof(string));
            datRegistro.Columns.Add("VALORRESULTADO", typeof(string));
            // Keyed parameter bag; PRCDESBON is stored in it below.
            IDictionary parametros = new Hashtable();
            // Stays 0 when no bono is supplied, so PRCDESBON is then 0.
            decimal dclPorcentaje = 0;
            
            try
            {
                ProductoInterno producto;
                #region validaciones
                // Built before any check, so an unknown shipment type can throw here and be
                // reported by the outer catch.
                TipoEnvio tipoEnvio = new TipoEnvio(DatosEnvio.TipoEnvio);

                string strMensaje = "";
                // A null or whitespace-only bono skips the check; only a non-blank code must
                // exist.
                if (DatosEnvio.Bono != null && DatosEnvio.Bono.Trim().Length > 0)
                    if (!BRIDEVEL.Clases.Envios.Guia.ExisteBono(DatosEnvio.Bono, out strMensaje))
                    {
                        strError = strMensaje;

                        fila = datRegistro.NewRow();
                        fila["TIPORESULTADO"] = "Mensajes";
                        fila["CODIGORESULTADO"] = "";
                        fila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                        fila["VALORRESULTADO"] = strError;
                        datRegistro.Rows.Add(fila);
                        DataSet dtsRetun = new DataSet();
                        dtsRetun.Tables.Add(datRegistro);
                        return dtsRetun;
                    }
                // Convert.ToInt32 throws on non-numeric user text, and the outer catch then
                // returns the generic error row.
                Usuario usuario = new BRIDEVEL.Clases.Seguridad.Usuario(Convert.ToInt32(DatosEnvio.Usuario));
                
                //buscar % de descuento del bono
                if (DatosEnvio.Bono != null && DatosEnvio.Bono.Trim().Length > 0)
                {
                    // The code is trimmed before lookup, but the untrimmed DatosEnvio.Bono goes to
                    // pricing and to BonoEncuesta.
                    BonoDescuento bono = new BonoDescuento(DatosEnvio.Bono.Trim());
                    dclPorcentaje = bono.Porcentaje;
                }
                parametros.Add("PRCDESBON",dclPorcentaje);

                // Equal values pass; only a strictly larger insured value is refused. For example,
                // insured 100 with declared 80 is rejected, while 80 with 80 continues.
                if (DatosEnvio.ValorAsegurado > DatosEnvio.ValorDeclarado)
                {
                    fila = datRegistro.NewRow();
                    fila["TIPORESULTADO"] = "Mensajes";
                    fila["CODIGORESULTADO"] = "";
                    fila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    fila["VALORRESULTADO"] = "El valor asegurado no debe ser mayor al Valor Declarado Aduana Aduana. ";
                    datRegistro.Rows.Add(fila);
                    DataSet dtsRetun = new DataSet();
                    dtsRetun.Tables.Add(datRegistro);
                    return dtsRetun;
                }

                // Checks origin city and country, destination country, product, shipment type and
                // weight together before any pricing is attempted.
                if (!Preliquidacion.parametrosValidos(DatosEnvio.Origen.Ciudad, DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino, DatosEnvio.TipoProducto, DatosEnvio.TipoEnvio, DatosEnvio.Peso))
                {
                    fila = datRegistro.NewRow();
                    fila["TIPORESULTADO"] = "Mensajes";
                    fila["CODIGORESULTADO"] = "";
                    fila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                    fila["VALORRESULTADO"] = "Los datos suministrados para Cotizar son inconsistentes, por favor verifique que correspondan a usuario, ruta y límites de peso. ";
                    datRegistro.Rows.Add(fila);
                    DataSet dtsRetun = new DataSet();
                    dtsRetun.Tables.Add(datRegistro);
                    return dtsRetun;
                }
                #endregion

                #region preliquidación
                // This empty DataSet is replaced right away by the CalcularLiquidacion result.
                DataSet datLiquidacion = new DataSet("dsLiquidacion"); ;

                // The booleans are passed as sbyte 1 or 0, and a null bono is sent as an empty
                // string. The last two arguments are always zero.
                datLiquidacion = BRIDEVEL.Clases.Liquidacion.CalcularLiquidacion(
                    DatosEnvio.Oficina,
                    DatosEnvio.Origen.Ciudad,
                    DatosEnvio.Origen.Pais,
                    DatosEnvio.PaisDestino,
                    DatosEnvio.TipoProducto,
                    DatosEnvio.TipoEnvio,
                    Convert.ToDouble(DatosEnvio.Peso),
                    Convert.ToDouble(DatosEnvio.ValorDeclarado),
                    Convert.ToDouble(DatosEnvio.ValorAsegurado),
                    DatosEnvio.EsDomilicio == true ? (sbyte)1 : (sbyte)0,
                    DatosEnvio.Bono == null ? string.Empty : DatosEnvio.Bono,
                    DatosEnvio.EsCollect == true ? (sbyte)1 : (sbyte)0,
                    Convert.ToDouble(0),
                    decimal.Zero);

                // Index 1 holds the full list of pricing concepts, each with CODVALFOR, NOMVALFOR
                // and VALOR. Index 0 holds the rows echoed to the caller.
                datDatosLiquidacion = datLiquidacion.Tables[1];

                // These rows are added before the guía exists. If a later step throws, the error
                // result still contains them, followed by the error row.
                foreach (DataRow fila2 in datLiquidacion.Tables[0].Rows)
                {
                    fila = datRegistro.NewRow();
                    fila["TIPORESULTADO"] = "Datos liquidación";
                    fila["CODIGORESULTADO"] = fila2["CODVALFOR"];
                    fila["DESCRIPTIVORESULTADO"] = fila2["NOMVALFOR"];
                    fila["VALORRESULTADO"] = fila2["VALOR"];
                    datRegistro.Rows.Add(fila);

                }

                #endregion

                #region armado guía
                // The guía is assembled in memory and is only stored by Adicionar further down.
                BRIDEVEL.Clases.Envios.Guia guiaNueva = new BRIDEVEL.Clases.Envios.Guia();
                // Sets the starting status, which IncluirObservacion reuses below.
                guiaNueva.Estado = EstadoGuia.EstadoInicial();
                guiaNueva.Oficina = new BRIDEVEL.Clases.Administracion.Oficina(DatosEnvio.Oficina);

                BRIDEVEL.Clases.Clientes.Cliente cliente;

                // Looks up the sender by surname, name and phone. If that constructor throws for
                // any reason, a blank Cliente is used instead.
                try
                {
                    cliente = new BRIDEVEL.Clases.Clientes.Cliente(DatosEnvio.Remitente.Nombre.Apellido.Trim(), DatosEnvio.Remitente.Nombre.Nombre.Trim(), DatosEnvio.Remitente.Contacto.Telefono.Trim());
                }
                catch
                {
                    cliente = new BRIDEVEL.Clases.Clientes.Cliente();
                }
                // The fields are overwritten in both cases, so an existing client takes the
                // incoming data.
                cliente.Apellido = DatosEnvio.Remitente.Nombre.Apellido.Trim();
                cliente.Nombre = DatosEnvio.Remitente.Nombre.Nombre.Trim();
                // The sender's city name is upper-cased before lookup; the recipient's city name
                // is passed as received.
                cliente.Ciudad = new BRIDEVEL.Clases.Administracion.Ciudad(DatosEnvio.Remitente.Contacto.Ciudad.Ciudad.ToUpper());
                cliente.CodigoPostal = DatosEnvio.Remitente.Contacto.CodigoPostal.Trim();
                cliente.Direccion = DatosEnvio.Remitente.Contacto.Direccion.Trim();
                cliente.Telefono = DatosEnvio.Remitente.Contacto.Telefono.Trim();
                cliente.EMail = DatosEnvio.Remitente.Contacto.Email.Trim();
                cliente.LicenciaConduccion = DatosEnvio.Remitente.Conduccion.Trim();
                cliente.IdentificacionCliente = DatosEnvio.Remitente.Id.Trim();
                cliente.NombreCompañia = DatosEnvio.Remitente.Nombre.NombreCia;

                // The birthday is set only when both day and month are non-zero.
                if (!DatosEnvio.Remitente.DiaCumple.Equals(0) && !DatosEnvio.Remitente.MesCumple.Equals(0))
                {
                    // The year is fixed at 2000, a leap year, so 29 February is accepted. An
                    // impossible pair such as 31/4 throws and ends in the outer catch.
                    cliente.FechaCumpleanos = new DateTime(2000, DatosEnvio.Remitente.MesCumple, DatosEnvio.Remitente.DiaCumple);
                }

                guiaNueva.Cliente = cliente;



                // The recipient is always built fresh, with no lookup of an existing record.
                Destinatario destinatario = new Destinatario();

                destinatario.Apellido = DatosEnvio.Destinatario.Nombre.Apellido.Trim();
                destinatario.Nombre = DatosEnvio.Destinatario.Nombre.Nombre.Trim();
                destinatario.Ciudad = new Ciudad(DatosEnvio.Destinatario.Contacto.Ciudad.Ciudad);
                destinatario.CodigoPostal = DatosEnvio.Destinatario.Contacto.CodigoPostal.Trim();
                // Unlike the sender's company name, this value is trimmed, so a null company name
                // here throws.
                destinatario.NombreCompania = DatosEnvio.Destinatario.Nombre.NombreCia.Trim();
                destinatario.Direccion = DatosEnvio.Destinatario.Contacto.Direccion.Trim();
                destinatario.Telefono = DatosEnvio.Destinatario.Contacto.Telefono.Trim();
                destinatario.Identificacion = DatosEnvio.Destinatario.Id.Trim();

                guiaNueva.Destinatario = destinatario;
                guiaNueva.Contenido = DatosEnvio.DescripcionContenido.Trim();
                guiaNueva.Observaciones = DatosEnvio.Observaciones.Trim();

                // Convert.ToBoolean maps the request flags onto the guía.
                guiaNueva.EntregaDomicilio = Convert.ToBoolean(DatosEnvio.EsDomilicio);
                guiaNueva.AceptaPagoImpuestos = Convert.ToBoolean(DatosEnvio.TaxesOrigen);
                guiaNueva.ValorDeclarado = DatosEnvio.ValorDeclarado;
                guiaNueva.ValorAsegurado = DatosEnvio.ValorAsegurado;
                guiaNueva.Peso = DatosEnvio.Peso;
                guiaNueva.Producto = new Productos.Producto(DatosEnvio.TipoProducto);
                guiaNueva.TipoEnvio = new TipoEnvio(DatosEnvio.TipoEnvio);
                guiaNueva.Fragil = Convert.ToBoolean(DatosEnvio.EsFragil);
                guiaNueva.esCollect = Convert.ToBoolean(DatosEnvio.EsCollect);
                // Every guía created through this method is marked with esSoltalix.
                guiaNueva.esSoltalix = true;
                
                guiaNueva.LicenciaConduccion = DatosEnvio.Remitente.Conduccion.Trim();
                guiaNueva.IdentificacionCliente = DatosEnvio.Remitente.Id.Trim();
                guiaNueva.PesoReal = DatosEnvio.Peso;
                // Both weights take the one declared weight from the request.
                guiaNueva.PesoVolumetrico = DatosEnvio.Peso;

                //Pago
                BRIDEVEL.Clases.Envios.Pago pago = new BRIDEVEL.Clases.Envios.Pago();
                pago.Oficina = guiaNueva.Oficina.Codigo;
                pago.FormaPago = DatosEnvio.FormaPago;

                
                BRIDEVEL.Clases.Pagos.FormaPago forma;

                // The payment form record decides the display name, whether a reference is kept
                // and whether the payment is billed.
                forma = new BRIDEVEL.Clases.Pagos.FormaPago(DatosEnvio.FormaPago);
                pago.NombreFormaPago = forma.Nombre;

                // TaxesOrigen picks which route formula code is read from the pricing concepts for
                // the total: with taxes or without.
                if (Convert.ToBoolean(DatosEnvio.TaxesOrigen))
                {
                    guiaNueva.ValorTotal = TraeValor(FormulasRuta.FormulaConImpuestos(DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino), datDatosLiquidacion);
                }
                else
                {
                    guiaNueva.ValorTotal = TraeValor(FormulasRuta.FormulaSinImpuestos(DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino), datDatosLiquidacion);
                }

                // The amount charged equals the total the guía was priced at.
                pago.Valor = guiaNueva.ValorTotal;

                // The caller's reference is kept only when the payment form requires one;
                // otherwise it is blanked.
                if (forma.RequiereReferencia)
                {
                    pago.Referencia = DatosEnvio.Referencia;
                }
                else
                {
                    pago.Referencia = "";
                }

                // Evaluates to false only when the form is both credit and corporate account. A
                // credit form without a corporate account is still billed.
                pago.Facturado = !forma.Credito || !forma.CuentaCorporativa;

                guiaNueva.IncluirPago(pago);

                // Observations were trimmed above, so a whitespace-only value is not recorded.
                if (guiaNueva.Observaciones != "")
                {
                    guiaNueva.IncluirObservacion(guiaNueva.Estado, guiaNueva.Observaciones, DatosEnvio.Usuario);
                }
                
                

                // Every concept row from Tables[1] is attached, not only the ones echoed in the
                // result.
                foreach (DataRow fila2 in datDatosLiquidacion.Rows)
                {
                    BRIDEVEL.Clases.Envios.ConceptoLiquidacionGuia conceptoLiq = new BRIDEVEL.Clases.Envios.ConceptoLiquidacionGuia();
                    conceptoLiq.Oficina = guiaNueva.Oficina.Codigo;
                    conceptoLiq.Concepto = Convert.ToInt32(fila2["CODVALFOR"]);
                    conceptoLiq.NombreConcepto = Convert.ToString(fila2["NOMVALFOR"]);
                    conceptoLiq.Valor = Convert.ToDouble(fila2["VALOR"]);
                    guiaNueva.IncluirConceptoLiquidacion(conceptoLiq);
                }			   
                
                guiaNueva.BonoEncuesta = DatosEnvio.Bono;

                // Itemized content is optional; a null or empty array leaves ContenidoGuia unset.
                if (DatosEnvio.Contenido != null && DatosEnvio.Contenido.Length > 0)
                {
                    ContenidoData cdata = new ContenidoData();
                    foreach (TipoContenidoItemContenido item in DatosEnvio.Contenido)
                    {
                        DataRow dr = cdata.Tables["CONTENIDO"].NewRow();
                        // Each line gets a fresh GUID as its row key.
                        dr["ID"] = Guid.NewGuid().ToString();
                        dr["PRODUCTO"] = item.Producto;
                        dr["CANTIDAD"] = Convert.ToDecimal(item.Cantidad);
                        dr["VALOR_UNITARIO"] = item.ValorUnitario;
                        // The line total is quantity times unit price; for example, 3 × 12.50
                        // gives 37.50.
                        dr["VALOR_TOTAL"] = Convert.ToDecimal(item.Cantidad) * item.ValorUnitario;
                        cdata.addContenido(dr);
                    }
                    guiaNueva.ContenidoGuia = new Administracion.Contenido(cdata);
                }
             
             
                // Set last before storing; the audit entry also uses this user.
                guiaNueva.Usuario = DatosEnvio.Usuario;
             

                // Stores the guía. The consecutive number and registration date in the rows below
                // are read from guiaNueva only after this call.
                guiaNueva.Adicionar(null, false, "");
               
                #endregion

                #region resultados
                // Each result row pairs a fixed code such as CONGUI with a label and the stored
                // value.
                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "CONGUI";
                fila["DESCRIPTIVORESULTADO"] = "Consecutivo de guía";
                fila["VALORRESULTADO"] = guiaNueva.Consecutivo;
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "CODOFI";
                fila["DESCRIPTIVORESULTADO"] = "Código oficina";
                fila["VALORRESULTADO"] = guiaNueva.Oficina.Codigo.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "FECREGGUI";
                fila["DESCRIPTIVORESULTADO"] = "Fecha registro guia";
                fila["VALORRESULTADO"] = guiaNueva.FechaRegistro.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "APECLI";
                fila["DESCRIPTIVORESULTADO"] = "Apellidos remitente";
                fila["VALORRESULTADO"] = guiaNueva.Cliente.Apellido;
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "NOMCLI";
                fila["DESCRIPTIVORESULTADO"] = "Nombres remitente";
                fila["VALORRESULTADO"] = guiaNueva.Cliente.Nombre;
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "APEDES";
                fila["DESCRIPTIVORESULTADO"] = "Apellidos destinatario";
                fila["VALORRESULTADO"] = guiaNueva.Destinatario.Apellido;
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "NOMDES";
                fila["DESCRIPTIVORESULTADO"] = "Nombres destinatario";
                fila["VALORRESULTADO"] = guiaNueva.Destinatario.Nombre;
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "DIRCLI";
                fila["DESCRIPTIVORESULTADO"] = "Dirección remitente";
                fila["VALORRESULTADO"] = guiaNueva.Cliente.Direccion;
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "DIRDES";
                fila["DESCRIPTIVORESULTADO"] = "Dirección destinatario";
                fila["VALORRESULTADO"] = guiaNueva.Destinatario.Direccion;
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "CODCIUCLI";
                fila["DESCRIPTIVORESULTADO"] = "Ciudad origen";
                fila["VALORRESULTADO"] = guiaNueva.Cliente.Ciudad.Codigo.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "CODCIUDES";
                fila["DESCRIPTIVORESULTADO"] = "Ciudad destino";
                fila["VALORRESULTADO"] = guiaNueva.Destinatario.Ciudad.Codigo.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "CODDEPCLI";
                fila["DESCRIPTIVORESULTADO"] = "Depto origen";

                // The department is output as text via ToString for both origin and destination.
                fila["VALORRESULTADO"] = guiaNueva.Cliente.Ciudad.Departamento.ToString(); ;
                datRegistro.Rows.Add(fila);


                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "CODDEPDES";
                fila["DESCRIPTIVORESULTADO"] = "Depto destino";
                fila["VALORRESULTADO"] = guiaNueva.Destinatario.Ciudad.Departamento.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "ZIPCODCLI";
                fila["DESCRIPTIVORESULTADO"] = "Código postal remitente";
                fila["VALORRESULTADO"] = guiaNueva.Cliente.CodigoPostal.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "CODPAIDES";
                fila["DESCRIPTIVORESULTADO"] = "País destino";
                // The destination country comes from the recipient's city record, not from
                // DatosEnvio.PaisDestino.
                fila["VALORRESULTADO"] = guiaNueva.Destinatario.Ciudad.Pais.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "TELCLI";
                fila["DESCRIPTIVORESULTADO"] = "Teléfono remitente";
                fila["VALORRESULTADO"] = guiaNueva.Cliente.Telefono.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "TELDES";
                fila["DESCRIPTIVORESULTADO"] = "teléfono destinatario";
                fila["VALORRESULTADO"] = guiaNueva.Destinatario.Telefono.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "DESCON";
                fila["DESCRIPTIVORESULTADO"] = "Descrición de contenido";
                fila["VALORRESULTADO"] = guiaNueva.Contenido.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos guía";
                fila["CODIGORESULTADO"] = "OBSGEN";
                fila["DESCRIPTIVORESULTADO"] = "Observaciones/Observaciones";
                fila["VALORRESULTADO"] = guiaNueva.Observaciones.ToString();
                datRegistro.Rows.Add(fila);

                // Boolean flags are reported as "Si" or "No".
                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos envío";
                fila["CODIGORESULTADO"] = "INDENTDOM";
                fila["DESCRIPTIVORESULTADO"] = "Entrega a domicilio";
                if (guiaNueva.EntregaDomicilio)
                {
                    fila["VALORRESULTADO"] = "Si";
                }
                else
                {
                    fila["VALORRESULTADO"] = "No";
                }
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos envío";
                fila["CODIGORESULTADO"] = "INDACESEG";
                fila["DESCRIPTIVORESULTADO"] = "aceptación de seguro";
                // The value is taken from AceptaPagoImpuestos, which was set from TaxesOrigen.
                if (guiaNueva.AceptaPagoImpuestos)
                {
                    fila["VALORRESULTADO"] = "Si";
                }
                else
                {
                    fila["VALORRESULTADO"] = "No";
                }
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos envío";
                fila["CODIGORESULTADO"] = "VALASE";
                fila["DESCRIPTIVORESULTADO"] = "Valor asegurado";
                fila["VALORRESULTADO"] = guiaNueva.ValorAsegurado.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos envío";
                fila["CODIGORESULTADO"] = "VALDEC";
                fila["DESCRIPTIVORESULTADO"] = "Valor declarado";
                fila["VALORRESULTADO"] = guiaNueva.ValorDeclarado.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos envío";
                fila["CODIGORESULTADO"] = "CODFORPAG";
                fila["DESCRIPTIVORESULTADO"] = "Forma de pago";
                // Reports the code of the payment form record loaded above.
                fila["VALORRESULTADO"] = forma.Codigo.ToString();
                datRegistro.Rows.Add(fila);

                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Datos envío";
                fila["CODIGORESULTADO"] = "PESPAQ";
                fila["DESCRIPTIVORESULTADO"] = "Peso";
                fila["VALORRESULTADO"] = guiaNueva.Peso.ToString();
                datRegistro.Rows.Add(fila);
                

                // The success result carries only datRegistro; the pricing tables are not
                // included.
                DataSet dtsResultado = new DataSet();
                dtsResultado.Tables.Add(datRegistro);
                // The audit entry is written inside the try. If it throws, the caller gets the
                // error result even though Adicionar has already run.
                BRIDEVEL.Componentes.Logs.LogAuditoria log = new BRIDEVEL.Componentes.Logs.LogAuditoria();
                log.codigoOpcion = 0;
                log.CodUsuario = DatosEnvio.Usuario;
                log.tipoOperacion = OperacionLog.INSERT;
                // The description starts with the consecutive number and then appends the object
                // descriptions of the guía and the client.
                log.descripcion = "Soltalix Código Nro." + guiaNueva.Consecutivo + " "+ LogAuditoria.describirObjeto(guiaNueva) + LogAuditoria.describirObjeto(cliente);
                log.registrar();

                return dtsResultado;
                #endregion

            }
            catch (Exception ex) 
            {
                fila = datRegistro.NewRow();
                fila["TIPORESULTADO"] = "Mensajes";
                fila["CODIGORESULTADO"] = "";
                fila["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                fila["VALORRESULTADO"] = "El registro de envio no se ha podido realizar. Verifique la consistencia de todos los datos suministrados. "+ ex.Message;
                datRegistro.Rows.Add(fila);
                DataSet dtsRetun = new DataSet();
                dtsRetun.Tables.Add(datRegistro);

                return dtsRetun;
            }
        }

        /// <summary>
        /// Returns VALOR from the first row of the concept table whose CODVALFOR equals the given
        /// code. For example, code 5 builds the filter "CODVALFOR = 5". If no row matches,
        /// GetValue(0) throws IndexOutOfRangeException, which CrearEnvio's catch reports.
        /// </summary>
        private static double TraeValor(int intCodigoFormula_p, DataTable datFormulas_p)
        {
            //Devolver el valor a partir del código de fórmula...
            return Convert.ToDouble(((DataRow)(datFormulas_p.Select("CODVALFOR = " + intCodigoFormula_p)).GetValue(0))["VALOR"]);
        }
    }

}
