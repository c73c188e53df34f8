using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Clases.Seguridad;
using BRIDEVEL.Clases.Envios;

namespace BRIDEVEL.Clases.Administracion
{
    /// <summary>
    /// Esta clase representa una oficina que es el lugar donde se realiza la bodega o almacenamiento y puede ser un punto de venta.
    /// </summary>
    public class Oficina
    {
        #region "Atributos"

        /// <summary>
        /// Atributo que almacena el código de la oficina
        /// </summary>
        private string strCodigo_l = "";

        /// <summary>
        /// Atributo que almacena el país al que pertenece la oficina
        /// </summary>
        private Pais objPais_l;

        /// <summary>
        /// Atributo que almacena la regional a la cual pertenece la oficina
        /// </summary>
        private Regional objRegional_l;
        //Tabla Regional CODREG

        /// <summary>
        /// Atributo que almacena el estado al cual pertenece la oficina
        /// </summary>
        private Departamento objEstado_l;

        /// <summary>
        /// Atributo que almacena la ciudad de la oficina
        /// </summary>
        private Ciudad objCiudad_l;

        /// <summary>
        /// Atributo que almacena el nombre de la oficina
        /// </summary>
        private string strNombre_l = "";

        /// <summary>
        /// Atributo que almacena el horario de atención al público
        /// </summary>
        private string strHorarioAtencion_l;

        /// <summary>
        /// Atributo que almacena el consecutivo que maneja la oficina
        /// para las guias que ingresan a la bodega de la oficina.
        /// </summary>
        private string strConsecutivoGuia_l;

        /// <summary>
        /// Atributo que almacena el consecutivo que maneja la oficina 
        /// para los despachos que salieron de la bodega de la oficina.
        /// </summary>
        private string strConsecutivoDespacho_l;

        /// <summary>
        /// Atributo que almacena el consecutivo que maneja la oficina 
        /// para las transferencias que salieron de la bodega de la oficina.
        /// </summary>
        private string strConsecutivoTransferencia_l = "";

        /// <summary>
        /// Atributo que almacena el usuario responsable de la oficina
        /// </summary>
        private Usuario objUsuario_l;

        /// <summary>
        /// Atributo que almacena si la oficina está activa o no
        /// </summary>
        private bool bolAvtiva_l = true;

        /// <summary>
        /// Atributo que almacena el código postal de la oficina
        /// </summary>
        private string strCodigoPostal_l = "";

        /// <summary>
        /// Atributo que almacena el código de área de la ciudad
        /// </summary>
        private string strCodigoArea_l = "";

        /// <summary>
        /// Atributo que almacena el teléfono de la oficina
        /// </summary>
        private string strTelefono_l = "";

        /// <summary>
        /// Atributo que almacena el número de FAX de la oficina
        /// </summary>
        private string strFax_l = "";

        /// <summary>
        /// Atributo que almacena el centro de costo de la oficina
        /// </summary>
        private string strCentroCosto_l = "";

        /// <summary>
        /// Atributo que almacena el nombre del banco
        /// </summary>
        private string strBanco_l = "";

        /// <summary>
        /// Variable booleana que almacena si la oficina es la principal
        /// </summary>
        private bool bolOficinaPrincipal_l;

        /// <summary>
        /// Variable booleana que almacena si la oficina tiene habilitada la balanza o no
        /// </summary>
        private bool bolHabilitadaBalanza_l;

        /// <summary>
        /// Atributo que almacena el código de venta de la oficina
        /// </summary>
        private string strVendorID_l = "";

        /// <summary>
        /// Variable booleana que almacena si la oficina es un agente 
        /// </summary>
        private bool bolOficinaEsAgente_l;

        /// <summary>
        /// Variable booleana que almacena si la oficina es activa o no
        /// </summary>
        private bool bolOficinaEstado_l = true;

        /// <summary>
        /// Partida que almacena la oficina 
        /// </summary>
        private string strPartida = "";

        /// <summary>
        /// Contrapartida que almacena la oficina 
        /// </summary>
        private string strContraPartida = "";

        /// <summary>
        /// Nombre de la cuenta que almacena la oficina 
        /// </summary>
        private string strNombreCuenta = "";

        private int maxProductosFrecuentes = 100 ;

        /// <summary>
        /// Marca si el correo electrónico es obligatorio para los documentos despachados
        /// </summary>
        private bool bolEmailObligatorio;

        /// <summary>
        /// variable privada que alamcena el consecutivo que maneja la oficina 
        /// para los despachos de bolsa que salieron de la oficina.
        /// </summary>
        private string strConsecutivoBolsa_l;

        /// <summary>
        /// variable privada de resolucion
        /// </summary>
        private string strResolucionDianCorp = string.Empty;

        /// <summary>
        /// Variable de la clase que almacena Nit de la empresa
        /// </summary>
        private string strNitEmpresa = string.Empty;

        /// <summary>
        /// Variable de la clase que almacena Numero de resolucion dian inicial
        /// </summary>
        private string strNumeroDianInicial = string.Empty;

        /// <summary>
        /// Variable de la clase que almacena Numero de resolucion dian final
        /// </summary>
        private string strNumeroDianFinal = string.Empty;

        /// <summary>
        /// Variable de la clase que almacena el prefijo de la oficina
        /// </summary>
        private string strUBIOFI = string.Empty;

        /// <summary>
        /// Variable de la clase que almacena la web
        /// </summary>
        private string strWEB = string.Empty;

        /// <summary>
        /// Variable de la clase que almacena la empresa
        /// </summary>
        private string strEmpresa = string.Empty;

        /// <summary>
        /// Variable de la clase que almacena el consecutivo de almacenamiento
        /// </summary>
        private string strConConsecutivo;

        /// <summary>
        /// Variable de la clase que almacena el consecutivo de legalizacion de cuentas
        /// </summary>
        private string strConsecutivoLeg;

        #endregion

        #region "Propiedades"

        /// <summary>
        /// Código de la oficina
        /// </summary>
        public string Codigo
        {
            get { return strCodigo_l; }
            set { strCodigo_l = value; }
        }

        /// <summary>
        /// País al que pertenece la oficina
        /// </summary>
        public Pais Pais
        {
            get { return objPais_l; }
            set { objPais_l = value; }
        }

        /// <summary>
        /// Regional a la cual pertenece la oficina
        /// </summary>
        public Regional Regional
        {
            get { return objRegional_l; }
            set { objRegional_l = value; }
        }

        /// <summary>
        /// Consecutivo de almacenamiento de la oficina
        /// </summary>
        public string Consecutivoalmacenamiento
        {
            get { return strConConsecutivo; }
            set { strConConsecutivo = value; }
        }

        /// <summary>
        /// Estado al cual pertenece la oficina
        /// </summary>
        public Departamento Estado
        {
            get { return objEstado_l; }
            set { objEstado_l = value; }
        }

        /// <summary>
        /// Ciudad de la oficina
        /// </summary>
        public Ciudad Ciudad
        {
            get { return objCiudad_l; }
            set { objCiudad_l = value; }
        }

        /// <summary>
        /// Nombre de la oficina
        /// </summary>
        public string Nombre
        {
            get { return strNombre_l; }
            set { strNombre_l = value; }
        }

        /// <summary>
        /// Horario de atención al público
        /// </summary>
        public string HorarioAtencion
        {
            get { return strHorarioAtencion_l; }
            set { strHorarioAtencion_l = value; }
        }

        /// <summary>
        /// Consecutivo de guías de la oficina
        /// </summary>
        public string ConsecutivoGuia
        {
            get { return strConsecutivoGuia_l; }
            set { strConsecutivoGuia_l = value; }
        }

        /// <summary>
        /// Consecutivo de despachos de la oficina
        /// </summary>
        public string ConsecutivoDespacho
        {
            get { return strConsecutivoDespacho_l; }
            set { strConsecutivoDespacho_l = value; }
        }

        /// <summary>
        /// Consecutivo de transferencias de la oficina
        /// </summary>
        public string ConsecutivoTransferencia
        {
            get { return strConsecutivoTransferencia_l; }
            set { strConsecutivoTransferencia_l = value; }
        }

        /// <summary>
        /// Usuario responsable de la oficina
        /// </summary>
        public Usuario Responsable
        {
            get { return objUsuario_l; }
            set { objUsuario_l = value; }
        }

        /// <summary>
        /// Indica si la oficina está activa
        /// </summary>
        public bool Activa
        {
            get { return bolAvtiva_l; }
            set { bolAvtiva_l = value; }
        }

        /// <summary>
        /// Código postal de la oficina
        /// </summary>
        public string CodigoPostal
        {
            get { return strCodigoPostal_l; }
            set { strCodigoPostal_l = value; }
        }

        /// <summary>
        /// Código de área de la ciudad
        /// </summary>
        public string CodigoArea
        {
            get { return strCodigoArea_l; }
            set { strCodigoArea_l = value; }
        }

        /// <summary>
        /// Teléfono de la oficina
        /// </summary>
        public string Telefono
        {
            get { return strTelefono_l; }
            set { strTelefono_l = value; }
        }

        /// <summary>
        /// Número de FAX de la oficina
        /// </summary>
        public string FAX
        {
            get { return strFax_l; }
            set { strFax_l = value; }
        }

