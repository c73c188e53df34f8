/*
 * Represents one customer row and moves it between these private fields and stored procedures
 * reached through the connection from BDAcceso.GetConnectionPVentas. The int, string and PUC
 * constructors and the ClienteExterno method fill the fields from output parameters. Null values
 * become empty strings or leave the field defaults in place. Insertar and Actualizar read the same
 * fields back into input parameters, so an instance is loaded or populated first, and Ciudad must
 * be set because both dereference it. Methods taking an optional SqlTransaction run on the
 * caller's open connection when one is given and open and close their own otherwise, while the
 * remaining members list, search, verify, deactivate, update from a reduced field set or export
 * customers to XML.
 */
#region "Librerias"

using System;
using System.IO;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases.Administracion;
using System.Xml;

#endregion

namespace BRIDEVEL.Clases.Clientes
{
    public class Cliente
    {
        #region "Variables Locales"

        /// <summary>
        /// Customer code. It has no public setter, so it changes only through the loading
        /// constructors, ClienteExterno and Insertar. Actualizar sends whatever value is here,
        /// which is 0 on an instance built with the empty constructor.
        /// </summary>
        private int intCodigo_l;
        /// <summary>
        /// Like most string fields it starts as "", so Insertar and Actualizar send an empty
        /// string, not null, for any text nobody set.
        /// </summary>
        private string strApellidos_l = "";
        private string strNombres_l = "";
        /// <summary>
        /// Null until a loader or the Ciudad setter assigns it. Insertar and Actualizar read
        /// country, city code and department from it, so it must be set before either runs.
        /// </summary>
        private Ciudad objCiudad_l;
        private string strCodigoPostal_l = "";
        private string strDireccion_l = "";
        private string strTelefono_l = "";
        private string strTelefono2_l = "";
        private string strCelular_l = "";
        private string strPOB_l = "";
        private string strIRS_l = "";
        private string strEIN_l = "";
        private string strEMail_l = "";
        private bool bolClienteConocido_l;
        private bool bolEnvioInfoFAA_l;
        private bool bolClienteCorporativo_l;
        private string strCuentaPUC_l = "";
        /// <summary>
        /// Visit date. Its implicit default DateTime.MinValue means "no date": Insertar and
        /// Actualizar send DBNull for it, and loaders leave it alone when the procedure returns
        /// DBNull.
        /// </summary>
        private DateTime fecFechaVisita_l;
        private int intUsuarioCreracion_l;
        /// <summary>
        /// Creation timestamp, read-only to callers. The loaders fill it from the database, and
        /// Insertar stamps it with DateTime.Now just before the insert runs.
        /// </summary>
        private DateTime fecFechaCreacion_l;
        private int intUsuarioModificacion_l;
        /// <summary>
        /// Last modification timestamp, read-only to callers. The loaders set it from the database,
        /// Insertar sets it to the creation time, and Actualizar sets it to DateTime.Now before
        /// executing.
        /// </summary>
        private DateTime fecFechaModificacion_l;
        private DateTime fecFechaCumpleanos_l = DateTime.MinValue;
        private string strNombreCompania_l = "";
        private string strPartida = "";
        private string strNombreCuenta = "";
        private int intCodigoReferido_l;
        private bool bolReciente_l;
        private string strLicenciaCliente = "";
        private string strIdentCliente = "";
        private bool bolEstadoCliente = true;
        private bool bol_isCliext;
        private int intCliext;
        private int intTipoIdentificacion = 1;
        private string strDireccionOficina = string.Empty;
        private bool blnIndicadorCorreo;
        /// <summary>
        /// Profession id with a default of 8 that survives a DBNull from the loaders. Insertar
        /// always sends it; Actualizar sends it only when it is greater than 0.
        /// </summary>
        private long intID_PROFESION = 8;
        /// <summary>
        /// Hobby id with a default of 29 and the same rules as the profession id: it is kept on
        /// DBNull, always sent by Insertar, and sent by Actualizar only when positive.
        /// </summary>
        private long intID_HOBBIE = 29;
        private double dblValorAduanal;
        private double dblValorMinima;
        /// <summary>
        /// Campaign id, loaded by both int constructors and sent by Insertar. Actualizar has no
        /// campaign parameter, so an update does not send it.
        /// </summary>
        private int intCampanna;
        /// <summary>
        /// Tariff master id, loaded by both int constructors and sent by both Insertar and
        /// Actualizar.
        /// </summary>
        private int intMTarifa;
        private string strACTIVIDADCOMERCIAL = "";
        private string strREPRESENTANTELEGAL = "";
        private string strGERENTE = "";
        private string strCONTACTO = "";
        private string strCARGO = "";
        private string strFAX = "";
        private int intTipoCliente = 1;
        private int intRegimenCliente = -1;
        private double dblValorConsolidado;
        private bool blnFraccionamiento;

        private string strPlacre = string.Empty;
        private string strRetencion = string.Empty;
        #endregion

        #region "Propiedades"

        public int Codigo
        {
            get { return intCodigo_l; }
        }
        public string Apellido
        {
            get { return strApellidos_l; }
            set { strApellidos_l = value; }
        }
        public string Nombre
        {
            get { return strNombres_l; }
            set { strNombres_l = value; }
        }
        public Ciudad Ciudad
        {
            get { return objCiudad_l; }
            set { objCiudad_l = value; }
        }
        public string CodigoPostal
        {
            get { return strCodigoPostal_l; }
            set { strCodigoPostal_l = value; }
        }
        public string Direccion
        {
            get { return strDireccion_l; }
            set { strDireccion_l = value; }
        }
        public string Telefono
        {
            get { return strTelefono_l; }
            set { strTelefono_l = value; }
        }
        public string Telefono2
        {
            get { return strTelefono2_l; }
            set { strTelefono2_l = value; }
        }
        public string Celular
        {
            get { return strCelular_l; }
            set { strCelular_l = value; }
        }
        public string POB
        {
            get { return strPOB_l; }
            set { strPOB_l = value; }
        }
        public string IRS
        {
            get { return strIRS_l; }
            set { strIRS_l = value; }
        }
        public string EIN
        {
            get { return strEIN_l; }
            set { strEIN_l = value; }
        }
        public string EMail
        {
            get { return strEMail_l; }
            set { strEMail_l = value; }
        }
        public bool Conocido
        {
            get { return bolClienteConocido_l; }
            set { bolClienteConocido_l = value; }
        }
        public bool EnviadaInfoFAA
        {
            get { return bolEnvioInfoFAA_l; }
            set { bolEnvioInfoFAA_l = value; }
        }
        public DateTime FechaVisita
        {
            get { return fecFechaVisita_l; }
            set { fecFechaVisita_l = value; }
        }
        public bool Corporativo
        {
            get { return bolClienteCorporativo_l; }
            set { bolClienteCorporativo_l = value; }
        }
        public string CuentaPUC
        {
            get { return strCuentaPUC_l; }
            set { strCuentaPUC_l = value; }
        }

        public string Partida
        {
            get { return strPartida; }
            set { strPartida = value; }
        }
        public string NombreCuenta
        {
            get { return strNombreCuenta; }
            set { strNombreCuenta = value; }
        }
        public int UsuarioCreacion
        {
            get { return intUsuarioCreracion_l; }
            set { intUsuarioCreracion_l = value; }
        }
        public DateTime FechaCreacion
        {
            get { return fecFechaCreacion_l; }
        }
        public int UsuarioModificación
        {
            get { return intUsuarioModificacion_l; }
            set { intUsuarioModificacion_l = value; }
        }
        public DateTime FechaModificacion
        {
            get { return fecFechaModificacion_l; }
        }
        public DateTime FechaCumpleanos
        {
            get { return fecFechaCumpleanos_l; }
            set { fecFechaCumpleanos_l = value; }
        }
        public string NombreCompañia
        {
            get { return strNombreCompania_l; }
            set { strNombreCompania_l = value; }
        }
        public int CodigoReferido
        {
            get { return intCodigoReferido_l; }
            set { intCodigoReferido_l = value; }
        }
        public bool Reciente
        {
            get { return bolReciente_l; }
            set { bolReciente_l = value; }
        }
        public string LicenciaConduccion
        {
            get { return strLicenciaCliente; }
            set { strLicenciaCliente = value; }
        }
        public string IdentificacionCliente
        {
            get { return strIdentCliente; }
            set { strIdentCliente = value; }
        }
        /// <summary>
        /// Muestra el estado del cliente creado activo o inactivo 
        /// </summary>
        public bool Estado
        {
            get { return bolEstadoCliente; }
            set { bolEstadoCliente = value; }
        }

        public bool isCliext
        {
            get { return bol_isCliext; }
            set { bol_isCliext = value; }
        }

        // PROFESION //
        public long ID_PROFESION
        {
            get { return intID_PROFESION; }
            set
            {
                intID_PROFESION = value;
            }
        }

        // HOBBIE //
        public long ID_HOBBIE
        {
            get { return intID_HOBBIE; }
            set
            {
                intID_HOBBIE = value;
            }
        }

        public int Cliext
        {
            get { return intCliext; }
            set { intCliext = value; }
        }
        public string ACTIVIDADCOMERCIAL
        {
            get { return strACTIVIDADCOMERCIAL; }
            set { strACTIVIDADCOMERCIAL = value; }
        }
        public string REPRESENTANTELEGAL
        {
            get { return strREPRESENTANTELEGAL; }
            set { strREPRESENTANTELEGAL = value; }
        }
        public string GERENTE
        {
            get { return strGERENTE; }
            set { strGERENTE = value; }
        }
        public string CONTACTO
        {
            get { return strCONTACTO; }
            set { strCONTACTO = value; }
        }
        public string CARGO
        {
            get { return strCARGO; }
            set { strCARGO = value; }
        }
        public string FAX
        {
            get { return strFAX; }
            set { strFAX = value; }
        }
        public int TipoIdentificacion
        {
            get { return intTipoIdentificacion; }
            set { intTipoIdentificacion = value; }
        } // TIPO DE ID DEL CLIENTE
        public string DireccionOficina
        {
            get { return strDireccionOficina; }
            set { strDireccionOficina = value; }
        } // DIRECCION OFICINA DEL CLIENTE
        public bool IndicadorCorreo
        {
            get { return blnIndicadorCorreo; }
            set { blnIndicadorCorreo = value; }
        }
        // VALOR ADUANAL DEL CLIENTE
        public double ValorAduanal
        {
            // OBTENGO EL VALOR ALMACENADO EN EL CAMPO VALORADUANAL
            get { return dblValorAduanal; }

            // LE ASIGNO EL VALOR SELECCIONADO
            set { dblValorAduanal = value; }
        }

        // VALOR MINIMA DEL CLIENTE
        public double ValorMinima
        {
            // OBTENGO EL VALOR ALMACENADO EN EL CAMPO VALORMINIMA
            get { return dblValorMinima; }

            // LE ASIGNO EL VALOR SELECCIONADO
            set { dblValorMinima = value; }
        }

        // CAMPANNA DEL CLIENTE
        public int Campanna
        {
            get { return intCampanna; }
            set { intCampanna = value; }
        }

        // MAESTRO TARIFA DEL CLIENTE
        public int MaestroTarifa
        {
            get { return intMTarifa; }
            set { intMTarifa = value; }
        }

        // TIPO DE CLIENTE
        public int TipoCliente
        {
            get { return intTipoCliente; }
            set { intTipoCliente = value; }
        }

        // REGIMEN DEL CLIENTE
        public int RegimenCliente
        {
            get { return intRegimenCliente; }
            set { intRegimenCliente = value;}
        }

        // VALOR MINIMO CONSOLIDACION
        public double ValorConsolidado
        {
            // OBTENGO EL VALOR ALMACENADO EN EL CAMPO VALOR_CONSOLIDACION
            get { return dblValorConsolidado; }

            // LE ASIGNO EL VALOR SELECCIONADO
            set { dblValorConsolidado = value; }
        }

        // INDICAR SI SE CONSOLIDA O NO PARA EL AUTO FRACCIONADO
        public bool Fraccionamiento
        {
            // Insertar reads this property rather than the field, and the single-argument loader
            // writes through it, so any logic added to these accessors runs on both paths.
            get { return blnFraccionamiento; }
            set { blnFraccionamiento = value; }
        }

        /// <summary>
        /// propieda Placre que indica si a cliente se le maneja placres o no.    
        /// </summary>
        public string Placre
        {
            get { return strPlacre; }
            set { strPlacre = value; }
        }
        public string Retencion
        {
            get { return strRetencion; }
            set { strRetencion = value; }
        }

        #endregion

        #region "Constructor"

        /// <summary>
        /// Leaves every field at its declared default, with Ciudad null and Codigo 0. Callers set
        /// the properties, Ciudad included, before calling Insertar.
        /// </summary>
        public Cliente()
        {
        }

        #endregion

        #region "Constructor CARGAR"

        /// <summary>
        /// Constructor carga un Cliente por código
        /// </summary>
        /// <param name="intCodigo_p">Código del Cliente</param>
        public Cliente(int intCodigo_p, SqlTransaction pSqlTransaction = null)
        {
            // Loads customer intCodigo_p through CLI_GETCLIENTE. It uses a connection it opens and
            // closes itself, or, when pSqlTransaction is given, that transaction's already open
            // connection, which it leaves open. A call with a single int binds to the
            // one-parameter overload, which C# prefers because it needs no omitted optional
            // argument, so this body runs only when a second argument, even null, is written. It
            // does not request @VALCONSOLIDACION or @FRACCIONAMIENTO, so ValorConsolidado and
            // Fraccionamiento keep their defaults.
            SqlConnection objConexion;

            if (pSqlTransaction == null)
            {
                BDAcceso objBDAcceso = new BDAcceso();
                // The connection is only created here; it is opened inside the try block, after
                // every parameter is in place.
                objConexion = objBDAcceso.GetConnectionPVentas();
            }
            else
            {
                // Running on the transaction's own connection lets this read see rows written
                // earlier in the same transaction and not wait on locks that transaction holds.
                objConexion = pSqlTransaction.Connection;
            }

            // Every parameter except @CODCLI is an output. The procedure fills them, and their
            // values are read only after ExecuteNonQuery returns.
            SqlCommand objComando = new SqlCommand("CLI_GETCLIENTE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // The single input: the customer code being looked up.
            SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCODCLI.Value = intCodigo_p;
            objComando.Parameters.Add(parCODCLI);

            // The declared size is the largest value each text output can carry back, so these
            // widths must stay at least as wide as the columns behind them.
            SqlParameter parAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            parAPECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parAPECLI);

            SqlParameter parNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            parNOMCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMCLI);

            SqlParameter parCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCODPAI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODPAI);

