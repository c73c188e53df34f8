/*
 * Registers a shipment guide from a web-service request and reports the outcome as a DataSet
 * holding one four-column result table. CrearEnvio first checks the bono, the
 * insured-versus-declared values and the route parameters, and returns early with a single
 * "Mensajes" row when any check fails. It then prices the shipment with
 * Liquidacion.CalcularLiquidacion and copies the displayable pricing rows into the result. Next it
 * builds the Guia with sender, recipient, payment, pricing concepts and optional content lines,
 * calls Adicionar, appends the guide's summary fields as rows and writes an audit entry. TraeValor
 * picks the total out of the pricing breakdown by formula code, and any exception becomes an error
 * row instead of propagating.
 */
using System;
using System.Data;
using System.Web;


using BraneTro.Clases.Seguridad;
using BraneTro.Clases.FormulacionEnvio;
using BraneTro.Clases.Envios;
using BraneTro.Clases.Pagos;
using BraneTro.Clases.Administracion;
using BraneTro.Clases.Productos;
using BraneTro.Clases.Clientes;
using BraneTro.Clases.Envios.Destinatarios;

namespace BraneTro.Clases
{
      /// <summary>
      /// Holds no instance state; all the work is done by the static CrearEnvio, with TraeValor as
      /// its private helper, so callers never need an instance.
      /// </summary>
      public class RegistroEnvioWS
      {
            /// <summary>
            /// Constructor de la clase
            /// </summary>
            public RegistroEnvioWS() { }