        /// <summary>
        /// Centro de costo de la oficina
        /// </summary>
        public string CentroCosto
        {
            get { return strCentroCosto_l; }
            set { strCentroCosto_l = value; }
        }

        /// <summary>
        /// Nombre del banco
        /// </summary>
        public string Banco
        {
            get { return strBanco_l; }
            set { strBanco_l = value; }
        }

        /// <summary>
        /// Indica si la oficina es la principal
        /// </summary>
        public bool EsOficinaPrincipal
        {
            get { return bolOficinaPrincipal_l; }
            set { bolOficinaPrincipal_l = value; }
        }

        /// <summary>
        /// Indica si la oficina tiene habilitada la balanza
        /// </summary>
        public bool HabilitadaBalanza
        {
            get { return bolHabilitadaBalanza_l; }
            set { bolHabilitadaBalanza_l = value; }
        }

        /// <summary>
        /// Indica si la oficina es un agente
        /// </summary>
        public bool EsAgente
        {
            get { return bolOficinaEsAgente_l; }
            set { bolOficinaEsAgente_l = value; }
        }

        /// <summary>
        /// Código de venta de la oficina
        /// </summary>
        public string VendorID
        {
            get { return strVendorID_l; }
            set { strVendorID_l = value; }
        }

        /// <summary>
        /// Partida de la oficina
        /// </summary>
        public string Partida
        {
            get { return strPartida; }
            set { strPartida = value; }
        }

        /// <summary>
        /// Contrapartida de la oficina
        /// </summary>
        public string ContraPartida
        {
            get { return strContraPartida; }
            set { strContraPartida = value; }
        }

        /// <summary>
        /// Nombre de la cuenta de la oficina
        /// </summary>
        public string NombreCuenta
        {
            get { return strNombreCuenta; }
            set { strNombreCuenta = value; }
        }

        /// <summary>
        /// Número máximo de productos frecuentes
        /// </summary>
        public int MaxProductosFrecuentes
        {
            get { return maxProductosFrecuentes; }
            set { maxProductosFrecuentes = value; }
        }

        /// <summary>
        /// Indica si el correo electrónico es obligatorio para los documentos despachados
        /// </summary>
        public bool EmailObligatorio
        {
            get { return bolEmailObligatorio; }
            set { bolEmailObligatorio = value; }
        }

        /// <summary>
        /// Consecutivo de bolsas de la oficina
        /// </summary>
        public string ConsecutivoBolsa
        {
            get { return strConsecutivoBolsa_l; }
            set { strConsecutivoBolsa_l = value; }
        }

        /// <summary>
        /// Resolución dian corporativa
        /// </summary>
        public string ResolucionDianCorp
        {
            get { return strResolucionDianCorp; }
            set { strResolucionDianCorp = value; }
        }

        /// <summary>
        /// Nit de la empresa
        /// </summary>
        public string NitEmpresa
        {
            get { return strNitEmpresa; }
            set { strNitEmpresa = value; }
        }

        /// <summary>
        /// Numero de resolucion dian inicial
        /// </summary>
        public string NumeroInicialDian
        {
            get { return strNumeroDianInicial; }
            set { strNumeroDianInicial = value; }
        }

        /// <summary>
        /// Numero de resolucion dian final
        /// </summary>
        public string NumeroFinalDian
        {
            get { return strNumeroDianFinal; }
            set { strNumeroDianFinal = value; }
        }

        /// <summary>
        /// Prefijo de la oficina
        /// </summary>
        public string UBIOFI
        {
            get { return strUBIOFI; }
            set { strUBIOFI = value; }
        }

        /// <summary>
        /// Web de la oficina
        /// </summary>
        public string WEB
        {
            get { return strWEB; }
            set { strWEB = value; }
        }

        /// <summary>
        /// Nombre de la empresa
        /// </summary>
        public string Empresa
        {
            get { return strEmpresa; }
            set { strEmpresa = value; }
        }

        /// <summary>
        /// Consecutivo de legalizacion de cuentas
        /// </summary>
        public string ConsecutivoLega
        {
            get { return strConsecutivoLeg; }
            set { strConsecutivoLeg = value; }
        }

        #endregion

        #region "Constructores"

        public Oficina()
        {
        }

        /// <summary>
        /// Este constructor partir del código de la oficina, consigue el resto de los detalles
        /// de la oficina seleccionada y la clase incializa sus atributos con los valores resultado de aplicar la consulta.
        /// Se conecta a la base de datos usando el procedimiento GETOFICINA
        /// </summary>
        /// <param name="strCodigo_p">Almacena el código de la oficina</param>
        public Oficina(string strCodigo_p)
        {
            BDAcceso objBDAcceso  = new BDAcceso();
            SqlConnection objConexion  = objBDAcceso.GetConnectionPVentas();

            SqlCommand objCommand  = new SqlCommand("GEN_GETOFICINA", objConexion);
            objCommand.CommandType  = CommandType.StoredProcedure;

            SqlParameter objParametroCodigo  = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCodigo.Value  = strCodigo_p;
            objCommand.Parameters.Add(objParametroCodigo);

            SqlParameter objParametroConAlmacenar  = new SqlParameter("@CONALMACENAMIENTO", SqlDbType.VarChar, 10);
            objParametroConAlmacenar.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConAlmacenar);

            SqlParameter objParametroPais  = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroPais.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroPais);

