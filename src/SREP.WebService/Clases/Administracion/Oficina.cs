/*
 * Loads, saves and deletes one office record in the point-of-sale database through stored
 * procedures, and keeps the loaded values in private fields exposed as properties. The two loading
 * constructors send the office code and receive every column as an output parameter. One
 * constructor uses its own connection and the other uses a caller's transaction. Both rebuild the
 * country, department, city, region and responsible-user objects from the returned codes.
 * AdicionarOficina and ActualizarOficina send the same fields back as inputs inside a transaction
 * they open and commit themselves. The GenerarConsecutivo methods advance a per-office counter in
 * the database, format it with ConfiguracionSistema and cache it in the matching field, and the
 * static methods return office lists as DataSets or as DataViews filtered in memory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL;
using BraneTro.Clases.Seguridad;

namespace BraneTro.Clases.Administracion
{
    /// <summary>
    /// Nothing is read from the database until a loading constructor runs, and nothing is written
    /// until AdicionarOficina or ActualizarOficina is called. Setting a property only changes the
    /// in-memory field.
    /// </summary>
    public class Oficina
    {
        private Pais objPais_l=null;
        private Regional objRegional_l=null;
        private Departamento objEstado_l=null;
        /// <summary>
        /// This field has no initializer, unlike its neighbours, so it stays null on an instance
        /// made with the parameterless constructor until Ciudad is assigned.
        /// </summary>
        private Ciudad objCiudad_l;
        /// <summary>
        /// Sent and received as VarChar(100). Longer text assigned here is bounded by that
        /// parameter size when written.
        /// </summary>
        private string strHorarioAtencion_l="";
        private string strConsecutivoGuia_l="";
        private string strConsecutivoDespacho_l="";
        private Usuario objUsuario_l = null;
        private bool bolEmailObligatorio = false;
        private string strConsecutivoBolsa_l="";
        public string Codigo
        {
            get
            {
                return strCodigo_l;
            }
            set
            {
                strCodigo_l = value;
            }
        }
        public Pais Pais
        {
            get
            {
                return objPais_l;
            }
            set
            {
                objPais_l = value;
            }
        }
        public Regional Regional
        {
            get
            {
                return objRegional_l;
            }
            set
            {
                objRegional_l = value;
            }
        }
        private string strConConsecutivo = "";
        public string Consecutivoalmacenamiento
        {
            get
            {
                return strConConsecutivo;
            }
            set
            {
                strConConsecutivo = value;
            }
        }
        public Departamento Estado
        {
            get
            {
                return objEstado_l;
            }
            set
            {
                objEstado_l = value;
            }
        }
        /// <summary>
        /// May be null on an instance built with the parameterless constructor. AdicionarOficina
        /// and ActualizarOficina read Ciudad.Codigo, so it must be set before calling them.
        /// </summary>
        public Ciudad Ciudad
        {
            get
            {
                return objCiudad_l;
            }
            set
            {
                objCiudad_l = value;
            }
        }
        public string Nombre
        {
            get
            {
                return strNombre_l;
            }
            set
            {
                strNombre_l = value;
            }
        }
        public string HorarioAtencion
        {
            get
            {
                return strHorarioAtencion_l;
            }
            set
            {
                strHorarioAtencion_l = value;
            }
        }
        public string ConsecutivoGuia
        {
            get
            {
                return strConsecutivoGuia_l;
            }
            set
            {
                strConsecutivoGuia_l = value;
            }
        }
        public string ConsecutivoDespacho
        {
            get
            {
                return strConsecutivoDespacho_l;
            }
            set
            {
                strConsecutivoDespacho_l = value;
            }
        }
        public string ConsecutivoTransferencia
        {
            get
            {
                return strConsecutivoTransferencia_l;
            }
            set
            {
                strConsecutivoTransferencia_l = value;
            }
        }
        public Usuario Responsable
        {
            get
            {
                return objUsuario_l;
            }
            set
            {
                objUsuario_l = value;
            }
        }
        public bool Activa
        {
            get
            {
                return bolAvtiva_l;
            }
            set
            {
                bolAvtiva_l = value;
            }
        }
        public string CodigoPostal
        {
            get
            {
                return strCodigoPostal_l;
            }
            set
            {
                strCodigoPostal_l = value;
            }
        }
        public string CodigoArea
        {
            get
            {
                return strCodigoArea_l;
            }
            set
            {
                strCodigoArea_l = value;
            }
        }
        public string Telefono
        {
            get
            {
                return strTelefono_l;
            }
            set
            {
                strTelefono_l = value;
            }
        }
        public string FAX
        {
            get
            {
                return strFax_l;
            }
            set
            {
                strFax_l = value;
            }
        }
        public string CentroCosto
        {
            get
            {
                return strCentroCosto_l;
            }
            set
            {
                strCentroCosto_l = value;
            }
        }
        public string Banco
        {
            get
            {
                return strBanco_l;
            }
            set
            {
                strBanco_l = value;
            }
        }
        public bool EsOficinaPrincipal
        {
            get
            {
                return bolOficinaPrincipal_l;
            }
            set
            {
                bolOficinaPrincipal_l = value;
            }
        }
        public bool HabilitadaBalanza
        {
            get
            {
                return bolHabilitadaBalanza_l;
            }
            set
            {
                bolHabilitadaBalanza_l = value;
            }
        }
        public bool EsAgente
        {
            get
            {
                return bolOficinaEsAgente_l;
            }
            set
            {
                bolOficinaEsAgente_l = value;
            }
        }
        /// <summary>
        /// On writes, both null and "" are sent as DBNull. Loading copies the value through
        /// ToString, so a DBNull reads back as "".
        /// </summary>
        public string VendorID
        {
            get
            {
                return strVendorID_l;
            }
            set
            {
                strVendorID_l = value;
            }
        }
        string strPartida = "";
        public string Partida
        {
            get { return strPartida; }
            set { strPartida = value; }
        }

        string strContraPartida = "";
        public string ContraPartida
        {
            get { return strContraPartida; }
            set { strContraPartida = value; }
        }

        private string strNombreCuenta = "";
        public string NombreCuenta
        {
            get { return strNombreCuenta; }
            set { strNombreCuenta = value; }
        }

        int maxProductosFrecuentes = 100;
        public int MaxProductosFrecuentes
        {
            get
            {
                return maxProductosFrecuentes;
            }
            set
            {
                maxProductosFrecuentes = value;
            }
        }

        public bool EmailObligatorio
        {
            get { return bolEmailObligatorio; }
            set { bolEmailObligatorio = value; }
        }


        /// <summary>
        /// Field initializers run before any constructor body, whatever their position in the
        /// class. These defaults are what the parameterless constructor leaves in place.
        /// </summary>
        string strConsecutivoTransferencia_l="";
        /// <summary>
        /// Active by default, so a new office built in memory is inserted as active unless Activa
        /// is set to false.
        /// </summary>
        bool bolAvtiva_l=true;
        string strCodigo_l="";
        string strNombre_l="";
        string strCodigoPostal_l="";
        string strCodigoArea_l="";
        string strTelefono_l="";
        string strFax_l="";
        string strCentroCosto_l="";
        string strBanco_l="";
        bool bolOficinaPrincipal_l=false;
        bool bolHabilitadaBalanza_l=false;
        string strVendorID_l="";
        bool bolOficinaEsAgente_l=false;
        bool bolOficinaEstado_l=true;
        public string ConsecutivoBolsa
        {
            get { return strConsecutivoBolsa_l; }
            set { strConsecutivoBolsa_l = value; }
        }

        /// <summary>
        /// Carried in a VarChar(2000) parameter on load, insert and update, the widest text field
        /// here together with WEB.
        /// </summary>
        private string strResolucionDianCorp = string.Empty;
        public string ResolucionDianCorp
        {
            get { return strResolucionDianCorp; }
            set { strResolucionDianCorp = value; }
        }

        private string strNitEmpresa = string.Empty;
        public string NitEmpresa
        {
            get { return strNitEmpresa; }
            set { strNitEmpresa = value; }
        }

        /// <summary>
        /// This field and strNumeroDianFinal are plain strings limited to 15 characters by their
        /// parameters. No numeric conversion or range check is done on them here.
        /// </summary>
        private string strNumeroDianInicial = string.Empty;
        public string NumeroInicialDian
        {
            get { return strNumeroDianInicial; }
            set { strNumeroDianInicial = value; }
        }

        private string strNumeroDianFinal = string.Empty;
        public string NumeroFinalDian
        {
            get { return strNumeroDianFinal; }
            set { strNumeroDianFinal = value; }
        }

        private string strUBIOFI = string.Empty;
        public string UBIOFI
        {
            get { return strUBIOFI; }
            set { strUBIOFI = value; }
        }

        private string strWEB = string.Empty;
        public string WEB
        {
            get { return strWEB; }
            set { strWEB = value; }
        }

        private string strEmpresa = string.Empty;
        public string Empresa
        {
            get { return strEmpresa; }
            set { strEmpresa = value; }
        }


        string strConsecutivoLeg;
        public string ConsecutivoLega
        {
            get { return strConsecutivoLeg; }
            set { strConsecutivoLeg = value; }
        }

        /// <summary>
        /// Leaves every field at its initializer, with Pais, Estado, Ciudad and Regional null.
        /// Callers must assign those four before AdicionarOficina or ActualizarOficina, which
        /// dereference them.
        /// </summary>
        public Oficina(){}
        /// <summary>
        /// Loads one office by code on its own connection. It calls GEN_GETOFICINA with the code as
        /// the only input and declares every other column as an output parameter. After the call it
        /// copies each output into the fields and builds the related objects from the returned
        /// codes.
        /// </summary>
        public Oficina(string strCodigo_p)
        {
            // BDAcceso supplies the connection to the point-of-sale database. A new connection
            // object is created for each call, and this constructor opens and closes it itself.
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETOFICINA", objConnectionPVentas);
            objCommand.CommandType = CommandType.StoredProcedure;
            // The only input. Its name must match the procedure parameter, because with
            // CommandType.StoredProcedure parameters are bound by name.
            SqlParameter prmParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmParametro.Value = strCodigo_p;
            objCommand.Parameters.Add(prmParametro);
            // From here on every parameter is output-only. Each VarChar size bounds the length of
            // the string that can come back for that column, so widening a column in the database
            // also means widening the size here.
            prmParametro = new SqlParameter("@CONALMACENAMIENTO", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            // Declared as Int so that the value can be turned back into the integer key the
            // Departamento constructor expects.
            prmParametro = new SqlParameter("@CODDEP", SqlDbType.Int);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@HORATNPUB", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONGIA", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONDES", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONTRA", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            // Returned as an Int or DBNull. The null case is checked after execution, before a
            // Usuario is built.
            prmParametro = new SqlParameter("@CODUSU", SqlDbType.Int);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@INDACTOFI", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@ARECOD", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@TELOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@FAXOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CENCOS", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMBAN", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@OFIPRIREG", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@INDHABBAL", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@TIPOFI", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONTRAPARTIDA", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            // May come back DBNull. The assignment further down checks for that so the default of
            // 100 survives.
            prmParametro = new SqlParameter("@MAXPRODUCTOSFRECUENTES", SqlDbType.Int);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@EMAILOBLI", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@RESOLUCION_DIAN_CORPORATIVO", SqlDbType.VarChar, 2000);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NITEMPRESA", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NUMDIANINI", SqlDbType.VarChar, 15);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NUMDIANFIN", SqlDbType.VarChar, 15);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODCONBOL", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@UBIOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@WEB", SqlDbType.VarChar, 2000);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMBREEMPRESA", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONSECUTIVOLEGALIZACION", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@INDOFIFIJA", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);

            // The connection is opened only around the single procedure call. Output parameter
            // values stay readable on the command after Close, which is why the field assignments
            // come afterwards.
            objConnectionPVentas.Open();
            objCommand.ExecuteNonQuery();
            objConnectionPVentas.Close();
            // The code is taken from the argument, not from the database, so the instance keeps
            // the code exactly as the caller passed it.
            strCodigo_l = strCodigo_p;
            // Pais has to be built first because its Codigo is the first argument of the Ciudad
            // and Regional constructors two lines below.
            objPais_l = new Pais(objCommand.Parameters["@CODPAI"].Value.ToString());
            // The value goes through ToString before Convert.ToInt32. A DBNull gives "", which
            // makes Convert.ToInt32 throw FormatException, so an office must return a department
            // code.
            objEstado_l = new Departamento(Convert.ToInt32(objCommand.Parameters["@CODDEP"].Value.ToString()));
            // The city is looked up by the pair of country code and @CODCIU, not by city code
            // alone.
            objCiudad_l = new Ciudad(objPais_l.Codigo, objCommand.Parameters["@CODCIU"].Value.ToString());
            objRegional_l = new Regional(objPais_l.Codigo, objCommand.Parameters["@CODREG"].Value.ToString());
            // Text outputs go through ToString, so a DBNull becomes "" instead of null.
            strNombre_l = objCommand.Parameters["@NOMOFI"].Value.ToString();
            strHorarioAtencion_l = objCommand.Parameters["@HORATNPUB"].Value.ToString();
            strConsecutivoGuia_l = objCommand.Parameters["@CONGIA"].Value.ToString();
            strConsecutivoDespacho_l = objCommand.Parameters["@CONDES"].Value.ToString();
            strConsecutivoTransferencia_l = objCommand.Parameters["@CONTRA"].Value.ToString();
            // This constructor reads @CONALMACENAMIENTO at this point. The transactional
            // constructor reads it later, and because parameters are matched by name the order has
            // no effect.
            strConConsecutivo = objCommand.Parameters["@CONALMACENAMIENTO"].Value.ToString();
            // The bit output is converted through its string form, "True" or "False", which
            // Convert.ToBoolean parses. A DBNull would give "" and throw FormatException.
            bolAvtiva_l = Convert.ToBoolean(objCommand.Parameters["@INDACTOFI"].Value.ToString());
            // Without this check a DBNull would turn into "" and make Convert.ToInt32 fail.
            // Skipping it leaves Responsable null.
            if (objCommand.Parameters["@CODUSU"].Value != System.DBNull.Value)
                objUsuario_l = new Usuario(Convert.ToInt32(objCommand.Parameters["@CODUSU"].Value.ToString()));
            strCodigoPostal_l = objCommand.Parameters["@ZIPCOD"].Value.ToString();
            strCodigoArea_l = objCommand.Parameters["@ARECOD"].Value.ToString();
            strTelefono_l = objCommand.Parameters["@TELOFI"].Value.ToString();
            strFax_l = objCommand.Parameters["@FAXOFI"].Value.ToString();
            strCentroCosto_l = objCommand.Parameters["@CENCOS"].Value.ToString();
            // Assigned only when not DBNull, so the field keeps its initial "" for offices with no
            // bank name.
            if (objCommand.Parameters["@NOMBAN"].Value != System.DBNull.Value)
                strBanco_l = objCommand.Parameters["@NOMBAN"].Value.ToString();
            // These bit outputs are passed to Convert.ToBoolean as objects, not strings, so they
            // need a non-null value in the database.
            bolOficinaPrincipal_l = Convert.ToBoolean(objCommand.Parameters["@OFIPRIREG"].Value);
            bolHabilitadaBalanza_l = Convert.ToBoolean(objCommand.Parameters["@INDHABBAL"].Value);
            strVendorID_l = objCommand.Parameters["@VENID"].Value.ToString();
            bolOficinaEsAgente_l = Convert.ToBoolean(objCommand.Parameters["@TIPOFI"].Value);
            strPartida = objCommand.Parameters["@PARTIDA"].Value.ToString();
            strContraPartida = objCommand.Parameters["@CONTRAPARTIDA"].Value.ToString();
            strNombreCuenta = objCommand.Parameters["@NOMBRECUENTA"].Value.ToString();
            bolEmailObligatorio = Convert.ToBoolean(objCommand.Parameters["@EMAILOBLI"].Value);
            strResolucionDianCorp = objCommand.Parameters["@RESOLUCION_DIAN_CORPORATIVO"].Value.ToString();
            strNitEmpresa = objCommand.Parameters["@NITEMPRESA"].Value.ToString();
            strNumeroDianInicial = objCommand.Parameters["@NUMDIANINI"].Value.ToString();
            strNumeroDianFinal = objCommand.Parameters["@NUMDIANFIN"].Value.ToString();
            strUBIOFI = objCommand.Parameters["@UBIOFI"].Value.ToString();
            strWEB = objCommand.Parameters["@WEB"].Value.ToString();
            strEmpresa = objCommand.Parameters["@NOMBREEMPRESA"].Value.ToString();
            strConsecutivoLeg = objCommand.Parameters["@CONSECUTIVOLEGALIZACION"].Value.ToString();
            strConsecutivoBolsa_l = objCommand.Parameters["@CODCONBOL"].Value.ToString();
            // Only a non-null value replaces the default. For example, DBNull leaves 100, while 25
            // sets MaxProductosFrecuentes to 25.
            if (objCommand.Parameters["@MAXPRODUCTOSFRECUENTES"].Value != System.DBNull.Value)
                maxProductosFrecuentes = Convert.ToInt32(objCommand.Parameters["@MAXPRODUCTOSFRECUENTES"].Value);
        }
        /// <summary>
        /// Loads the same office fields as the other constructor, but runs on the connection of the
        /// caller's transaction. It neither opens nor closes that connection, so the transaction
        /// must already have an open connection. Within that transaction the procedure can see the
        /// transaction's own uncommitted changes.
        /// </summary>
        public Oficina(string strCodigo_p, SqlTransaction objTransaccion_p)
        {
            SqlCommand objCommand = new SqlCommand("GEN_GETOFICINA", objTransaccion_p.Connection);
            // The command must be enlisted explicitly. A SqlCommand on a connection with a pending
            // local transaction throws InvalidOperationException if its Transaction property is
            // not set.
            objCommand.Transaction = objTransaccion_p;
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter prmParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmParametro.Value = strCodigo_p;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODDEP", SqlDbType.Int);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@HORATNPUB", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONGIA", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONDES", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONTRA", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODUSU", SqlDbType.Int);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@INDACTOFI", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@ARECOD", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@TELOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@FAXOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CENCOS", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMBAN", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@OFIPRIREG", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@INDHABBAL", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@TIPOFI", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONTRAPARTIDA", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@MAXPRODUCTOSFRECUENTES", SqlDbType.Int);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@EMAILOBLI", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@RESOLUCION_DIAN_CORPORATIVO", SqlDbType.VarChar, 2000);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NITEMPRESA", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NUMDIANINI", SqlDbType.VarChar, 15);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NUMDIANFIN", SqlDbType.VarChar, 15);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODCONBOL", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@UBIOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@WEB", SqlDbType.VarChar, 2000);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMBREEMPRESA", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            // The output list is declared in a different order from the other constructor. That is
            // harmless, since stored-procedure parameters are matched by name.
            prmParametro = new SqlParameter("@CONALMACENAMIENTO", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONSECUTIVOLEGALIZACION", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@INDOFIFIJA", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);

            // No Open or Close here. Connection state and commit or rollback belong to whoever
            // owns objTransaccion_p, and an exception from the procedure propagates to that owner.
            objCommand.ExecuteNonQuery();
            strCodigo_l = strCodigo_p;
            // The same ordering rule as in the other constructor applies: Pais first, because
            // Ciudad and Regional use its Codigo.
            objPais_l = new Pais(objCommand.Parameters["@CODPAI"].Value.ToString());
            objEstado_l = new Departamento(Convert.ToInt32(objCommand.Parameters["@CODDEP"].Value.ToString()));
            objCiudad_l = new Ciudad(objPais_l.Codigo, objCommand.Parameters["@CODCIU"].Value.ToString());
            objRegional_l = new Regional(objPais_l.Codigo, objCommand.Parameters["@CODREG"].Value.ToString());
            strNombre_l = objCommand.Parameters["@NOMOFI"].Value.ToString();
            strHorarioAtencion_l = objCommand.Parameters["@HORATNPUB"].Value.ToString();
            strConsecutivoGuia_l = objCommand.Parameters["@CONGIA"].Value.ToString();
            strConsecutivoDespacho_l = objCommand.Parameters["@CONDES"].Value.ToString();
            strConsecutivoTransferencia_l = objCommand.Parameters["@CONTRA"].Value.ToString();
            // As in the other constructor, a DBNull here would throw during the string-to-boolean
            // conversion.
            bolAvtiva_l = Convert.ToBoolean(objCommand.Parameters["@INDACTOFI"].Value.ToString());
            if (objCommand.Parameters["@CODUSU"].Value != System.DBNull.Value)
                objUsuario_l = new Usuario(Convert.ToInt32(objCommand.Parameters["@CODUSU"].Value.ToString()));
            strCodigoPostal_l = objCommand.Parameters["@ZIPCOD"].Value.ToString();
            strCodigoArea_l = objCommand.Parameters["@ARECOD"].Value.ToString();
            strTelefono_l = objCommand.Parameters["@TELOFI"].Value.ToString();
            strFax_l = objCommand.Parameters["@FAXOFI"].Value.ToString();
            strCentroCosto_l = objCommand.Parameters["@CENCOS"].Value.ToString();
            if (objCommand.Parameters["@NOMBAN"].Value != System.DBNull.Value)
                strBanco_l = objCommand.Parameters["@NOMBAN"].Value.ToString();
            bolOficinaPrincipal_l = Convert.ToBoolean(objCommand.Parameters["@OFIPRIREG"].Value);
            bolHabilitadaBalanza_l = Convert.ToBoolean(objCommand.Parameters["@INDHABBAL"].Value);
            strVendorID_l = objCommand.Parameters["@VENID"].Value.ToString();
            bolOficinaEsAgente_l = Convert.ToBoolean(objCommand.Parameters["@TIPOFI"].Value);
            strPartida = objCommand.Parameters["@PARTIDA"].Value.ToString();
            strContraPartida = objCommand.Parameters["@CONTRAPARTIDA"].Value.ToString();
            strNombreCuenta = objCommand.Parameters["@NOMBRECUENTA"].Value.ToString();
            bolEmailObligatorio = Convert.ToBoolean(objCommand.Parameters["@EMAILOBLI"].Value);
            strResolucionDianCorp = objCommand.Parameters["@RESOLUCION_DIAN_CORPORATIVO"].Value.ToString();
            strNitEmpresa = objCommand.Parameters["@NITEMPRESA"].Value.ToString();
            strNumeroDianInicial = objCommand.Parameters["@NUMDIANINI"].Value.ToString();
            strNumeroDianFinal = objCommand.Parameters["@NUMDIANFIN"].Value.ToString();
            strUBIOFI = objCommand.Parameters["@UBIOFI"].Value.ToString();
            strWEB = objCommand.Parameters["@WEB"].Value.ToString();
            strEmpresa = objCommand.Parameters["@NOMBREEMPRESA"].Value.ToString();
            strConConsecutivo = objCommand.Parameters["@CONALMACENAMIENTO"].Value.ToString();
            strConsecutivoLeg = objCommand.Parameters["@CONSECUTIVOLEGALIZACION"].Value.ToString();
            strConsecutivoBolsa_l = objCommand.Parameters["@CODCONBOL"].Value.ToString();
            // The default of 100 survives a DBNull here too.
            if (objCommand.Parameters["@MAXPRODUCTOSFRECUENTES"].Value != System.DBNull.Value)
                maxProductosFrecuentes = Convert.ToInt32(objCommand.Parameters["@MAXPRODUCTOSFRECUENTES"].Value);
        }
        /// <summary>
        /// Unlike the constructors, this returns the office as a result set from GEN_GETOFICINA1,
        /// in a table named GEN_OFICINA. The connection is left closed. SqlDataAdapter.Fill opens a
        /// closed connection for the fill and closes it again afterwards.
        /// </summary>
        public static DataSet TraerOficina(string strOficina_p)
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETOFICINA1", objConnectionPVentas);
            objCommand.CommandType = CommandType.StoredProcedure;
            objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
            objCommand.Parameters["@CODOFI"].Value = strOficina_p;
            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_OFICINA");
            return objDataSet;
        }

        /// <summary>
        /// Writes the current field values to the row identified by Codigo through
        /// GEN_ACTUALIZAROFICINA, inside a transaction opened here. Pais, Estado, Ciudad and
        /// Regional must be non-null. MaxProductosFrecuentes, Consecutivoalmacenamiento and
        /// ConsecutivoLega are not sent, so changes to them are not saved by this call.
        /// </summary>
        public void ActualizarOficina()
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_ACTUALIZAROFICINA", objConnectionPVentas);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter prmParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            // Codigo selects the row to update. It is not a value being changed, so this method
            // cannot be used to rename an office code.
            prmParametro.Value = strCodigo_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            // These four dereferences throw NullReferenceException before the connection is opened
            // if any of the location objects is missing.
            prmParametro.Value = objPais_l.Codigo;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODDEP", SqlDbType.Int);
            prmParametro.Value = objEstado_l.Codigo;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            prmParametro.Value = objCiudad_l.Codigo;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            prmParametro.Value = objRegional_l.Codigo;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);
            prmParametro.Value = strNombre_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@HORATNPUB", SqlDbType.VarChar, 100);
            prmParametro.Value = strHorarioAtencion_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONGIA", SqlDbType.VarChar, 10);
            prmParametro.Value = strConsecutivoGuia_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONDES", SqlDbType.VarChar, 10);
            prmParametro.Value = strConsecutivoDespacho_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONTRA", SqlDbType.VarChar, 10);
            prmParametro.Value = strConsecutivoTransferencia_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@INDACTOFI", SqlDbType.Bit);
            prmParametro.Value = bolAvtiva_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODUSU", SqlDbType.Int);
            // Both an absent user and a user with Codigo 0 are sent as DBNull, the same mapping
            // the loading constructors apply in reverse.
            if (objUsuario_l != null && objUsuario_l.Codigo != 0)
                prmParametro.Value = objUsuario_l.Codigo;
            else
                prmParametro.Value = System.DBNull.Value;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 5);
            prmParametro.Value = strCodigoPostal_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@ARECOD", SqlDbType.VarChar, 5);
            prmParametro.Value = strCodigoArea_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@TELOFI", SqlDbType.VarChar, 50);
            prmParametro.Value = strTelefono_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@FAXOFI", SqlDbType.VarChar, 50);
            prmParametro.Value = strFax_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CENCOS", SqlDbType.VarChar, 50);
            prmParametro.Value = strCentroCosto_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMBAN", SqlDbType.VarChar, 100);
            // Only an exact empty string is mapped to DBNull. This mirrors the load, which leaves
            // "" when the column is null.
            if(strBanco_l != "")
                prmParametro.Value = strBanco_l;
            else
                prmParametro.Value =System.DBNull.Value;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@OFIPRIREG", SqlDbType.Bit);
            prmParametro.Value = bolOficinaPrincipal_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@INDHABBAL", SqlDbType.Bit);
            prmParametro.Value = bolHabilitadaBalanza_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@TIPOFI", SqlDbType.Bit);
            prmParametro.Value = bolOficinaEsAgente_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            // Both null and "" become DBNull, so an office can have no vendor id.
            if (strVendorID_l != "" && strVendorID_l != null)
                prmParametro.Value = strVendorID_l;
            else
                prmParametro.Value = System.DBNull.Value;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            prmParametro.Value = strPartida;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONTRAPARTIDA", SqlDbType.VarChar, 100);
            prmParametro.Value = strContraPartida;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            prmParametro.Value = strNombreCuenta;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@EMAILOBLI", SqlDbType.Bit);
            prmParametro.Value = bolEmailObligatorio;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@RESOLUCION_DIAN_CORPORATIVO", SqlDbType.VarChar, 2000);
            prmParametro.Value = strResolucionDianCorp;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@NITEMPRESA", SqlDbType.VarChar, 50);
            prmParametro.Value = strNitEmpresa;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@NUMDIANINI", SqlDbType.VarChar, 15);
            prmParametro.Value = strNumeroDianInicial;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@NUMDIANFIN", SqlDbType.VarChar, 15);
            prmParametro.Value = strNumeroDianFinal;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@CODCONBOL", SqlDbType.VarChar, 10);
            prmParametro.Value = strConsecutivoBolsa_l;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@UBIOFI", SqlDbType.VarChar, 50);
            prmParametro.Value = strUBIOFI;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@WEB", SqlDbType.VarChar, 2000);
            prmParametro.Value = strWEB;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@NOMBREEMPRESA", SqlDbType.VarChar, 50);
            prmParametro.Value = strEmpresa;
            objCommand.Parameters.Add(prmParametro);

            // The connection is opened only after every parameter is built, so an exception while
            // building parameters leaves no connection open.
            objConnectionPVentas.Open();
            SqlTransaction objTransaccion = objConnectionPVentas.BeginTransaction();
            objCommand.Transaction = objTransaccion;
            try
            {
                // Commit and Close run only if the procedure succeeds. Any exception goes to the
                // catch block, which undoes the transaction.
                objCommand.ExecuteNonQuery();
                objTransaccion.Commit();
                objConnectionPVentas.Close();
            }
            catch (Exception objError_p)
            {
                // Rollback before Close, then the exception is rethrown so the caller still learns
                // of the failure.
                objTransaccion.Rollback();
                objConnectionPVentas.Close();
                throw objError_p;
            }

        }
        /// <summary>
        /// Inserts a new office row through GEN_INSERTAROFICINA from the current field values, in a
        /// transaction opened here. The same preconditions as ActualizarOficina apply: Codigo set,
        /// and Pais, Estado, Ciudad and Regional non-null.
        /// </summary>
        public void AdicionarOficina()
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_INSERTAROFICINA", objConnectionPVentas);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter prmParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmParametro.Value = strCodigo_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmParametro.Value = objPais_l.Codigo;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODDEP", SqlDbType.Int);
            prmParametro.Value = objEstado_l.Codigo;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            prmParametro.Value = objCiudad_l.Codigo;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            prmParametro.Value = objRegional_l.Codigo;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);
            prmParametro.Value = strNombre_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@HORATNPUB", SqlDbType.VarChar, 100);
            prmParametro.Value = strHorarioAtencion_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONGIA", SqlDbType.VarChar, 10);
            prmParametro.Value = strConsecutivoGuia_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONDES", SqlDbType.VarChar, 10);
            prmParametro.Value = strConsecutivoDespacho_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONTRA", SqlDbType.VarChar, 10);
            prmParametro.Value = strConsecutivoTransferencia_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@INDACTOFI", SqlDbType.Bit);
            prmParametro.Value = bolAvtiva_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODUSU", SqlDbType.Int);
            // Same null mapping as on update: no user, or a user with Codigo 0, is stored as
            // DBNull.
            if(objUsuario_l != null && objUsuario_l.Codigo != 0)
                prmParametro.Value = objUsuario_l.Codigo;
            else
                prmParametro.Value = System.DBNull.Value;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 5);
            prmParametro.Value = strCodigoPostal_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@ARECOD", SqlDbType.VarChar, 5);
            prmParametro.Value = strCodigoArea_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@TELOFI", SqlDbType.VarChar, 50);
            prmParametro.Value = strTelefono_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@FAXOFI", SqlDbType.VarChar, 50);
            prmParametro.Value = strFax_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CENCOS", SqlDbType.VarChar, 50);
            prmParametro.Value = strCentroCosto_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMBAN", SqlDbType.VarChar, 100);
            // An empty bank name is stored as DBNull.
            if (strBanco_l != "")
                prmParametro.Value = strBanco_l;
            else
                prmParametro.Value = System.DBNull.Value;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@OFIPRIREG", SqlDbType.Bit);
            prmParametro.Value = bolOficinaPrincipal_l;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            if (strVendorID_l != "" && strVendorID_l != null)
                prmParametro.Value = strVendorID_l;
            else
                prmParametro.Value =System.DBNull.Value;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@TIPOFI", SqlDbType.Bit);
            prmParametro.Value = bolOficinaEsAgente_l;
            objCommand.Parameters.Add(prmParametro);
            // The connection is opened and the transaction begun before the last parameters are
            // added. That still works, because parameters are only sent when ExecuteNonQuery runs.
            objConnectionPVentas.Open();
            SqlTransaction objTransaccion = objConnectionPVentas.BeginTransaction();
            objCommand.Transaction = objTransaccion;
            // Added after the transaction is attached, but still part of the same command, since
            // parameter order and timing have no effect until execution.
            prmParametro = new SqlParameter("@INDHABBAL", SqlDbType.Bit);
            prmParametro.Value = bolHabilitadaBalanza_l;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            prmParametro.Value = strPartida;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONTRAPARTIDA", SqlDbType.VarChar, 100);
            prmParametro.Value = strContraPartida;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            prmParametro.Value = strNombreCuenta;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@EMAILOBLI", SqlDbType.Bit);
            prmParametro.Value = bolEmailObligatorio;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@RESOLUCION_DIAN_CORPORATIVO", SqlDbType.VarChar, 2000);
            prmParametro.Value = strResolucionDianCorp;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@NITEMPRESA", SqlDbType.VarChar, 50);
            prmParametro.Value = strNitEmpresa;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@NUMDIANINI", SqlDbType.VarChar, 15);
            prmParametro.Value = strNumeroDianInicial;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@NUMDIANFIN", SqlDbType.VarChar, 15);
            prmParametro.Value = strNumeroDianFinal;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@CODCONBOL", SqlDbType.VarChar, 10);
            prmParametro.Value = strConsecutivoBolsa_l;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@UBIOFI", SqlDbType.VarChar, 50);
            prmParametro.Value = strUBIOFI;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@WEB", SqlDbType.VarChar, 2000);
            prmParametro.Value = strWEB;
            objCommand.Parameters.Add(prmParametro);

            prmParametro = new SqlParameter("@NOMBREEMPRESA", SqlDbType.VarChar, 50);
            prmParametro.Value = strEmpresa;
            objCommand.Parameters.Add(prmParametro);

            // Success commits and closes. Failure rolls back, closes and rethrows, so a failed
            // insert leaves no partial row from this command.
            try
            {
                objCommand.ExecuteNonQuery();
                objTransaccion.Commit();
                objConnectionPVentas.Close();
            }
            catch (Exception objError_p)
            {
                objTransaccion.Rollback();
                objConnectionPVentas.Close();
                throw objError_p;
            }
        }

        /// <summary>
        /// Deletes by code alone through GEN_ELIMINAROFICINA, with no transaction of its own. The
        /// connection is closed on both the success and failure paths before any exception is
        /// rethrown.
        /// </summary>
        public static void EliminarOficina(string strOficina_p)
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_ELIMINAROFICINA", objConnectionPVentas);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter prmParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmParametro.Value = strOficina_p;
            objCommand.Parameters.Add(prmParametro);
            objConnectionPVentas.Open();
            try
            {
                objCommand.ExecuteNonQuery();
                objConnectionPVentas.Close();
            }
            catch (Exception objError_p)
            {
                objConnectionPVentas.Close();
                throw objError_p;
            }
        }
        public string[] GenerarConsecutivoGuia(SqlTransaction objTransaccion_p, Boolean blnConsecutivoPedido)
        {
            try
            {
                string strConsecutivoGuia;
                string strConsecutivoPedido;

                string strComando = "GEN_INCREMENTARCONSECUTIVOGUIA";
                SqlCommand objCommand = new SqlCommand(strComando, objTransaccion_p.Connection);
                // Enlisted in the caller's transaction. The connection must already be open, and
                // this method never commits or rolls back.
                objCommand.Transaction = objTransaccion_p;
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
                objCommand.Parameters["@CODOFI"].Value = strCodigo_l;
                // Both outputs are VarChar(10), which bounds the raw counter strings before
                // formatting.
                objCommand.Parameters.Add("@CONGIA", SqlDbType.VarChar, 10);
                objCommand.Parameters["@CONGIA"].Direction = ParameterDirection.Output;
                objCommand.Parameters.Add("@CONPEDACT", SqlDbType.VarChar, 10);
                objCommand.Parameters["@CONPEDACT"].Direction = ParameterDirection.Output;
                objCommand.ExecuteNonQuery();
                // The procedure returns "-1" when it cannot give out another guide number. The
                // method then throws with the message "Control: Numeracion agotada" before any
                // field is changed. The caller's transaction is left for the caller to roll back.
                if (objCommand.Parameters["@CONGIA"].Value.ToString() == "-1")
                {
                    throw new Exception("Control: Numeracion agotada");
                }
                strConsecutivoGuia = objCommand.Parameters["@CONGIA"].Value.ToString();
                strConsecutivoPedido = objCommand.Parameters["@CONPEDACT"].Value.ToString();
                // The raw counter strings are reformatted by
                // ConfiguracionSistema.FormatearConsecutivo before being stored or returned, so
                // callers receive the formatted form, not the value the procedure produced.
                ConfiguracionSistema objCSis = new ConfiguracionSistema();
                strConsecutivoGuia = objCSis.FormatearConsecutivo(strConsecutivoGuia);
                strConsecutivoPedido = objCSis.FormatearConsecutivo(strConsecutivoPedido);    
                // Only the guide number is cached, in ConsecutivoGuia. The order number is
                // returned but not kept on the instance.
                strConsecutivoGuia_l = strConsecutivoGuia;
                string[] strConsecutivos = { strConsecutivoGuia, strConsecutivoPedido };
                return strConsecutivos;
            }
            catch (Exception objError_p)
            {
                throw objError_p;
            }
        }
        /// <summary>
        /// Advances the dispatch counter inside the caller's transaction, formats the new value and
        /// caches it in ConsecutivoDespacho. Commit and rollback stay with the caller.
        /// </summary>
        public string GenerarConsecutivoDespacho(SqlTransaction objTransaccion_p)
        {
            try
            {
                string strConsecutivoDespacho;
                string strComando = "GEN_INCREMENTARCONSECUTIVODESPACHO";
                SqlCommand objCommand = new SqlCommand(strComando, objTransaccion_p.Connection);
                objCommand.Transaction = objTransaccion_p;
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
                objCommand.Parameters["@CODOFI"].Value = strCodigo_l;
                objCommand.Parameters.Add("@CONDES", SqlDbType.VarChar, 10);
                objCommand.Parameters["@CONDES"].Direction = ParameterDirection.Output;
                objCommand.ExecuteNonQuery();
                strConsecutivoDespacho = objCommand.Parameters["@CONDES"].Value.ToString();
                ConfiguracionSistema objCSis = new ConfiguracionSistema();
                strConsecutivoDespacho = objCSis.FormatearConsecutivo(strConsecutivoDespacho);
                strConsecutivoDespacho_l = strConsecutivoDespacho;
                return strConsecutivoDespacho;
            }
            catch (Exception objError_p)
            {
                throw objError_p;
            }
        }
        /// <summary>
        /// Obtains a bag number on a connection of its own, with no transaction, so each increment
        /// is independent of any work the caller has in progress. It keeps asking for new numbers
        /// until it finds one that has no existing bag for this office.
        /// </summary>
        public string GenerarConsecutivoBolsa()
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            try
            {
                objConnectionPVentas.Open();
                string strConsecutivoBolsa;
                do
                {
                    string strComando = "GEN_INCREMENTARCONSECUTIVOBOLSA";
                    // A fresh command is built on every pass. Reusing one would mean clearing its
                    // parameters first, since adding @CODOFI again would create a duplicate.
                    SqlCommand objCommand = new SqlCommand(strComando, objConnectionPVentas);
                    objCommand.CommandType = CommandType.StoredProcedure;
                    objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
                    objCommand.Parameters["@CODOFI"].Value = strCodigo_l;
                    objCommand.Parameters.Add("@CODCONBOL", SqlDbType.VarChar, 10);
                    objCommand.Parameters["@CODCONBOL"].Direction = ParameterDirection.Output;
                    objCommand.ExecuteNonQuery();
                    strConsecutivoBolsa = objCommand.Parameters["@CODCONBOL"].Value.ToString();
                    ConfiguracionSistema ObjCSis = new ConfiguracionSistema();
                    // The number is formatted before the existence check, so the lookup below
                    // searches for the formatted form.
                    strConsecutivoBolsa = ObjCSis.FormatearConsecutivo(strConsecutivoBolsa);
                    strConsecutivoBolsa_l = strConsecutivoBolsa;
                } while (Clases.Envios.Bolsa.TraerDatosBolsa(strCodigo_l, strConsecutivoBolsa).Tables[0].Rows.Count > 0);
                objConnectionPVentas.Close();
                return strConsecutivoBolsa;
            }
            catch (Exception objError_p)
            {
                objConnectionPVentas.Close();
                throw objError_p;
            }
        }
        /// <summary>
        /// Advances the transfer counter inside the caller's transaction, formats the new value and
        /// caches it in ConsecutivoTransferencia. The caller must own an open connection and handle
        /// commit or rollback.
        /// </summary>
        public string GenerarConsecutivoTransferencia(SqlTransaction objTransaccion_p)
        {
            try
            {
                string strConsecutivoTransferencia;
                string strComando = "GEN_INCREMENTARCONSECUTIVOTRANSFERENCIA";
                SqlCommand objCommand = new SqlCommand(strComando, objTransaccion_p.Connection);
                objCommand.Transaction = objTransaccion_p;
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
                objCommand.Parameters["@CODOFI"].Value = strCodigo_l;
                objCommand.Parameters.Add("@CONTRA", SqlDbType.VarChar, 10);
                objCommand.Parameters["@CONTRA"].Direction = ParameterDirection.Output;
                objCommand.ExecuteNonQuery();
                strConsecutivoTransferencia = objCommand.Parameters["@CONTRA"].Value.ToString();
                ConfiguracionSistema objCSis = new ConfiguracionSistema();
                strConsecutivoTransferencia = objCSis.FormatearConsecutivo(strConsecutivoTransferencia);
                strConsecutivoTransferencia_l = strConsecutivoTransferencia;
                return strConsecutivoTransferencia;
            }
            catch (Exception objError_p)
            {
                throw objError_p;
            }
        }

        /// <summary>
        /// Prepares text for a single-quoted DataView.RowFilter literal by doubling each
        /// apostrophe. For example, O'Hara becomes O''Hara, and the filter compares against the
        /// text O'Hara. Null is returned unchanged, and concatenating a null produces an empty
        /// literal ''.
        /// </summary>
        private static string EscaparFiltro(string strValor_p)
        {
            return strValor_p == null ? null : strValor_p.Replace("'", "''");
        }
        
        /// <summary>
        /// Returns every office from GEN_GETLISTADOOFICINAS in a table named GEN_OFICINAS. The
        /// procedure name is used as command text, which SQL Server runs as a call because it is
        /// the first statement of the batch.
        /// </summary>
        public static DataSet TraerListadoOficina()
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlDataAdapter objAdapter = new SqlDataAdapter("GEN_GETLISTADOOFICINAS", objConnectionPVentas);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_OFICINAS");
            return objDataSet;
        }
        /// <summary>
        /// Same shape as TraerListadoOficina but uses GEN_GETLISTADOOFICINASACTIVAS, so the
        /// database selects the active offices, not an in-memory filter.
        /// </summary>
        public static DataSet TraerListadoOficinaActiva()
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlDataAdapter objAdapter = new SqlDataAdapter("GEN_GETLISTADOOFICINASACTIVAS", objConnectionPVentas);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_OFICINAS");
            return objDataSet;
        }
        /// <summary>
        /// Loads the full office list and filters it in memory by country, and by region only when
        /// one is given. For example, country CO with an empty region gives CODPAI = 'CO', and
        /// adding region R1 gives CODPAI = 'CO' AND CODREG = 'R1'.
        /// </summary>
        public static DataView TraerListadoOficina(string strPais_p,string strRegional_p)
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlDataAdapter objAdapter = new SqlDataAdapter("GEN_GETLISTADOOFICINAS", objConnectionPVentas);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_OFICINAS");
            // The filter is applied to the table's DefaultView. The whole table stays in the
            // DataSet behind the returned view, and only the view shows the matching rows.
            DataView objDataView = objDataSet.Tables[0].DefaultView;
            string strFiltro = "CODPAI = '" + EscaparFiltro(strPais_p) + "'";
            // Both null and "" mean no region restriction, so only the country condition applies.
            if (strRegional_p != "" && strRegional_p != null)
                strFiltro += " AND CODREG = '" + EscaparFiltro(strRegional_p) + "'";
            objDataView.RowFilter = strFiltro;
            return objDataView;
        }
        /// <summary>
        /// Fetches the same full listing as the inactive variant, not the active-only procedure,
        /// then adds INDACTOFI = 1 to the in-memory filter. Office status is therefore judged on
        /// the full list's INDACTOFI column.
        /// </summary>
        public static DataView TraerListadoOficinaActiva(string strPais_p, string strRegional_p)
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlDataAdapter objAdapter = new SqlDataAdapter("GEN_GETLISTADOOFICINAS", objConnectionPVentas);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_OFICINAS");
            DataView objDataView = objDataSet.Tables[0].DefaultView;
            string strFiltro = "CODPAI = '" + EscaparFiltro(strPais_p) + "'";
            if (strRegional_p != "" && strRegional_p != null)
                strFiltro += " AND CODREG = '" + EscaparFiltro(strRegional_p) + "'";
            strFiltro += " AND INDACTOFI = 1";
            objDataView.RowFilter = strFiltro;
            return objDataView;
        }
        /// <summary>
        /// Filters the full office list in memory by city code alone. Country is not part of the
        /// condition, so offices in different countries that share a city code all appear.
        /// </summary>
        public static DataView TraerListadoOficina(string strCiudad_p)
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlDataAdapter objAdapter = new SqlDataAdapter("GEN_GETLISTADOOFICINAS", objConnectionPVentas);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_OFICINAS");
            DataView objDataView = objDataSet.Tables[0].DefaultView;
            objDataView.RowFilter = " CODCIU = '" + EscaparFiltro(strCiudad_p) + "'";
            return objDataView;
        }
        /// <summary>
        /// Same city filter as above, combined with INDACTOFI = 1 to keep only active offices.
        /// </summary>
        public static DataView TraerListadoOficinaActiva(string strCiudad_p)
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlDataAdapter objAdapter = new SqlDataAdapter("GEN_GETLISTADOOFICINAS", objConnectionPVentas);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_OFICINAS");
            DataView objDataView = objDataSet.Tables[0].DefaultView;
            objDataView.RowFilter = " CODCIU = '" + EscaparFiltro(strCiudad_p) + "' AND INDACTOFI = 1";
            return objDataView;
        }
        /// <summary>
        /// Returns the accounts linked to an office from GEN_GETLISTADOCUENTASPUCOFICINA, keyed by
        /// both office and country code, in a table named GEN_CUENTASPUCOFICINA.
        /// </summary>
        public static DataSet TraerListadoCuentasPUC(string strPais_p,string strOficina_p)
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();
            SqlCommand objCommand = new SqlCommand("GEN_GETLISTADOCUENTASPUCOFICINA", objConnectionPVentas);
            objCommand.CommandType = CommandType.StoredProcedure;
            objCommand.Parameters.Add("@CODOFI", SqlDbType.VarChar, 6);
            objCommand.Parameters["@CODOFI"].Value = strOficina_p;
            objCommand.Parameters.Add("@CODPAI", SqlDbType.VarChar, 3);
            objCommand.Parameters["@CODPAI"].Value = strPais_p;
            SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand);
            DataSet objDataSet = new DataSet();
            objAdapter.Fill(objDataSet, "GEN_CUENTASPUCOFICINA");
            return objDataSet;
        }

        public string getOficinaPais(string strCodigo_p)
        {
            BDAcceso objDatabase = new BDAcceso();
            SqlConnection objConnectionPVentas = objDatabase.GetConnectionPVentas();

            SqlCommand objCommand = new SqlCommand("GEN_GETOFICINA", objConnectionPVentas);
            objCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter prmParametro = new SqlParameter("@CODOFI", SqlDbType.VarChar, 6);
            prmParametro.Value = strCodigo_p;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODDEP", SqlDbType.Int);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODREG", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@HORATNPUB", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONGIA", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONDES", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONTRA", SqlDbType.VarChar, 10);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CODUSU", SqlDbType.Int);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@INDACTOFI", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@ZIPCOD", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@ARECOD", SqlDbType.VarChar, 5);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@TELOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@FAXOFI", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CENCOS", SqlDbType.VarChar, 50);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMBAN", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@OFIPRIREG", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@INDHABBAL", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@VENID", SqlDbType.VarChar, 20);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@TIPOFI", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@CONTRAPARTIDA", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@MAXPRODUCTOSFRECUENTES", SqlDbType.Int);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            prmParametro = new SqlParameter("@EMAILOBLI", SqlDbType.Bit);
            prmParametro.Direction = ParameterDirection.Output;
            objCommand.Parameters.Add(prmParametro);
            
            // The connection is opened just for the call and closed before the output value is
            // read, which is still available on the command after Close.
            objConnectionPVentas.Open();
            objCommand.ExecuteNonQuery();
            objConnectionPVentas.Close();
            
            return objCommand.Parameters["@CODPAI"].Value.ToString();
        }

        

    }
}