            // City code output, sized 5 here. Together with @CODPAI it is all that is passed to
            // the Ciudad constructor below.
            SqlParameter parCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            parCODCIU.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODCIU);

            SqlParameter parCODDEP = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCODDEP.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODDEP);

            SqlParameter parABRDEP = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
            parABRDEP.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parABRDEP);

            SqlParameter parZIPCODCLI = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            parZIPCODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parZIPCODCLI);

            SqlParameter parDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            parDIRCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parDIRCLI);

            SqlParameter parTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            parTELCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTELCLI);

            SqlParameter parTELCLI2 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
            parTELCLI2.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTELCLI2);

            SqlParameter parCELCLI = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
            parCELCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCELCLI);

            SqlParameter parPOBCLI = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
            parPOBCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPOBCLI);

            SqlParameter parIRSCLI = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
            parIRSCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parIRSCLI);

            SqlParameter parEINCLI = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
            parEINCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parEINCLI);

            // Email output up to 100 characters, the same width Insertar and Actualizar use when
            // sending it back.
            SqlParameter parCORELECLI = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
            parCORELECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCORELECLI);

            // Bit outputs come back as boxed bool values or DBNull. Each is converted further down
            // only when it is not DBNull.
            SqlParameter parINDCLICON = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            parINDCLICON.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLICON);

            SqlParameter parENVFAACLI = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
            parENVFAACLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parENVFAACLI);

            SqlParameter parINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
            parINDCLICOR.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLICOR);

            SqlParameter parPUCCLI = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
            parPUCCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPUCCLI);

            // DateTime outputs are converted after the call through their string form. On DBNull
            // the matching field keeps its default DateTime.MinValue.
            SqlParameter parFECVISCLI = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
            parFECVISCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECVISCLI);

            SqlParameter parCODUSUCRE = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
            parCODUSUCRE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODUSUCRE);

            SqlParameter parFECCRECLI = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
            parFECCRECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECCRECLI);

            SqlParameter parCODUSUMOD = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
            parCODUSUMOD.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODUSUMOD);

            SqlParameter parFECMODCLI = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
            parFECMODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECMODCLI);

            // Birthday as SmallDateTime. On DBNull the field keeps the MinValue sentinel, which
            // the writers turn back into DBNull.
            SqlParameter parFECHA_CUMPLEANOS = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
            parFECHA_CUMPLEANOS.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECHA_CUMPLEANOS);

            SqlParameter parNOMBRE_COMPANIA = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
            parNOMBRE_COMPANIA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMBRE_COMPANIA);

            SqlParameter parRECIENTE = new SqlParameter("@RECIENTE", SqlDbType.Bit);
            parRECIENTE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parRECIENTE);

            SqlParameter parPARTIDA = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            parPARTIDA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPARTIDA);

            SqlParameter parNOMBRECUENTA = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            parNOMBRECUENTA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMBRECUENTA);

            // Licence and identification outputs are 20 characters wide, matching the widths used
            // on the write side.
            SqlParameter parLICCONCLI = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
            parLICCONCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parLICCONCLI);

            SqlParameter parIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            parIDECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parIDECLI);

            SqlParameter parINDCLIEST = new SqlParameter("@INDCLIEST", SqlDbType.Bit);
            parINDCLIEST.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLIEST);

            // Integer output copied below with a direct (int) cast, which works because an Int
            // output arrives as a boxed int.
            SqlParameter parCLIEXT = new SqlParameter("@CLIEXT", SqlDbType.Int);
            parCLIEXT.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCLIEXT);

            SqlParameter parID_PROFESION = new SqlParameter("@ID_PROFESION", SqlDbType.Int);
            parID_PROFESION.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_PROFESION);

            SqlParameter parID_HOBBIE = new SqlParameter("@ID_HOBBIE", SqlDbType.Int);
            parID_HOBBIE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_HOBBIE);

            SqlParameter parACTIVIDADCOMERCIAL = new SqlParameter("@ACTIVIDADCOMERCIAL", SqlDbType.VarChar, 100);
            parACTIVIDADCOMERCIAL.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parACTIVIDADCOMERCIAL);

            SqlParameter parREPRESENTANTELEGAL = new SqlParameter("@REPRESENTANTELEGAL", SqlDbType.VarChar, 100);
            parREPRESENTANTELEGAL.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parREPRESENTANTELEGAL);

            SqlParameter parGERENTE = new SqlParameter("@GERENTE", SqlDbType.VarChar, 100);
            parGERENTE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parGERENTE);

            SqlParameter parCONTACTO = new SqlParameter("@CONTACTO", SqlDbType.VarChar, 100);
            parCONTACTO.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCONTACTO);

            SqlParameter parCARGO = new SqlParameter("@CARGO", SqlDbType.VarChar, 100);
            parCARGO.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCARGO);

            SqlParameter parFAX = new SqlParameter("@FAX", SqlDbType.VarChar, 50);
            parFAX.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFAX);

            SqlParameter parTIPOIDENTIFICACION = new SqlParameter("@TIPOIDENTIFICACION", SqlDbType.Int);
            parTIPOIDENTIFICACION.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTIPOIDENTIFICACION);

            SqlParameter parDIROFICLI = new SqlParameter("@DIROFICLI", SqlDbType.VarChar, 100);
            parDIROFICLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parDIROFICLI);

            SqlParameter parINDCORREO = new SqlParameter("@INDCORREO", SqlDbType.Bit);
            parINDCORREO.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCORREO);

            // Float outputs arrive as doubles and are read only when not DBNull, so a null amount
            // leaves the field at 0.
            SqlParameter parVALADUANAL = new SqlParameter("@VALADUANAL", SqlDbType.Float);
            parVALADUANAL.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parVALADUANAL);

            SqlParameter parVALMINIMA = new SqlParameter("@VALMINIMA", SqlDbType.Float);
            parVALMINIMA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parVALMINIMA);

            SqlParameter parID_CAMPANNA = new SqlParameter("@ID_CAMPANNA", SqlDbType.Int);
            parID_CAMPANNA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_CAMPANNA);

            SqlParameter parID_MTARIFA = new SqlParameter("@ID_MTARIFA", SqlDbType.Int);
            parID_MTARIFA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_MTARIFA);

            SqlParameter parID_TIPOCLIENTE = new SqlParameter("@ID_TIPOCLIENTE", SqlDbType.Int);
            parID_TIPOCLIENTE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_TIPOCLIENTE);

            SqlParameter parID_REGIMENCLIENTE = new SqlParameter("@ID_REGIMENCLIENTE", SqlDbType.Int);
            parID_REGIMENCLIENTE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_REGIMENCLIENTE);

            try
            {
                // Only a self-owned connection is opened; a transaction's connection is already
                // open. The command must carry the transaction because ADO.NET rejects commands on
                // a connection with a pending local transaction unless Transaction is set.
                if (pSqlTransaction == null)
                {
                    objConexion.Open();
                }
                else
                {
                    objComando.Transaction = pSqlTransaction;
                }

                // Runs the procedure. Output values stay on the parameter objects afterwards, even
                // once the connection is closed.
                objComando.ExecuteNonQuery();

                // Closes only a connection this constructor opened. The caller's transaction
                // connection stays open for its later commands.
                if (pSqlTransaction == null)
                {
                    objConexion.Close();
                }

                // The code comes from the argument, not from an output, so it is set to
                // intCodigo_p whatever the procedure returns.
                intCodigo_l = intCodigo_p;
                // String outputs use ToString() directly. DBNull.ToString() returns an empty
                // string, so a null column becomes "" instead of throwing.
                strApellidos_l = parAPECLI.Value.ToString();
                // The first name has an explicit DBNull check, so on DBNull it keeps its initial
                // "".
                if (parNOMCLI.Value != System.DBNull.Value)
                {
                    strNombres_l = parNOMCLI.Value.ToString();
                }
                string strPaiciu, strCodciu;
                strPaiciu = parCODPAI.Value.ToString();
                strCodciu = parCODCIU.Value.ToString();

                // A new Ciudad is built from the country and city codes alone, replacing any
                // object the instance held before.
                objCiudad_l = new Ciudad(strPaiciu, strCodciu);
                strCodigoPostal_l = parZIPCODCLI.Value.ToString();
                strDireccion_l = parDIRCLI.Value.ToString();
                strTelefono_l = parTELCLI.Value.ToString();
                strTelefono2_l = parTELCLI2.Value.ToString();
                strCelular_l = parCELCLI.Value.ToString();
                strPOB_l = parPOBCLI.Value.ToString();
                strIRS_l = parIRSCLI.Value.ToString();
                strEIN_l = parEINCLI.Value.ToString();
                strEMail_l = parCORELECLI.Value.ToString();
                // Bits are read back through their string form: true becomes "True", which
                // Convert.ToBoolean parses back to true. On DBNull the assignment is skipped and
                // the field stays false.
                if (parINDCLICON.Value != System.DBNull.Value)
                {
                    bolClienteConocido_l = Convert.ToBoolean(parINDCLICON.Value.ToString());
                }
                if (parENVFAACLI.Value != System.DBNull.Value)
                {
                    bolEnvioInfoFAA_l = Convert.ToBoolean(parENVFAACLI.Value.ToString());
                }
                if (parINDCLICOR.Value != System.DBNull.Value)
                {
                    bolClienteCorporativo_l = Convert.ToBoolean(parINDCLICOR.Value.ToString());
                }
                if (parRECIENTE.Value != System.DBNull.Value)
                {
                    bolReciente_l = Convert.ToBoolean(parRECIENTE.Value.ToString());
                }
                strCuentaPUC_l = parPUCCLI.Value.ToString();
                if (parFECVISCLI.Value != System.DBNull.Value)
                {
                    fecFechaVisita_l = Convert.ToDateTime(parFECVISCLI.Value.ToString());
                }
                // Audit user ids go through ToString and Convert.ToInt32; DBNull keeps 0.
                if (parCODUSUCRE.Value != System.DBNull.Value)
                {
                    intUsuarioCreracion_l = Convert.ToInt32(parCODUSUCRE.Value.ToString());
                }
                if (parFECCRECLI.Value != System.DBNull.Value)
                {
                    // Dates round-trip through ToString and Convert.ToDateTime under the current
                    // culture. The default pattern has no fractional seconds, so loaded times
                    // carry whole seconds only.
                    fecFechaCreacion_l = Convert.ToDateTime(parFECCRECLI.Value.ToString());
                }
                if (parCODUSUMOD.Value != System.DBNull.Value)
                {
                    intUsuarioModificacion_l = Convert.ToInt32(parCODUSUMOD.Value.ToString());
                }
                if (parFECMODCLI.Value != System.DBNull.Value)
                {
                    fecFechaModificacion_l = Convert.ToDateTime(parFECMODCLI.Value.ToString());
                }
                if (parFECHA_CUMPLEANOS.Value != System.DBNull.Value)
                {
                    fecFechaCumpleanos_l = Convert.ToDateTime(parFECHA_CUMPLEANOS.Value.ToString());
                }
                // Company, partida, account name, identification and licence use plain ToString,
                // so DBNull gives "".
                strNombreCompania_l = parNOMBRE_COMPANIA.Value.ToString();
                strPartida = parPARTIDA.Value.ToString();
                strNombreCuenta = parNOMBRECUENTA.Value.ToString();
                strIdentCliente = parIDECLI.Value.ToString();
                strLicenciaCliente = parLICCONCLI.Value.ToString();
                if (parINDCLIEST.Value != System.DBNull.Value)
                {
                    // Cast straight to bool because a Bit output arrives as a boxed bool. On
                    // DBNull the default true stays.
                    bolEstadoCliente = (bool)parINDCLIEST.Value;
                }
                if (parCLIEXT.Value != System.DBNull.Value)
                {
                    intCliext = (int)parCLIEXT.Value;

                }
                // PROFESION //
                if (parID_PROFESION.Value != System.DBNull.Value)
                {
                    // Convert.ToInt32 widens into the long field. On DBNull the default 8 stays
                    // here, and the hobby below keeps 29.
                    intID_PROFESION = System.Convert.ToInt32(parID_PROFESION.Value);
                }
                // HOBBIE //
                if (parID_HOBBIE.Value != System.DBNull.Value)
                {
                    intID_HOBBIE = System.Convert.ToInt32(parID_HOBBIE.Value);
                }
                strACTIVIDADCOMERCIAL = parACTIVIDADCOMERCIAL.Value.ToString();
                strREPRESENTANTELEGAL = parREPRESENTANTELEGAL.Value.ToString();
                strGERENTE = parGERENTE.Value.ToString();
                strCONTACTO = parCONTACTO.Value.ToString();
                strCARGO = parCARGO.Value.ToString();
                strFAX = parFAX.Value.ToString();
                if (parTIPOIDENTIFICACION.Value != System.DBNull.Value)
                {
                    intTipoIdentificacion = System.Convert.ToInt32(parTIPOIDENTIFICACION.Value.ToString());
                } // TIPO DE ID DEL CLIENTE
                // The office address has a DBNull guard, so a null column keeps string.Empty from
                // its initialiser.
                if (parDIROFICLI.Value != System.DBNull.Value)
                {
                    strDireccionOficina = parDIROFICLI.Value.ToString();
                } // DIRECCION OFICINA CLIENTE
                if (parINDCORREO.Value != System.DBNull.Value)
                {
                    blnIndicadorCorreo = System.Convert.ToBoolean(parINDCORREO.Value.ToString());
                }
                if (parVALADUANAL.Value != System.DBNull.Value)
                { dblValorAduanal = System.Convert.ToDouble(parVALADUANAL.Value.ToString()); } // VALOR ADUANAL
                if (parVALMINIMA.Value != System.DBNull.Value)
                { dblValorMinima = System.Convert.ToDouble(parVALMINIMA.Value.ToString()); } // VALOR MINIMA
                if (parID_CAMPANNA.Value != System.DBNull.Value)
                { intCampanna = System.Convert.ToInt32(parID_CAMPANNA.Value.ToString()); } // CAMPANNA
                if (parID_MTARIFA.Value != System.DBNull.Value)
                { intMTarifa = System.Convert.ToInt32(parID_MTARIFA.Value.ToString()); } // MAESTRO TARIFA
                if (parID_TIPOCLIENTE.Value != System.DBNull.Value)
                { intTipoCliente = System.Convert.ToInt32(parID_TIPOCLIENTE.Value.ToString()); } // TIPO
                // On a DBNull regime the default -1 stays in place.
                if (parID_REGIMENCLIENTE.Value != System.DBNull.Value)
                { intRegimenCliente = System.Convert.ToInt32(parID_REGIMENCLIENTE.Value.ToString()); } // REGIMEN
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region "Constructor CARGAR 5"

        /// <summary>
        /// Constructor carga un Cliente por código
        /// </summary>
        /// <param name="intCodigo_p">Código del Cliente</param>
        public Cliente(int intCodigo_p)
        {
            // Loads customer intCodigo_p through CLI_GETCLIENTE on a connection of its own. A
            // plain new Cliente(code) call reaches this overload. It is the only loader that also
            // reads @VALCONSOLIDACION and @FRACCIONAMIENTO. Apart from those two outputs it
            // requests and converts the same parameters, with the same DBNull rules, as the
            // transaction-aware overload.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_GETCLIENTE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCODCLI.Value = intCodigo_p;
            objComando.Parameters.Add(parCODCLI);

            SqlParameter parAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            parAPECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parAPECLI);

            SqlParameter parNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            parNOMCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMCLI);

            SqlParameter parCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCODPAI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODPAI);

            SqlParameter parCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            parCODCIU.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODCIU);

            SqlParameter parCODDEP = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCODDEP.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODDEP);

            SqlParameter parABRDEP = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
            parABRDEP.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parABRDEP);

            SqlParameter parZIPCODCLI = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            parZIPCODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parZIPCODCLI);

            SqlParameter parDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            parDIRCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parDIRCLI);

            SqlParameter parTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            parTELCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTELCLI);

            SqlParameter parTELCLI2 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
            parTELCLI2.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTELCLI2);

            SqlParameter parCELCLI = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
            parCELCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCELCLI);

            SqlParameter parPOBCLI = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
            parPOBCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPOBCLI);

            SqlParameter parIRSCLI = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
            parIRSCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parIRSCLI);

            SqlParameter parEINCLI = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
            parEINCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parEINCLI);

            SqlParameter parCORELECLI = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
            parCORELECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCORELECLI);

            SqlParameter parINDCLICON = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            parINDCLICON.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLICON);

            SqlParameter parENVFAACLI = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
            parENVFAACLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parENVFAACLI);

            SqlParameter parINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
            parINDCLICOR.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLICOR);

            SqlParameter parPUCCLI = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
            parPUCCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPUCCLI);

            SqlParameter parFECVISCLI = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
            parFECVISCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECVISCLI);

            SqlParameter parCODUSUCRE = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
            parCODUSUCRE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODUSUCRE);

            SqlParameter parFECCRECLI = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
            parFECCRECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECCRECLI);

            SqlParameter parCODUSUMOD = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
            parCODUSUMOD.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODUSUMOD);

            SqlParameter parFECMODCLI = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
            parFECMODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECMODCLI);

            SqlParameter parFECHA_CUMPLEANOS = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
            parFECHA_CUMPLEANOS.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECHA_CUMPLEANOS);

            SqlParameter parNOMBRE_COMPANIA = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
            parNOMBRE_COMPANIA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMBRE_COMPANIA);

            SqlParameter parRECIENTE = new SqlParameter("@RECIENTE", SqlDbType.Bit);
            parRECIENTE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parRECIENTE);

            SqlParameter parPARTIDA = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            parPARTIDA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPARTIDA);

            SqlParameter parNOMBRECUENTA = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            parNOMBRECUENTA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMBRECUENTA);

            SqlParameter parLICCONCLI = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
            parLICCONCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parLICCONCLI);

            SqlParameter parIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            parIDECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parIDECLI);

            SqlParameter parINDCLIEST = new SqlParameter("@INDCLIEST", SqlDbType.Bit);
            parINDCLIEST.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLIEST);

            SqlParameter parCLIEXT = new SqlParameter("@CLIEXT", SqlDbType.Int);
            parCLIEXT.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCLIEXT);

            SqlParameter parID_PROFESION = new SqlParameter("@ID_PROFESION", SqlDbType.Int);
            parID_PROFESION.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_PROFESION);

            SqlParameter parID_HOBBIE = new SqlParameter("@ID_HOBBIE", SqlDbType.Int);
            parID_HOBBIE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_HOBBIE);

            SqlParameter parACTIVIDADCOMERCIAL = new SqlParameter("@ACTIVIDADCOMERCIAL", SqlDbType.VarChar, 100);
            parACTIVIDADCOMERCIAL.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parACTIVIDADCOMERCIAL);

            SqlParameter parREPRESENTANTELEGAL = new SqlParameter("@REPRESENTANTELEGAL", SqlDbType.VarChar, 100);
            parREPRESENTANTELEGAL.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parREPRESENTANTELEGAL);

            SqlParameter parGERENTE = new SqlParameter("@GERENTE", SqlDbType.VarChar, 100);
            parGERENTE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parGERENTE);

            SqlParameter parCONTACTO = new SqlParameter("@CONTACTO", SqlDbType.VarChar, 100);
            parCONTACTO.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCONTACTO);

            SqlParameter parCARGO = new SqlParameter("@CARGO", SqlDbType.VarChar, 100);
            parCARGO.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCARGO);

            SqlParameter parFAX = new SqlParameter("@FAX", SqlDbType.VarChar, 50);
            parFAX.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFAX);

            SqlParameter parTIPOIDENTIFICACION = new SqlParameter("@TIPOIDENTIFICACION", SqlDbType.Int);
            parTIPOIDENTIFICACION.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTIPOIDENTIFICACION);

            SqlParameter parDIROFICLI = new SqlParameter("@DIROFICLI", SqlDbType.VarChar, 100);
            parDIROFICLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parDIROFICLI);

            SqlParameter parINDCORREO = new SqlParameter("@INDCORREO", SqlDbType.Bit);
            parINDCORREO.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCORREO);

            SqlParameter parVALADUANAL = new SqlParameter("@VALADUANAL", SqlDbType.Float);
            parVALADUANAL.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parVALADUANAL);

            SqlParameter parVALMINIMA = new SqlParameter("@VALMINIMA", SqlDbType.Float);
            parVALMINIMA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parVALMINIMA);

            // Extra output compared with the transaction-aware overload; it feeds
            // ValorConsolidado.
            SqlParameter parVALCONSOLIDACION = new SqlParameter("@VALCONSOLIDACION", SqlDbType.Float);
            parVALCONSOLIDACION.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parVALCONSOLIDACION);

            SqlParameter parID_CAMPANNA = new SqlParameter("@ID_CAMPANNA", SqlDbType.Int);
            parID_CAMPANNA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_CAMPANNA);

            SqlParameter parID_MTARIFA = new SqlParameter("@ID_MTARIFA", SqlDbType.Int);
            parID_MTARIFA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_MTARIFA);

            SqlParameter parID_TIPOCLIENTE = new SqlParameter("@ID_TIPOCLIENTE", SqlDbType.Int);
            parID_TIPOCLIENTE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_TIPOCLIENTE);

            SqlParameter parID_REGIMENCLIENTE = new SqlParameter("@ID_REGIMENCLIENTE", SqlDbType.Int);
            parID_REGIMENCLIENTE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parID_REGIMENCLIENTE);

            // Second extra output, feeding the Fraccionamiento property.
            SqlParameter parFRACCIONAMIENTO = new SqlParameter("@FRACCIONAMIENTO", SqlDbType.Bit);
            parFRACCIONAMIENTO.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFRACCIONAMIENTO);

            try
            {
                // Open, execute and close run back to back, and the outputs are read from the
                // parameter objects after the connection is closed.
                objConexion.Open();
                objComando.ExecuteNonQuery();
                objConexion.Close();

                // As in the other int loader, the code is the argument, not an output.
                intCodigo_l = intCodigo_p;

                strApellidos_l = parAPECLI.Value.ToString();
                if (parNOMCLI.Value != System.DBNull.Value)
                {
                    strNombres_l = parNOMCLI.Value.ToString();
                }
                string strPaiciu, strCodciu;

                strPaiciu = parCODPAI.Value.ToString();
                strCodciu = parCODCIU.Value.ToString();

                objCiudad_l = new Ciudad(strPaiciu, strCodciu);

                strCodigoPostal_l = parZIPCODCLI.Value.ToString();
                strDireccion_l = parDIRCLI.Value.ToString();
                strTelefono_l = parTELCLI.Value.ToString();
                strTelefono2_l = parTELCLI2.Value.ToString();
                strCelular_l = parCELCLI.Value.ToString();
                strPOB_l = parPOBCLI.Value.ToString();
                strIRS_l = parIRSCLI.Value.ToString();
                strEIN_l = parEINCLI.Value.ToString();
                strEMail_l = parCORELECLI.Value.ToString();
                if (parINDCLICON.Value != System.DBNull.Value)
                {
                    bolClienteConocido_l = Convert.ToBoolean(parINDCLICON.Value.ToString());
                }
                if (parENVFAACLI.Value != System.DBNull.Value)
                {
                    bolEnvioInfoFAA_l = Convert.ToBoolean(parENVFAACLI.Value.ToString());
                }
                if (parINDCLICOR.Value != System.DBNull.Value)
                {
                    bolClienteCorporativo_l = Convert.ToBoolean(parINDCLICOR.Value.ToString());
                }
                if (parRECIENTE.Value != System.DBNull.Value)
                {
                    bolReciente_l = Convert.ToBoolean(parRECIENTE.Value.ToString());
                }
                strCuentaPUC_l = parPUCCLI.Value.ToString();
                if (parFECVISCLI.Value != System.DBNull.Value)
                {
                    fecFechaVisita_l = Convert.ToDateTime(parFECVISCLI.Value.ToString());
                }
                if (parCODUSUCRE.Value != System.DBNull.Value)
                {
                    intUsuarioCreracion_l = Convert.ToInt32(parCODUSUCRE.Value.ToString());
                }
                if (parFECCRECLI.Value != System.DBNull.Value)
                {
                    fecFechaCreacion_l = Convert.ToDateTime(parFECCRECLI.Value.ToString());
                }
                if (parCODUSUMOD.Value != System.DBNull.Value)
                {
                    intUsuarioModificacion_l = Convert.ToInt32(parCODUSUMOD.Value.ToString());
                }
                if (parFECMODCLI.Value != System.DBNull.Value)
                {
                    fecFechaModificacion_l = Convert.ToDateTime(parFECMODCLI.Value.ToString());
                }
                if (parFECHA_CUMPLEANOS.Value != System.DBNull.Value)
                {
                    fecFechaCumpleanos_l = Convert.ToDateTime(parFECHA_CUMPLEANOS.Value.ToString());
                }
                strNombreCompania_l = parNOMBRE_COMPANIA.Value.ToString();
                strPartida = parPARTIDA.Value.ToString();
                strNombreCuenta = parNOMBRECUENTA.Value.ToString();
                strIdentCliente = parIDECLI.Value.ToString();
                strLicenciaCliente = parLICCONCLI.Value.ToString();
                // Cast straight to bool; on DBNull the default true stays.
                if (parINDCLIEST.Value != System.DBNull.Value)
                {
                    bolEstadoCliente = (bool)parINDCLIEST.Value;
                }
                if (parCLIEXT.Value != System.DBNull.Value)
                {
                    intCliext = (int)parCLIEXT.Value;

                }

                // PROFESION //
                if (parID_PROFESION.Value != System.DBNull.Value)
                {
                    intID_PROFESION = System.Convert.ToInt32(parID_PROFESION.Value);
                }
                // HOBBIE //
                if (parID_HOBBIE.Value != System.DBNull.Value)
                {
                    intID_HOBBIE = System.Convert.ToInt32(parID_HOBBIE.Value);
                }

                strACTIVIDADCOMERCIAL = parACTIVIDADCOMERCIAL.Value.ToString();
                strREPRESENTANTELEGAL = parREPRESENTANTELEGAL.Value.ToString();
                strGERENTE = parGERENTE.Value.ToString();
                strCONTACTO = parCONTACTO.Value.ToString();
                strCARGO = parCARGO.Value.ToString();
                strFAX = parFAX.Value.ToString();
                if (parTIPOIDENTIFICACION.Value != System.DBNull.Value)
                { intTipoIdentificacion = System.Convert.ToInt32(parTIPOIDENTIFICACION.Value.ToString()); } // TIPO
                if (parDIROFICLI.Value != System.DBNull.Value)
                { strDireccionOficina = parDIROFICLI.Value.ToString(); } // DIRECCION OFICINA
                if (parINDCORREO.Value != System.DBNull.Value)
                { blnIndicadorCorreo = System.Convert.ToBoolean(parINDCORREO.Value.ToString()); }
                if (parVALADUANAL.Value != System.DBNull.Value)
                { dblValorAduanal = System.Convert.ToDouble(parVALADUANAL.Value.ToString()); } // VALOR ADUANAL
                if (parVALMINIMA.Value != System.DBNull.Value)
                { dblValorMinima = System.Convert.ToDouble(parVALMINIMA.Value.ToString()); } // VALOR MINIMA
                // On DBNull the consolidation amount stays 0.
                if (parVALCONSOLIDACION.Value != System.DBNull.Value)
                { dblValorConsolidado = System.Convert.ToDouble(parVALCONSOLIDACION.Value.ToString()); } // VALOR CONSOLIDACION
                if (parID_CAMPANNA.Value != System.DBNull.Value)
                { intCampanna = System.Convert.ToInt32(parID_CAMPANNA.Value.ToString()); } // CAMPANNA
                if (parID_MTARIFA.Value != System.DBNull.Value)
                { intMTarifa = System.Convert.ToInt32(parID_MTARIFA.Value.ToString()); } // MAESTRO TARIFA
                if (parID_TIPOCLIENTE.Value != System.DBNull.Value)
                { intTipoCliente = System.Convert.ToInt32(parID_TIPOCLIENTE.Value.ToString()); } // TIPO
                if (parID_REGIMENCLIENTE.Value != System.DBNull.Value)
                { intRegimenCliente = System.Convert.ToInt32(parID_REGIMENCLIENTE.Value.ToString()); } // REGIMEN
                // Assigns through the Fraccionamiento property rather than the field. On DBNull it
                // stays false.
                if (parFRACCIONAMIENTO.Value != System.DBNull.Value)
                { Fraccionamiento = System.Convert.ToBoolean(parFRACCIONAMIENTO.Value.ToString()); } // FRACCIONAMIENTO
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region "Constructor CARGAR POR CLIENTE EXTERNO GENERAL"

        /// <summary>
        /// Constructor carga un Cliente por código de Cliente Externo General
        /// </summary>
        /// <param name="intCodigoClienteExterno_p">Código de CLienteExterno(Plataforma General)</param>
        public void ClienteExterno(int intCodigoClienteExterno_p)
        {
            // Fills this existing instance from CLI_GETCLIENTEEXTERNO, looked up by the external
            // code intCodigoClienteExterno_p, and takes Codigo from the @CODCLI output. It
            // requests fewer outputs than the int loaders. Tariff, campaign, regime, type,
            // profession, hobby, the commercial contact fields, the amounts and Cliext are not
            // touched, so they keep whatever this instance already held.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_GETCLIENTEEXTERNO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // The external code is the only input and goes in @CLIEXT, the name the int loaders
            // use as an output.
            SqlParameter parCODCLIexg = new SqlParameter("@CLIEXT", SqlDbType.Int);
            parCODCLIexg.Value = intCodigoClienteExterno_p;
            objComando.Parameters.Add(parCODCLIexg);

            SqlParameter parAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            parAPECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parAPECLI);

            SqlParameter parNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            parNOMCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMCLI);

            SqlParameter parCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCODPAI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODPAI);

            // This method declares the city code output with size 3, so at most three characters
            // come back for it.
            SqlParameter parCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            parCODCIU.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODCIU);

            SqlParameter parCODDEP = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCODDEP.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODDEP);

            SqlParameter parABRDEP = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
            parABRDEP.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parABRDEP);

            SqlParameter parZIPCODCLI = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            parZIPCODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parZIPCODCLI);

            SqlParameter parDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            parDIRCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parDIRCLI);

            SqlParameter parTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            parTELCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTELCLI);

            SqlParameter parTELCLI2 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
            parTELCLI2.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTELCLI2);

            SqlParameter parCELCLI = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
            parCELCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCELCLI);

            SqlParameter parPOBCLI = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
            parPOBCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPOBCLI);

            SqlParameter parIRSCLI = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
            parIRSCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parIRSCLI);

            SqlParameter parEINCLI = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
            parEINCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parEINCLI);

            SqlParameter parCORELECLI = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
            parCORELECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCORELECLI);

            SqlParameter parINDCLICON = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            parINDCLICON.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLICON);

            SqlParameter parENVFAACLI = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
            parENVFAACLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parENVFAACLI);

            SqlParameter parINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
            parINDCLICOR.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLICOR);

            SqlParameter parPUCCLI = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
            parPUCCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPUCCLI);

            SqlParameter parFECVISCLI = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
            parFECVISCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECVISCLI);

            SqlParameter parCODUSUCRE = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
            parCODUSUCRE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODUSUCRE);

            SqlParameter parFECCRECLI = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
            parFECCRECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECCRECLI);

            SqlParameter parCODUSUMOD = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
            parCODUSUMOD.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODUSUMOD);

            SqlParameter parFECMODCLI = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
            parFECMODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECMODCLI);

            SqlParameter parFECHA_CUMPLEANOS = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
            parFECHA_CUMPLEANOS.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECHA_CUMPLEANOS);

            SqlParameter parNOMBRE_COMPANIA = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
            parNOMBRE_COMPANIA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMBRE_COMPANIA);

            SqlParameter parRECIENTE = new SqlParameter("@RECIENTE", SqlDbType.Bit);
            parRECIENTE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parRECIENTE);

            SqlParameter parPARTIDA = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            parPARTIDA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPARTIDA);

            SqlParameter parNOMBRECUENTA = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            parNOMBRECUENTA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMBRECUENTA);

            SqlParameter parLICCONCLI = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
            parLICCONCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parLICCONCLI);

            SqlParameter parIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            parIDECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parIDECLI);

            SqlParameter parINDCLIEST = new SqlParameter("@INDCLIEST", SqlDbType.Bit);
            parINDCLIEST.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLIEST);

            // @CODCLI is an output here, the reverse of the int loaders.
            SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODCLI);

            SqlParameter parTIPOIDENTIFICACION = new SqlParameter("@TIPOIDENTIFICACION", SqlDbType.Int);
            parTIPOIDENTIFICACION.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTIPOIDENTIFICACION);

            SqlParameter parDIROFICLI = new SqlParameter("@DIROFICLI", SqlDbType.VarChar, 100);
            parDIROFICLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parDIROFICLI);

            SqlParameter parINDCORREO = new SqlParameter("@INDCORREO", SqlDbType.Bit);
            parINDCORREO.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCORREO);
            try
            {
                objConexion.Open();
                objComando.ExecuteNonQuery();
                objConexion.Close();

                // Converts the code through its string form. A DBNull code becomes "" and
                // Convert.ToInt32 throws FormatException here, before any other field is written.
                intCodigo_l = Convert.ToInt32(parCODCLI.Value.ToString());

                strApellidos_l = parAPECLI.Value.ToString();
                if (parNOMCLI.Value != System.DBNull.Value)
                {
                    strNombres_l = parNOMCLI.Value.ToString();
                }
                string strPaiciu, strCodciu;

                strPaiciu = parCODPAI.Value.ToString();
                strCodciu = parCODCIU.Value.ToString();

                objCiudad_l = new Ciudad(strPaiciu, strCodciu);

                strCodigoPostal_l = parZIPCODCLI.Value.ToString();
                strDireccion_l = parDIRCLI.Value.ToString();
                strTelefono_l = parTELCLI.Value.ToString();
                strTelefono2_l = parTELCLI2.Value.ToString();
                strCelular_l = parCELCLI.Value.ToString();
                strPOB_l = parPOBCLI.Value.ToString();
                strIRS_l = parIRSCLI.Value.ToString();
                strEIN_l = parEINCLI.Value.ToString();
                strEMail_l = parCORELECLI.Value.ToString();
                if (parINDCLICON.Value != System.DBNull.Value)
                {
                    bolClienteConocido_l = Convert.ToBoolean(parINDCLICON.Value.ToString());
                }
                if (parENVFAACLI.Value != System.DBNull.Value)
                {
                    bolEnvioInfoFAA_l = Convert.ToBoolean(parENVFAACLI.Value.ToString());
                }
                if (parINDCLICOR.Value != System.DBNull.Value)
                {
                    bolClienteCorporativo_l = Convert.ToBoolean(parINDCLICOR.Value.ToString());
                }
                if (parRECIENTE.Value != System.DBNull.Value)
                {
                    bolReciente_l = Convert.ToBoolean(parRECIENTE.Value.ToString());
                }
                strCuentaPUC_l = parPUCCLI.Value.ToString();
                if (parFECVISCLI.Value != System.DBNull.Value)
                {
                    fecFechaVisita_l = Convert.ToDateTime(parFECVISCLI.Value.ToString());
                }
                if (parCODUSUCRE.Value != System.DBNull.Value)
                {
                    intUsuarioCreracion_l = Convert.ToInt32(parCODUSUCRE.Value.ToString());
                }
                if (parFECCRECLI.Value != System.DBNull.Value)
                {
                    fecFechaCreacion_l = Convert.ToDateTime(parFECCRECLI.Value.ToString());
                }
                if (parCODUSUMOD.Value != System.DBNull.Value)
                {
                    intUsuarioModificacion_l = Convert.ToInt32(parCODUSUMOD.Value.ToString());
                }
                if (parFECMODCLI.Value != System.DBNull.Value)
                {
                    fecFechaModificacion_l = Convert.ToDateTime(parFECMODCLI.Value.ToString());
                }
                if (parFECHA_CUMPLEANOS.Value != System.DBNull.Value)
                {
                    fecFechaCumpleanos_l = Convert.ToDateTime(parFECHA_CUMPLEANOS.Value.ToString());
                }
                strNombreCompania_l = parNOMBRE_COMPANIA.Value.ToString();
                strPartida = parPARTIDA.Value.ToString();
                strNombreCuenta = parNOMBRECUENTA.Value.ToString();
                strIdentCliente = parIDECLI.Value.ToString();
                strLicenciaCliente = parLICCONCLI.Value.ToString();
                if (parINDCLIEST.Value != System.DBNull.Value)
                {
                    bolEstadoCliente = (bool)parINDCLIEST.Value;
                }
                // Second assignment from the same output, as a direct int cast. On the success
                // path it holds the same value as the conversion above.
                if (parCODCLI.Value != System.DBNull.Value)
                {
                    intCodigo_l = (int)parCODCLI.Value;
                }

                if (parTIPOIDENTIFICACION.Value != System.DBNull.Value)
                { intTipoIdentificacion = System.Convert.ToInt32(parTIPOIDENTIFICACION.Value.ToString()); }

                if (parDIROFICLI.Value != System.DBNull.Value)
                { strDireccionOficina = parDIROFICLI.Value.ToString(); }
                if (parINDCORREO.Value != System.DBNull.Value)
                { blnIndicadorCorreo = System.Convert.ToBoolean(parINDCORREO.Value.ToString()); }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region "Trae Cliente X N.Identificación, Apellido, Nombre"
        public Cliente(string strApellidos_p,
            string strNombre_p,
            string strTelefono_p)
        {
            // Looks up a customer by surname, first name and phone through CLI_GETCLIENTEALT;
            // these three are inputs and everything else comes back as outputs. When @CODCLI is
            // DBNull, only the code is touched and Codigo is 0, which is how a caller can tell
            // that nothing matched.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_GETCLIENTEALT", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parcodcli = new SqlParameter("@CODCLI", SqlDbType.Int);
            parcodcli.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parcodcli);

            // An input, so after the call its Value is still the argument. The surname field below
            // is copied from it, not from the database.
            SqlParameter parstrApellidos_p = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            parstrApellidos_p.Value = strApellidos_p;
            objComando.Parameters.Add(parstrApellidos_p);

            SqlParameter parstrNombre_p = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            parstrNombre_p.Value = strNombre_p;
            objComando.Parameters.Add(parstrNombre_p);

            SqlParameter parCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCODPAI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODPAI);

            SqlParameter parCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            parCODCIU.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODCIU);

            SqlParameter parCODDEP = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCODDEP.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODDEP);

            SqlParameter parABRDEP = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
            parABRDEP.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parABRDEP);

            SqlParameter parZIPCODCLI = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            parZIPCODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parZIPCODCLI);

            SqlParameter parDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            parDIRCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parDIRCLI);

            // The phone is also an input and is echoed into Telefono the same way.
            SqlParameter parstrTelefono_p = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            parstrTelefono_p.Value = strTelefono_p;
            objComando.Parameters.Add(parstrTelefono_p);

            SqlParameter parTELCLI2 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
            parTELCLI2.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTELCLI2);

            SqlParameter parCELCLI = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
            parCELCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCELCLI);

            SqlParameter parPOBCLI = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
            parPOBCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPOBCLI);

            SqlParameter parIRSCLI = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
            parIRSCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parIRSCLI);

            SqlParameter parEINCLI = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
            parEINCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parEINCLI);

            SqlParameter parCORELECLI = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
            parCORELECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCORELECLI);

            SqlParameter parINDCLICON = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            parINDCLICON.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLICON);

            SqlParameter parENVFAACLI = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
            parENVFAACLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parENVFAACLI);

            SqlParameter parINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
            parINDCLICOR.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLICOR);

            SqlParameter parPUCCLI = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
            parPUCCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPUCCLI);

            SqlParameter parFECVISCLI = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
            parFECVISCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECVISCLI);

            SqlParameter parCODUSUCRE = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
            parCODUSUCRE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODUSUCRE);

            SqlParameter parFECCRECLI = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
            parFECCRECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECCRECLI);

            SqlParameter parCODUSUMOD = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
            parCODUSUMOD.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODUSUMOD);

            SqlParameter parFECMODCLI = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
            parFECMODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECMODCLI);

            SqlParameter parFECHA_CUMPLEANOS = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
            parFECHA_CUMPLEANOS.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECHA_CUMPLEANOS);

            SqlParameter parNOMBRE_COMPANIA = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
            parNOMBRE_COMPANIA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMBRE_COMPANIA);


            SqlParameter parPARTIDA = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            parPARTIDA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPARTIDA);

            SqlParameter parNOMBRECUENTA = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            parNOMBRECUENTA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMBRECUENTA);

            SqlParameter parLICCONCLI = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
            parLICCONCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parLICCONCLI);

            SqlParameter parIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            parIDECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parIDECLI);

            SqlParameter parINDCLIEST = new SqlParameter("@INDCLIEST", SqlDbType.Bit);
            parINDCLIEST.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLIEST);

            SqlParameter parINDCORREO = new SqlParameter("@INDCORREO", SqlDbType.Bit);
            parINDCORREO.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCORREO);

            try
            {
                objConexion.Open();
                objComando.ExecuteNonQuery();
                objConexion.Close();


                // A non-null code is the match signal, and all other outputs are read only inside
                // this branch.
                if (parcodcli.Value != System.DBNull.Value)
                {
                    intCodigo_l = Convert.ToInt32(parcodcli.Value.ToString());

                    strApellidos_l = parstrApellidos_p.Value.ToString();
                    if (parstrNombre_p.Value != System.DBNull.Value)
                    {
                        strNombres_l = parstrNombre_p.Value.ToString();
                    }
                    string strPaiciu, strCodciu;

                    // Country and city come from outputs, since they are not among this lookup's
                    // inputs.
                    strPaiciu = parCODPAI.Value.ToString();
                    strCodciu = parCODCIU.Value.ToString();

                    objCiudad_l = new Ciudad(strPaiciu, strCodciu);

                    strCodigoPostal_l = parZIPCODCLI.Value.ToString();
                    strDireccion_l = parDIRCLI.Value.ToString();
                    strTelefono_l = parstrTelefono_p.Value.ToString();
                    strTelefono2_l = parTELCLI2.Value.ToString();
                    strCelular_l = parCELCLI.Value.ToString();
                    strPOB_l = parPOBCLI.Value.ToString();
                    strIRS_l = parIRSCLI.Value.ToString();
                    strEIN_l = parEINCLI.Value.ToString();
                    strEMail_l = parCORELECLI.Value.ToString();
                    // These conversions have no DBNull guard. A null bit or audit value turns into
                    // "" and Convert throws FormatException, so the procedure must return them
                    // whenever @CODCLI is set.
                    bolClienteConocido_l = Convert.ToBoolean(parINDCLICON.Value.ToString());
                    bolEnvioInfoFAA_l = Convert.ToBoolean(parENVFAACLI.Value.ToString());
                    bolClienteCorporativo_l = Convert.ToBoolean(parINDCLICOR.Value.ToString());
                    strCuentaPUC_l = parPUCCLI.Value.ToString();
                    if (parFECVISCLI.Value != System.DBNull.Value)
                    {
                        fecFechaVisita_l = Convert.ToDateTime(parFECVISCLI.Value.ToString());
                    }


                    intUsuarioCreracion_l = Convert.ToInt32(parCODUSUCRE.Value.ToString());

                    fecFechaCreacion_l = Convert.ToDateTime(parFECCRECLI.Value.ToString());

                    intUsuarioModificacion_l = Convert.ToInt32(parCODUSUMOD.Value.ToString());

                    fecFechaModificacion_l = Convert.ToDateTime(parFECMODCLI.Value.ToString());
                    if (parFECHA_CUMPLEANOS.Value != System.DBNull.Value)
                    {
                        fecFechaCumpleanos_l = Convert.ToDateTime(parFECHA_CUMPLEANOS.Value.ToString());
                    }

                    strNombreCompania_l = parNOMBRE_COMPANIA.Value.ToString();
                    strPartida = parPARTIDA.Value.ToString();
                    strNombreCuenta = parNOMBRECUENTA.Value.ToString();
                    strIdentCliente = parIDECLI.Value.ToString();
                    strLicenciaCliente = parLICCONCLI.Value.ToString();
                    if (parINDCORREO.Value != System.DBNull.Value)
                    { blnIndicadorCorreo = System.Convert.ToBoolean(parINDCORREO.Value.ToString()); }
                }
                else
                {
                    // No match: the code is set to 0 and the rest of the instance keeps its
                    // defaults, including a null Ciudad.
                    this.intCodigo_l = 0;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region "Existe X N.Identificación, Apellido, Nombre"
        public static bool ClienteExiste(string strApellidos_p,
            string strNombre_p,
            string strTelefono_p)
        {
            // Asks CLI_GETCLIENTEALT_EXISTE whether a customer with this surname, first name and
            // phone exists. It judges only by whether the @CODCLI output comes back non-null, and
            // the code itself is discarded.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_GETCLIENTEALT_EXISTE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parCODCLI_p = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCODCLI_p.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODCLI_p);

            SqlParameter parAPECLI_p = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            parAPECLI_p.Value = strApellidos_p;
            objComando.Parameters.Add(parAPECLI_p);

            SqlParameter parNOMCLI_p = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            parNOMCLI_p.Value = strNombre_p;
            objComando.Parameters.Add(parNOMCLI_p);

            SqlParameter parTELCLI_p = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            parTELCLI_p.Value = strTelefono_p;
            objComando.Parameters.Add(parTELCLI_p);

            try
            {
                objConexion.Open();
                objComando.ExecuteNonQuery();
                objConexion.Close();

                // Any non-null code, 0 included, counts as existing; only DBNull means no match.
                if ((parCODCLI_p.Value != System.DBNull.Value))
                { return true; }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region "Constructor CARGAR x CuentaPUC"
        /// <summary>
        /// Trae la Datos del Cliente por CuentaPUC
        /// </summary>
        /// <param name="strCuentaPUC_P">Cuenta PUC del Cliente</param>
        public Cliente(string strCuentaPUC_P)
        {
            // Loads the customer whose PUC account equals strCuentaPUC_P through
            // CLI_GETCLIENTEPUC. @PUCCLI is the only input and @CODCLI comes back as an output.
            // When no code comes back it throws, so the caller never receives an instance in that
            // case.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_GETCLIENTEPUC", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODCLI);

            SqlParameter parAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            parAPECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parAPECLI);

            SqlParameter parNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            parNOMCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMCLI);

            SqlParameter parCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            parCODPAI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODPAI);

            SqlParameter parCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 3);
            parCODCIU.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODCIU);

            SqlParameter parCODDEP = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCODDEP.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODDEP);

            SqlParameter parABRDEP = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
            parABRDEP.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parABRDEP);

            SqlParameter parZIPCODCLI = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            parZIPCODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parZIPCODCLI);

            SqlParameter parDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            parDIRCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parDIRCLI);

            SqlParameter parTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            parTELCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTELCLI);

            SqlParameter parTELCLI2 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
            parTELCLI2.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parTELCLI2);

            SqlParameter parCELCLI = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
            parCELCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCELCLI);

            SqlParameter parPOBCLI = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
            parPOBCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPOBCLI);

            SqlParameter parIRSCLI = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
            parIRSCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parIRSCLI);

            SqlParameter parEINCLI = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
            parEINCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parEINCLI);

            SqlParameter parCORELECLI = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
            parCORELECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCORELECLI);

            SqlParameter parINDCLICON = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            parINDCLICON.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLICON);

            SqlParameter parENVFAACLI = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
            parENVFAACLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parENVFAACLI);

            SqlParameter parINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
            parINDCLICOR.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCLICOR);

            // Input parameter. Its Value is read back below into CuentaPUC, so the field ends up
            // equal to the argument.
            SqlParameter parPUCCLI = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
            parPUCCLI.Value = strCuentaPUC_P;
            objComando.Parameters.Add(parPUCCLI);

            SqlParameter parFECVISCLI = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
            parFECVISCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECVISCLI);

            SqlParameter parCODUSUCRE = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
            parCODUSUCRE.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODUSUCRE);

            SqlParameter parFECCRECLI = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
            parFECCRECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECCRECLI);

            SqlParameter parCODUSUMOD = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
            parCODUSUMOD.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODUSUMOD);

            SqlParameter parFECMODCLI = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
            parFECMODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECMODCLI);

            SqlParameter parFECHA_CUMPLEANOS = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
            parFECHA_CUMPLEANOS.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parFECHA_CUMPLEANOS);

            SqlParameter parNOMBRE_COMPANIA = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
            parNOMBRE_COMPANIA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMBRE_COMPANIA);

            SqlParameter parPARTIDA = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            parPARTIDA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parPARTIDA);

            SqlParameter parNOMBRECUENTA = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            parNOMBRECUENTA.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parNOMBRECUENTA);

            SqlParameter parLICCONCLI = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
            parLICCONCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parLICCONCLI);

            SqlParameter parIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            parIDECLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parIDECLI);

            SqlParameter parINDCORREO = new SqlParameter("@INDCORREO", SqlDbType.Bit);
            parINDCORREO.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parINDCORREO);

            try
            {
                objConexion.Open();
                objComando.ExecuteNonQuery();
                objConexion.Close();

                // Same match signal as the name lookup: outputs are read only when the code is
                // non-null.
                if ((parCODCLI.Value != System.DBNull.Value))
                {
                    // The code is converted from its string form; the check above ensures it is
                    // not DBNull here.
                    intCodigo_l = Convert.ToInt32(parCODCLI.Value.ToString());
                    strApellidos_l = parAPECLI.Value.ToString();
                    if (parNOMCLI.Value != System.DBNull.Value)
                    {
                        strNombres_l = parNOMCLI.Value.ToString();
                    }
                    string strPaiciu, strCodciu;
                    strPaiciu = parCODPAI.Value.ToString();
                    strCodciu = parCODCIU.Value.ToString();
                    objCiudad_l = new Ciudad(strPaiciu, strCodciu);
                    strCodigoPostal_l = parZIPCODCLI.Value.ToString();
                    strDireccion_l = parDIRCLI.Value.ToString();
                    strTelefono_l = parTELCLI.Value.ToString();
                    strTelefono2_l = parTELCLI2.Value.ToString();
                    strCelular_l = parCELCLI.Value.ToString();
                    strPOB_l = parPOBCLI.Value.ToString();
                    strIRS_l = parIRSCLI.Value.ToString();
                    strEIN_l = parEINCLI.Value.ToString();
                    strEMail_l = parCORELECLI.Value.ToString();
                    // Unguarded conversions, as in the name lookup. These outputs must not be
                    // DBNull on the found path, or FormatException is thrown.
                    bolClienteConocido_l = Convert.ToBoolean(parINDCLICON.Value.ToString());
                    bolEnvioInfoFAA_l = Convert.ToBoolean(parENVFAACLI.Value.ToString());
                    bolClienteCorporativo_l = Convert.ToBoolean(parINDCLICOR.Value.ToString());
                    strCuentaPUC_l = parPUCCLI.Value.ToString();
                    if (parFECVISCLI.Value != System.DBNull.Value)
                    {
                        fecFechaVisita_l = Convert.ToDateTime(parFECVISCLI.Value.ToString());
                    }
                    intUsuarioCreracion_l = Convert.ToInt32(parCODUSUCRE.Value.ToString());
                    fecFechaCreacion_l = Convert.ToDateTime(parFECCRECLI.Value.ToString());
                    intUsuarioModificacion_l = Convert.ToInt32(parCODUSUMOD.Value.ToString());
                    fecFechaModificacion_l = Convert.ToDateTime(parFECMODCLI.Value.ToString());
                    if (parFECHA_CUMPLEANOS.Value != System.DBNull.Value)
                    {
                        fecFechaCumpleanos_l = Convert.ToDateTime(parFECHA_CUMPLEANOS.Value.ToString());
                    }
                    strNombreCompania_l = parNOMBRE_COMPANIA.Value.ToString();
                    strPartida = parPARTIDA.Value.ToString();
                    strNombreCuenta = parNOMBRECUENTA.Value.ToString();
                    strIdentCliente = parIDECLI.Value.ToString();
                    strLicenciaCliente = parLICCONCLI.Value.ToString();
                    if (parINDCORREO.Value != System.DBNull.Value)
                    {
                        blnIndicadorCorreo = System.Convert.ToBoolean(parINDCORREO.Value.ToString());
                    }
                }
                else
                {
                    this.intCodigo_l = 0;
                    // Thrown inside the try, and the catch below rethrows it, so the message
                    // naming the account reaches the caller.
                    throw new Exception("No existe un cliente idenfificado con la Cuenta PUC: " + strCuentaPUC_P + ".");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region "Actualizar"
        /// <summary>
        /// Actualiza un Cliente
        /// </summary>
        public void Actualizar(SqlTransaction pSqlTransaction = null)
        {
            // Writes the fields of this instance to CLI_ACTUALIZARCLIENTE under the current
            // Codigo, either on its own connection or on the caller's transaction. Ciudad must be
            // non-null because country, city and department are read from it. Campaign, creation
            // user, creation date, the isCliext flag and Fraccionamiento are not sent.
            SqlConnection objConexion = null;

            if ((pSqlTransaction == null))
            {
                var objBDAcceso = new BDAcceso();
                objConexion = objBDAcceso.GetConnectionPVentas();
            }
            else
            {
                // The caller owns this connection and its transaction. The connection must already
                // be open, and this method neither opens nor closes it.
                objConexion = pSqlTransaction.Connection;
            }

            SqlCommand objComando = new SqlCommand("CLI_ACTUALIZARCLIENTE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            // Identifies the row to update; on an instance from the empty constructor this is 0.
            parCODCLI.Value = intCodigo_l;
            objComando.Parameters.Add(parCODCLI);

            SqlParameter parAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            parAPECLI.Value = strApellidos_l;
            objComando.Parameters.Add(parAPECLI);

            SqlParameter parNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            parNOMCLI.Value = strNombres_l;
            objComando.Parameters.Add(parNOMCLI);

            SqlParameter parCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            // Dereferences Ciudad. A null city, as after the empty constructor or an unmatched
            // name lookup, throws NullReferenceException here, before anything is sent.
            parCODPAI.Value = objCiudad_l.Pais;
            objComando.Parameters.Add(parCODPAI);

            SqlParameter parCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            parCODCIU.Value = objCiudad_l.Codigo;
            objComando.Parameters.Add(parCODCIU);

            SqlParameter parCODDEP = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCODDEP.Value = objCiudad_l.Departamento;
            objComando.Parameters.Add(parCODDEP);

            SqlParameter parABRDEP = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
            // The department abbreviation is not stored on the instance. It is taken from a
            // Departamento built from the city's department code each time the update runs.
            parABRDEP.Value = (new Departamento(objCiudad_l.Departamento).Abreviatura);
            objComando.Parameters.Add(parABRDEP);

            SqlParameter parZIPCODCLI = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            parZIPCODCLI.Value = strCodigoPostal_l;
            objComando.Parameters.Add(parZIPCODCLI);

            SqlParameter parDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            parDIRCLI.Value = strDireccion_l;
            objComando.Parameters.Add(parDIRCLI);

            SqlParameter parTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            parTELCLI.Value = strTelefono_l;
            objComando.Parameters.Add(parTELCLI);

            SqlParameter parTELCLI2 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
            parTELCLI2.Value = strTelefono2_l;
            objComando.Parameters.Add(parTELCLI2);

            SqlParameter parCELCLI = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
            parCELCLI.Value = strCelular_l;
            objComando.Parameters.Add(parCELCLI);

            SqlParameter parPOBCLI = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
            parPOBCLI.Value = strPOB_l;
            objComando.Parameters.Add(parPOBCLI);

            SqlParameter parIRSCLI = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
            parIRSCLI.Value = strIRS_l;
            objComando.Parameters.Add(parIRSCLI);

            SqlParameter parEINCLI = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
            parEINCLI.Value = strEIN_l;
            objComando.Parameters.Add(parEINCLI);

            SqlParameter parCORELECLI = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
            parCORELECLI.Value = strEMail_l;
            objComando.Parameters.Add(parCORELECLI);

            SqlParameter parINDCLICON = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            parINDCLICON.Value = bolClienteConocido_l;
            objComando.Parameters.Add(parINDCLICON);

            SqlParameter parENVFAACLI = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
            parENVFAACLI.Value = bolEnvioInfoFAA_l;
            objComando.Parameters.Add(parENVFAACLI);

            SqlParameter parINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
            parINDCLICOR.Value = bolClienteCorporativo_l;
            objComando.Parameters.Add(parINDCLICOR);

            SqlParameter parPUCCLI = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
            parPUCCLI.Value = strCuentaPUC_l;
            objComando.Parameters.Add(parPUCCLI);

            SqlParameter parFECHA_CUMPLEANOS = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
            // MinValue means no birthday, so it is sent as DBNull, since SmallDateTime cannot
            // represent year 1.
            if (fecFechaCumpleanos_l != DateTime.MinValue)
            {
                parFECHA_CUMPLEANOS.Value = fecFechaCumpleanos_l;
            }
            else
            {
                parFECHA_CUMPLEANOS.Value = System.DBNull.Value;
            }
            objComando.Parameters.Add(parFECHA_CUMPLEANOS);

            SqlParameter parNOMBRE_COMPANIA = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
            parNOMBRE_COMPANIA.Value = strNombreCompania_l;
            objComando.Parameters.Add(parNOMBRE_COMPANIA);

            SqlParameter parPARTIDA = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            parPARTIDA.Value = strPartida;
            objComando.Parameters.Add(parPARTIDA);

            SqlParameter parNOMBRECUENTA = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            parNOMBRECUENTA.Value = strNombreCuenta;
            objComando.Parameters.Add(parNOMBRECUENTA);

            SqlParameter parLICCONCLI = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
            parLICCONCLI.Value = strLicenciaCliente;
            objComando.Parameters.Add(parLICCONCLI);

            SqlParameter parIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            parIDECLI.Value = strIdentCliente;
            objComando.Parameters.Add(parIDECLI);

            SqlParameter parFECVISCLI = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
            // Same sentinel for the visit date: SQL DateTime cannot represent year 1 either, so
            // MinValue is replaced by DBNull.
            if (!System.DateTime.Equals(fecFechaVisita_l, DateTime.MinValue))
            {
                parFECVISCLI.Value = fecFechaVisita_l;
            }
            else
            {
                parFECVISCLI.Value = System.DBNull.Value;
            }
            objComando.Parameters.Add(parFECVISCLI);

            SqlParameter parCODUSUMOD = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
            parCODUSUMOD.Value = intUsuarioModificacion_l;
            objComando.Parameters.Add(parCODUSUMOD);

            // Stamped before execution, so the field holds the new time even if ExecuteNonQuery
            // then throws.
            fecFechaModificacion_l = DateTime.Now;
            SqlParameter parFECMODCLI = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
            parFECMODCLI.Value = fecFechaModificacion_l;
            objComando.Parameters.Add(parFECMODCLI);

            SqlParameter parINDCLIEST = new SqlParameter("@INDCLIEST", SqlDbType.Bit);
            // Estado goes out on every update. An instance from the name or PUC lookup, which
            // never read @INDCLIEST, sends its default true.
            parINDCLIEST.Value = bolEstadoCliente;
            objComando.Parameters.Add(parINDCLIEST);

            // PROFESION //
            if (intID_PROFESION > 0)
            {
                // Added only for a positive id. With 0 or a negative value the parameter is left
                // out of the call entirely rather than sent as null.
                SqlParameter parID_PROFESION = new SqlParameter("@ID_PROFESION", SqlDbType.Int);
                parID_PROFESION.Value = intID_PROFESION;
                objComando.Parameters.Add(parID_PROFESION);
            }
            // HOBBIE //
            if (intID_HOBBIE > 0)
            {
                // Same rule for the hobby id. With their defaults of 8 and 29, both ids are sent.
                SqlParameter parID_HOBBIE = new SqlParameter("@ID_HOBBIE", SqlDbType.Int);
                parID_HOBBIE.Value = intID_HOBBIE;
                objComando.Parameters.Add(parID_HOBBIE);
            }
            SqlParameter parACTIVIDADCOMERCIAL = new SqlParameter("@ACTIVIDADCOMERCIAL", SqlDbType.VarChar, 100);
            parACTIVIDADCOMERCIAL.Value = strACTIVIDADCOMERCIAL;
            objComando.Parameters.Add(parACTIVIDADCOMERCIAL);

            SqlParameter parREPRESENTANTELEGAL = new SqlParameter("@REPRESENTANTELEGAL", SqlDbType.VarChar, 100);
            parREPRESENTANTELEGAL.Value = strREPRESENTANTELEGAL;
            objComando.Parameters.Add(parREPRESENTANTELEGAL);

            SqlParameter parGERENTE = new SqlParameter("@GERENTE", SqlDbType.VarChar, 100);
            parGERENTE.Value = strGERENTE;
            objComando.Parameters.Add(parGERENTE);

            SqlParameter parCONTACTO = new SqlParameter("@CONTACTO", SqlDbType.VarChar, 100);
            parCONTACTO.Value = strCONTACTO;
            objComando.Parameters.Add(parCONTACTO);

            SqlParameter parCARGO = new SqlParameter("@CARGO", SqlDbType.VarChar, 100);
            parCARGO.Value = strCARGO;
            objComando.Parameters.Add(parCARGO);

            SqlParameter parFAX = new SqlParameter("@FAX", SqlDbType.VarChar, 50);
            parFAX.Value = strFAX;
            objComando.Parameters.Add(parFAX);

            SqlParameter parTIPOIDENTIFICACION = new SqlParameter("@TIPOIDENTIFICACION", SqlDbType.Int);
            // Sends 1 when the identification type was never loaded or set.
            parTIPOIDENTIFICACION.Value = intTipoIdentificacion;
            objComando.Parameters.Add(parTIPOIDENTIFICACION);

            SqlParameter parDIROFICLI = new SqlParameter("@DIROFICLI", SqlDbType.VarChar, 100);
            parDIROFICLI.Value = strDireccionOficina;
            objComando.Parameters.Add(parDIROFICLI);

            SqlParameter parINDCORREO = new SqlParameter("@INDCORREO", SqlDbType.Bit);
            parINDCORREO.Value = blnIndicadorCorreo;
            objComando.Parameters.Add(parINDCORREO);

            SqlParameter parVALADUANAL = new SqlParameter("@VALADUANAL", SqlDbType.Float);
            parVALADUANAL.Value = dblValorAduanal;
            objComando.Parameters.Add(parVALADUANAL);

            SqlParameter parVALMINIMA = new SqlParameter("@VALMINIMA", SqlDbType.Float);
            parVALMINIMA.Value = dblValorMinima;
            objComando.Parameters.Add(parVALMINIMA);

            SqlParameter parVALCONSOLIDACION = new SqlParameter("@VALCONSOLIDACION", SqlDbType.Float);
            parVALCONSOLIDACION.Value = dblValorConsolidado;
            objComando.Parameters.Add(parVALCONSOLIDACION);

            SqlParameter parID_MTARIFA = new SqlParameter("@ID_MTARIFA", SqlDbType.Int);
            parID_MTARIFA.Value = intMTarifa;
            objComando.Parameters.Add(parID_MTARIFA);

            SqlParameter parID_TIPOCLIENTE = new SqlParameter("@ID_TIPOCLIENTE", SqlDbType.Int);
            parID_TIPOCLIENTE.Value = intTipoCliente;
            objComando.Parameters.Add(parID_TIPOCLIENTE);

            SqlParameter parID_REGIMENCLIENTE = new SqlParameter("@ID_REGIMENCLIENTE", SqlDbType.Int);
            // Sends -1 when no regime was loaded or set.
            parID_REGIMENCLIENTE.Value = intRegimenCliente;
            objComando.Parameters.Add(parID_REGIMENCLIENTE);

            try
            {
                // Opens only a self-owned connection. With a transaction, the command is bound to
                // it so that it runs inside the caller's unit of work.
                if ((pSqlTransaction == null))
                {
                    objConexion.Open();
                }
                else
                {
                    objComando.Transaction = pSqlTransaction;
                }

                objComando.ExecuteNonQuery();

                // The caller commits or rolls back; this method closes only what it opened.
                if ((pSqlTransaction == null))
                {
                    objConexion.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region "Insertar"
        /// <summary>
        /// Inserta Cliente
        /// </summary>
        public void Insertar(SqlTransaction pSqlTransaction = null)
        {
            // Inserts this instance through CLI_INSERTARCLIENTE, then stores the new code from the
            // @CODCLI output in Codigo and the @cliext output in Cliext when that is not DBNull.
            // Before running, it stamps creation and modification times and users on the instance.
            // It sends profession and hobby unconditionally and, unlike Actualizar, includes
            // campaign, Fraccionamiento and the isCliext flag. Ciudad must be set beforehand.
            SqlConnection objConexion = null;

            if ((pSqlTransaction == null))
            {
                var objBDAcceso = new BDAcceso();
                objConexion = objBDAcceso.GetConnectionPVentas();
            }
            else
            {
                objConexion = pSqlTransaction.Connection;
            }

            SqlCommand objComando = new SqlCommand("CLI_INSERTARCLIENTE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Output only; the procedure assigns the new code.
            SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCODCLI.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parCODCLI);

            SqlParameter parAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
            parAPECLI.Value = strApellidos_l;
            objComando.Parameters.Add(parAPECLI);

            SqlParameter parNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
            parNOMCLI.Value = strNombres_l;
            objComando.Parameters.Add(parNOMCLI);

            SqlParameter parCODPAI = new SqlParameter("@CODPAI", SqlDbType.VarChar, 3);
            // Dereferences Ciudad, so a null city throws NullReferenceException before anything is
            // sent.
            parCODPAI.Value = objCiudad_l.Pais;
            objComando.Parameters.Add(parCODPAI);

            SqlParameter parCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 5);
            parCODCIU.Value = objCiudad_l.Codigo;
            objComando.Parameters.Add(parCODCIU);

            SqlParameter parCODDEP = new SqlParameter("@CODDEP", SqlDbType.Int);
            parCODDEP.Value = objCiudad_l.Departamento;
            objComando.Parameters.Add(parCODDEP);

            SqlParameter parABRDEP = new SqlParameter("@ABRDEP", SqlDbType.VarChar, 5);
            // The abbreviation is taken from the city's department on every insert, as in
            // Actualizar.
            parABRDEP.Value = (new Departamento(objCiudad_l.Departamento).Abreviatura);
            objComando.Parameters.Add(parABRDEP);

            SqlParameter parZIPCODCLI = new SqlParameter("@ZIPCODCLI", SqlDbType.VarChar, 10);
            parZIPCODCLI.Value = strCodigoPostal_l;
            objComando.Parameters.Add(parZIPCODCLI);

            SqlParameter parDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 100);
            parDIRCLI.Value = strDireccion_l;
            objComando.Parameters.Add(parDIRCLI);

            SqlParameter parTELCLI = new SqlParameter("@TELCLI", SqlDbType.VarChar, 50);
            parTELCLI.Value = strTelefono_l;
            objComando.Parameters.Add(parTELCLI);

            SqlParameter parTELCLI2 = new SqlParameter("@TELCLI2", SqlDbType.VarChar, 50);
            parTELCLI2.Value = strTelefono2_l;
            objComando.Parameters.Add(parTELCLI2);

            SqlParameter parCELCLI = new SqlParameter("@CELCLI", SqlDbType.VarChar, 50);
            parCELCLI.Value = strCelular_l;
            objComando.Parameters.Add(parCELCLI);

            SqlParameter parPOBCLI = new SqlParameter("@POBCLI", SqlDbType.VarChar, 50);
            parPOBCLI.Value = strPOB_l;
            objComando.Parameters.Add(parPOBCLI);

            SqlParameter parIRSCLI = new SqlParameter("@IRSCLI", SqlDbType.VarChar, 50);
            parIRSCLI.Value = strIRS_l;
            objComando.Parameters.Add(parIRSCLI);

            SqlParameter parEINCLI = new SqlParameter("@EINCLI", SqlDbType.VarChar, 10);
            parEINCLI.Value = strEIN_l;
            objComando.Parameters.Add(parEINCLI);

            SqlParameter parCORELECLI = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
            parCORELECLI.Value = strEMail_l;
            objComando.Parameters.Add(parCORELECLI);
            SqlParameter parINDCLICON = new SqlParameter("@INDCLICON", SqlDbType.Bit);
            parINDCLICON.Value = bolClienteConocido_l;
            objComando.Parameters.Add(parINDCLICON);

            SqlParameter parENVFAACLI = new SqlParameter("@ENVFAACLI", SqlDbType.Bit);
            parENVFAACLI.Value = bolEnvioInfoFAA_l;
            objComando.Parameters.Add(parENVFAACLI);

            SqlParameter parINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Bit);
            parINDCLICOR.Value = bolClienteCorporativo_l;
            objComando.Parameters.Add(parINDCLICOR);

            SqlParameter parPUCCLI = new SqlParameter("@PUCCLI", SqlDbType.VarChar, 50);
            parPUCCLI.Value = strCuentaPUC_l;
            objComando.Parameters.Add(parPUCCLI);

            SqlParameter parFECVISCLI = new SqlParameter("@FECVISCLI", SqlDbType.DateTime);
            // MinValue becomes DBNull, as in Actualizar.
            if (!DateTime.Equals(fecFechaVisita_l, System.DateTime.MinValue))
            {
                parFECVISCLI.Value = fecFechaVisita_l;
            }
            else
            {
                parFECVISCLI.Value = System.DBNull.Value;
            }
            objComando.Parameters.Add(parFECVISCLI);

            SqlParameter parCODUSUCRE = new SqlParameter("@CODUSUCRE", SqlDbType.Int);
            parCODUSUCRE.Value = intUsuarioCreracion_l;
            objComando.Parameters.Add(parCODUSUCRE);

            // The creation time comes from the client clock, not the database, and is stored on
            // the instance before the call.
            fecFechaCreacion_l = DateTime.Now;
            SqlParameter parFECCRECLI = new SqlParameter("@FECCRECLI", SqlDbType.DateTime);
            parFECCRECLI.Value = fecFechaCreacion_l;
            objComando.Parameters.Add(parFECCRECLI);

            // The modifier is forced to the creator: with UsuarioCreacion 12, both @CODUSUCRE and
            // @CODUSUMOD receive 12, whatever UsuarioModificación held.
            intUsuarioModificacion_l = intUsuarioCreracion_l;
            SqlParameter parCODUSUMOD = new SqlParameter("@CODUSUMOD", SqlDbType.Int);
            parCODUSUMOD.Value = intUsuarioModificacion_l;
            objComando.Parameters.Add(parCODUSUMOD);

            // On a new row the modification time equals the creation time, so right after a
            // successful insert FechaModificacion equals FechaCreacion.
            fecFechaModificacion_l = fecFechaCreacion_l;
            SqlParameter parFECMODCLI = new SqlParameter("@FECMODCLI", SqlDbType.DateTime);
            parFECMODCLI.Value = fecFechaModificacion_l;
            objComando.Parameters.Add(parFECMODCLI);

            SqlParameter parFECHA_CUMPLEANOS = new SqlParameter("@FECHA_CUMPLEANOS", SqlDbType.SmallDateTime);
            // The birthday sentinel is turned into DBNull here as well.
            if (fecFechaCumpleanos_l != DateTime.MinValue)
            {
                parFECHA_CUMPLEANOS.Value = fecFechaCumpleanos_l;
            }
            else
            {
                parFECHA_CUMPLEANOS.Value = System.DBNull.Value;
            }
            objComando.Parameters.Add(parFECHA_CUMPLEANOS);

            SqlParameter parNOMBRE_COMPANIA = new SqlParameter("@NOMBRE_COMPANIA", SqlDbType.VarChar, 100);
            parNOMBRE_COMPANIA.Value = strNombreCompania_l;
            objComando.Parameters.Add(parNOMBRE_COMPANIA);

            SqlParameter parPARTIDA = new SqlParameter("@PARTIDA", SqlDbType.VarChar, 100);
            parPARTIDA.Value = strPartida;
            objComando.Parameters.Add(parPARTIDA);

            SqlParameter parNOMBRECUENTA = new SqlParameter("@NOMBRECUENTA", SqlDbType.VarChar, 100);
            parNOMBRECUENTA.Value = strNombreCuenta;
            objComando.Parameters.Add(parNOMBRECUENTA);

            SqlParameter parLICCONCLI = new SqlParameter("@LICCONCLI", SqlDbType.VarChar, 20);
            parLICCONCLI.Value = strLicenciaCliente;
            objComando.Parameters.Add(parLICCONCLI);

            SqlParameter parIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 20);
            parIDECLI.Value = strIdentCliente;
            objComando.Parameters.Add(parIDECLI);

            // Bit input carrying isCliext; the separate @cliext output below returns an integer.
            SqlParameter parCLIEXT = new SqlParameter("@es_cliext", SqlDbType.Bit);
            parCLIEXT.Value = bol_isCliext;
            objComando.Parameters.Add(parCLIEXT);

            // PROFESION //
            SqlParameter parID_PROFESION = new SqlParameter("@ID_PROFESION", SqlDbType.Int);
            // Unlike Actualizar, this is sent even when 0 or negative.
            parID_PROFESION.Value = intID_PROFESION;
            objComando.Parameters.Add(parID_PROFESION);

            // HOBBIE //
            SqlParameter parID_HOBBIE = new SqlParameter("@ID_HOBBIE", SqlDbType.Int);
            parID_HOBBIE.Value = intID_HOBBIE;
            objComando.Parameters.Add(parID_HOBBIE);

            // Output; its value reaches Cliext only when it is not DBNull.
            SqlParameter parintCliext = new SqlParameter("@cliext", SqlDbType.Int);
            parintCliext.Direction = ParameterDirection.Output;
            objComando.Parameters.Add(parintCliext);

            SqlParameter parACTIVIDADCOMERCIAL = new SqlParameter("@ACTIVIDADCOMERCIAL", SqlDbType.VarChar, 100);
            parACTIVIDADCOMERCIAL.Value = strACTIVIDADCOMERCIAL;
            objComando.Parameters.Add(parACTIVIDADCOMERCIAL);

            SqlParameter parREPRESENTANTELEGAL = new SqlParameter("@REPRESENTANTELEGAL", SqlDbType.VarChar, 100);
            parREPRESENTANTELEGAL.Value = strREPRESENTANTELEGAL;
            objComando.Parameters.Add(parREPRESENTANTELEGAL);

            SqlParameter parGERENTE = new SqlParameter("@GERENTE", SqlDbType.VarChar, 100);
            parGERENTE.Value = strGERENTE;
            objComando.Parameters.Add(parGERENTE);

            SqlParameter parCONTACTO = new SqlParameter("@CONTACTO", SqlDbType.VarChar, 100);
            parCONTACTO.Value = strCONTACTO;
            objComando.Parameters.Add(parCONTACTO);

            SqlParameter parCARGO = new SqlParameter("@CARGO", SqlDbType.VarChar, 100);
            parCARGO.Value = strCARGO;
            objComando.Parameters.Add(parCARGO);

            SqlParameter parFAX = new SqlParameter("@FAX", SqlDbType.VarChar, 50);
            parFAX.Value = strFAX;
            objComando.Parameters.Add(parFAX);

            SqlParameter parTIPOIDENTIFICACION = new SqlParameter("@TIPOIDENTIFICACION", SqlDbType.Int);
            parTIPOIDENTIFICACION.Value = intTipoIdentificacion;
            objComando.Parameters.Add(parTIPOIDENTIFICACION);

            SqlParameter parDIROFICLI = new SqlParameter("@DIROFICLI", SqlDbType.VarChar, 100);
            parDIROFICLI.Value = strDireccionOficina;
            objComando.Parameters.Add(parDIROFICLI);

            SqlParameter parINDCORREO = new SqlParameter("@INDCORREO", SqlDbType.Bit);
            parINDCORREO.Value = blnIndicadorCorreo;
            objComando.Parameters.Add(parINDCORREO);

            SqlParameter parVALADUANAL = new SqlParameter("@VALADUANAL", SqlDbType.Float); // VALOR ADUANAL
            parVALADUANAL.Value = dblValorAduanal;
            objComando.Parameters.Add(parVALADUANAL);

            SqlParameter parVALMINIMA = new SqlParameter("@VALMINIMA", SqlDbType.Float); // VALOR MINIMA
            parVALMINIMA.Value = dblValorMinima;
            objComando.Parameters.Add(parVALMINIMA);

            SqlParameter parVALCONSOLIDACION = new SqlParameter("@VALCONSOLIDACION", SqlDbType.Float); // VALOR CONSOLIDACIÓN
            parVALCONSOLIDACION.Value = dblValorConsolidado;
            objComando.Parameters.Add(parVALCONSOLIDACION);

            SqlParameter parID_CAMPANNA = new SqlParameter("@ID_CAMPANNA", SqlDbType.Int);
            parID_CAMPANNA.Value = intCampanna;
            objComando.Parameters.Add(parID_CAMPANNA);

            SqlParameter parID_MTARIFA = new SqlParameter("@ID_MTARIFA", SqlDbType.Int);
            parID_MTARIFA.Value = intMTarifa;
            objComando.Parameters.Add(parID_MTARIFA);

            SqlParameter parID_TIPOCLIENTE = new SqlParameter("@ID_TIPOCLIENTE", SqlDbType.Int);
            parID_TIPOCLIENTE.Value = intTipoCliente;
            objComando.Parameters.Add(parID_TIPOCLIENTE);

            SqlParameter parID_REGIMENCLIENTE = new SqlParameter("@ID_REGIMENCLIENTE", SqlDbType.Int);
            parID_REGIMENCLIENTE.Value = intRegimenCliente;
            objComando.Parameters.Add(parID_REGIMENCLIENTE);

            SqlParameter parFRACCIONAMIENTO = new SqlParameter("@FRACCIONAMIENTO", SqlDbType.Bit);
            // Read through the property, the same one the single-argument loader fills.
            parFRACCIONAMIENTO.Value = Fraccionamiento;
            objComando.Parameters.Add(parFRACCIONAMIENTO);

            try
            {
                // PRIMERA TRANSACCION //
                if ((pSqlTransaction == null))
                {
                    objConexion.Open();
                }
                else
                {
                    // EJECUCION DE LA TRANSACCION //
                    objComando.Transaction = pSqlTransaction;
                }

                objComando.ExecuteNonQuery();

                // NO CERRAR LA PETICION DE LA TRANSACCION //
                intCodigo_l = Convert.ToInt32(parCODCLI.Value);
                // The code line before this uses Convert.ToInt32 on the boxed output, which throws
                // InvalidCastException if @CODCLI came back DBNull. Cliext changes only when the
                // procedure returns a value.
                if (parintCliext.Value != System.DBNull.Value)
                { intCliext = System.Convert.ToInt32(parintCliext.Value); }
                // Closes only a self-owned connection. With a transaction, the caller keeps the
                // connection open for its later commands.
                if ((pSqlTransaction == null))
                {
                    objConexion.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region "Eliminar"

        /// <summary>
        /// Eliminar un Cliente
        /// </summary>
        /// <param name="intCodigo_p">Código del Cliente</param>
        public static void Eliminar(int intCodigo_p)
        {
            // Deletes by code through CLI_ELIMINARCLIENTE on its own connection. It takes no
            // transaction and touches no instance, so an object already loaded for that code keeps
            // its values.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_ELIMINARCLIENTE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            parCODCLI.Value = intCodigo_p;
            objComando.Parameters.Add(parCODCLI);

            try
            {
                objConexion.Open();
                objComando.ExecuteNonQuery();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region "Desactivar"

        /// <summary>
        /// Desactiva un Cliente
        /// </summary>
        /// <param name="pCODCLI">Código del Cliente</param>
        public static void Desactivar(int pCODCLI,
            int pCODUSU,
            bool pESTADO)
        {
            // Sends the code, the acting user and the state bit to CLI_DESACTIVARCLIENTE. pESTADO
            // is passed through as given, so the same call can write either value, and no instance
            // field such as Estado is updated.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_DESACTIVARCLIENTE", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parpCODCLI = new SqlParameter("@pCODCLI", SqlDbType.Int);
            parpCODCLI.Value = pCODCLI;
            objComando.Parameters.Add(parpCODCLI);

            SqlParameter parpCODUSUDES = new SqlParameter("@pCODUSUDES", SqlDbType.Int);
            parpCODUSUDES.Value = pCODUSU;
            objComando.Parameters.Add(parpCODUSUDES);

            SqlParameter parpESTADO = new SqlParameter("@pESTADO", SqlDbType.Bit);
            parpESTADO.Value = pESTADO;
            objComando.Parameters.Add(parpESTADO);

            try
            {
                objConexion.Open();
                objComando.ExecuteNonQuery();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region "TraerTiposIdentificacionCliente"
        /// <summary>
        /// Método para obtener el tipo de identificacion de la tabla TRP_TIPOIDENTIFICACION
        /// </summary>
        /// <returns></returns>
        public static DataSet TraerTiposIdentificacionCliente()
        {
            // Fills a DataSet from CLI_GETLISTADOIDENTIFICACIONACTIVAS. SqlDataAdapter opens and
            // closes a closed connection by itself, so no Open call is needed.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            // The adapter's command keeps CommandType.Text, so the procedure name is sent as a
            // one-statement batch, which SQL Server runs as a call to that procedure.
            SqlDataAdapter objAdaptador = new SqlDataAdapter("CLI_GETLISTADOIDENTIFICACIONACTIVAS", objConexion);
            DataSet objData = new DataSet();

            // The result table is named CLI_LISTADOIDENTIFICACIONACTIVAS, the key callers use to
            // find it in the DataSet.
            objAdaptador.Fill(objData, "CLI_LISTADOIDENTIFICACIONACTIVAS");
            return objData;

        }
        #endregion

        #region "TraerListadoCliente"
        /// <summary>
        /// Trae el Listado de los Clientes
        /// </summary>
        /// <returns>Dataview con el listado de los Clientes</returns>
        public static DataView TraerListadoCliente()
        {
            // Runs CLI_GETLISTADOCLIENTES the same way as the identification list and returns the
            // default view of the filled table, so callers can sort or filter it without copying.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlDataAdapter objAdaptador = new SqlDataAdapter("CLI_GETLISTADOCLIENTES", objConexion);
            DataSet objData = new DataSet();

            objAdaptador.Fill(objData, "GEN_CLIENTES");
            // Tables[0] is the GEN_CLIENTES table that Fill just created. The DataSet is reachable
            // only through the view's Table.DataSet.
            return objData.Tables[0].DefaultView;

        }
        #endregion

        /// <summary>
        /// Reporte de clientes
        /// </summary>
        /// <param name="strFechaInicio">fecha 1</param>
        /// <param name="strFechaFinal">fecha 2</param>
        /// <param name="strCiuOrigen">ciu origen</param>
        /// <param name="strPaiOrigen">pais origen</param>
        /// <param name="strCiuDestino">ciu destino</param>
        /// <param name="strPaiDestino">pais destino</param>
        /// <param name="intTipoEnvio">tipo envio</param>
        /// <returns></returns>
        public DataSet TraerInfoClienteEnvios(string strFechaInicio, string strFechaFinal, string strCiuOrigen,
                                              string strPaiOrigen, string strCiuDestino, string strPaiDestino, int intTipoEnvio)
        {
            // Report query through GEN_GETLISTADOINFOCLIENTES. Empty arguments become DBNull, the
            // rest are passed through untrimmed, and the adapter fills table ENV_GUIA. It reads no
            // instance field. A null string argument fails on Trim with NullReferenceException.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("GEN_GETLISTADOINFOCLIENTES", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parFECENVINI = new SqlParameter("@FECENVINI", SqlDbType.SmallDateTime);
            // Dates arrive as text and are bound to SmallDateTime parameters, so they are
            // converted at execution. Whitespace-only input counts as empty and is sent as DBNull.
            if (strFechaInicio.Trim() == "")
                parFECENVINI.Value = System.DBNull.Value;
            else
                parFECENVINI.Value = strFechaInicio;
            objComando.Parameters.Add(parFECENVINI);

            SqlParameter parFECENVFIN = new SqlParameter("@FECENVFIN", SqlDbType.SmallDateTime);
            if (strFechaFinal.Trim() == "")
                parFECENVFIN.Value = System.DBNull.Value;
            else
                parFECENVFIN.Value = strFechaFinal;
            objComando.Parameters.Add(parFECENVFIN);

            // VarChar without an explicit size, so the size is taken from the value at execution.
            SqlParameter parCODCIUCLI = new SqlParameter("@CODCIUCLI", SqlDbType.VarChar);
            // "0" is treated like an empty selection: "" and " 0 " both trim to values that send
            // DBNull, while any other code is sent unchanged, surrounding spaces included.
            if (strCiuOrigen.Trim() == "" || strCiuOrigen.Trim() == "0")
                parCODCIUCLI.Value = System.DBNull.Value;
            else
                parCODCIUCLI.Value = strCiuOrigen;
            objComando.Parameters.Add(parCODCIUCLI);

            SqlParameter parCODPAICLI = new SqlParameter("@CODPAICLI", SqlDbType.VarChar);
            if (strPaiOrigen.Trim() == "" || strPaiOrigen.Trim() == "0")
                parCODPAICLI.Value = System.DBNull.Value;
            else
                parCODPAICLI.Value = strPaiOrigen;
            objComando.Parameters.Add(parCODPAICLI);

            SqlParameter parCODCIUDES = new SqlParameter("@CODCIUDES", SqlDbType.VarChar);
            if (strCiuDestino.Trim() == "" || strCiuDestino.Trim() == "0")
                parCODCIUDES.Value = System.DBNull.Value;
            else
                parCODCIUDES.Value = strCiuDestino;
            objComando.Parameters.Add(parCODCIUDES);

            SqlParameter parCODPAIDES = new SqlParameter("@CODPAIDES", SqlDbType.VarChar);
            if (strPaiDestino.Trim() == "" || strPaiDestino.Trim() == "0")
                parCODPAIDES.Value = System.DBNull.Value;
            else
                parCODPAIDES.Value = strPaiDestino;
            objComando.Parameters.Add(parCODPAIDES);

            SqlParameter parCODTIPENV = new SqlParameter("@CODTIPENV", SqlDbType.Int);
            // The shipment type is always sent; no value of it is mapped to DBNull.
            parCODTIPENV.Value = intTipoEnvio;
            objComando.Parameters.Add(parCODTIPENV);

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objData = new DataSet();
            // Fill opens and closes the connection around the command.
            objAdaptador.Fill(objData, "ENV_GUIA");
            return objData;

        }

        /// <summary>
        /// Trae Lista de Clientes según criterios de la Búsqueda
        /// </summary>
        /// <param name="strApellidos_p">Apellidos del Cliente a buscar</param>
        /// <param name="strNombre_p">Nombre del Cliente</param>
        /// <param name="strTelefono_p">Teléfono del Cliente</param>
        /// <param name="strClienteConocido_p">Cliente Conocido</param>
        /// <param name="strClienteCorporativo_p">Cliente Corporativo</param>
        /// <param name="intMes_p">Mes de Cumpleaños</param>
        /// <param name="intDia_p">Dia de Cumpleaños</param>
        /// <param name="intCodCli_p">Código del Clientes</param>
        /// <returns>Listado de Clientes</returns>
        public static DataSet TraerClientesBusqueda(string strApellidos_p, string strNombre_p, string strTelefono_p,
            string strClienteConocido_p, string strClienteCorporativo_p, int intMes_p, int intDia_p, int intCodCli_p,
            string strEmail = "", string strEmpresa = "")
        {
            // Builds a SELECT * over CLI_CLIENTES with one condition per supplied criterion joined
            // by AND, binds the text criteria as parameters and fills table CLI_CLIENTES. Text
            // criteria match as prefixes through LIKE @X + '%'. Code, birthday and the two flags
            // are written into the SQL text as numbers.
            string strComandoSQL = "";
            string strFiltroSQL = "";
            strComandoSQL = "SELECT *";
            strComandoSQL += " FROM CLI_CLIENTES";

            // The first criterion that applies starts the clause with WHERE, and each later one
            // appends AND. Surname "Gar" plus code 10 gives WHERE APECLI LIKE @APECLI + '%' AND
            // CODCLI = 10.
            if (strApellidos_p != "")
            {
                if (strFiltroSQL != "")
                    strFiltroSQL = strFiltroSQL + " AND APECLI LIKE @APECLI + '%'";
                else
                    strFiltroSQL = "WHERE APECLI LIKE @APECLI + '%'";
            }
            if (strNombre_p != "")
            {
                if (strFiltroSQL != "")
                    strFiltroSQL = strFiltroSQL + " AND NOMCLI LIKE @NOMCLI + '%'";
                else
                    strFiltroSQL = "WHERE NOMCLI LIKE @NOMCLI + '%'";
            }
            if (strTelefono_p != "")
            {
                if (strFiltroSQL != "")
                    strFiltroSQL = strFiltroSQL + " AND TELCLI LIKE @TELCLI + '%'";
                else
                    strFiltroSQL = "WHERE TELCLI LIKE @TELCLI + '%'";
            }
            // Month and day must both be positive. The literal is month/day/2000 without zero
            // padding and is read under the session's date format, so only values stored on that
            // day in year 2000 match.
            if (intDia_p > 0 && intMes_p > 0)
            {
                if (strFiltroSQL != "")
                    strFiltroSQL = strFiltroSQL + (" AND FECHA_CUMPLEANOS = '" + intMes_p.ToString() + "/" + intDia_p.ToString() + "/2000'");
                else
                    strFiltroSQL = "WHERE FECHA_CUMPLEANOS = '" + intMes_p.ToString() + "/" + intDia_p.ToString() + "/2000'";
            }

            // Only positive codes filter; 0 or a negative value means no code criterion.
            if (intCodCli_p > 0)
            {
                if (strFiltroSQL != "")
                    strFiltroSQL = strFiltroSQL + (" AND CODCLI = " + intCodCli_p.ToString());
                else
                    strFiltroSQL = "WHERE CODCLI = " + intCodCli_p.ToString();
            }

            // Any non-empty flag text must parse as a boolean ("true" or "false" in any case), or
            // Convert.ToBoolean throws FormatException. True maps to 1 and false to 0. A null
            // argument passes the != "" test and Convert.ToBoolean(null) returns false, so null
            // filters INDCLICON = 0.
            if (strClienteConocido_p != "")
            {
                int intValor;
                if (Convert.ToBoolean(strClienteConocido_p))
                {
                    intValor = 1;
                }
                else
                {
                    intValor = 0;
                }
                if (strFiltroSQL != "")
                    strFiltroSQL = strFiltroSQL + (" AND INDCLICON = " + intValor.ToString());
                else
                    strFiltroSQL = "WHERE INDCLICON = " + intValor.ToString();
            }

            // Same parsing and null behaviour as the known-customer flag, applied to INDCLICOR.
            if (strClienteCorporativo_p != "")
            {
                int intValor;
                if (Convert.ToBoolean(strClienteCorporativo_p))
                {
                    intValor = 1;
                }
                else
                {
                    intValor = 0;
                }
                if (strFiltroSQL != "")
                    strFiltroSQL = strFiltroSQL + (" AND INDCLICOR = " + intValor.ToString());
                else
                    strFiltroSQL = "WHERE INDCLICOR = " + intValor.ToString();
            }

            // AGREGO CRITERIO PARA CORREO ELECTRONICO //
            if (strEmail != "")
            {
                // The email criterion uses the same prefix LIKE, and its parameter is added
                // further down under the same condition.
                if (strFiltroSQL != "")
                    strFiltroSQL = strFiltroSQL + " AND CORELECLI LIKE @CORELECLI + '%'";
                else
                    strFiltroSQL = "WHERE CORELECLI LIKE @CORELECLI + '%'";
            }

            // AGREGO CRITERIO PARA COMPAÑIA //
            if (strEmpresa != "")
            {
                if (strFiltroSQL != "")
                    strFiltroSQL = strFiltroSQL + " AND NOMBRE_COMPANIA LIKE @NOMBRE_COMPANIA + '%'";
                else
                    strFiltroSQL = "WHERE NOMBRE_COMPANIA LIKE @NOMBRE_COMPANIA + '%'";
            }

            // With no criterion, the statement stays SELECT * FROM CLI_CLIENTES and returns every
            // row.
            if (strFiltroSQL != "")
            {
                strComandoSQL = strComandoSQL + " " + strFiltroSQL;
            }
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();
            SqlCommand objComando = new SqlCommand(strComandoSQL, objConexion);
            objComando.CommandType = CommandType.Text;

            // Each AddWithValue mirrors the condition that added its placeholder above; if the two
            // ever differ, SQL Server rejects an undeclared variable. A null argument passes the
            // != "" test and binds "" through ??, so APECLI LIKE '' + '%' matches every non-null
            // surname.
            if (strApellidos_p != "")
                objComando.Parameters.AddWithValue("@APECLI", strApellidos_p ?? "");
            if (strNombre_p != "")
                objComando.Parameters.AddWithValue("@NOMCLI", strNombre_p ?? "");
            if (strTelefono_p != "")
                objComando.Parameters.AddWithValue("@TELCLI", strTelefono_p ?? "");
            if (strEmail != "")
                objComando.Parameters.AddWithValue("@CORELECLI", strEmail ?? "");
            if (strEmpresa != "")
                objComando.Parameters.AddWithValue("@NOMBRE_COMPANIA", strEmpresa ?? "");

            SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
            DataSet objData = new DataSet();
            objAdaptador.Fill(objData, "CLI_CLIENTES");
            return objData;
        }

        #region "ConversorNumeros"
        /// <summary>
        /// Convierte el número a string para presentarlo con dos posiciones
        /// </summary>
        /// <param name="intNum_p">Número a convertir</param>
        /// <returns>Número en string con dos posiciones</returns>
        private static string ConvertirNumero(int intNum_p)
        {
            // Left-pads below 10 with one zero: 7 gives "07" and 12 gives "12". Callers pass month
            // and day numbers.
            if (intNum_p < 10)
            {
                return ("0" + intNum_p.ToString());
            }
            else
            {
                return intNum_p.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Método que se encarga de generar los archivos FAA
        /// </summary>
        /// <param name="strDirectorio_p">Directorio donde se generará el archivo</param>
        /// <param name="intUsuario_p">Usuario que lo genera</param>
        public static void GenerarArchivoFAA(string strDirectorio_p, int intUsuario_p)
        {
            // Exports every row of CLI_GETCLIENTESCONOCIDOS as a Shipper element of a KnownShipper
            // XML file in strDirectorio_p. A Control_Area header names the generating user and the
            // company settings. The reader, writer and connection stay open for the whole export,
            // which streams row by row, and are closed together at the end.
            Seguridad.ConfiguracionSistema Cnsis = new Seguridad.ConfiguracionSistema();
            // The author text comes from the user with id intUsuario_p, first names followed by
            // surnames.
            Seguridad.Usuario Usuario = new Seguridad.Usuario(intUsuario_p);
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_GETCLIENTESCONOCIDOS", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            // Opened explicitly because ExecuteReader, unlike an adapter's Fill, needs an open
            // connection, and it keeps that connection busy until the reader closes.
            objConexion.Open();
            SqlDataReader objLector = objComando.ExecuteReader();

            Ciudad objCiudad;

            // The name is directory, backslash, configured prefix, two-digit month, two-digit day
            // and the last two digits of the year, then .xml; month 3 and day 7 give the prefix,
            // 0307, then the year digits. FileMode.Create replaces an earlier file from the same
            // day. With the null encoding, XmlTextWriter writes UTF-8 and leaves the encoding
            // attribute out of the declaration.
            XmlTextWriter objXML = new XmlTextWriter(new FileStream(strDirectorio_p + "\\" + Cnsis.PrefijoArchivoFAA +
                ConvertirNumero(DateTime.Today.Month) + ConvertirNumero(DateTime.Today.Day) + DateTime.Today.Year.ToString().Substring(2, 2) +
                ".xml", FileMode.Create), null);
            objXML.WriteStartDocument();
            // Root element; it stays open until the second-to-last WriteEndElement after the row
            // loop.
            objXML.WriteStartElement("KnownShipper");
            // Control_Area holds Sender and Datetime, and is closed by the lone WriteEndElement
            // after the Datetime block.
            objXML.WriteStartElement("Control_Area");
            objXML.WriteStartElement("Sender");
            objXML.WriteStartElement("Autor");
            objXML.WriteString(Usuario.Nombres + " " + Usuario.Apellidos);
            objXML.WriteEndElement();
            // Two sibling elements both named CompanyType follow: the first carries the configured
            // company type, the second the configured company name.
            objXML.WriteStartElement("CompanyType");
            objXML.WriteString(Cnsis.TipoCompaniaFAA);
            objXML.WriteEndElement();
            objXML.WriteStartElement("CompanyType");
            objXML.WriteString(Cnsis.NombreCompania);
            objXML.WriteEndElement();
            // Closes Sender.
            objXML.WriteEndElement();
            //Inicio Datetime
            objXML.WriteStartElement("Datetime");
            // Each part reads DateTime.Now separately and writes it without padding, so minute 5
            // appears as "5".
            objXML.WriteStartElement("Year");
            objXML.WriteString(System.Convert.ToString(DateTime.Now.Year));
            objXML.WriteEndElement();
            objXML.WriteStartElement("Month");
            objXML.WriteString(System.Convert.ToString(DateTime.Now.Month));
            objXML.WriteEndElement();
            objXML.WriteStartElement("Day");
            objXML.WriteString(System.Convert.ToString(DateTime.Now.Day));
            objXML.WriteEndElement();
            objXML.WriteStartElement("Hour");
            objXML.WriteString(System.Convert.ToString(DateTime.Now.Hour));
            objXML.WriteEndElement();
            objXML.WriteStartElement("Minute");
            objXML.WriteString(System.Convert.ToString(DateTime.Now.Minute));
            objXML.WriteEndElement();
            // Subsecond receives the whole seconds from DateTime.Now.Second.
            objXML.WriteStartElement("Subsecond");
            objXML.WriteString(System.Convert.ToString(DateTime.Now.Second));
            objXML.WriteEndElement();
            // The time zone is written as the local standard-time name from
            // TimeZone.CurrentTimeZone, not as an offset.
            objXML.WriteStartElement("Timezone");
            objXML.WriteString(System.TimeZone.CurrentTimeZone.StandardName);
            objXML.WriteEndElement();
            // Closes Datetime.
            objXML.WriteEndElement();
            //Fin Datetime
            objXML.WriteEndElement();
            // Data_Area holds one Shipper per row returned by the reader; with no rows it is
            // written empty.
            objXML.WriteStartElement("Data_Area");
            while (objLector.Read() == true)
            {
                objXML.WriteStartElement("Shipper");
                objXML.WriteStartElement("CompanyInfo");
                objXML.WriteStartElement("Name_1");
                // Name_1 is the surname, a space, then the first name. GetString throws
                // SqlNullValueException on a NULL column, so every column read this way must be
                // non-null in every row.
                objXML.WriteString(objLector.GetString(objLector.GetOrdinal("APECLI")) + " " +
                    objLector.GetString(objLector.GetOrdinal("NOMCLI")));
                objXML.WriteEndElement();
                objXML.WriteStartElement("Address_1");
                objXML.WriteStartElement("PostalAddress");
                // The type attribute is written with an empty namespace and the fixed value
                // streetAddress.
                objXML.WriteAttributeString("type", "", "streetAddress");
                objXML.WriteStartElement("AddressLine");
                objXML.WriteString(objLector.GetString(objLector.GetOrdinal("DIRCLI")));
                objXML.WriteEndElement();
                objXML.WriteStartElement("Municipality");
                // A Ciudad is built per row from the country and city codes, only to write its
                // Nombre.
                objCiudad = new Ciudad(objLector.GetString(objLector.GetOrdinal("CODPAI")), objLector.GetString(objLector.GetOrdinal("CODCIU")));
                objXML.WriteString(objCiudad.Nombre);
                objXML.WriteEndElement();
                objXML.WriteStartElement("Region");
                // Region is the stored department abbreviation, written as returned.
                objXML.WriteString(objLector.GetString(objLector.GetOrdinal("ABRDEP")));
                objXML.WriteEndElement();
                objXML.WriteStartElement("PostalCode");
                objXML.WriteString(objLector.GetString(objLector.GetOrdinal("ZIPCODCLI")));
                objXML.WriteEndElement();
                objXML.WriteStartElement("CountryCode");
                objXML.WriteString(objLector.GetString(objLector.GetOrdinal("CODPAI")));
                objXML.WriteEndElement();
                // Closes PostalAddress and then Address_1.
                objXML.WriteEndElement();
                objXML.WriteEndElement();
                objXML.WriteStartElement("Phone_Number");
                objXML.WriteString(objLector.GetString(objLector.GetOrdinal("TELCLI")));
                objXML.WriteEndElement();
                // Closes CompanyInfo; Account follows as its sibling inside Shipper.
                objXML.WriteEndElement();
                objXML.WriteStartElement("Account");
                // Account carries the customer code, read as an int and converted to text.
                objXML.WriteString(System.Convert.ToString(objLector.GetInt32(objLector.GetOrdinal("CODCLI"))));
                objXML.WriteEndElement();
                objXML.WriteEndElement();
            }
            // Closes Data_Area and then KnownShipper.
            objXML.WriteEndElement();
            objXML.WriteEndElement();
            objXML.WriteEndDocument();
            // Closing the writer flushes and closes the FileStream; the reader and connection are
            // released afterwards.
            objXML.Close();
            objLector.Close();
            objConexion.Close();
        }

        /// <summary>
        /// Método para veficiar si el EMAIL se encuentra disponible
        /// </summary>
        /// <param name="EMAIL">email</param>
        /// <returns></returns>
        public bool EmailDisponible(string EMAIL)
        {
            // Reports whether an email is free by running CLI_VERIFICAREMAIL and reading the first
            // column of the first row. A scalar of 1 means taken and returns false. Any other
            // number, such as 0 or 2, returns true, and so does a null scalar from an empty
            // result, which Convert.ToInt32 turns into 0. A DBNull scalar makes Convert.ToInt32
            // throw InvalidCastException. No instance state is read.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_VERIFICAREMAIL", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parEMAIL = new SqlParameter("@CORELECLI", SqlDbType.VarChar, 100);
            parEMAIL.Value = EMAIL;
            objComando.Parameters.Add(parEMAIL);

            try
            {
                objConexion.Open();
                int existe = Convert.ToInt32(objComando.ExecuteScalar());
                objConexion.Close();
                if (existe == 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Método que sirve para ver si el documento del cliente se encuentra disponible
        /// </summary>
        /// <param name="strDocumento">documento</param>
        /// <returns></returns>
        public bool DocumentoDisponible(string strDocumento)
        {
            // Same contract as EmailDisponible, for a document number through
            // CLI_VERIFICARDOCUMENTO. The parameter object is named parEMAIL but carries @IDECLI,
            // declared 100 characters wide.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_VERIFICARDOCUMENTO", objConexion);
            objComando.CommandType = CommandType.StoredProcedure;

            SqlParameter parEMAIL = new SqlParameter("@IDECLI", SqlDbType.VarChar, 100);
            parEMAIL.Value = strDocumento;
            objComando.Parameters.Add(parEMAIL);

            try
            {
                objConexion.Open();
                int existe = Convert.ToInt32(objComando.ExecuteScalar());
                objConexion.Close();
                if (existe == 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Método para obtener los tipos de identificacion de la tabla TRP_TIPOIDENTIFICACION
        /// </summary>
        /// <returns></returns>
        public DataSet TraerIdentificacionMobile()
        {
            // Reads ID and DESCRIPCION from TRP_TIPOIDENTIFICACION with inline SQL ordered by ID,
            // where TraerTiposIdentificacionCliente goes through a procedure. The result table is
            // named TRP_TIPOIDENTIFICACION.
            BDAcceso objBDAcceso = new BDAcceso();
            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlDataAdapter objAdaptador = new SqlDataAdapter("SELECT  ID, DESCRIPCION FROM TRP_TIPOIDENTIFICACION ORDER BY ID", objConexion);
            DataSet objData = new DataSet();

            objAdaptador.Fill(objData, "TRP_TIPOIDENTIFICACION");
            return objData;

        }

        /// <summary>
        /// Actualiza la informacion de un cliente
        /// </summary>
        /// <param name="codcli"></param>
        /// <param name="strNombre"></param>
        /// <param name="strApellido"></param>
        /// <param name="strCorreo"></param>
        /// <param name="strTelefono"></param>
        /// <param name="strDocumento"></param>
        /// <param name="strDireccion"></param>
        /// <param name="strCompania"></param>
        /// <param name="strCodCiu"></param>
        public static void ActualizarCliente(int codcli, string strNombre, string strApellido, string strCorreo, string strTelefono,
        string strDocumento, string strDireccion, string strCompania, string strCodCiu = null, int intCodId = 1)
        {
            // Updates a reduced set of customer columns through CLI_ACTUALIZARCLIENTEAPP inside a
            // transaction it begins and commits itself, with no Cliente instance involved. Its
            // parameter names differ from Actualizar: the email goes in @CORECLI and the phone in
            // @CELCLI.
            BDAcceso objBDAcceso = new BDAcceso();
         

            SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

            SqlCommand objComando = new SqlCommand("CLI_ACTUALIZARCLIENTEAPP", objConexion);
            // Starts null so the catch can tell whether BeginTransaction was reached; if Open
            // throws, there is nothing to roll back.
            SqlTransaction pSqlTransaction = null;
            try
            {
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                parCODCLI.Value = codcli;
                objComando.Parameters.Add(parCODCLI);

                SqlParameter parNOMCLI = new SqlParameter("@NOMCLI", SqlDbType.VarChar, 50);
                parNOMCLI.Value = strNombre;
                objComando.Parameters.Add(parNOMCLI);

                SqlParameter parAPECLI = new SqlParameter("@APECLI", SqlDbType.VarChar, 50);
                parAPECLI.Value = strApellido;
                objComando.Parameters.Add(parAPECLI);

                SqlParameter parCorreoCli = new SqlParameter("@CORECLI", SqlDbType.VarChar, 250);
                parCorreoCli.Value = strCorreo;
                objComando.Parameters.Add(parCorreoCli);

                SqlParameter parTELCLI = new SqlParameter("@CELCLI", SqlDbType.VarChar, 250);
                parTELCLI.Value = strTelefono;
                objComando.Parameters.Add(parTELCLI);

                SqlParameter parIDECLI = new SqlParameter("@IDECLI", SqlDbType.VarChar, 50);
                parIDECLI.Value = strDocumento;
                objComando.Parameters.Add(parIDECLI);

                SqlParameter parDIRCLI = new SqlParameter("@DIRCLI", SqlDbType.VarChar, 50);
                parDIRCLI.Value = strDireccion;
                objComando.Parameters.Add(parDIRCLI);

                SqlParameter parCOMPANIA = new SqlParameter("@COMPANIA", SqlDbType.VarChar, 50);
                parCOMPANIA.Value = strCompania;
                objComando.Parameters.Add(parCOMPANIA);

                SqlParameter parCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 10);
                // A null strCodCiu, the default, leaves Value null, which ADO.NET treats as an
                // omitted parameter rather than as DBNull.
                parCODCIU.Value = strCodCiu;
                objComando.Parameters.Add(parCODCIU);

                SqlParameter parcodidentidad = new SqlParameter("@CODIDE", SqlDbType.VarChar, 50);
                // The int identification type goes into a VarChar parameter and is sent as text,
                // so the default 1 goes out as "1".
                parcodidentidad.Value = intCodId;
                objComando.Parameters.Add(parcodidentidad);

                // Opened explicitly because BeginTransaction needs an open connection.
                objConexion.Open();


                // The transaction begins only after the parameters are set and the connection is
                // open, and it covers this single command.
                pSqlTransaction = objConexion.BeginTransaction();
                objComando.Transaction = pSqlTransaction;

                objComando.ExecuteNonQuery();

                // Commits before closing, since closing a connection with an uncommitted
                // transaction rolls it back.
                pSqlTransaction.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                // Rolls back only if BeginTransaction succeeded, then closes the connection before
                // rethrowing.
                if (pSqlTransaction != null)
                {
                    pSqlTransaction.Rollback();
                }
                objConexion.Close();
                throw ex;
            }
        }

        #region "Consulta a la tabla Cliente"
        /// <summary>
        /// Devuele un datatable con la lista de todos los clientes que sean corporativos a la tabla CLI_CLIENTES
        /// </summary>
        /// <returns>retorna la DataTable con la lista de clientes</returns>
        public static DataSet getListaClientesCorp()
        {
            // Fills table CLI_CLIENTES from get_LISTA_CLI_CLIENTES_CORP. The SqlCommand keeps
            // CommandType.Text, so the bare procedure name runs as a one-statement batch, and Fill
            // opens and closes the connection. The catch rethrows with throw;, which keeps the
            // original stack trace.
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

                SqlDataAdapter objAdaptador = new SqlDataAdapter(new SqlCommand("get_LISTA_CLI_CLIENTES_CORP", objConexion));
                DataSet objData = new DataSet();

                objAdaptador.Fill(objData, "CLI_CLIENTES");
                return objData;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Devuele un datatable con la lista de todos los clientes a la tabla CLI_CLIENTES
        /// </summary>
        /// <returns>retorna la DataTable con la lista de clientes</returns>
        public static DataSet getListaClientesCorporativos()
        {
            // Same pattern with get_LISTA_CLI_CLIENTES, no parameters, filling CLI_CLIENTES.
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

                SqlDataAdapter objAdaptador = new SqlDataAdapter(new SqlCommand("get_LISTA_CLI_CLIENTES", objConexion));
                DataSet objData = new DataSet();

                objAdaptador.Fill(objData, "CLI_CLIENTES");
                return objData;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Devuele un datatable con la lista de todos los clientes que sean corporativos por el Codigo del cliente a la tabla CLI_CLIENTES
        /// </summary>
        /// <param name="strCodCli">codigo del cliente</param>
        /// <returns>retorna la DataTable con la lista de clientes</returns>
        public static DataSet ClienteCodigo(int strCodCli)
        {
            // Runs get_CLI_CLIENTES_COD as a stored procedure with the int code in @CODCLI and
            // fills CLI_CLIENTES, letting the adapter open and close the connection.
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

                SqlCommand objComando = new SqlCommand("get_CLI_CLIENTES_COD", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                parCODCLI.Value = strCodCli;
                objComando.Parameters.Add(parCODCLI);

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
                DataSet objData = new DataSet();

                objAdaptador.Fill(objData, "CLI_CLIENTES");
                return objData;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Devuele un datatable con la lista de todos los clientes que sean corporativos por el nombre del cliente a la tabla CLI_CLIENTES
        /// </summary>
        /// <param name="strParametroCli">parametro de consulta</param>
        /// <returns>retorna la DataTable con la lista de clientes</returns>
        public static DataSet ListaClientesParametros(string strParametroCli)
        {
            // Passes the search text in @NOMCOMPANI, up to 100 characters, to
            // GEN_GETLISTADOCLIENTES_PARAMETROS and fills CLI_CLIENTES.
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

                SqlCommand objComando = new SqlCommand("GEN_GETLISTADOCLIENTES_PARAMETROS", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter parNOMCOMPANI = new SqlParameter("@NOMCOMPANI", SqlDbType.VarChar, 100);
                parNOMCOMPANI.Value = strParametroCli;
                objComando.Parameters.Add(parNOMCOMPANI);

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
                DataSet objData = new DataSet();

                objAdaptador.Fill(objData, "CLI_CLIENTES");
                return objData;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Devuele un datatable con la lista de clientes por nombre y ciudad a la tabla CLI_CLIENTES
        /// </summary>
        /// <param name="strNomCli">Nombre del cliente para la busqueda en la consulta</param>
        /// <param name="strCodCiudad">codigo de ciudad para la consulta</param>
        /// <returns>retorna la DataTable con la lista de clientes</returns>
        public static DataSet ListaClientesBusqueda(string strNomCli, string strCodCiudad)
        {
            // Passes the name (up to 200 characters) and the city code (up to 10) to
            // GEN_GETLISTADOCLIENTESBUSQUEDA. A null argument leaves that parameter's Value null,
            // which ADO.NET sends as omitted.
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

                SqlCommand objComando = new SqlCommand("GEN_GETLISTADOCLIENTESBUSQUEDA", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter parNOMCOMPANI = new SqlParameter("@NOMCOMPANI", SqlDbType.VarChar, 200);
                parNOMCOMPANI.Value = strNomCli;
                objComando.Parameters.Add(parNOMCOMPANI);

                SqlParameter parCODCIU = new SqlParameter("@CODCIU", SqlDbType.VarChar, 10);
                parCODCIU.Value = strCodCiudad;
                objComando.Parameters.Add(parCODCIU);

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
                DataSet objData = new DataSet();

                objAdaptador.Fill(objData, "CLI_CLIENTES");
                return objData;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Devuele un datatable con la lista de los destinatarios codigo de cliente y nombre de los destinatarios
        /// </summary>
        /// <param name="intCodCli">codigo del cliente</param>
        /// <param name="strNomDest">nombre del destinatario</param>
        /// <returns>retorna la DataTable con la lista de Destinatarios</returns>
        public static DataSet getListaClientesDestinatarios(int intCodCli, string strNomDest)
        {
            // Passes the customer code and the recipient name, again in @NOMCOMPANI, to
            // get_LISTA_CLIENTES_DESTINATARIOS and names the result table CLI_DESTINATARIO.
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

                SqlCommand objComando = new SqlCommand("get_LISTA_CLIENTES_DESTINATARIOS", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                parCODCLI.Value = intCodCli;
                objComando.Parameters.Add(parCODCLI);

                SqlParameter parNOMCOMPANI = new SqlParameter("@NOMCOMPANI", SqlDbType.VarChar, 200);
                parNOMCOMPANI.Value = strNomDest;
                objComando.Parameters.Add(parNOMCOMPANI);

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
                DataSet objData = new DataSet();

                objAdaptador.Fill(objData, "CLI_DESTINATARIO");
                return objData;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Devuele un datatable con la del cliente selcionado en el datgrid para llenar los campos en la app
        /// </summary>
        /// <param name="intCodCli">codigo del cliente</param>
        /// <returns>retorna la DataTable con los datos del cliente</returns>
        public static DataSet DatosDelClienteCorp(int intCodCli)
        {
            // Runs get_DATOS_CLI_CLIENTE for one code and names the table DATOSCLIENTE. When the
            // procedure returns a result set with no rows, the table is still created, just empty.
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

                SqlCommand objComando = new SqlCommand("get_DATOS_CLI_CLIENTE", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                parCODCLI.Value = intCodCli;
                objComando.Parameters.Add(parCODCLI);

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
                DataSet objData = new DataSet();

                objAdaptador.Fill(objData, "DATOSCLIENTE");
                return objData;
            }
            catch (Exception)
            {
                throw;

            }
        }

        /// <summary>
        /// Devuele un datatable con la del cliente destinatario selcionado en el datgrid para llenar los campos en la app
        /// </summary>
        /// <param name="intCodCli">codigo del cliente</param>
        /// <returns>retorna la DataTable con los datos del destinatario</returns>
        public static DataSet DatosDelClienteDestinatario(int intCodCli)
        {
            // Mirrors DatosDelClienteCorp for recipients through get_DATOS_CLI_DESTINATARIO,
            // naming the table DATOSDESTINATARIO.
            try
            {
                BDAcceso objBDAcceso = new BDAcceso();
                SqlConnection objConexion = objBDAcceso.GetConnectionPVentas();

                SqlCommand objComando = new SqlCommand("get_DATOS_CLI_DESTINATARIO", objConexion);
                objComando.CommandType = CommandType.StoredProcedure;

                SqlParameter parCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                parCODCLI.Value = intCodCli;
                objComando.Parameters.Add(parCODCLI);

                SqlDataAdapter objAdaptador = new SqlDataAdapter(objComando);
                DataSet objData = new DataSet();

                objAdaptador.Fill(objData, "DATOSDESTINATARIO");
                return objData;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