            SqlParameter objParametroDepartamento  = new SqlParameter("@CODDEP", SqlDbType.Int);
            objParametroDepartamento.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroDepartamento);

            SqlParameter objParametroCodigoCiudad  = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            objParametroCodigoCiudad.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoCiudad);

            SqlParameter objParametroCodigoRegional  = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objParametroCodigoRegional.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoRegional);

            SqlParameter objParametroNombre  = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);
            objParametroNombre.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNombre);

            SqlParameter objParametroHorarioAtencion  = new SqlParameter("@HORATNPUB", SqlDbType.VarChar, 100);
            objParametroHorarioAtencion.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroHorarioAtencion);

            SqlParameter objParametroConsecutivoGuias  = new SqlParameter("@CONGIA", SqlDbType.VarChar, 10);
            objParametroConsecutivoGuias.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConsecutivoGuias);

            SqlParameter objParametroConsecutivoDespachos  = new SqlParameter("@CONDES", SqlDbType.VarChar, 10);
            objParametroConsecutivoDespachos.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConsecutivoDespachos);

            SqlParameter objParametroConsecutivoTransferencia  = new SqlParameter("@CONTRA", SqlDbType.VarChar, 10);
            objParametroConsecutivoTransferencia.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConsecutivoTransferencia);

            SqlParameter objParametroUsuario  = new SqlParameter("@CODUSU", SqlDbType.Int);
            objParametroUsuario.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroUsuario);

            SqlParameter objParametroOficinaActiva  = new SqlParameter("@INDACTOFI", SqlDbType.Bit);
            objParametroOficinaActiva.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroOficinaActiva);

            SqlParameter objParametroCodigoPostal  = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 5);
            objParametroCodigoPostal.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoPostal);

            SqlParameter objParametroCodigoArea  = new SqlParameter("@ARECOD", SqlDbType.VarChar, 5);
            objParametroCodigoArea.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoArea);

            SqlParameter objParametroTelefono  = new SqlParameter("@TELOFI", SqlDbType.VarChar, 50);
            objParametroTelefono.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroTelefono);

            SqlParameter objParametroFax  = new SqlParameter("@FAXOFI", SqlDbType.VarChar, 50);
            objParametroFax.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroFax);

            SqlParameter objParametroCentroCosto  = new SqlParameter("@CENCOS", SqlDbType.VarChar, 50);
            objParametroCentroCosto.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCentroCosto);

            SqlParameter objParametroBanco  = new SqlParameter("@NOMBAN", SqlDbType.VarChar, 100);
            objParametroBanco.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroBanco);

            SqlParameter objParametroOficinaPrincipalRegional  = new SqlParameter("@OFIPRIREG", SqlDbType.Bit);
            objParametroOficinaPrincipalRegional.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroOficinaPrincipalRegional);

            SqlParameter objParametroHabilitadaBalanza  = new SqlParameter("@INDHABBAL", SqlDbType.Bit);
            objParametroHabilitadaBalanza.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroHabilitadaBalanza);

            SqlParameter objParametroVendorID  = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            objParametroVendorID.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroVendorID);

            SqlParameter objParametroTipoOficina  = new SqlParameter("@TIPOFI", SqlDbType.Bit);
            objParametroTipoOficina.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroTipoOficina);

            SqlParameter objParametroPartida  = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            objParametroPartida.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroPartida);

            SqlParameter objParametroContraPartida = new SqlParameter("@CONTRAPARTIDA", SqlDbType.VarChar, 100);
            objParametroContraPartida.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroContraPartida);

            SqlParameter objParametroNombreCuenta  = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            objParametroNombreCuenta.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNombreCuenta);

            SqlParameter objParametroMaxProductosFrecuentes = new SqlParameter("@MAXPRODUCTOSFRECUENTES", SqlDbType.Int);
            objParametroMaxProductosFrecuentes.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroMaxProductosFrecuentes);

            SqlParameter objParametroEmailObligatorio = new SqlParameter("@EMAILOBLI", SqlDbType.Bit);
            objParametroEmailObligatorio.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroEmailObligatorio);

            SqlParameter objParametroResolucionDian = new SqlParameter("@RESOLUCION_DIAN_CORPORATIVO", SqlDbType.VarChar, 2000);
            objParametroResolucionDian.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroResolucionDian);

            SqlParameter objParametroNitEmpresa = new SqlParameter("@NITEMPRESA", SqlDbType.VarChar, 50);
            objParametroNitEmpresa.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNitEmpresa);

            SqlParameter objParametroNumResolDianIni = new SqlParameter("@NUMDIANINI", SqlDbType.VarChar, 15);
            objParametroNumResolDianIni.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNumResolDianIni);

            SqlParameter objParametroNumResolDianFin = new SqlParameter("@NUMDIANFIN", SqlDbType.VarChar, 15);
            objParametroNumResolDianFin.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNumResolDianFin);

            SqlParameter objParametroConBolsa = new SqlParameter("@CODCONBOL", SqlDbType.VarChar, 10);
            objParametroConBolsa.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConBolsa);

            SqlParameter objParametroUBIOFI = new SqlParameter("@UBIOFI", SqlDbType.VarChar, 50);
            objParametroUBIOFI.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroUBIOFI);

            SqlParameter objParametroWeb = new SqlParameter("@WEB", SqlDbType.VarChar, 2000);
            objParametroWeb.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroWeb);

            SqlParameter objParametroNombreEmpresa = new SqlParameter("@NOMBREEMPRESA", SqlDbType.VarChar, 50);
            objParametroNombreEmpresa.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNombreEmpresa);

            SqlParameter objParametroConLeg = new SqlParameter("@CONSECUTIVOLEGALIZACION", SqlDbType.VarChar, 10);
            objParametroConLeg.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConLeg);


            SqlParameter objParametroIndOficinaFija = new SqlParameter("@INDOFIFIJA", SqlDbType.Bit);
            objParametroIndOficinaFija.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroIndOficinaFija);

            objConexion.Open();
            objCommand.ExecuteNonQuery();
            objConexion.Close();

            strCodigo_l = strCodigo_p;
            objPais_l = new Pais(objParametroPais.Value.ToString());
            objEstado_l = new Departamento(Convert.ToInt32(objParametroDepartamento.Value.ToString()));
            objCiudad_l = new Ciudad(objPais_l.Codigo, objParametroCodigoCiudad.Value.ToString());
            objRegional_l = new Regional(objPais_l.Codigo, objParametroCodigoRegional.Value.ToString());
            strNombre_l = objParametroNombre.Value.ToString();
            strHorarioAtencion_l = objParametroHorarioAtencion.Value.ToString();
            strConsecutivoGuia_l = objParametroConsecutivoGuias.Value.ToString();
            strConsecutivoDespacho_l = objParametroConsecutivoDespachos.Value.ToString();
            strConsecutivoTransferencia_l = objParametroConsecutivoTransferencia.Value.ToString();
            strConConsecutivo = objParametroConAlmacenar.Value.ToString();
            bolAvtiva_l = Convert.ToBoolean(objParametroOficinaActiva.Value.ToString());
            if (objParametroUsuario.Value != Convert.DBNull)
            {
                objUsuario_l = new BRIDEVEL.Clases.Seguridad.Usuario(Convert.ToInt32(objParametroUsuario.Value.ToString()));
            }
            strCodigoPostal_l = objParametroCodigoPostal.Value.ToString();
            strCodigoArea_l = objParametroCodigoArea.Value.ToString();
            strTelefono_l = objParametroTelefono.Value.ToString();
            strFax_l = objParametroFax.Value.ToString();
            strCentroCosto_l = objParametroCentroCosto.Value.ToString();

            if (objParametroBanco.Value != Convert.DBNull)
            {
                strBanco_l = objParametroBanco.Value.ToString();
            }

            bolOficinaPrincipal_l = Convert.ToBoolean(objParametroOficinaPrincipalRegional.Value);
            bolHabilitadaBalanza_l = Convert.ToBoolean(objParametroHabilitadaBalanza.Value);

            strVendorID_l = objParametroVendorID.Value.ToString();

            bolOficinaEsAgente_l = Convert.ToBoolean(objParametroTipoOficina.Value);
            strPartida = objParametroPartida.Value.ToString();
            strContraPartida = objParametroContraPartida.Value.ToString();
            strNombreCuenta = objParametroNombreCuenta.Value.ToString();
            bolEmailObligatorio = Convert.ToBoolean(objParametroEmailObligatorio.Value);
            strResolucionDianCorp = objParametroResolucionDian.Value.ToString();
            strNitEmpresa = objParametroNitEmpresa.Value.ToString();
            strNumeroDianInicial = objParametroNumResolDianIni.Value.ToString();
            strNumeroDianFinal = objParametroNumResolDianFin.Value.ToString();
            strUBIOFI = objParametroUBIOFI.Value.ToString();
            strWEB = objParametroWeb.Value.ToString();
            strEmpresa = objParametroNombreEmpresa.Value.ToString();
            strConsecutivoLeg = objParametroConLeg.Value.ToString();
            strConsecutivoBolsa_l = objParametroConBolsa.Value.ToString();
        }

        /// <summary>
        /// Constuctor que acepta como parámetro un código de oficina en un objeto de 
        /// transacción
        /// Este constructor partir del código de la oficina, consigue el resto de los detalles
        /// de la oficina seleccionada y la clase incializa sus atributos con los valores resultado de aplicar la consulta.
        /// Se conecta a la base de datos usando el procedimiento GETOFICINA
        /// </summary>
        /// <param name="strCodigo_p">Almacena el código de la oficina</param>
        /// <param name="objTransaccion_p">Objeto de transacción</param>
        public Oficina(string strCodigo_p, SqlTransaction objTransaccion_p)
        {
            SqlCommand objCommand  = new SqlCommand("GEN_GETOFICINA", objTransaccion_p.Connection);
            objCommand.Transaction  = objTransaccion_p;
            objCommand.CommandType  = CommandType.StoredProcedure;

            SqlParameter objParametroCodigo  = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCodigo.Value  = strCodigo_p;
            objCommand.Parameters.Add(objParametroCodigo);

            SqlParameter objParametroPais  = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroPais.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroPais);

            SqlParameter objParametroDepartamento  = new SqlParameter("@CODDEP", SqlDbType.Int);
            objParametroDepartamento.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroDepartamento);

            SqlParameter objParametroCodigoCiudad  = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            objParametroCodigoCiudad.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoCiudad);

            SqlParameter objParametroCodigoRegional  = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objParametroCodigoRegional.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoRegional);

            SqlParameter objParametroNombre  = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);
            objParametroNombre.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNombre);

            SqlParameter objParametroHorarioAtencion  = new SqlParameter("@HORATNPUB", SqlDbType.VarChar, 100);
            objParametroHorarioAtencion.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroHorarioAtencion);

            SqlParameter objParametroConsecutivoGuias  = new SqlParameter("@CONGIA", SqlDbType.VarChar, 10);
            objParametroConsecutivoGuias.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConsecutivoGuias);

            SqlParameter objParametroConsecutivoDespachos  = new SqlParameter("@CONDES", SqlDbType.VarChar, 10);
            objParametroConsecutivoDespachos.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConsecutivoDespachos);

            SqlParameter objParametroConsecutivoTransferencia  = new SqlParameter("@CONTRA", SqlDbType.VarChar, 10);
            objParametroConsecutivoTransferencia.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConsecutivoTransferencia);

            SqlParameter objParametroUsuario  = new SqlParameter("@CODUSU", SqlDbType.Int);
            objParametroUsuario.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroUsuario);

            SqlParameter objParametroOficinaActiva  = new SqlParameter("@INDACTOFI", SqlDbType.Bit);
            objParametroOficinaActiva.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroOficinaActiva);

            SqlParameter objParametroCodigoPostal  = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 5);
            objParametroCodigoPostal.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoPostal);

            SqlParameter objParametroCodigoArea  = new SqlParameter("@ARECOD", SqlDbType.VarChar, 5);
            objParametroCodigoArea.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoArea);

            SqlParameter objParametroTelefono  = new SqlParameter("@TELOFI", SqlDbType.VarChar, 50);
            objParametroTelefono.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroTelefono);

            SqlParameter objParametroFax  = new SqlParameter("@FAXOFI", SqlDbType.VarChar, 50);
            objParametroFax.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroFax);

            SqlParameter objParametroCentroCosto  = new SqlParameter("@CENCOS", SqlDbType.VarChar, 50);
            objParametroCentroCosto.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCentroCosto);

            SqlParameter objParametroBanco  = new SqlParameter("@NOMBAN", SqlDbType.VarChar, 100);
            objParametroBanco.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroBanco);

            SqlParameter objParametroOficinaPrincipalRegional  = new SqlParameter("@OFIPRIREG", SqlDbType.Bit);
            objParametroOficinaPrincipalRegional.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroOficinaPrincipalRegional);

            SqlParameter objParametroHabilitadaBalanza  = new SqlParameter("@INDHABBAL", SqlDbType.Bit);
            objParametroHabilitadaBalanza.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroHabilitadaBalanza);

            SqlParameter objParametroVendorID  = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            objParametroVendorID.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroVendorID);

            SqlParameter objParametroTipoOficina  = new SqlParameter("@TIPOFI", SqlDbType.Bit);
            objParametroTipoOficina.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroTipoOficina);

            SqlParameter objParametroPartida = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            objParametroPartida.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroPartida);

            SqlParameter objParametroContraPartida = new SqlParameter("@CONTRAPARTIDA", SqlDbType.VarChar, 100);
            objParametroContraPartida.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroContraPartida);

            SqlParameter objParametroNombreCuenta  = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            objParametroNombreCuenta.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNombreCuenta);

            SqlParameter objParametroMaxProductosFrecuentes = new SqlParameter("@MAXPRODUCTOSFRECUENTES", SqlDbType.Int);
            objParametroMaxProductosFrecuentes.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroMaxProductosFrecuentes);

            SqlParameter objParametroEmailObligatorio = new SqlParameter("@EMAILOBLI", SqlDbType.Bit);
            objParametroEmailObligatorio.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroEmailObligatorio);

            SqlParameter objParametroResolucionDian = new SqlParameter("@RESOLUCION_DIAN_CORPORATIVO", SqlDbType.VarChar, 2000);
            objParametroResolucionDian.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroResolucionDian);

            SqlParameter objParametroNitEmpresa = new SqlParameter("@NITEMPRESA", SqlDbType.VarChar, 50);
            objParametroNitEmpresa.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNitEmpresa);

            SqlParameter objParametroNumResolDianIni = new SqlParameter("@NUMDIANINI", SqlDbType.VarChar, 15);
            objParametroNumResolDianIni.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNumResolDianIni);

            SqlParameter objParametroNumResolDianFin = new SqlParameter("@NUMDIANFIN", SqlDbType.VarChar, 15);
            objParametroNumResolDianFin.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNumResolDianFin);

            SqlParameter objParametroConBolsa = new SqlParameter("@CODCONBOL", SqlDbType.VarChar, 10);
            objParametroConBolsa.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConBolsa);

            SqlParameter objParametroUBIOFI = new SqlParameter("@UBIOFI", SqlDbType.VarChar, 50);
            objParametroUBIOFI.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroUBIOFI);

            SqlParameter objParametroWeb = new SqlParameter("@WEB", SqlDbType.VarChar, 2000);
            objParametroWeb.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroWeb);

            SqlParameter objParametroNombreEmpresa = new SqlParameter("@NOMBREEMPRESA", SqlDbType.VarChar, 50);
            objParametroNombreEmpresa.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNombreEmpresa);

            SqlParameter objParametroConAlmacenar = new SqlParameter("@CONALMACENAMIENTO", SqlDbType.VarChar, 10);
            objParametroConAlmacenar.Direction  = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConAlmacenar);

            SqlParameter objParametroConLeg = new SqlParameter("@CONSECUTIVOLEGALIZACION", SqlDbType.VarChar, 10);
            objParametroConLeg.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConLeg);

            SqlParameter objParametroIndOficinaFija = new SqlParameter("@INDOFIFIJA", SqlDbType.Bit);
            objParametroIndOficinaFija.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroIndOficinaFija);

            objCommand.ExecuteNonQuery();

            strCodigo_l = strCodigo_p;
            objPais_l = new Pais(objParametroPais.Value.ToString());
            objEstado_l = new Departamento(Convert.ToInt32(objParametroDepartamento.Value.ToString()));
            objCiudad_l = new Ciudad(objPais_l.Codigo, objParametroCodigoCiudad.Value.ToString());
            objRegional_l = new Regional(objPais_l.Codigo, objParametroCodigoRegional.Value.ToString());
            strNombre_l = objParametroNombre.Value.ToString();
            strHorarioAtencion_l = objParametroHorarioAtencion.Value.ToString();
            strConsecutivoGuia_l = objParametroConsecutivoGuias.Value.ToString();
            strConsecutivoDespacho_l = objParametroConsecutivoDespachos.Value.ToString();
            strConsecutivoTransferencia_l = objParametroConsecutivoTransferencia.Value.ToString();
            bolAvtiva_l = Convert.ToBoolean(objParametroOficinaActiva.Value.ToString());

            if (objParametroUsuario.Value != Convert.DBNull)
            {
                objUsuario_l = new BRIDEVEL.Clases.Seguridad.Usuario(Convert.ToInt32(objParametroUsuario.Value.ToString()));
            }

            strCodigoPostal_l = objParametroCodigoPostal.Value.ToString();
            strCodigoArea_l = objParametroCodigoArea.Value.ToString();
            strTelefono_l = objParametroTelefono.Value.ToString();
            strFax_l = objParametroFax.Value.ToString();
            strCentroCosto_l = objParametroCentroCosto.Value.ToString();

            if (objParametroBanco.Value != Convert.DBNull)
            {
                strBanco_l = objParametroBanco.Value.ToString();
            }

            bolOficinaPrincipal_l = Convert.ToBoolean(objParametroOficinaPrincipalRegional.Value);
            bolHabilitadaBalanza_l = Convert.ToBoolean(objParametroHabilitadaBalanza.Value);
            strVendorID_l = objParametroVendorID.Value.ToString();
            bolOficinaEsAgente_l = Convert.ToBoolean(objParametroTipoOficina.Value);
            strPartida = objParametroPartida.Value.ToString();
            strContraPartida = objParametroContraPartida.Value.ToString();
            strNombreCuenta = objParametroNombreCuenta.Value.ToString();
            bolEmailObligatorio = Convert.ToBoolean(objParametroEmailObligatorio.Value);
            strResolucionDianCorp = objParametroResolucionDian.Value.ToString();
            strNitEmpresa = objParametroNitEmpresa.Value.ToString();
            strNumeroDianInicial = objParametroNumResolDianIni.Value.ToString();
            strNumeroDianFinal = objParametroNumResolDianFin.Value.ToString();
            strUBIOFI = objParametroUBIOFI.Value.ToString();
            strWEB = objParametroWeb.Value.ToString();
            strEmpresa = objParametroNombreEmpresa.Value.ToString();
            strConsecutivoLeg = objParametroConLeg.Value.ToString();
            strConConsecutivo = objParametroConAlmacenar.Value.ToString();
            strConsecutivoBolsa_l = objParametroConBolsa.Value.ToString();
        }

        #endregion

        #region "Métodos Estáticos"

        /// <summary>
        /// Este método recibe el código de la oficina y retorna un conjunto de datos con los 
        /// detalles de la oficina seleccionada.
        /// Se conecta a la base de datos usando el procedimiento GETOFICINA1 que 
        /// entrega la oficina 
        /// guarda su resultado en un objeto de tipo DataSet y lo retorna
        /// </summary>
        /// <param name="strOficina_p">Oficina seleccionada.</param>
        /// <returns>Conjunto de datos de la oficina</returns>
        public static DataSet TraerOficina(string strOficina_p)
        {
            BDAcceso objBDAcceso  = new BDAcceso();
            SqlConnection objConexion  = objBDAcceso.GetConnectionPVentas();

            SqlCommand objCommand  = new SqlCommand("GEN_GETOFICINA1", objConexion);
            objCommand.CommandType  = CommandType.StoredProcedure;
            objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
            objCommand.Parameters["@CODOFI"].Value  = strOficina_p;

            SqlDataAdapter objAdaptador  = new SqlDataAdapter(objCommand);
            DataSet objRetorno  = new DataSet();
            objAdaptador.Fill(objRetorno, "GEN_OFICINA");
            return objRetorno;
        }
        #endregion

        #region "Implementación de Interfaces"

        #endregion

        #region "Métodos"

        /// <summary>
        /// Este método recibe la oficina a actualizar y envía sus nuevos datos para ser modificados.
        /// Conecta a la base de datos usando el procedimiento ACTUALIZAROFICINA que 
        /// actualiza la oficina con los datos enviados
        /// </summary>
        public void ActualizarOficina()
        {
            //Componente de acceso a datos
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConexion;
            objCommand.CommandText = "GEN_ACTUALIZAROFICINA";
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCodigo = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCodigo.Value = strCodigo_l;
            objCommand.Parameters.Add(objParametroCodigo);

            SqlParameter objParametroPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroPais.Value = objPais_l.Codigo;
            objCommand.Parameters.Add(objParametroPais);

            SqlParameter objParametroDepartamento = new SqlParameter("@CODDEP", SqlDbType.Int);
            objParametroDepartamento.Value = objEstado_l.Codigo;
            objCommand.Parameters.Add(objParametroDepartamento);

            SqlParameter objParametroCodigoCiudad = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            objParametroCodigoCiudad.Value = objCiudad_l.Codigo;
            objCommand.Parameters.Add(objParametroCodigoCiudad);

            SqlParameter objParametroCodigoRegional = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objParametroCodigoRegional.Value = objRegional_l.Codigo;
            objCommand.Parameters.Add(objParametroCodigoRegional);

            SqlParameter objParametroNombre = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);
            objParametroNombre.Value = strNombre_l;
            objCommand.Parameters.Add(objParametroNombre);

            SqlParameter objParametroHorarioAtencion = new SqlParameter("@HORATNPUB", SqlDbType.VarChar, 100);
            objParametroHorarioAtencion.Value = strHorarioAtencion_l;
            objCommand.Parameters.Add(objParametroHorarioAtencion);

            SqlParameter objParametroConsecutivoGuias = new SqlParameter("@CONGIA", SqlDbType.VarChar, 10);
            objParametroConsecutivoGuias.Value = strConsecutivoGuia_l;
            objCommand.Parameters.Add(objParametroConsecutivoGuias);

            SqlParameter objParametroConsecutivoDespachos = new SqlParameter("@CONDES", SqlDbType.VarChar, 10);
            objParametroConsecutivoDespachos.Value = strConsecutivoDespacho_l;
            objCommand.Parameters.Add(objParametroConsecutivoDespachos);

            SqlParameter objParametroConsecutivoTransferencia = new SqlParameter("@CONTRA", SqlDbType.VarChar, 10);
            objParametroConsecutivoTransferencia.Value = strConsecutivoTransferencia_l;
            objCommand.Parameters.Add(objParametroConsecutivoTransferencia);

            SqlParameter objParametroOficinaActiva = new SqlParameter("@INDACTOFI", SqlDbType.Bit);
            objParametroOficinaActiva.Value = bolAvtiva_l;
            objCommand.Parameters.Add(objParametroOficinaActiva);

            SqlParameter objParametroUsuario = new SqlParameter("@CODUSU", SqlDbType.Int);
            if (objUsuario_l != null && objUsuario_l.Codigo != 0)
            { objParametroUsuario.Value = objUsuario_l.Codigo; }
            else { objParametroUsuario.Value = DBNull.Value; }
            objCommand.Parameters.Add(objParametroUsuario);

            SqlParameter objParametroCodigoPostal = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 5);
            objParametroCodigoPostal.Value = strCodigoPostal_l;
            objCommand.Parameters.Add(objParametroCodigoPostal);

            SqlParameter objParametroCodigoArea = new SqlParameter("@ARECOD", SqlDbType.VarChar, 5);
            objParametroCodigoArea.Value = strCodigoArea_l;
            objCommand.Parameters.Add(objParametroCodigoArea);

            SqlParameter objParametroTelefono = new SqlParameter("@TELOFI", SqlDbType.VarChar, 50);
            objParametroTelefono.Value = strTelefono_l;
            objCommand.Parameters.Add(objParametroTelefono);

            SqlParameter objParametroFax = new SqlParameter("@FAXOFI", SqlDbType.VarChar, 50);
            objParametroFax.Value = strFax_l;
            objCommand.Parameters.Add(objParametroFax);

            SqlParameter objParametroCentroCosto = new SqlParameter("@CENCOS", SqlDbType.VarChar, 50);
            objParametroCentroCosto.Value = strCentroCosto_l;
            objCommand.Parameters.Add(objParametroCentroCosto);

            SqlParameter objParametroBanco = new SqlParameter("@NOMBAN", SqlDbType.VarChar, 100);
            if (strBanco_l != "")
            { objParametroBanco.Value = strBanco_l; }
            else { objParametroBanco.Value = DBNull.Value; }
            objCommand.Parameters.Add(objParametroBanco);

            SqlParameter objParametroOficinaPrincipalRegional = new SqlParameter("@OFIPRIREG", SqlDbType.Bit);
            objParametroOficinaPrincipalRegional.Value = bolOficinaPrincipal_l;
            objCommand.Parameters.Add(objParametroOficinaPrincipalRegional);

            SqlParameter objParametroHabilitadaBalanza = new SqlParameter("@INDHABBAL", SqlDbType.Bit);
            objParametroHabilitadaBalanza.Value = bolHabilitadaBalanza_l;
            objCommand.Parameters.Add(objParametroHabilitadaBalanza);

            SqlParameter objParametroTipoOficina = new SqlParameter("@TIPOFI", SqlDbType.Bit);
            objParametroTipoOficina.Value = bolOficinaEsAgente_l;
            objCommand.Parameters.Add(objParametroTipoOficina);

            SqlParameter objParametroVendorID = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            if (strVendorID_l != "" && strVendorID_l != null)
            { objParametroVendorID.Value = strVendorID_l; }
            else { objParametroVendorID.Value = DBNull.Value; }
            objCommand.Parameters.Add(objParametroVendorID);

            SqlParameter objParametroPartida = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            objParametroPartida.Value = this.Partida;
            objCommand.Parameters.Add(objParametroPartida);

            SqlParameter objParametroContraPartida = new SqlParameter("@CONTRAPARTIDA", SqlDbType.VarChar, 100);
            objParametroContraPartida.Value = this.ContraPartida;
            objCommand.Parameters.Add(objParametroContraPartida);

            SqlParameter objParametroNombreCuenta = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            objParametroNombreCuenta.Value = this.NombreCuenta;
            objCommand.Parameters.Add(objParametroNombreCuenta);

            SqlParameter objParametroEmailObligatorio = new SqlParameter("@EMAILOBLI", SqlDbType.Bit);
            objParametroEmailObligatorio.Value = this.EmailObligatorio;
            objCommand.Parameters.Add(objParametroEmailObligatorio);

            SqlParameter objParametroResolucionDian = new SqlParameter("@RESOLUCION_DIAN_CORPORATIVO", SqlDbType.VarChar, 2000);
            objParametroResolucionDian.Value = this.ResolucionDianCorp;
            objCommand.Parameters.Add(objParametroResolucionDian);

            SqlParameter objParametroNitEmpresa = new SqlParameter("@NITEMPRESA", SqlDbType.VarChar, 50);
            objParametroNitEmpresa.Value = this.NitEmpresa;
            objCommand.Parameters.Add(objParametroNitEmpresa);

            SqlParameter objParametroNumResolDianIni = new SqlParameter("@NUMDIANINI", SqlDbType.VarChar, 15);
            objParametroNumResolDianIni.Value = this.NumeroInicialDian;
            objCommand.Parameters.Add(objParametroNumResolDianIni);

            SqlParameter objParametroNumResolDianFin = new SqlParameter("@NUMDIANFIN", SqlDbType.VarChar, 15);
            objParametroNumResolDianFin.Value = this.NumeroFinalDian;
            objCommand.Parameters.Add(objParametroNumResolDianFin);

            SqlParameter objParametroConBolsa = new SqlParameter("@CODCONBOL", SqlDbType.VarChar, 10);
            objParametroConBolsa.Value = this.strConsecutivoBolsa_l;
            objCommand.Parameters.Add(objParametroConBolsa);

            SqlParameter objParametroUBIOFI = new SqlParameter("@UBIOFI", SqlDbType.VarChar, 50);
            objParametroUBIOFI.Value = this.UBIOFI;
            objCommand.Parameters.Add(objParametroUBIOFI);

            SqlParameter objParametroWeb = new SqlParameter("@WEB", SqlDbType.VarChar, 2000);
            objParametroWeb.Value = this.WEB;
            objCommand.Parameters.Add(objParametroWeb);

            SqlParameter objParametroNombreEmpresa = new SqlParameter("@NOMBREEMPRESA", SqlDbType.VarChar, 50);
            objParametroNombreEmpresa.Value = this.Empresa;
            objCommand.Parameters.Add(objParametroNombreEmpresa);

            objConexion.Open();

            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objCommand.Transaction = objTransaccion;

            try
            {
                //Se ejecuta el procedimiento almacenado
                objCommand.ExecuteNonQuery();
                objTransaccion.Commit();
                objConexion.Close();
            }
            catch (System.Exception ex)
            {
                //Se cancela la transacción
                objTransaccion.Rollback();
                //Se cierra la conexión con la base de datos
                objConexion.Close();
                throw ex;

            }
        }

        /// <summary>
        /// Este método recibe la oficina a adicionar y envía sus nuevos datos para ser ingresados.
        /// Conecta a la base de datos usando el procedimiento INSERTAROFICINA que 
        /// adiciona la oficina con los datos enviados
        /// </summary>
        public void AdicionarOficina()
        {
            //Componente de acceso a datos
            BDAcceso objBDAcceso  = new BDAcceso();
            SqlConnection objConexion  = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand  = new SqlCommand();
            objCommand.Connection  = objConexion;
            objCommand.CommandText  = "GEN_INSERTAROFICINA";
            objCommand.CommandType  = CommandType.StoredProcedure;

            SqlParameter objParametroCodigo  = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCodigo.Value  = strCodigo_l;
            objCommand.Parameters.Add(objParametroCodigo);

            SqlParameter objParametroPais  = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroPais.Value  = objPais_l.Codigo;
            objCommand.Parameters.Add(objParametroPais);

            SqlParameter objParametroDepartamento  = new SqlParameter("@CODDEP", SqlDbType.Int);
            objParametroDepartamento.Value  = objEstado_l.Codigo;
            objCommand.Parameters.Add(objParametroDepartamento);

            SqlParameter objParametroCodigoCiudad  = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            objParametroCodigoCiudad.Value  = objCiudad_l.Codigo;
            objCommand.Parameters.Add(objParametroCodigoCiudad);

            SqlParameter objParametroCodigoRegional  = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objParametroCodigoRegional.Value  = objRegional_l.Codigo;
            objCommand.Parameters.Add(objParametroCodigoRegional);

            SqlParameter objParametroNombre  = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);
            objParametroNombre.Value  = strNombre_l;
            objCommand.Parameters.Add(objParametroNombre);

            SqlParameter objParametroHorarioAtencion  = new SqlParameter("@HORATNPUB", SqlDbType.VarChar, 100);
            objParametroHorarioAtencion.Value  = strHorarioAtencion_l;
            objCommand.Parameters.Add(objParametroHorarioAtencion);

            SqlParameter objParametroConsecutivoGuias  = new SqlParameter("@CONGIA", SqlDbType.VarChar, 10);
            objParametroConsecutivoGuias.Value  = strConsecutivoGuia_l;
            objCommand.Parameters.Add(objParametroConsecutivoGuias);

            SqlParameter objParametroConsecutivoDespachos  = new SqlParameter("@CONDES", SqlDbType.VarChar, 10);
            objParametroConsecutivoDespachos.Value  = strConsecutivoDespacho_l;
            objCommand.Parameters.Add(objParametroConsecutivoDespachos);

            SqlParameter objParametroConsecutivoTransferencia  = new SqlParameter("@CONTRA", SqlDbType.VarChar, 10);
            objParametroConsecutivoTransferencia.Value  = strConsecutivoTransferencia_l;
            objCommand.Parameters.Add(objParametroConsecutivoTransferencia);

            SqlParameter objParametroOficinaActiva  = new SqlParameter("@INDACTOFI", SqlDbType.Bit);
            objParametroOficinaActiva.Value  = bolAvtiva_l;
            objCommand.Parameters.Add(objParametroOficinaActiva);

            SqlParameter objParametroUsuario  = new SqlParameter("@CODUSU", SqlDbType.Int);
            if (objUsuario_l != null && objUsuario_l.Codigo != 0)
            { objParametroUsuario.Value  = objUsuario_l.Codigo; }
            else { objParametroUsuario.Value  = DBNull.Value; }
            objCommand.Parameters.Add(objParametroUsuario);

            SqlParameter objParametroCodigoPostal  = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 5);
            objParametroCodigoPostal.Value  = strCodigoPostal_l;
            objCommand.Parameters.Add(objParametroCodigoPostal);

            SqlParameter objParametroCodigoArea  = new SqlParameter("@ARECOD", SqlDbType.VarChar, 5);
            objParametroCodigoArea.Value  = strCodigoArea_l;
            objCommand.Parameters.Add(objParametroCodigoArea);

            SqlParameter objParametroTelefono  = new SqlParameter("@TELOFI", SqlDbType.VarChar, 50);
            objParametroTelefono.Value  = strTelefono_l;
            objCommand.Parameters.Add(objParametroTelefono);

            SqlParameter objParametroFax  = new SqlParameter("@FAXOFI", SqlDbType.VarChar, 50);
            objParametroFax.Value  = strFax_l;
            objCommand.Parameters.Add(objParametroFax);

            SqlParameter objParametroCentroCosto  = new SqlParameter("@CENCOS", SqlDbType.VarChar, 50);
            objParametroCentroCosto.Value  = strCentroCosto_l;
            objCommand.Parameters.Add(objParametroCentroCosto);

            SqlParameter objParametroBanco  = new SqlParameter("@NOMBAN", SqlDbType.VarChar, 100);
            if (strBanco_l != "")
            { objParametroBanco.Value  = strBanco_l; }
            else { objParametroBanco.Value  = DBNull.Value; }
            objCommand.Parameters.Add(objParametroBanco);

            SqlParameter objParametroOficinaPrincipalRegional  = new SqlParameter("@OFIPRIREG", SqlDbType.Bit);
            objParametroOficinaPrincipalRegional.Value  = bolOficinaPrincipal_l;
            objCommand.Parameters.Add(objParametroOficinaPrincipalRegional);

            SqlParameter objParametroVendorID  = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            if (strVendorID_l != "" && strVendorID_l != null)
            { objParametroVendorID.Value  = strVendorID_l; }
            else { objParametroVendorID.Value  = DBNull.Value; }
            objCommand.Parameters.Add(objParametroVendorID);

            SqlParameter objParametroTipoOficina  = new SqlParameter("@TIPOFI", SqlDbType.Bit);
            objParametroTipoOficina.Value  = bolOficinaEsAgente_l;
            objCommand.Parameters.Add(objParametroTipoOficina);

            objConexion.Open();

            SqlTransaction objTransaccion = objConexion.BeginTransaction();
            objCommand.Transaction  = objTransaccion;

            SqlParameter objParametroHabilitadaBalanza  = new SqlParameter("@INDHABBAL", SqlDbType.Bit);
            objParametroHabilitadaBalanza.Value  = bolHabilitadaBalanza_l;
            objCommand.Parameters.Add(objParametroHabilitadaBalanza);

            SqlParameter objParametroPartida  = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            objParametroPartida.Value  = this.Partida;
            objCommand.Parameters.Add(objParametroPartida);

            SqlParameter objParametroContraPartida  = new SqlParameter("@CONTRAPARTIDA", SqlDbType.VarChar, 100);
            objParametroContraPartida.Value  = this.ContraPartida;
            objCommand.Parameters.Add(objParametroContraPartida);

            SqlParameter objParametroNombreCuenta  = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            objParametroNombreCuenta.Value  = this.NombreCuenta;
            objCommand.Parameters.Add(objParametroNombreCuenta);

            SqlParameter objParametroEmailObligatorio  = new SqlParameter("@EMAILOBLI", SqlDbType.Bit);
            objParametroEmailObligatorio.Value  = this.EmailObligatorio;
            objCommand.Parameters.Add(objParametroEmailObligatorio);

            SqlParameter objParametroResolucionDian = new SqlParameter("@RESOLUCION_DIAN_CORPORATIVO", SqlDbType.VarChar, 2000);
            objParametroResolucionDian.Value = this.ResolucionDianCorp;
            objCommand.Parameters.Add(objParametroResolucionDian);

            SqlParameter objParametroNitEmpresa = new SqlParameter("@NITEMPRESA", SqlDbType.VarChar, 50);
            objParametroNitEmpresa.Value = this.NitEmpresa;
            objCommand.Parameters.Add(objParametroNitEmpresa);

            SqlParameter objParametroNumResolDianIni = new SqlParameter("@NUMDIANINI", SqlDbType.VarChar, 15);
            objParametroNumResolDianIni.Value = this.NumeroInicialDian;
            objCommand.Parameters.Add(objParametroNumResolDianIni);

            SqlParameter objParametroNumResolDianFin = new SqlParameter("@NUMDIANFIN", SqlDbType.VarChar, 15);
            objParametroNumResolDianFin.Value = this.NumeroFinalDian;
            objCommand.Parameters.Add(objParametroNumResolDianFin);

            SqlParameter objParametroConBolsa = new SqlParameter("@CODCONBOL", SqlDbType.VarChar, 10);
            objParametroConBolsa.Value = this.strConsecutivoBolsa_l;
            objCommand.Parameters.Add(objParametroConBolsa);

            SqlParameter objParametroUBIOFI = new SqlParameter("@UBIOFI", SqlDbType.VarChar, 50);
            objParametroUBIOFI.Value = this.UBIOFI;
            objCommand.Parameters.Add(objParametroUBIOFI);

            SqlParameter objParametroWeb = new SqlParameter("@WEB", SqlDbType.VarChar, 2000);
            objParametroWeb.Value = this.WEB;
            objCommand.Parameters.Add(objParametroWeb);

            SqlParameter objParametroNombreEmpresa = new SqlParameter("@NOMBREEMPRESA", SqlDbType.VarChar, 50);
            objParametroNombreEmpresa.Value = this.Empresa;
            objCommand.Parameters.Add(objParametroNombreEmpresa);

            try
            {
                //Se ejecuta el procedimiento almacenado
                objCommand.ExecuteNonQuery();
                objTransaccion.Commit();
                objConexion.Close();

            }
            catch (System.Exception ex)
            {
                //Se cancela la transacción
                objTransaccion.Rollback();
                //Se cierra la conexión con la base de datos
                objConexion.Close();
                throw ex;

            }
        }

        /// <summary>
        /// Este método recibe el código de la oficina a eliminar y la envía para borrarla.
        /// Conecta a la base de datos usando el procedimiento ELIMINAROFICINA que 
        /// elimina la oficina indicada
        /// </summary>
        public static  void EliminarOficina(string strOficina_p)
        {
            //Componente de acceso a datos
            BDAcceso objBDAcceso  = new BDAcceso();
            SqlConnection objConexion  = objBDAcceso.GetConnectionPVentas();
            SqlCommand objCommand  = new SqlCommand();
            objCommand.Connection  = objConexion;
            objCommand.CommandText  = "GEN_ELIMINAROFICINA";
            objCommand.CommandType  = CommandType.StoredProcedure;

            SqlParameter objParametroCodigo  = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCodigo.Value  = strOficina_p;
            objCommand.Parameters.Add(objParametroCodigo);


            objConexion.Open();
            try
            {
                //Se ejecuta el procedimiento almacenado
                objCommand.ExecuteNonQuery();
                objConexion.Close();

            }
            catch (System.Exception ex)
            {
                //Se cierra la conexión con la base de datos
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Este método recibe un objeto de transacción y retorna el consecutivo de la guía y del pedido.
        /// Conecta a la base de datos usando el procedimiento INCREMENTARCONSECUTIVOGUIA que 
        /// incrementa el consecutivo de guía de la oficina
        /// </summary>
        /// <param name="objTransaccion_p">Objeto de transacción para la conexión a la base de datos.</param>
        /// <returns>Arreglo con el consecutivo de la guía y el del pedido</returns>
        public string [] GenerarConsecutivoGuia(SqlTransaction objTransaccion_p, bool blnConsecutivoPedido)
        {
            try
            {
                SqlCommand objCommand  = new SqlCommand("GEN_INCREMENTARCONSECUTIVOGUIA", objTransaccion_p.Connection);
                objCommand.Transaction  = objTransaccion_p;
                objCommand.CommandType  = CommandType.StoredProcedure;
                objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
                objCommand.Parameters["@CODOFI"].Value  = strCodigo_l;

                objCommand.Parameters.Add("@CONGIA", SqlDbType.VarChar, 10);
                objCommand.Parameters["@CONGIA"].Direction  = ParameterDirection.Output;

                objCommand.Parameters.Add("@CONPEDACT", SqlDbType.VarChar, 10);
                objCommand.Parameters["@CONPEDACT"].Direction = ParameterDirection.Output;

                objCommand.ExecuteNonQuery();
                if (objCommand.Parameters["@CONGIA"].Value.ToString() == "-1")
                {
                    throw new Exception("Control: Numeracion agotada");
                }

                string strConsecutivo = objCommand.Parameters["@CONGIA"].Value.ToString();
                string strNumeroPedido = objCommand.Parameters["@CONPEDACT"].Value.ToString();

                ConfiguracionSistema objConfigSistema = new ConfiguracionSistema();
                strConsecutivo = objConfigSistema.FormatearConsecutivo(strConsecutivo);
                strNumeroPedido = objConfigSistema.FormatearConsecutivo(strNumeroPedido);

                strConsecutivoGuia_l = strConsecutivo;

                return new string [] { strConsecutivo, strNumeroPedido };

            }
            catch (Exception ex)
            { throw ex; }

        }

        /// <summary>
        /// Este método recibe un objeto de transacción y retorna el consecutivo del despacho generado
        /// Conecta a la base de datos usando el procedimiento INCREMENTARCONSECUTIVODESPACHO con base a la oficina que llega 
        /// retorna el valor generado de consecutivo para el despacho.
        /// </summary>
        /// <param name="objTransaccion_p">Objeto de transacción para conexión a la base de datos</param>
        /// <returns>String con consecutivo del despacho</returns>
        public string GenerarConsecutivoDespacho(SqlTransaction objTransaccion_p)
        {
            try
            {
                SqlCommand objCommand  = new SqlCommand("GEN_INCREMENTARCONSECUTIVODESPACHO", objTransaccion_p.Connection);
                objCommand.Transaction  = objTransaccion_p;
                objCommand.CommandType  = CommandType.StoredProcedure;
                objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
                objCommand.Parameters["@CODOFI"].Value  = strCodigo_l;
                objCommand.Parameters.Add("@CONDES", SqlDbType.VarChar, 10);
                objCommand.Parameters["@CONDES"].Direction  = ParameterDirection.Output;
                objCommand.ExecuteNonQuery();
                string strConsecutivo = objCommand.Parameters["@CONDES"].Value.ToString();
                ConfiguracionSistema objConfigSistema  = new ConfiguracionSistema();
                strConsecutivo = objConfigSistema.FormatearConsecutivo(strConsecutivo);
                strConsecutivoDespacho_l = strConsecutivo;
                return strConsecutivo;

            }
            catch (Exception ex)
            { throw ex; }

        }

        /// <summary>
        /// Este metodo genera y retorna el consecutivo de bolsa de la oficina
        /// </summary>
        /// <returns>String con consecutivo de la bolsa</returns>
        public string GenerarConsecutivoBolsa()
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            try
            {
                objConexion.Open();
                string strConsecutivo;
                do
                {
                    SqlCommand objCommand = new SqlCommand("GEN_INCREMENTARCONSECUTIVOBOLSA", objConexion);
                    objCommand.CommandType = CommandType.StoredProcedure;
                    objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
                    objCommand.Parameters["@CODOFI"].Value = strCodigo_l;
                    objCommand.Parameters.Add("@CODCONBOL", SqlDbType.VarChar, 10);
                    objCommand.Parameters["@CODCONBOL"].Direction = ParameterDirection.Output;
                    objCommand.ExecuteNonQuery();
                    strConsecutivo = objCommand.Parameters["@CODCONBOL"].Value.ToString();
                    ConfiguracionSistema objConfigSistema = new ConfiguracionSistema();
                    strConsecutivo = objConfigSistema.FormatearConsecutivo(strConsecutivo);
                    strConsecutivoBolsa_l = strConsecutivo;

                }
                while (Bolsa.TraerDatosBolsa(strCodigo_l, strConsecutivo).Tables[0].Rows.Count > 0);
                //Si existe un registro en la bd con el consecutivo sacado sigue iterando

                return strConsecutivo;
            }
            catch (Exception ex)
            { throw ex; }
            finally
            { objConexion.Close(); }
        }

        /// <summary>
        /// Este método recibe un objeto de transacción y retorna el consecutivo de la transferencia.
        /// Conecta a la base de datos usando el procedimiento INCREMENTARCONSECUTIVOTRANSFERENCIA que 
        /// con base a la oficina que llega retorna el valor generado de consecutivo para la transferencia.
        /// </summary>
        /// <param name="objTransaccion_p">Objeto de transacción para conexión a la base de datos</param>
        /// <returns>String con consecutivo de la transferencia</returns>
        public string GenerarConsecutivoTransferencia(SqlTransaction objTransaccion_p)
        {
            try
            {
                SqlCommand objCommand  = new SqlCommand("GEN_INCREMENTARCONSECUTIVOTRANSFERENCIA", objTransaccion_p.Connection);
                objCommand.Transaction  = objTransaccion_p;
                objCommand.CommandType  = CommandType.StoredProcedure;
                objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
                objCommand.Parameters["@CODOFI"].Value  = strCodigo_l;
                objCommand.Parameters.Add("@CONTRA", SqlDbType.VarChar, 10);
                objCommand.Parameters["@CONTRA"].Direction  = ParameterDirection.Output;
                objCommand.ExecuteNonQuery();
                string strConsecutivo = objCommand.Parameters["@CONTRA"].Value.ToString();
                ConfiguracionSistema objConfigSistema  = new ConfiguracionSistema();
                strConsecutivo = objConfigSistema.FormatearConsecutivo(strConsecutivo);
                strConsecutivoTransferencia_l = strConsecutivo;
                return strConsecutivo;
            }
            catch (Exception ex)
            { throw ex; }
        }
        #endregion

        #region "Funciones estáticas"

        /// <summary>
        /// Escapa las comillas simples de un valor que se usa dentro de un filtro de DataView
        /// </summary>
        private static string EscaparValorFiltro(string strValor_p)
        {
            return strValor_p == null ? null : strValor_p.Replace("'", "''");
        }

        /// <summary>
        /// Este método activa el funcionamiento de la función que retorna un conjunto de datos con los 
        /// detalles de las oficinas para poder seleccionar alguna de ellas.
        /// Se conecta a la base de datos usando el procedimiento GETLISTADOOFICINAS que entrega las oficinas
        /// guarda su resultado en un objeto de tipo DataSet y lo retorna
        /// </summary>
        /// <returns>Conjunto de datos de la oficina</returns>
        public static DataSet TraerListadoOficina()
        {
            BDAcceso objBDAcceso  = new BDAcceso();
            SqlConnection objConexion  = objBDAcceso.GetConnectionPVentas();

            SqlDataAdapter objAdaptador  = new SqlDataAdapter("GEN_GETLISTADOOFICINAS", objConexion);

            DataSet objRetorno  = new DataSet();

            objAdaptador.Fill(objRetorno, "GEN_OFICINAS");
            return objRetorno;
        }

        /// <summary>
        /// Este método activa el funcionamiento de la función que retorna un conjunto de datos con los 
        /// detalles de las oficinas activas para poder seleccionar alguna de ellas.
        /// </summary>
        /// <returns>Conjunto de datos de la oficina</returns>
        public static DataSet TraerListadoOficinaActiva()
        {
            BDAcceso objBDAcceso  = new BDAcceso();
            SqlConnection objConexion  = objBDAcceso.GetConnectionPVentas();

            SqlDataAdapter objAdaptador  = new SqlDataAdapter("GEN_GETLISTADOOFICINASACTIVAS", objConexion);

            DataSet objRetorno  = new DataSet();

            objAdaptador.Fill(objRetorno, "GEN_OFICINAS");
            return objRetorno;
        }

        /// <summary>
        /// Este método activa el funcionamiento de la función que retorna un conjunto de datos con las oficinas de un pais y de una regional específicas
        /// Se conecta a la base de datos usando el procedimiento GETLISTADOOFICINAS que entrega las oficinas
        /// guarda su resultado en un objeto de tipo DataSet y lo retorna
        /// </summary>
        /// <returns>Conjunto de datos de la oficina</returns>
        public static DataView TraerListadoOficina(string strPais_p, string strRegional_p)
        {
            BDAcceso objBDAcceso  = new BDAcceso();
            SqlConnection objConexion  = objBDAcceso.GetConnectionPVentas();

            SqlDataAdapter objAdaptador  = new SqlDataAdapter("GEN_GETLISTADOOFICINAS", objConexion);

            DataSet objRetorno  = new DataSet();
            objAdaptador.Fill(objRetorno, "GEN_OFICINAS");

            DataView objVista  = objRetorno.Tables[0].DefaultView;

            string strFiltro  = "CODPAI = '" + EscaparValorFiltro(strPais_p) + "'";
            if (strRegional_p != "" && strRegional_p != null)
            {
                strFiltro += " AND CODREG = '" + EscaparValorFiltro(strRegional_p) + "'";
            }

            objVista.RowFilter = strFiltro;
            return objVista;
        }

        /// <summary>
        /// Este método activa el funcionamiento de la función que retorna un conjunto de datos con las oficinas de un pais y de una regional específicas
        /// </summary>
        /// <returns>Conjunto de datos de la oficina</returns>
        public static DataView TraerListadoOficinaActiva(string strPais_p, string strRegional_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlDataAdapter objAdaptador = new SqlDataAdapter("GEN_GETLISTADOOFICINAS", objConexion);

            DataSet objRetorno = new DataSet();
            objAdaptador.Fill(objRetorno, "GEN_OFICINAS");

            DataView objVista = objRetorno.Tables[0].DefaultView;

            string strFiltro = "CODPAI = '" + EscaparValorFiltro(strPais_p) + "'";
            if (strRegional_p != "" && strRegional_p != null)
            {
                strFiltro += " AND CODREG = '" + EscaparValorFiltro(strRegional_p) + "'";
            }
            strFiltro += " AND INDACTOFI = 1";

            objVista.RowFilter = strFiltro;
            return objVista;
        }

        /// <summary>
        /// Este método activa el funcionamiento de la función que retorna un conjunto de datos con las oficinas de una ciudad específica
        /// Se conecta a la base de datos usando el procedimiento GETLISTADOOFICINAS que entrega las oficinas
        /// guarda su resultado en un objeto de tipo DataSet y lo retorna
        /// </summary>
        /// <returns>Conjunto de datos de la oficina</returns>
        public static DataView TraerListadoOficina(string strCiudad_p)
        {
            BDAcceso objBDAcceso  = new BDAcceso();
            SqlConnection objConexion  = objBDAcceso.GetConnectionPVentas();

            SqlDataAdapter objAdaptador  = new SqlDataAdapter("GEN_GETLISTADOOFICINAS", objConexion);

            DataSet objRetorno  = new DataSet();
            objAdaptador.Fill(objRetorno, "GEN_OFICINAS");
            DataView objVista  = objRetorno.Tables[0].DefaultView;

            objVista.RowFilter  = " CODCIU = '" + EscaparValorFiltro(strCiudad_p) + "'";
            return objVista;
        }

        /// <summary>
        /// Este método activa el funcionamiento de la función que retorna un conjunto de datos con las oficinas de una ciudad específica
        /// </summary>
        /// <returns>Conjunto de datos de la oficina</returns>
        public static DataView TraerListadoOficinaActiva(string strCiudad_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlDataAdapter objAdaptador = new SqlDataAdapter("GEN_GETLISTADOOFICINAS", objConexion);

            DataSet objRetorno = new DataSet();
            objAdaptador.Fill(objRetorno, "GEN_OFICINAS");
            DataView objVista = objRetorno.Tables[0].DefaultView;

            objVista.RowFilter = " CODCIU = '" + EscaparValorFiltro(strCiudad_p) + "' AND INDACTOFI = 1";
            return objVista;
        }

        /// <summary>
        /// Este método recibe un pais y una oficina.
        /// Se conecta a la base de datos usando el procedimiento GEN_GETLISTADOCUENTASPUCOFICINA que entrega las cuentas PUC de la oficina
        /// guarda su resultado en un objeto de tipo DataSet y lo retorna
        /// </summary>
        /// <returns>Conjunto de datos de la oficina</returns>
        public static DataSet TraerListadoCuentasPUC(string strPais_p, string strOficina_p)
        {
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("GEN_GETLISTADOCUENTASPUCOFICINA", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;
            objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
            objCommand.Parameters["@CODOFI"].Value = strOficina_p;
            objCommand.Parameters.Add("@CODPAI", SqlDbType.VarChar, 3);
            objCommand.Parameters["@CODPAI"].Value = strPais_p;

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objCommand);

            DataSet objRetorno = new DataSet();
            objAdaptador.Fill(objRetorno, "GEN_CUENTASPUCOFICINA");
            return objRetorno;
        }

        #endregion
        public string getOficinaPais(string strCodigo_p)
        {
            //Se obtiene el pais de la oficina
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("GEN_GETOFICINA", objConexion);
            objCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objParametroCodigo = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            objParametroCodigo.Value = strCodigo_p;
            objCommand.Parameters.Add(objParametroCodigo);

            SqlParameter objParametroPais = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            objParametroPais.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroPais);

            SqlParameter objParametroDepartamento = new SqlParameter("@CODDEP", SqlDbType.Int);
            objParametroDepartamento.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroDepartamento);

            SqlParameter objParametroCodigoCiudad = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            objParametroCodigoCiudad.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoCiudad);

            SqlParameter objParametroCodigoRegional = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            objParametroCodigoRegional.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoRegional);

            SqlParameter objParametroNombre = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);
            objParametroNombre.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNombre);

            SqlParameter objParametroHorarioAtencion = new SqlParameter("@HORATNPUB", SqlDbType.VarChar, 100);
            objParametroHorarioAtencion.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroHorarioAtencion);

            SqlParameter objParametroConsecutivoGuias = new SqlParameter("@CONGIA", SqlDbType.VarChar, 10);
            objParametroConsecutivoGuias.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConsecutivoGuias);

            SqlParameter objParametroConsecutivoDespachos = new SqlParameter("@CONDES", SqlDbType.VarChar, 10);
            objParametroConsecutivoDespachos.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConsecutivoDespachos);

            SqlParameter objParametroConsecutivoTransferencia = new SqlParameter("@CONTRA", SqlDbType.VarChar, 10);
            objParametroConsecutivoTransferencia.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroConsecutivoTransferencia);

            SqlParameter objParametroUsuario = new SqlParameter("@CODUSU", SqlDbType.Int);
            objParametroUsuario.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroUsuario);

            SqlParameter objParametroOficinaActiva = new SqlParameter("@INDACTOFI", SqlDbType.Bit);
            objParametroOficinaActiva.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroOficinaActiva);

            SqlParameter objParametroCodigoPostal = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 5);
            objParametroCodigoPostal.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoPostal);

            SqlParameter objParametroCodigoArea = new SqlParameter("@ARECOD", SqlDbType.VarChar, 5);
            objParametroCodigoArea.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCodigoArea);

            SqlParameter objParametroTelefono = new SqlParameter("@TELOFI", SqlDbType.VarChar, 50);
            objParametroTelefono.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroTelefono);

            SqlParameter objParametroFax = new SqlParameter("@FAXOFI", SqlDbType.VarChar, 50);
            objParametroFax.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroFax);

            SqlParameter objParametroCentroCosto = new SqlParameter("@CENCOS", SqlDbType.VarChar, 50);
            objParametroCentroCosto.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroCentroCosto);

            SqlParameter objParametroBanco = new SqlParameter("@NOMBAN", SqlDbType.VarChar, 100);
            objParametroBanco.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroBanco);

            SqlParameter objParametroOficinaPrincipalRegional = new SqlParameter("@OFIPRIREG", SqlDbType.Bit);
            objParametroOficinaPrincipalRegional.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroOficinaPrincipalRegional);

            SqlParameter objParametroHabilitadaBalanza = new SqlParameter("@INDHABBAL", SqlDbType.Bit);
            objParametroHabilitadaBalanza.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroHabilitadaBalanza);

            SqlParameter objParametroVendorID = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            objParametroVendorID.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroVendorID);

            SqlParameter objParametroTipoOficina = new SqlParameter("@TIPOFI", SqlDbType.Bit);
            objParametroTipoOficina.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroTipoOficina);

            SqlParameter objParametroPartida = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            objParametroPartida.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroPartida);

            SqlParameter objParametroContraPartida = new SqlParameter("@CONTRAPARTIDA", SqlDbType.VarChar, 100);
            objParametroContraPartida.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroContraPartida);

            SqlParameter objParametroNombreCuenta = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            objParametroNombreCuenta.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroNombreCuenta);

            SqlParameter objParametroMaxProductosFrecuentes = new SqlParameter("@MAXPRODUCTOSFRECUENTES", SqlDbType.Int);
            objParametroMaxProductosFrecuentes.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroMaxProductosFrecuentes);

            SqlParameter objParametroEmailObligatorio = new SqlParameter("@EMAILOBLI", SqlDbType.Bit);
            objParametroEmailObligatorio.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(objParametroEmailObligatorio);

            objConexion.Open();
            objCommand.ExecuteNonQuery();
            objConexion.Close();

            return objParametroPais.Value.ToString();
        }
    }

}
