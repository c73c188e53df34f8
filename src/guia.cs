/*
 * Guia holds one shipment's data in memory and offers static checks on shipments and discount
 * bonos stored in the database. The instance fields are exposed through plain get/set properties.
 * Payments, observations, state history and charge concepts pile up in ArrayLists through the
 * Incluir methods. The static checks look up one shipment by office and consecutive through
 * TraerDatosGuia and compare columns of the first row of its first table against the caller's
 * values. ExisteBono and ListadoBonos query the ENV_BONOSREGISTRADOS and ENV_BONOS tables over the
 * BDAcceso PVentas connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using System.Collections;

namespace BraneTro.Clases.Envios
{
    public partial class Guia
    {
        private const String strSeparadorGuia_l = "-";

        /// <summary>
        /// Set to the initial state only by the parameterless constructor; the two-argument
        /// constructor leaves it null until Estado is assigned.
        /// </summary>
        private BraneTro.Clases.Envios.Estados.EstadoGuia objEstadoGuia_l;
        private BraneTro.Clases.Administracion.Oficina objOficina_l;
        private String strConsecutivo_l;
        private DateTime fecFechaRegistro_l;
        private BraneTro.Clases.Clientes.Cliente objCliente_l;
        private BraneTro.Clases.Clientes.Cliente objClienteOriginal_l;
        private BraneTro.Clases.Envios.Destinatarios.Destinatario objDestinatario_l;
        private String strContenido_l;
        private String strObservaciones_l;
        private Boolean bolEntregaDomicilio_l;
        private Boolean bolAceptaPagoImpuestos_l;
        private double dblValorDeclarado_l;
        private double dblValorAsegurado_l;
        private double dblPeso_l;
        private BraneTro.Clases.Productos.Producto objProducto_l;
        private BraneTro.Clases.Productos.TipoEnvio objTipoEnvio_l;
        private double dblValorTotal_l;
        private int intUsuario_l;
        private BraneTro.Clases.Administracion.Contenido objContenido;
        private Boolean bolFragil_l;
        private Boolean bolCollect;
        private Boolean bolSoltalix;
        private string strIdentCliente;
        private string strNumeroPrefactura;
        private Boolean bolIndicadorImpresaPrefactura;
        private Boolean bolFlybox;

        /// <summary>
        /// Real, volumetric and per-dimension weights are stored apart from Peso and are not
        /// derived from one another in this code.
        /// </summary>
        private double dblPesoReal;
        private double dblPesoVolumetrico;
        private double dblPesoAncho;
        private double dblPesoLargo;
        private double dblPesoAlto;

        private Boolean bolIndicadorChequeo;
        private Boolean bolIndicadorChequeoSeg;
        private string strFirma;
        private Boolean bolIndicadorCargoManejo;
        private Boolean bolIndicadorReajuste;
        private int intCodigoSeguridad_l;
        private DateTime fecFechaUtilizado_l;
        private int intCodigoMensaje_l;
        private String strMensaje_l;
        /// <summary>
        /// These two start as empty strings, so readers get "" rather than null until a value is
        /// assigned.
        /// </summary>
        private String strPedido1_l = String.Empty;
        private String strPedido2_l = String.Empty;
        private int intUsuarioCrea_l;
        private int intTipoCaja_l;
        private int intPlanilla_l;
        private int intCantidad;
        private Boolean bolFacturaE;
        public Boolean FacturaE
        { 
            get 
            { 
                return bolFacturaE; 
            }
            set 
            { 
                bolFacturaE = value;
            }
        }
        public String BonoEncuesta
        {
            get { return strBono_l; }
            set { strBono_l = value; }
        }

        public BraneTro.Clases.Administracion.Contenido ContenidoGuia
        {
            get { return objContenido; }
            set { objContenido = value; }
        }



        /// <summary>
        /// Each list is created with the object, so the Incluir methods can add at once without a
        /// null check; the lists are untyped and accept any object.
        /// </summary>
        private ArrayList arrPagos_l = new ArrayList();
        private ArrayList arrObservaciones_l = new ArrayList();
        private ArrayList arrHistorico_l = new ArrayList();
        private ArrayList arrConceptosAdicionales_l = new ArrayList();
        private ArrayList arrConceptosLiquidacion_l = new ArrayList();
        private ArrayList arrConceptosLiquidacionMostrar_l = new ArrayList();
        /// <summary>
        /// The string fields below also start empty rather than null, unlike strContenido_l,
        /// strObservaciones_l and the other strings declared above, which start null.
        /// </summary>
        private string strLicenciaCliente = String.Empty;

        private String strBono_l = "";
        private string strFactura_l = String.Empty;
        private string strTel2Destinatario = String.Empty;
        private string strIdentificacionDestinatario = String.Empty;
        private String strCartaPorte = String.Empty;
        private String strTipoCartaPorte = String.Empty;
        private String strCodigoPostal = String.Empty;
        private String strCodZona = String.Empty;
        private string strImagen = String.Empty;

        /// <summary>
        /// Creates an empty shipment already in the initial state, so Estado is not null for new
        /// shipments.
        /// </summary>
        public Guia() 
        {
            objEstadoGuia_l = BraneTro.Clases.Envios.Estados.EstadoGuia.EstadoInicial();   
        }

        /// <summary>
        /// Binds the object to an existing office and consecutive without loading anything; Estado,
        /// Cliente and the other fields keep their defaults until they are set.
        /// </summary>
        public Guia(String strOficina_p, String strConsecutivo_p) 
        {
            objOficina_l = new BraneTro.Clases.Administracion.Oficina(strOficina_p);
            strConsecutivo_l = strConsecutivo_p;
        }

        /// <summary>
        /// True only when the lookup returns exactly one row, so zero matches or duplicate rows
        /// both give false.
        /// </summary>
        public static Boolean ExisteGuia(String strOficina_p, String strConsecutivo_p)
        {
            return TraerDatosGuia(strOficina_p, strConsecutivo_p).Tables[0].DefaultView.Count == 1;
        }

        public String CARTAPORTE{
            get { return strCartaPorte; }
            set { strCartaPorte= value; }
        }
        public String TIPOCARTAPORTE
        {
            get { return strTipoCartaPorte; }
            set { strTipoCartaPorte = value; }
        }

        public String CodigoPostal
        {
            get { return strCodigoPostal; }
            set { strCodigoPostal = value; }
        }

        public String CodigoZona
        {
            get { return strCodZona; }
            set { strCodZona = value; }
        }

        public int Cantidad
        {
            get { return intCantidad; }
            set { intCantidad = value; }
        }
        public String Imagen
        {
            get { return strImagen; }
            set { strImagen = value; }
        }


        /// <summary>
        /// Returns true only when the bono exists and is not yet marked used, and puts the reason
        /// for any refusal in strMensaje_p. Trace: no matching row gives false with the
        /// verification message; a row with UTILIZADO = 1 gives false with the already-used
        /// message; a row with UTILIZADO = 0 gives true and an empty message. Any exception during
        /// connection or read is caught and turned into false with the exception's own message.
        /// </summary>
        public static Boolean ExisteBono(String strBono_p, out string strMensaje_p)
        {
            Boolean blnRetorno = false;
            strMensaje_p = "";
            try
            {
                BDAcceso objBD = new BDAcceso();
                SqlConnection objCon = objBD.GetConnectionPVentas();
                SqlCommand objDataCommand = new SqlCommand("SELECT UTILIZADO FROM ENV_BONOSREGISTRADOS WHERE BONO = @BONO", objCon);
                objDataCommand.CommandType = CommandType.Text;
                // A null bono is sent as DBNull so the parameter always has a value.
                objDataCommand.Parameters.AddWithValue("@BONO", (object)strBono_p ?? DBNull.Value);
                objCon.Open();

                SqlDataReader sqlDR = objDataCommand.ExecuteReader();
                // Read returning false means the query gave no row for this bono; only the first
                // row is looked at when there are several.
                blnRetorno = sqlDR.Read();
                if (!blnRetorno)
                {
                    strMensaje_p = "Verifique el código descuento..";
                }
                else
                {
                    // The result is flipped because the column tells whether the bono was used,
                    // and a used bono is not valid.
                    blnRetorno = !sqlDR.GetBoolean(0);

                    if (!blnRetorno)
                    {
                        strMensaje_p = "El Bono ya ha sido utilizado previamente.";
                    }
                }

                objCon.Close();


            }
            catch (Exception ex)
            {
                blnRetorno = false;
                strMensaje_p = ex.Message;
            }

            return blnRetorno;
        }

        /// <summary>
        /// Lists every registered bono with its percentage and type. The left outer join keeps
        /// bonos that have no ENV_BONOS row; for those the CASE has no ELSE, so GUIA is NULL. When
        /// CODOFI is present, GUIA is CODOFI joined directly to CONGUI. The result is the default
        /// view of the filled table, so callers can sort or filter it.
        /// </summary>
        public static DataView ListadoBonos()
        {
            BDAcceso objBD = new BDAcceso();
            SqlConnection objCon = objBD.GetConnectionPVentas();
            SqlDataAdapter dsAdap = new SqlDataAdapter("SELECT ENV_BONOSREGISTRADOS.BONO, CASE WHEN NOT (ENV_BONOS.CODOFI IS NULL) " +
                                                       "THEN ENV_BONOS.CODOFI + '' + ENV_BONOS.CONGUI END AS GUIA,ENV_BONOSREGISTRADOS.PORCENTAJE,ENV_BONOSREGISTRADOS.TIPO_BONO " +
                                                       "FROM ENV_BONOSREGISTRADOS LEFT OUTER JOIN " +
                                                       "ENV_BONOS ON ENV_BONOSREGISTRADOS.BONO = ENV_BONOS.BONO", objCon);
            DataSet ds = new DataSet();
            dsAdap.Fill(ds, "ENV_BONOSREGISTRADOS");
            return ds.Tables[0].DefaultView;

        }
        /// <summary>
        /// Allows a change to objEstado_p only when the stored state code CODEST equals the state
        /// that objEstado_p names as its previous one. Example: if EstadoAnterior is 3, a shipment
        /// stored with CODEST 3 gives true and one stored with 2 gives false. It reads row 0, so
        /// the shipment must exist.
        /// </summary>
        public static Boolean HabilitadaCambiarAEstado(String strOficina_p, String strConsecutivo_p, BraneTro.Clases.Envios.Estados.EstadoGuia objEstado_p)
        {
            DataSet ds = TraerDatosGuia(strOficina_p, strConsecutivo_p);
            return Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[ds.Tables[0].Columns.IndexOf("CODEST")]) == objEstado_p.EstadoAnterior;
        }

        /// <summary>
        /// Checks whether a shipment fits a bagging criterion. The destination country must always
        /// match CODPAIDES. Delivery type, client type and shipment type are compared with
        /// INDENTDOM, INDCLICON and CODTIPENV only when their argument is not -1. Example: country
        /// matches, delivery -1, client 2 against stored 2, shipment type 1 against stored 4 gives
        /// false. Each test runs only while the result is still true.
        /// </summary>
        public static Boolean HabilitadaEmbolsarCriterio(String strOficina_p, String strConsecutivo_p, String strPaisDestino_p, int intTipoEntrega_p, int intTipoCliente_p, int intTipoEnvio_p)
        {
            Boolean bolRetorno = true;

            DataSet ds = TraerDatosGuia(strOficina_p, strConsecutivo_p);

            if (bolRetorno)
                bolRetorno = bolRetorno && (Convert.ToString(ds.Tables[0].Rows[0].ItemArray[ds.Tables[0].Columns.IndexOf("CODPAIDES")]) == strPaisDestino_p);

            if (bolRetorno && intTipoEntrega_p != -1)
                bolRetorno = bolRetorno && (Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[ds.Tables[0].Columns.IndexOf("INDENTDOM")]) == intTipoEntrega_p);

            if (bolRetorno && intTipoCliente_p != -1)
                bolRetorno = bolRetorno && (Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[ds.Tables[0].Columns.IndexOf("INDCLICON")]) == intTipoCliente_p);

            if (bolRetorno && intTipoEnvio_p != -1)
                bolRetorno = bolRetorno && (Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[ds.Tables[0].Columns.IndexOf("CODTIPENV")]) == intTipoEnvio_p);

            return bolRetorno;
        }

        /// <summary>
        /// True when the shipment's stored bag office CODOFIBOL and bag code CODBOL both equal the
        /// given values; the comparison is on the strings that Convert.ToString produces.
        /// </summary>
        public static Boolean PerteneceBolsa(String strOficina_p, String strConsecutivo_p, String strOficinaBolsa_p, String strBolsa_p)
        {
            Boolean bolRetorno = true;

            DataSet ds = TraerDatosGuia(strOficina_p, strConsecutivo_p);

            if (bolRetorno)
                bolRetorno = bolRetorno && (Convert.ToString(ds.Tables[0].Rows[0].ItemArray[ds.Tables[0].Columns.IndexOf("CODOFIBOL")]) == strOficinaBolsa_p);

            if (bolRetorno)
                bolRetorno = bolRetorno && (Convert.ToString(ds.Tables[0].Rows[0].ItemArray[ds.Tables[0].Columns.IndexOf("CODBOL")]) == strBolsa_p);

            return bolRetorno;
        }


        /// <summary>
        /// The following Incluir methods only add to their list; nothing here writes to the
        /// database, and duplicates are kept.
        /// </summary>
        public void IncluirPago(Pago objPago_p) 
        {
            arrPagos_l.Add(objPago_p);
        }

        /// <summary>
        /// The display list and the liquidation list below are separate, so a concept added to one
        /// does not show up in the other.
        /// </summary>
        public void IncluirConceptoLiquidacionMostrar(ConceptoLiquidacionGuia objConcepto_p)
        {
            arrConceptosLiquidacionMostrar_l.Add(objConcepto_p);
        }
        public void IncluirConceptoLiquidacion(ConceptoLiquidacionGuia objConcepto_p)
        {
            arrConceptosLiquidacion_l.Add(objConcepto_p);
        }

        public void IncluirConceptoValorAdicional(ConceptoValorAdicionalGuia objConceptoAdicional_p)
        {
            arrConceptosAdicionales_l.Add(objConceptoAdicional_p);
        }

        /// <summary>
        /// Adds a history entry keyed by this shipment's office code and consecutive with the
        /// state's code and name. Oficina must be set first, because its Codigo is read. The
        /// current Estado is not changed.
        /// </summary>
        public void IncluirEstado(BraneTro.Clases.Envios.Estados.EstadoGuia objEstado_p)
        {
            HistoricoGuia objHistoricoGuia = new HistoricoGuia();
            objHistoricoGuia.Oficina = objOficina_l.Codigo;
            objHistoricoGuia.ConsecutivoGuia = Consecutivo;
            objHistoricoGuia.Estado = objEstado_p.Codigo;
            objHistoricoGuia.NombreEstado = objEstado_p.Nombre;
            arrHistorico_l.Add(objHistoricoGuia);
        }

        /// <summary>
        /// Records an observation tied to this shipment and to the given state's code, along with
        /// the user who registered it; it also needs Oficina set.
        /// </summary>
        public void IncluirObservacion(Estados.EstadoGuia objEstado_p, String strObservacion_p, int intUsuario_p)
        {
            ObservacionGuia objObservacionGuia = new ObservacionGuia();
            objObservacionGuia.Oficina = objOficina_l.Codigo;
            objObservacionGuia.ConsecutivoGuia = Consecutivo;
            objObservacionGuia.Estado = objEstado_p.Codigo;
            objObservacionGuia.Observacion = strObservacion_p;
            objObservacionGuia.UsuarioRegistro = intUsuario_p;
            arrObservaciones_l.Add(objObservacionGuia);

        }

        public string Telefono2Destinatario
        {
            get { return strTel2Destinatario; }
            set { strTel2Destinatario = value; }
        }
        public string IdentificacionDestinatario
        {
            get { return strIdentificacionDestinatario; }
            set { strIdentificacionDestinatario = value; }
        }

        /// <summary>
        /// This overload fills in only the text and the user, leaving office, consecutive and state
        /// empty on the stored observation.
        /// </summary>
        public void IncluirObservacion(String strObservacion_p, Int32 intUsuario_p)
        {
            ObservacionGuia objObservacionGuia = new ObservacionGuia();
            objObservacionGuia.Observacion = strObservacion_p;
            objObservacionGuia.UsuarioRegistro = intUsuario_p;
            arrObservaciones_l.Add(objObservacionGuia);
        }

        public BraneTro.Clases.Envios.Estados.EstadoGuia Estado
        {
            set { objEstadoGuia_l = value; }
            get { return objEstadoGuia_l; }
        }

        public BraneTro.Clases.Administracion.Oficina Oficina
        {
            set { objOficina_l = value; }
            get { return objOficina_l; }
        }

        /// <summary>
        /// Has no setter here; the two-argument constructor assigns it, and otherwise it stays
        /// null.
        /// </summary>
        public String Consecutivo
        {
            get { return strConsecutivo_l; }
        }

        public int UsuarioCrea
        {
            get { return intUsuarioCrea_l; }
            set { intUsuarioCrea_l = value; }
        }

        public DateTime FechaRegistro
        {
            set { fecFechaRegistro_l = value; }
            get { return fecFechaRegistro_l; }
        }

        public BraneTro.Clases.Clientes.Cliente Cliente
        {
            set { objCliente_l = value; }
            get { return objCliente_l; }
        }

        public BraneTro.Clases.Clientes.Cliente ClienteOriginal
        {
            set { objClienteOriginal_l = value; }
            get { return objClienteOriginal_l; }
        }
        public BraneTro.Clases.Envios.Destinatarios.Destinatario Destinatario
        {
            set { objDestinatario_l = value; }
            get { return objDestinatario_l; }
        }

        public String Contenido
        {
            set { strContenido_l = value; }
            get { return strContenido_l; }
        }

        public String Observaciones
        {
            set { strObservaciones_l = value; }
            get { return strObservaciones_l; }
        }

        public Boolean EntregaDomicilio
        {
            set { bolEntregaDomicilio_l = value; }
            get { return bolEntregaDomicilio_l; }
        }

        public Boolean AceptaPagoImpuestos
        {
            set { bolAceptaPagoImpuestos_l = value; }
            get { return bolAceptaPagoImpuestos_l; }
        }

        public Double ValorDeclarado
        {
            set { dblValorDeclarado_l = value; }
            get { return dblValorDeclarado_l; }
        }

        public Double ValorAsegurado
        {
            set { dblValorAsegurado_l = value; }
            get { return dblValorAsegurado_l; }
        }

        public Double Peso
        {
            set { dblPeso_l = value; }
            get { return dblPeso_l; }
        }

        public BraneTro.Clases.Productos.Producto Producto
        {
            set { objProducto_l = value; }
            get { return objProducto_l; }
        }

        public BraneTro.Clases.Productos.TipoEnvio TipoEnvio
        {
            set { objTipoEnvio_l = value; }
            get { return objTipoEnvio_l; }
        }

        public Double ValorTotal
        {
            set { dblValorTotal_l = value; }
            get { return dblValorTotal_l; }
        }

        /// <summary>
        /// Not stored: every read calls FacturadaGuia again, so its cost and result depend on that
        /// method each time.
        /// </summary>
        public Boolean Facturada
        {
            get { return FacturadaGuia(); }
        }

        public Boolean Fragil
        {
            set { bolFragil_l = value; }
            get { return bolFragil_l; }
        }

        public Boolean esCollect 
        {
            get { return bolCollect; }
            set { bolCollect = value; }
        }
        public Boolean esSoltalix
        {
            get { return bolSoltalix; }
            set { bolSoltalix = value; }
        }
        public Boolean esFlybox
        {
            get { return bolFlybox; }
            set { bolFlybox = value; }
        }

        public String LicenciaConduccion
        {
            get { return strLicenciaCliente; }
            set { strLicenciaCliente = value; }
        }
        public string IdentificacionCliente
        {
            set { strIdentCliente = value; }
            get { return strIdentCliente; }
        }

        public string NumeroPrefactura
        {
            set { strNumeroPrefactura = value; }
            get { return strNumeroPrefactura; }
        }

        public Boolean ImpresaPrefactura
        {
            set { bolIndicadorImpresaPrefactura = value; }
            get { return bolIndicadorImpresaPrefactura; }
        }

        public int Usuario
        {
            set { intUsuario_l = value; }
            get { return intUsuario_l; }
        }

        public double PesoReal
        {
            set { dblPesoReal = value; }
            get { return dblPesoReal; }
        }
        public double PesoVolumetrico
        {
            set { dblPesoVolumetrico = value; }
            get { return dblPesoVolumetrico; }
        }
        public double PesoAncho
        {
            set { dblPesoAncho = value; }
            get { return dblPesoAncho; }
        }
        public double PesoLargo
        {
            set { dblPesoLargo = value; }
            get { return dblPesoLargo; }
        }
        public double PesoAlto
        {
            set { dblPesoAlto = value; }
            get { return dblPesoAlto; }
        }

        public Boolean IndicadorChequeo
        {
            set { bolIndicadorChequeo = value; }
            get { return bolIndicadorChequeo; }
        }
        public Boolean IndicadorChequeoSeg
        {
            set { bolIndicadorChequeoSeg = value; }
            get { return bolIndicadorChequeoSeg; }
        }
        public string Firma
        {
            set { strFirma = value; }
            get { return strFirma; }
        }
        public Boolean IndicadorCargoManejo
        {
            set { bolIndicadorCargoManejo = value; }
            get { return bolIndicadorCargoManejo; }
        }
        public Boolean IndicadorReajuste
        {
            set { bolIndicadorReajuste = value; }
            get { return bolIndicadorReajuste; }
        }
        
        public int CodigoSeguridad
        {
            set { intCodigoSeguridad_l = value; }
            get { return intCodigoSeguridad_l; }
        }
        public DateTime FechaUtilizado
        {
            set { fecFechaUtilizado_l = value; }
            get { return fecFechaUtilizado_l; }
        }
        public int CodigoMensaje
        {
            set { intCodigoMensaje_l = value; }
            get { return intCodigoMensaje_l; }
        }
        public String Mensaje
        {
            set { strMensaje_l = value; }
            get { return strMensaje_l; }
        }
        public String Pedido1
        {
            set { strPedido1_l = value; }
            get { return strPedido1_l; }
        }
        public String Pedido2
        {
            set { strPedido2_l = value; }
            get { return strPedido2_l; }
        }

        public int TipoCaja
        {
            set { intTipoCaja_l = value; }
            get { return intTipoCaja_l; }
        }

        public string Factura
        {
            set { strFactura_l = value; }
            get { return strFactura_l; }
        }

        /// <summary>
        /// TipoCaja and Planilla are plain ints, so an unset value reads as 0.
        /// </summary>
        public int Planilla
        {
            set { intPlanilla_l = value; }
            get { return intPlanilla_l; }
        }
    }
}