            /// <summary>
            /// Metodo para crear la Guia de la mensajeria
            /// </summary>
            /// <param name="DatosEnvio">Estructura de Datos de la Guia</param>
            public static DataSet CrearEnvio(WS.WSEnvio DatosEnvio)
            {
                  // Filled only with the message returned by the bono check; every other error
                  // path writes its text straight into the result row.
                  string strErrores = "";

                  // Every outcome, success or failure, is reported through this one table.
                  // TIPORESULTADO groups the rows ("Mensajes", "Datos liquidación", "Datos guía",
                  // "Datos envío"), CODIGORESULTADO holds a short code and VALORRESULTADO the
                  // value. All four columns are strings, so numbers and dates are stored as text.
                  DataTable datResultado = new DataTable("ResultadoRegistroEnvio");
                  DataRow myRow;

                  // Both pricing tables start empty and are replaced by the two tables
                  // CalcularLiquidacion returns; Tables[0] is shown to the caller and Tables[1]
                  // drives the total and the guide's concepts.
                  DataTable datLiquidacionMostrar = new DataTable("LiquidacionMostrar");
                  DataTable datLiquidacion = new DataTable("Liquidacion");

                  datResultado.Columns.Add("TIPORESULTADO", typeof(string));
                  datResultado.Columns.Add("CODIGORESULTADO", typeof(string));
                  datResultado.Columns.Add("DESCRIPTIVORESULTADO", typeof(string));
                  datResultado.Columns.Add("VALORRESULTADO", typeof(string));

                  try
                  {
                        System.Collections.IDictionary info = new System.Collections.Hashtable();
                        decimal decValor = decimal.Zero;
                        Productos.TipoEnvio _tipoEnvio = new Productos.TipoEnvio(DatosEnvio.TipoEnvio);

                        // Bono
                        if (DatosEnvio.Bono != null && DatosEnvio.Bono.Trim().Length > 0)
                        {
                              string msgBono = "";
                              // A bono counts only when it is non-null and non-blank after
                              // trimming. If ExisteBono rejects it, its out message becomes the
                              // single error row, and nothing is priced or saved.
                              if (!Envios.Guia.ExisteBono(DatosEnvio.Bono, out msgBono))
                              {
                                    strErrores = msgBono;
                                    myRow = datResultado.NewRow();
                                    myRow["TIPORESULTADO"] = "Mensajes";
                                    myRow["CODIGORESULTADO"] = "";
                                    myRow["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                                    myRow["VALORRESULTADO"] = strErrores;
                                    datResultado.Rows.Add(myRow);
                                    DataSet dts = new DataSet();
                                    dts.Tables.Add(datResultado);
                                    return dts;
                              }
                        }

                        Administracion.BonoDescuento bonoDesc;
                        Seguridad.Usuario UserCrear = new Seguridad.Usuario(Convert.ToInt32(DatosEnvio.Usuario));
                        if (DatosEnvio.Bono != null && DatosEnvio.Bono.Trim().Length > 0)
                        {
                              // The bono code is trimmed here, while the untrimmed DatosEnvio.Bono
                              // is later passed to pricing and stored as BonoEncuesta.
                              bonoDesc = new Administracion.BonoDescuento(DatosEnvio.Bono.Trim());
                              decValor = bonoDesc.Porcentaje;
                        }
                        info.Add("PRCDESBON", decValor);


                        //valida que valor asegurado no sea mayor que valor declarado
                        if (DatosEnvio.ValorAsegurado > DatosEnvio.ValorDeclarado)
                        {
                              myRow = datResultado.NewRow();
                              myRow["TIPORESULTADO"] = "Mensajes";
                              myRow["CODIGORESULTADO"] = "";
                              myRow["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                              myRow["VALORRESULTADO"] = "El valor asegurado no debe ser mayor al Valor Declarado Aduana Aduana. ";
                              datResultado.Rows.Add(myRow);
                              DataSet dts = new DataSet();
                              dts.Tables.Add(datResultado);
                              return dts;
                        }


                        // Validates origin city and country, destination country, product,
                        // shipment type and weight together before any pricing is attempted; a
                        // false result stops the request with a generic inconsistency message.
                        bool facturacionValida = Preliquidacion.parametrosValidos(DatosEnvio.Origen.Ciudad, DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino, DatosEnvio.TipoProducto, DatosEnvio.TipoEnvio, DatosEnvio.Peso);

                        // Se valida que existan o no datos invalidos
                        if (facturacionValida == false)
                        {

                              // Se agregan los datos faltantes o incorrectos
                              myRow = datResultado.NewRow();
                              myRow["TIPORESULTADO"] = "Mensajes";
                              myRow["CODIGORESULTADO"] = "";
                              myRow["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                              myRow["VALORRESULTADO"] = "Los datos suministrados para Cotizar son inconsistentes, por favor verifique que correspondan a usuario, ruta y límites de peso. ";
                              datResultado.Rows.Add(myRow);

                              // Se carga el DataSet para retornar
                              DataSet dts = new DataSet();
                              dts.Tables.Add(datResultado);
                              return dts;

                        }
                        // The empty DataSet created here is immediately overwritten by the one
                        // CalcularLiquidacion returns.
                        DataSet dsLiquidacion = new DataSet("dsLiquidacion");

                        //El calculo de la liquidacion en la cotizacion esta basado en :
                        //  1. Si la guia es domicilio, print at local, con impuestos pagados en origen o sin impuestos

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
                              DatosEnvio.EsDomilicio ? (SByte)1 : (SByte)0,                             // Es o No domicilio
                              DatosEnvio.Bono == null? string.Empty : DatosEnvio.Bono,
                              DatosEnvio.EsCollect  ? (SByte)1 : (SByte)0,
                              Convert.ToDouble(0.0),
                              decimal.Zero, 0, ""
                        );

                        // The code relies on CalcularLiquidacion returning at least two tables
                        // with CODVALFOR, NOMVALFOR and VALOR columns; a missing table throws here
                        // and ends in the catch block's error row.
                        datLiquidacion = dsLiquidacion.Tables[1];
                        datLiquidacionMostrar = dsLiquidacion.Tables[0];


                        //Se carga la liquidacion al data row local

                        foreach (DataRow myLiquidacion in datLiquidacionMostrar.Rows)
                        {
                              // These "Datos liquidación" rows are added before the guide is
                              // saved. If a later step throws, the catch block appends its error
                              // row to this same table, so a failed response can still carry
                              // pricing rows ahead of the message.
                              myRow = datResultado.NewRow();
                              myRow["TIPORESULTADO"] = "Datos liquidación";
                              myRow["CODIGORESULTADO"] = myLiquidacion["CODVALFOR"];
                              myRow["DESCRIPTIVORESULTADO"] = myLiquidacion["NOMVALFOR"];
                              myRow["VALORRESULTADO"] = myLiquidacion["VALOR"];
                              datResultado.Rows.Add(myRow);
                        }

                        //Crea el Objeto de la Guia
                        Guia guia = new Guia();

                        // The initial state must be set before IncluirObservacion further down,
                        // which records the observation against guia.Estado.
                        guia.Estado = Envios.Estados.EstadoGuia.EstadoInicial();

						var codigoOficina = DatosEnvio.Oficina;
						
                        guia.Oficina = new Oficina(codigoOficina);

                        //Registra los datos del remitente. Si el usuario no existe en el sistema lo crea como Remitente Tipo 1

                        Cliente cliente;
                        // Tries to load an existing sender by surname, first name and phone. If
                        // that constructor throws for any reason, a blank Cliente is used instead.
                        // In both cases every field below is overwritten with the request data, so
                        // the sender always reflects the current request.
                        try
                        {
                              cliente = new Cliente(DatosEnvio.Remitente.Nombre.Apellido.Trim(), DatosEnvio.Remitente.Nombre.Nombre.Trim(), DatosEnvio.Remitente.Contacto.Telefono.Trim());
                        }
                        catch
                        {
                              cliente = new Cliente();
                        }

                        cliente.Apellido = DatosEnvio.Remitente.Nombre.Apellido.Trim();
                        cliente.Nombre = DatosEnvio.Remitente.Nombre.Nombre.Trim();
                        // The sender's city name is upper-cased before the Ciudad lookup, while
                        // the recipient's city name at the destinatario block is passed exactly as
                        // received.
                        cliente.Ciudad = new Ciudad(DatosEnvio.Remitente.Contacto.Ciudad.Ciudad.ToUpper());
                        cliente.CodigoPostal = DatosEnvio.Remitente.Contacto.CodigoPostal.Trim();
                        cliente.Direccion = DatosEnvio.Remitente.Contacto.Direccion.Trim();
                        cliente.Telefono = DatosEnvio.Remitente.Contacto.Telefono.Trim();
                        cliente.EMail = DatosEnvio.Remitente.Contacto.Email.Trim();
                        cliente.LicenciaConduccion = DatosEnvio.Remitente.Conduccion.Trim();
                        cliente.IdentificacionCliente = DatosEnvio.Remitente.Id.Trim();
                        cliente.NombreCompañia = DatosEnvio.Remitente.Nombre.NombreCia;
                        // A birthday is set only when both day and month are non-zero; the year is
                        // fixed at 2000. Because 2000 is a leap year, 29 February is accepted. An
                        // impossible date such as month 13 or 31 April makes the DateTime
                        // constructor throw, which ends in the catch block.
                        if (!DatosEnvio.Remitente.DiaCumple.Equals(0) && !DatosEnvio.Remitente.MesCumple.Equals(0))
                              cliente.FechaCumpleanos = new System.DateTime(2000,
                                    DatosEnvio.Remitente.MesCumple, 
                                    DatosEnvio.Remitente.DiaCumple);
                        guia.Cliente = cliente;

                        //registra los datos del destinatario		

                        Destinatario destinatario = new Destinatario();
                        destinatario.Apellido = DatosEnvio.Destinatario.Nombre.Apellido.Trim();
                        destinatario.Nombre = DatosEnvio.Destinatario.Nombre.Nombre.Trim();
                        destinatario.Ciudad = new Ciudad(DatosEnvio.Destinatario.Contacto.Ciudad.Ciudad);
                        destinatario.CodigoPostal = DatosEnvio.Destinatario.Contacto.CodigoPostal.Trim();
                        destinatario.NombreCompania = DatosEnvio.Destinatario.Nombre.NombreCia.Trim();
                        destinatario.Direccion = DatosEnvio.Destinatario.Contacto.Direccion.Trim();
                        destinatario.Telefono = DatosEnvio.Destinatario.Contacto.Telefono.Trim();
                        destinatario.Identificacion = DatosEnvio.Destinatario.Id.Trim();
                        guia.Destinatario = destinatario;

                        //Registra los datos del envío 

                        guia.Contenido = DatosEnvio.DescripcionContenido.Trim();
                        guia.Observaciones = DatosEnvio.Observaciones.Trim();
                        // Delivery and tax flags come from the same request fields used for
                        // pricing, so the stored guide matches the quoted liquidation.
                        guia.EntregaDomicilio = System.Convert.ToBoolean(DatosEnvio.EsDomilicio);
                        guia.AceptaPagoImpuestos = System.Convert.ToBoolean(DatosEnvio.TaxesOrigen);

                        //Valores de asegurar y declarados, transferidos al objeto temporal de la guia
                        guia.ValorDeclarado = DatosEnvio.ValorDeclarado;
                        guia.ValorAsegurado = DatosEnvio.ValorAsegurado;

                        guia.Peso = DatosEnvio.Peso;
                        guia.Producto = new Productos.Producto(DatosEnvio.TipoProducto);
                        guia.TipoEnvio = new Productos.TipoEnvio(DatosEnvio.TipoEnvio);
                        guia.Fragil = Convert.ToBoolean(DatosEnvio.EsFragil);
                        guia.esCollect = Convert.ToBoolean(DatosEnvio.EsCollect);
                        // Marks every guide created through this path; the audit description below
                        // labels the entry with the same word.
                        guia.esSoltalix = true;

                        guia.LicenciaConduccion = DatosEnvio.Remitente.Conduccion.Trim();
                        guia.IdentificacionCliente = DatosEnvio.Remitente.Id.Trim();

                        // Both real and volumetric weight are set to the single weight sent in the
                        // request; this path computes no separate volumetric weight.
                        guia.PesoReal = DatosEnvio.Peso;
                        guia.PesoVolumetrico = DatosEnvio.Peso;

                        //Carga en el objeto del pago, los datos de la forma de pago

                        Pago objPago = new Pago();

                        //NOTA: TODAVIA NO SE ENCUENTRA ESTANDARIZADA LA OFICINA QUE UTILIZA LA MENSAJERIA
                        //      POR ESA RAZON SE TOMA LA OFICINA DESDE EL OBJETO DE LA GUIA

                        objPago.Oficina = guia.Oficina.Codigo;
                        objPago.FormaPago = DatosEnvio.FormaPago;
                        // The payment form is loaded by its code; its Nombre, RequiereReferencia,
                        // Credito and CuentaCorporativa properties decide the payment fields
                        // below.
                        Pagos.FormaPago objFormaPago = new FormaPago(DatosEnvio.FormaPago);
                        objPago.NombreFormaPago = objFormaPago.Nombre;

                        //El valor de la guia depende de dos formulaciones diferentes : si se aceptan impuestos en origen « 
                        //la formula si impuestos » o se dejan los impuestos a cargo del destinatario « la formula no impuestos»
                        //estas formulas corresponden a algunos de los siguientes valores :
                        //1	TOTAL1
                        //2	TOTAL2
                        //3	TOTAL3
                        //-------------------------------------------------------------------------------------------  

                        if (Convert.ToBoolean(DatosEnvio.TaxesOrigen))
                              guia.ValorTotal = TraeValor(FormulasRuta.FormulaConImpuestos(DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino), datLiquidacion);
                        else
                              guia.ValorTotal = TraeValor(FormulasRuta.FormulaSinImpuestos(DatosEnvio.Origen.Pais, DatosEnvio.PaisDestino), datLiquidacion);

                        //-------------------------------------------------------------------------------------------

                        objPago.Valor = guia.ValorTotal;
                        
                        // A payment reference is kept only when the payment form demands one;
                        // otherwise it is forced to an empty string, whatever the request carried.
                        if (objFormaPago.RequiereReferencia)
                        {
                              objPago.Referencia = DatosEnvio.Referencia;
                        }        
                        else
                        {
                              objPago.Referencia = "";
                        }

                        // Facturado is false only when the form is both credit and corporate
                        // account; any form missing either flag is marked as invoiced.
                        objPago.Facturado = !objFormaPago.Credito || !objFormaPago.CuentaCorporativa;

                        // The payment is attached only after Valor, Referencia and Facturado are
                        // set, so the guide receives the finished payment.
                        guia.IncluirPago(objPago);

                        //carga las observaciones al objeto final de la guia 
                        //---------------------------------------------------------------------------------------------------			

                        if (guia.Observaciones != "")
                              guia.IncluirObservacion(guia.Estado, guia.Observaciones, DatosEnvio.Usuario);

                        // asigna al objeto de la guia la liquidación desglosada
                        foreach (DataRow myLiquidacion in datLiquidacion.Rows)
                        {
                              // Every row of the full breakdown becomes a pricing concept on the
                              // guide. CODVALFOR must convert to an int and VALOR to a double, or
                              // the conversion throws and the catch block reports the failure.
                              Envios.ConceptoLiquidacionGuia cg = new ConceptoLiquidacionGuia();
                              cg.Oficina = guia.Oficina.Codigo;
                              cg.Concepto = System.Convert.ToInt32(myLiquidacion["CODVALFOR"]);
                              cg.NombreConcepto = System.Convert.ToString(myLiquidacion["NOMVALFOR"]);
                              cg.Valor = System.Convert.ToDouble(myLiquidacion["VALOR"]);
                              guia.IncluirConceptoLiquidacion(cg);
                        }

                        guia.BonoEncuesta = DatosEnvio.Bono;
                        
                        // Content lines are optional; a null or empty array leaves ContenidoGuia
                        // untouched.
                        if (DatosEnvio.Contenido != null && DatosEnvio.Contenido.Length != 0)
                        {
                           ContenidoData contenido = new ContenidoData();

                           foreach (WS.TipoContenidoItemContenido item in DatosEnvio.Contenido)
                           {
                              // Each item gets a fresh GUID as its ID. VALOR_TOTAL is computed as
                              // Cantidad times ValorUnitario in decimal, for example 3 units at
                              // 12.50 give 37.50.
                              var row = contenido.Tables["CONTENIDO"].NewRow();
                              row["ID"] = Guid.NewGuid().ToString();
                              row["PRODUCTO"] = item.Producto;
                              row["CANTIDAD"] = Convert.ToDecimal(item.Cantidad);
                              row["VALOR_UNITARIO"] = item.ValorUnitario;
                              row["VALOR_TOTAL"] = (Convert.ToDecimal(item.Cantidad) * item.ValorUnitario);
                              contenido.addContenido(row);
                           }

                           guia.ContenidoGuia = new Administracion.Contenido(contenido);
                        }

                        // The user must be set before Adicionar. All the "Datos guía" rows below
                        // are built only after Adicionar returns, so Consecutivo and FechaRegistro
                        // are read from the guide at that point.
                        guia.Usuario = DatosEnvio.Usuario;
                        guia.Adicionar(null, false, "");

                        // From here the result rows echo the guide's data back to the caller, each
                        // identified by a fixed CODIGORESULTADO such as CONGUI or CODOFI, so
                        // callers can read values by code rather than by position.
                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "CONGUI";
                        myRow["DESCRIPTIVORESULTADO"] = "Consecutivo de guía";
                        myRow["VALORRESULTADO"] = guia.Consecutivo;
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "CODOFI";
                        myRow["DESCRIPTIVORESULTADO"] = "Código oficina";
                        myRow["VALORRESULTADO"] = guia.Oficina.Codigo.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "FECREGGUI";
                        myRow["DESCRIPTIVORESULTADO"] = "Fecha registro guia";
                        myRow["VALORRESULTADO"] = guia.FechaRegistro.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "APECLI";
                        myRow["DESCRIPTIVORESULTADO"] = "Apellidos remitente";
                        myRow["VALORRESULTADO"] = guia.Cliente.Apellido;
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "NOMCLI";
                        myRow["DESCRIPTIVORESULTADO"] = "Nombres remitente";
                        myRow["VALORRESULTADO"] = guia.Cliente.Nombre;
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "APEDES";
                        myRow["DESCRIPTIVORESULTADO"] = "Apellidos destinatario";
                        myRow["VALORRESULTADO"] = guia.Destinatario.Apellido;
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "NOMDES";
                        myRow["DESCRIPTIVORESULTADO"] = "Nombres destinatario";
                        myRow["VALORRESULTADO"] = guia.Destinatario.Nombre;
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "DIRCLI";
                        myRow["DESCRIPTIVORESULTADO"] = "Dirección remitente";
                        myRow["VALORRESULTADO"] = guia.Cliente.Direccion;
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "DIRDES";
                        myRow["DESCRIPTIVORESULTADO"] = "Dirección destinatario";
                        myRow["VALORRESULTADO"] = guia.Destinatario.Direccion;
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "CODCIUCLI";
                        myRow["DESCRIPTIVORESULTADO"] = "Ciudad origen";
                        // City, department and country values are taken from the Ciudad objects
                        // built from the names in the request, not from the raw request text.
                        myRow["VALORRESULTADO"] = guia.Cliente.Ciudad.Codigo.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "CODCIUDES";
                        myRow["DESCRIPTIVORESULTADO"] = "Ciudad destino";
                        myRow["VALORRESULTADO"] = guia.Destinatario.Ciudad.Codigo.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "CODDEPCLI";
                        myRow["DESCRIPTIVORESULTADO"] = "Depto origen";
                        myRow["VALORRESULTADO"] = guia.Cliente.Ciudad.Departamento.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "CODDEPDES";
                        myRow["DESCRIPTIVORESULTADO"] = "Depto destino";
                        myRow["VALORRESULTADO"] = guia.Destinatario.Ciudad.Departamento.ToString();
                        datResultado.Rows.Add(myRow);


                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "ZIPCODCLI";
                        myRow["DESCRIPTIVORESULTADO"] = "Código postal remitente";
                        myRow["VALORRESULTADO"] = guia.Cliente.CodigoPostal.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "CODPAIDES";
                        myRow["DESCRIPTIVORESULTADO"] = "País destino";
                        myRow["VALORRESULTADO"] = guia.Destinatario.Ciudad.Pais.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "TELCLI";
                        myRow["DESCRIPTIVORESULTADO"] = "Teléfono remitente";
                        myRow["VALORRESULTADO"] = guia.Cliente.Telefono.ToString();
                        datResultado.Rows.Add(myRow);


                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "TELDES";
                        myRow["DESCRIPTIVORESULTADO"] = "teléfono destinatario";
                        myRow["VALORRESULTADO"] = guia.Destinatario.Telefono.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "DESCON";
                        myRow["DESCRIPTIVORESULTADO"] = "Descrición de contenido";
                        myRow["VALORRESULTADO"] = guia.Contenido.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos guía";
                        myRow["CODIGORESULTADO"] = "OBSGEN";
                        myRow["DESCRIPTIVORESULTADO"] = "Observaciones/Observaciones";
                        myRow["VALORRESULTADO"] = guia.Observaciones.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos envío";
                        myRow["CODIGORESULTADO"] = "INDENTDOM";
                        myRow["DESCRIPTIVORESULTADO"] = "Entrega a domicilio";
                        // Boolean flags are reported as "Si" or "No" text, since VALORRESULTADO is
                        // a string column.
                        if (guia.EntregaDomicilio)
                        {
                              myRow["VALORRESULTADO"] = "Si";
                        }
                        else
                        {
                              myRow["VALORRESULTADO"] = "No";
                        }
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos envío";
                        myRow["CODIGORESULTADO"] = "INDACESEG";
                        myRow["DESCRIPTIVORESULTADO"] = "aceptación de seguro";
                        // This row's value comes from AceptaPagoImpuestos, which was set from the
                        // request's TaxesOrigen flag.
                        if (guia.AceptaPagoImpuestos)
                        {
                              myRow["VALORRESULTADO"] = "Si";
                        }
                        else
                        {
                              myRow["VALORRESULTADO"] = "No";
                        }
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos envío";
                        myRow["CODIGORESULTADO"] = "VALASE";
                        myRow["DESCRIPTIVORESULTADO"] = "Valor asegurado";
                        myRow["VALORRESULTADO"] = guia.ValorAsegurado.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos envío";
                        myRow["CODIGORESULTADO"] = "VALDEC";
                        myRow["DESCRIPTIVORESULTADO"] = "Valor declarado";
                        myRow["VALORRESULTADO"] = guia.ValorDeclarado.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos envío";
                        myRow["CODIGORESULTADO"] = "CODFORPAG";
                        myRow["DESCRIPTIVORESULTADO"] = "Forma de pago";
                        // Reports the code held by the loaded FormaPago object rather than the raw
                        // request value.
                        myRow["VALORRESULTADO"] = objFormaPago.Codigo.ToString();
                        datResultado.Rows.Add(myRow);

                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Datos envío";
                        myRow["CODIGORESULTADO"] = "PESPAQ";
                        myRow["DESCRIPTIVORESULTADO"] = "Peso";
                        myRow["VALORRESULTADO"] = guia.Peso.ToString();
                        datResultado.Rows.Add(myRow);

                        // The success DataSet is assembled before the audit entry is written. If
                        // registrar throws, the catch block returns an error response even though
                        // Adicionar has already run for this guide.
                        DataSet dsResultado = new DataSet();
                        dsResultado.Tables.Add(datResultado);

                        // Se inserta la auditoría
                        BRIDEVEL.Componentes.Logs.LogAuditoria log = new BRIDEVEL.Componentes.Logs.LogAuditoria();                        
                        log.codigoOpcion = 0;
                        log.CodUsuario = DatosEnvio.Usuario;
                        log.tipoOperacion = BRIDEVEL.Componentes.Logs.OperacionLog.INSERT;
                        // The description joins the guide's consecutive number with the text
                        // describirObjeto produces for the guide and for the sender.
                        log.descripcion = "Soltalix Código Nro." + guia.Consecutivo + " " + BRIDEVEL.Componentes.Logs.LogAuditoria.describirObjeto(guia) + BRIDEVEL.Componentes.Logs.LogAuditoria.describirObjeto(cliente);
                        log.registrar();

                        return dsResultado;
                  }
                  catch (System.Exception ex)
                  {
                        myRow = datResultado.NewRow();
                        myRow["TIPORESULTADO"] = "Mensajes";
                        myRow["CODIGORESULTADO"] = "";
                        myRow["DESCRIPTIVORESULTADO"] = "Mensaje de error";
                        // Any exception from the steps above, including lookups, conversions,
                        // Adicionar and the audit log, is turned into this row. The exception
                        // message is appended to the fixed text, and a DataSet is still returned.
                        myRow["VALORRESULTADO"] = "El registro de envio no se ha podido realizar. Verifique la consistencia de todos los datos suministrados. " + ex.Message;
                        datResultado.Rows.Add(myRow);

                        DataSet dts = new DataSet();
                        dts.Tables.Add(datResultado);
                        return dts;
                  }
            }


            /// <summary>
            /// Trae el valor de la formula segun el codigo indicado en los datos de liquidacion
            /// </summary>
            /// <param name="intCodigoFormula_p">Codigo de la formula liquidada</param>
            /// <param name="datFormulas_p">Datos de la liquidacion</param>
            /// <returns>Valor de la formula</returns>
            private static double TraeValor(int intCodigoFormula_p, DataTable datFormulas_p)
            {
                  // Builds a filter such as "CODVALFOR = 3" over the breakdown table; the code is
                  // an int, so it is inserted as a number without quotes.
                  DataRow[] Filas = datFormulas_p.Select("CODVALFOR = " + intCodigoFormula_p);
                  // Only the first matching row is used. If no row has that formula code,
                  // GetValue(0) on the empty array throws IndexOutOfRangeException, which reaches
                  // CrearEnvio's catch block; a DBNull VALOR also makes the conversion throw.
                  return Convert.ToDouble(((DataRow)Filas.GetValue(0))["VALOR"]);
            }
      }
}
