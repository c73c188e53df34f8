/*
 * Usuario keeps one user's profile in private fields behind properties. It fills them from the
 * database through sp_GetUsuario (by user code) or sp_GetUsuarioPorCliente (by client code) and
 * writes them back through the SEG_ stored procedures, on the connection from
 * BDAcceso.GetConnectionPVentas. Sign-in goes through ASP.NET Membership first and then through
 * sp_UserLogin, whose returned CODUSU reloads the same instance. Membership passwords are
 * generated by GenerarContrasena, salted by GenerateSalt and hashed by EncodePassword before
 * aspnet_Membership_CreateUser or aspnet_Membership_SetPassword store them. The save methods read
 * the instance fields, so a user must be loaded or filled before Actualizar, ActualizarPassword or
 * Logout, while the static methods return DataSets for lists and lookups.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Text;
using System.Security.Cryptography;
using System.Web.Security;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Seguridad
{
    /// <summary>
    /// Clase que manipula los datos del usuario
    /// </summary>
    public class Usuario
    {

        #region "Propiedades Generales"

        /// <summary>
        /// CODUSU of the loaded user. A value of 0 marks an instance that was never loaded or
        /// saved, and ExpiroContraseña reports such an instance as expired. TraerDatosUsuario and
        /// Adicionar set it, and Actualizar, ActualizarPassword, ActualizarBox, AccesoPermitido and
        /// Logout send it as the key of their calls.
        /// </summary>
        private int intCodigo_l;
        private string strNombres_l;
        private string strApellidos_l;
        private string strEMail_l;
        private string strLogin_l;
        /// <summary>
        /// Holds the PASUSU that sp_GetUsuario returns, or the plain text that CreateUserMemberShip
        /// and UpdatePasswordMemberShip generate before hashing it, so after those calls the caller
        /// can read the new password through Password. blnValidarClave compares the old password
        /// the user types against this value on a freshly loaded instance.
        /// </summary>
        private string strPassword_l;
        private string strPais_l;
        private string strRegional_l;
        private string strOficina_l;
        private int intCodigoCliente_l;
        /// <summary>
        /// Group codes written by Adicionar, Actualizar and ActualizarPassword. Their foreach loops
        /// unbox every element to int, so any other element type throws InvalidCastException inside
        /// the transaction and rolls it back. Null means no groups are inserted, but the two update
        /// methods still delete the existing links first, which leaves the user with none.
        /// </summary>
        protected IEnumerable arrGrupos_l = null;
        /// <summary>
        /// Last sign-in date, DateTime.MinValue when the database has none; ExpiroContraseña
        /// measures the password age against it.
        /// </summary>
        private DateTime fecFechaUltimaEntrada_l;
        /// <summary>
        /// Password date used by ExpiroContraseña. Actualizar and ActualizarPassword overwrite it
        /// before sending it, with now plus the configured expiry days, or with now minus 720 days
        /// on a reset.
        /// </summary>
        private DateTime fecFechaUltimaClave_l;
        /// <summary>
        /// Creation date of the user. It has no property and is read only by ExpiroContraseña,
        /// which treats an exact match with the password date as a first sign-in.
        /// </summary>
        private DateTime fecFechaIngresoUsuario_l;
        private bool blnEstadoActivo_l;
        /// <summary>
        /// Sent unchanged by ActualizarBox, while Actualizar sends DateTime.Now instead. On an
        /// instance that never loaded a value it still holds DateTime.MinValue, which SQL Server
        /// datetime cannot store.
        /// </summary>
        private DateTime fecCambioEstado_l;
        private string strIdentificacion_l;
        private DateTime fecFechaHoraIngreso_l;
        private DateTime fecFechaHoraSalida_l;
        private bool blnEstadoLaboral_l;
        private int intRegistrosDistribuidos_l;
        private int intRegistrosProcesados_l;
        private int intCodigoSupervisor_l;
        private bool blnDistribuidor_l;
        private string strTelefono_l;
        private bool blnSuperUsuario_l;
        private string strTelefonoMovil_l;
        private DateTime fecFechaNacimiento_l;
        private int CLIEXT_L;
        private int INDCLICOR_l;
        private bool blnIndicadorUsuarioExterno_l;
        private int intId_Tercero_l;
        private bool blPermisoBit;

        /// <summary>
        /// Message text that blnValidarClaveAPP writes when a check fails; callers read it through
        /// Mensaje.
        /// </summary>
        private string strMensaje;

        public string Mensaje
        {
            get { return strMensaje; }
            set { strMensaje = value; }
        }

        public bool PermisoBit
        {
            get { return blPermisoBit; }
            set { blPermisoBit = value; }
        }

        public int Tercero
        {
            get { return intId_Tercero_l; }
            set { intId_Tercero_l = value; }
        }

        /// <summary>
        /// Obtiene o establece el usuario de la instancia
        /// </summary>
        public int Codigo
        {
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        /// <summary>
        /// Obtiene o establece el nombre del usuario
        /// </summary>
        public string Nombres
        {
            get { return strNombres_l; }
            set { strNombres_l = value; }
        }

        /// <summary>
        /// Obtiene o establece el apellido del usuario
        /// </summary>
        public string Apellidos
        {
            get { return strApellidos_l; }
            set { strApellidos_l = value; }
        }

        /// <summary>
        /// Obtiene o establece el e-mail del usuario
        /// </summary>
        public string EMail
        {
            get { return strEMail_l; }
            set { strEMail_l = value; }
        }

        /// <summary>
        /// Obtiene o establece el login del usuario
        /// </summary>
        public string Login
        {
            get { return strLogin_l; }
            set { strLogin_l = value; }
        }

        /// <summary>
        /// Obtiene o establece la contraseña del usuario no incluir siempre que se llame
        /// un usuario pues esta se almacena encriptada
        /// </summary>
        public string Password
        {
            get { return strPassword_l; }
            set { strPassword_l = value; }
        }

        /// <summary>
        /// Obtiene o establece el codigo del cliente relacionado
        /// </summary>
        public int Cliente
        {
            get { return intCodigoCliente_l; }
            set { intCodigoCliente_l = value; }
        }

        /// <summary>
        /// Obtiene o establece si el usuario esta activo o no
        /// </summary>
        public bool EstadoActivo
        {
            get { return blnEstadoActivo_l; }
            set { blnEstadoActivo_l = value; }
        }

        /// <summary>
        /// Obtiene o establece el superusuario
        /// </summary>
        public bool SuperUsuario
        {
            get { return blnSuperUsuario_l; }
            set { blnSuperUsuario_l = value; }
        }

        /// <summary>
        /// Obtiene o establece la fecha del ultimo cambio de estado
        /// </summary>
        public DateTime FechaCambioEstado
        {
            get { return fecCambioEstado_l; }
            set { fecCambioEstado_l = value; }
        }

        /// <summary>
        /// Obtiene o establece los perfiles relacionados a un usuario
        /// </summary>
        public IEnumerable Perfiles
        {
            get
            {
                if(arrGrupos_l == null)
                {
                    return new ArrayList();
                }
                return arrGrupos_l;
            }
            set { arrGrupos_l = value; }
        }

        public string Pais
        {
            get { return strPais_l; }
            set { strPais_l = value; }
        }
        public string Regional
        {
            get { return strRegional_l; }
            set { strRegional_l = value; }
        }
        public string Oficina
        {
            get { return strOficina_l; }
            set { strOficina_l = value; }
        }
        /// <summary>
        /// Alias of Cliente over the same field.
        /// </summary>
        public int CodigoCliente
        {
            get { return intCodigoCliente_l; }
            set { intCodigoCliente_l = value; }
        }
        public string Identificacion
        {
            get { return strIdentificacion_l; }
            set { strIdentificacion_l = value; }
        }
        public DateTime FechaIngreso
        {
            get { return fecFechaHoraIngreso_l; }
            set { fecFechaHoraIngreso_l = value; }
        }
        public DateTime FechaSaida
        {
            get { return fecFechaHoraSalida_l; }
            set { fecFechaHoraSalida_l = value; }
        }
        public bool Distribuidor
        {
            get { return blnDistribuidor_l; }
            set { blnDistribuidor_l = value; }
        }
        public int RegistrosDistribuidos
        {
            get { return intRegistrosDistribuidos_l; }
            set { intRegistrosDistribuidos_l = value; }
        }
        public int RegistrosProcesados
        {
            get { return intRegistrosProcesados_l; }
            set { intRegistrosProcesados_l = value; }
        }
        public int CodigoSupervisor
        {
            get { return intCodigoSupervisor_l; }
            set { intCodigoSupervisor_l = value; }
        }
        public string Telefono
        {
            get { return strTelefono_l; }
            set { strTelefono_l = value; }
        }

        public string TelefonoMovil
        {
            get { return strTelefonoMovil_l; }
            set { strTelefonoMovil_l = value; }
        }

        public DateTime FechaNacimiento
        {
            get { return fecFechaNacimiento_l; }
            set { fecFechaNacimiento_l = value; }
        }

        /// <summary>
        /// Exposes fecFechaUltimaEntrada_l under a name styled like a field; setting it changes
        /// what ExpiroContraseña computes on its next read.
        /// </summary>
        public DateTime fecFechaUltimaEntrada
        {
            get { return fecFechaUltimaEntrada_l; }
            set { fecFechaUltimaEntrada_l = value; }
        }

        public int CLIEXT
        {
            get { return CLIEXT_L; }
            set { CLIEXT_L = value; }
        }

        public int INDCLICOR
        {
            get { return INDCLICOR_l; }
            set { INDCLICOR_l = value; }
        }

        public bool UsuarioExterno
        {
            get { return blnIndicadorUsuarioExterno_l; }
            set { blnIndicadorUsuarioExterno_l = value; }
        }

        /// <summary>
        /// Indica si la contraseña del usuario ya expiró
        /// </summary>
        public bool ExpiroContraseña
        {
            // Computed on every read from the loaded fields plus a fresh configuration object, so
            // it reflects the state at the last load, not the database at the moment of the read.
            get
            {
                // An instance that was never loaded counts as expired.
                if(intCodigo_l == 0)
                {
                    return true;
                }

                bool blnExpiro = false;

                //Verifica si es la primera vez que entra
                blnExpiro = DateTime.Compare(fecFechaIngresoUsuario_l, fecFechaUltimaClave_l) == 0;

                if(!blnExpiro)
                {
                    // A new ConfiguracionSistema is created on every read that gets past the
                    // first-sign-in test.
                    ConfiguracionSistema configuracion = new ConfiguracionSistema();
                    // Example: with DiasExpiracionPassword 90, a password changed on day D expires
                    // once the last sign-in falls on day D+90 or later, while a sign-in on day
                    // D+89 keeps it valid. A reset stores a date 720 days back, so with a setting
                    // below 720 days a later sign-in makes this return true.
                    blnExpiro = fecFechaUltimaClave_l.AddDays(Convert.ToDouble(configuracion.DiasExpiracionPassword)).CompareTo(fecFechaUltimaEntrada_l) <= 0;
                }
                return blnExpiro;
            }
        }

        #endregion

        #region "Constructores"

        /// <summary>
        /// Constructor por defecto en el que se define la instancia de usuario
        /// </summary>
        public Usuario()
        {
            // Only the code is set, and every other field keeps its type default, so strings are
            // null rather than empty and dates are DateTime.MinValue until something fills them.
            intCodigo_l = 0;
        }

        /// <summary>
        /// Loads the user together with its groups. If the procedure finds no row, the code is
        /// still set and the string fields become empty.
        /// </summary>
        public Usuario(int intCodigoUsuario_p)
        {
            TraerDatosUsuario(intCodigoUsuario_p, true);
        }
        
        /// <summary>
        /// The string is converted with Convert.ToInt32, so non-numeric text throws FormatException
        /// and null becomes client 0 before sp_GetUsuarioPorCliente runs.
        /// </summary>
        public Usuario(string strCodigoCliente_p)
        {
            TraerDatosUsuarioPorCliente(Convert.ToInt32(strCodigoCliente_p));
        }

        /// <summary>
        /// Same load as the one-argument constructor, but the flag decides whether group codes are
        /// fetched. With false, arrGrupos_l stays null, and a later Actualizar would delete all of
        /// the user's group links.
        /// </summary>
        public Usuario(int intCodigoUsuario_p, bool blnConGruposUsuarios)
        {
            TraerDatosUsuario(intCodigoUsuario_p, blnConGruposUsuarios);
        }

        /// <summary>
        /// Inicializa las propiedades para una instancia del objeto usuario con el usuario
        /// especificado
        /// </summary>
        /// <param name="intCodigoUsuario_p">CODUSU</param>
        private void TraerDatosUsuario(int intCodigoUsuario_p, bool blnConGruposUsuarios)
        {
            // Calls sp_GetUsuario once with the user code as the only input, reads every other
            // value from output parameters, and copies them into the fields. A database null
            // becomes an empty string for strings and DateTime.MinValue for the first three dates.
            // The remaining outputs are copied only when they are not null, so a reused instance
            // keeps older values for those.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("sp_GetUsuario", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;
            // The int code is given to an NVarChar(100) parameter and is sent as its text form.
            SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            pCODUSU.Value = intCodigoUsuario_p;
            sComando.Parameters.Add(pCODUSU);
            // Variable-length output parameters need an explicit Size; ADO.NET rejects a string
            // output whose size is zero.
            SqlParameter pNOMUSU = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            pNOMUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pNOMUSU);
            SqlParameter pAPEUSU = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            pAPEUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pAPEUSU);
            SqlParameter pCORELEUSU = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            pCORELEUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCORELEUSU);
            SqlParameter pLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            pLOGUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pLOGUSU);
            SqlParameter pPASUSU = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            pPASUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pPASUSU);
            SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            pCODPAI.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODPAI);
            SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            pCODREG.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODREG);
            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            pCODOFI.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODOFI);
            SqlParameter pFECULTENT = new SqlParameter("@FECULTENT", SqlDbType.DateTime);
            pFECULTENT.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECULTENT);
            SqlParameter pFECULTCLA = new SqlParameter("@FECULTCLA", SqlDbType.DateTime);
            pFECULTCLA.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECULTCLA);
            SqlParameter pFECINGUSU = new SqlParameter("@FECINGUSU", SqlDbType.DateTime);
            pFECINGUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECINGUSU);
            SqlParameter pCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            pCODCLI.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODCLI);
            SqlParameter pINDCLIESTACT = new SqlParameter("@INDCLIESTACT", SqlDbType.Bit);
            pINDCLIESTACT.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pINDCLIESTACT);
            SqlParameter pFECINDEST = new SqlParameter("@FECINDEST", SqlDbType.DateTime);
            pFECINDEST.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECINDEST);
            SqlParameter pCANREGLEG = new SqlParameter("@CANREGLEG", SqlDbType.Int);
            pCANREGLEG.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCANREGLEG);
            SqlParameter pCANREGPRO = new SqlParameter("@CANREGPRO", SqlDbType.Int);
            pCANREGPRO.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCANREGPRO);
            SqlParameter pFECHHING = new SqlParameter("@FECHHING", SqlDbType.DateTime);
            pFECHHING.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECHHING);
            SqlParameter pFECHHSAL = new SqlParameter("@FECHHSAL", SqlDbType.DateTime);
            pFECHHSAL.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECHHSAL);
            SqlParameter pCODIDEN = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            pCODIDEN.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODIDEN);
            SqlParameter pINDDIST = new SqlParameter("@INDDIST", SqlDbType.Bit);
            pINDDIST.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pINDDIST);
            SqlParameter pTELUSU = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            pTELUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pTELUSU);
            SqlParameter pTELMOVILUSU = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            pTELMOVILUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pTELMOVILUSU);
            SqlParameter pFECNACIMIENTO = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
            pFECNACIMIENTO.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECNACIMIENTO);
            SqlParameter pSUSUP = new SqlParameter("@USUSUP", SqlDbType.Bit);
            pSUSUP.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pSUSUP);
            SqlParameter pCLIEXT = new SqlParameter("@CLIEXT", SqlDbType.Int);
            pCLIEXT.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCLIEXT);
            SqlParameter pINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Int);
            pINDCLICOR.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pINDCLICOR);
            SqlParameter pUSERECBRIDEVEL = new SqlParameter("@INDEXT", SqlDbType.Bit);
            pUSERECBRIDEVEL.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pUSERECBRIDEVEL);
            SqlParameter pId_Tercero = new SqlParameter("@ID_TERCERO", SqlDbType.Int);
            pId_Tercero.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pId_Tercero);
            SqlParameter pId_PermisoBit = new SqlParameter("@PERMISOBIT", SqlDbType.Bit);
            pId_PermisoBit.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pId_PermisoBit);
            SqlParameter pPorcentajeComi = new SqlParameter("@PORCENTAJECOMI", SqlDbType.NVarChar, 10);
            pPorcentajeComi.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pPorcentajeComi);
            
            // Output values are available only after ExecuteNonQuery returns; the connection is
            // opened just for this call.
            objConexion.Open();
            sComando.ExecuteNonQuery();
            objConexion.Close();

            // The code is taken from the argument, so it is set even when the outputs came back
            // null because no row matched.
            intCodigo_l = intCodigoUsuario_p;

            if(blnConGruposUsuarios)
            {
                // Groups are fetched through Perfil only on request, as a separate call after the
                // main procedure. Without the flag, arrGrupos_l keeps whatever it held before.
                arrGrupos_l = new Perfil().TraerGruposUsuario(intCodigo_l);
            }

            // DBNull.Value.ToString() returns an empty string, so a null name, login or place code
            // becomes "" here. Actualizar and ActualizarBox rely on that "" to skip @CODPAI and
            // @CODREG.
            strNombres_l = pNOMUSU.Value.ToString();
            strApellidos_l = pAPEUSU.Value.ToString();
            strEMail_l = pCORELEUSU.Value.ToString();
            strLogin_l = pLOGUSU.Value.ToString();
            strPassword_l = pPASUSU.Value.ToString();
            strPais_l = pCODPAI.Value.ToString();
            strRegional_l = pCODREG.Value.ToString();
            strOficina_l = pCODOFI.Value.ToString();
            // A missing date is mapped to DateTime.MinValue. If both the creation and password
            // dates are missing, ExpiroContraseña sees two equal MinValue dates and reports
            // expiry.
            if(pFECULTENT.Value != DBNull.Value)
            {
                fecFechaUltimaEntrada_l = Convert.ToDateTime(pFECULTENT.Value);
            }
            else
            {
                fecFechaUltimaEntrada_l = DateTime.MinValue;
            }

            if(pFECULTCLA.Value != DBNull.Value)
            {
                fecFechaUltimaClave_l = Convert.ToDateTime(pFECULTCLA.Value);
            }
            else
            {
                fecFechaUltimaClave_l = DateTime.MinValue;
            }
            
            if(pFECINGUSU.Value != DBNull.Value)
            {
                fecFechaIngresoUsuario_l = Convert.ToDateTime(pFECINGUSU.Value);
            }
            else
            {
                fecFechaIngresoUsuario_l = DateTime.MinValue;
            }

            // With a null output the field keeps its earlier value: 0 or false on a fresh
            // instance, or the previous user's value when AutenticacionValida reloads an instance
            // that was already in use.
            if(pCODCLI.Value != DBNull.Value)
            {
                // The direct cast works because an Int output parameter comes back as a boxed
                // Int32.
                intCodigoCliente_l = (int)pCODCLI.Value;
            }

            if(pINDCLIESTACT.Value != DBNull.Value)
            {
                blnEstadoActivo_l = (bool)pINDCLIESTACT.Value;
            }
            if(pFECINDEST.Value != DBNull.Value)
            {
                fecCambioEstado_l = Convert.ToDateTime(pFECINDEST.Value);
            }

            if(pCANREGLEG.Value != DBNull.Value)
            {
                intRegistrosDistribuidos_l = (int)pCANREGLEG.Value;
            }
            if(pCANREGPRO.Value != DBNull.Value)
            {
                intRegistrosProcesados_l = (int)pCANREGPRO.Value;
            }

            if(pFECHHING.Value != DBNull.Value)
            {
                fecFechaHoraIngreso_l = Convert.ToDateTime(pFECHHING.Value);
            }
            if(pFECHHSAL.Value != DBNull.Value)
            {
                fecFechaHoraSalida_l = Convert.ToDateTime(pFECHHSAL.Value);
            }
            // ToString again turns a null identification or phone into an empty string.
            strIdentificacion_l = pCODIDEN.Value.ToString();
            strTelefono_l =  pTELUSU.Value.ToString();
           
            if (pINDDIST.Value != DBNull.Value)
            {
                blnDistribuidor_l = (bool)pINDDIST.Value;

            }
            if (pFECNACIMIENTO.Value != DBNull.Value)
            {
                fecFechaNacimiento_l = Convert.ToDateTime(pFECNACIMIENTO.Value);
            }
            
            blnSuperUsuario_l = Convert.ToBoolean(pSUSUP.Value);
            strTelefonoMovil_l = pTELMOVILUSU.Value.ToString();

            // Convert.ToInt32 accepts any numeric type the provider returns, unlike the direct
            // casts above.
            if (pCLIEXT.Value != DBNull.Value)
            {
                CLIEXT_L = Convert.ToInt32(pCLIEXT.Value);

            }

            if (pINDCLICOR.Value != DBNull.Value)
            {
                INDCLICOR_l = Convert.ToInt32(pINDCLICOR.Value);

            }
            if (pUSERECBRIDEVEL.Value != DBNull.Value)
            {
                blnIndicadorUsuarioExterno_l = Convert.ToBoolean(pUSERECBRIDEVEL.Value);
            }
            if (pId_Tercero.Value != DBNull.Value)
            {
                intId_Tercero_l = Convert.ToInt32(pId_Tercero.Value);
            }
            if (pId_PermisoBit.Value != DBNull.Value)
            {
                blPermisoBit = Convert.ToBoolean(pId_PermisoBit.Value);
            }                
        }

        private void TraerDatosUsuarioPorCliente(int intCodigoCliente)
        {
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("sp_GetUsuarioPorCliente", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;
            SqlParameter pCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
            pCODCLI.Value = intCodigoCliente;
            sComando.Parameters.Add(pCODCLI);
            SqlParameter pNOMUSU = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            pNOMUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pNOMUSU);
            SqlParameter pAPEUSU = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            pAPEUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pAPEUSU);
            SqlParameter pCORELEUSU = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            pCORELEUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCORELEUSU);
            SqlParameter pLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            pLOGUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pLOGUSU);
            SqlParameter pPASUSU = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            pPASUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pPASUSU);
            SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            pCODPAI.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODPAI);
            SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            pCODREG.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODREG);
            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            pCODOFI.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODOFI);
            SqlParameter pFECULTENT = new SqlParameter("@FECULTENT", SqlDbType.DateTime);
            pFECULTENT.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECULTENT);
            SqlParameter pFECULTCLA = new SqlParameter("@FECULTCLA", SqlDbType.DateTime);
            pFECULTCLA.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECULTCLA);
            SqlParameter pFECINGUSU = new SqlParameter("@FECINGUSU", SqlDbType.DateTime);
            pFECINGUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECINGUSU);
            // The user code comes back as text and is converted with Convert.ToInt32 further down.
            // Text that is not a number throws FormatException after the connection has already
            // been closed.
            SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            pCODUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODUSU);
            SqlParameter pINDCLIESTACT = new SqlParameter("@INDCLIESTACT", SqlDbType.Bit);
            pINDCLIESTACT.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pINDCLIESTACT);
            SqlParameter pFECINDEST = new SqlParameter("@FECINDEST", SqlDbType.DateTime);
            pFECINDEST.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECINDEST);
            SqlParameter pCANREGLEG = new SqlParameter("@CANREGLEG", SqlDbType.Int);
            pCANREGLEG.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCANREGLEG);
            SqlParameter pCANREGPRO = new SqlParameter("@CANREGPRO", SqlDbType.Int);
            pCANREGPRO.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCANREGPRO);
            SqlParameter pFECHHING = new SqlParameter("@FECHHING", SqlDbType.DateTime);
            pFECHHING.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECHHING);
            SqlParameter pFECHHSAL = new SqlParameter("@FECHHSAL", SqlDbType.DateTime);
            pFECHHSAL.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECHHSAL);
            SqlParameter pCODIDEN = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            pCODIDEN.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODIDEN);

            SqlParameter pINDDIST = new SqlParameter("@INDDIST", SqlDbType.Bit);
            pINDDIST.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pINDDIST);
            SqlParameter pTELUSU = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            pTELUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pTELUSU);
            SqlParameter pTELMOVILUSU = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            pTELMOVILUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pTELMOVILUSU);
            SqlParameter pFECNACIMIENTO = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
            pFECNACIMIENTO.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pFECNACIMIENTO);
            SqlParameter pSUSUP = new SqlParameter("@USUSUP", SqlDbType.Bit);
            pSUSUP.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pSUSUP);
            SqlParameter pCLIEXT = new SqlParameter("@CLIEXT", SqlDbType.Int);
            pCLIEXT.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCLIEXT);
            SqlParameter pINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Int);
            pINDCLICOR.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pINDCLICOR);

            objConexion.Open();
            sComando.ExecuteNonQuery();
            objConexion.Close();

            // The client code is taken from the argument, whatever the procedure returns.
            intCodigoCliente_l = intCodigoCliente;

            strNombres_l = pNOMUSU.Value.ToString();
            strApellidos_l = pAPEUSU.Value.ToString();
            strEMail_l = pCORELEUSU.Value.ToString();
            strLogin_l = pLOGUSU.Value.ToString();
            strPassword_l = pPASUSU.Value.ToString();
            strPais_l = pCODPAI.Value.ToString();
            strRegional_l = pCODREG.Value.ToString();
            strOficina_l = pCODOFI.Value.ToString();

            if(pFECULTENT.Value != DBNull.Value)
            {
                fecFechaUltimaEntrada_l = Convert.ToDateTime(pFECULTENT.Value);
            }
            else
            {
                fecFechaUltimaEntrada_l = DateTime.MinValue;
            }

            if(pFECULTCLA.Value != DBNull.Value)
            {
                fecFechaUltimaClave_l = Convert.ToDateTime(pFECULTCLA.Value);
            }
            else
            {
                fecFechaUltimaClave_l = DateTime.MinValue;
            }

            if(pFECINGUSU.Value != DBNull.Value)
            {
                fecFechaIngresoUsuario_l = Convert.ToDateTime(pFECINGUSU.Value);
            }
            else
            {
                fecFechaIngresoUsuario_l = DateTime.MinValue;
            }

            // When no user is found this stays 0 on a new instance. ExpiroContraseña then reports
            // expiry, and the save methods would send code 0.
            if(pCODUSU.Value != DBNull.Value)
            {
                intCodigo_l = Convert.ToInt32(pCODUSU.Value);
            }

            if(pINDCLIESTACT.Value != DBNull.Value)
            {
                blnEstadoActivo_l = (bool)pINDCLIESTACT.Value;
            }
            if(pFECINDEST.Value != DBNull.Value)
            {
                fecCambioEstado_l = Convert.ToDateTime(pFECINDEST.Value);
            }

            if(pCANREGLEG.Value != DBNull.Value)
            {
                intRegistrosDistribuidos_l = (int)pCANREGLEG.Value;
            }
            if(pCANREGPRO.Value != DBNull.Value)
            {
                intRegistrosProcesados_l = (int)pCANREGPRO.Value;
            }

            if(pFECHHING.Value != DBNull.Value)
            {
                fecFechaHoraIngreso_l = Convert.ToDateTime(pFECHHING.Value);
            }
            if(pFECHHSAL.Value != DBNull.Value)
            {
                fecFechaHoraSalida_l = Convert.ToDateTime(pFECHHSAL.Value);
            }
            strIdentificacion_l = pCODIDEN.Value.ToString();
            strTelefono_l =  pTELUSU.Value.ToString();

            if (pINDDIST.Value != DBNull.Value)
            {
                blnDistribuidor_l = (bool)pINDDIST.Value;

            }
            if (pFECNACIMIENTO.Value != DBNull.Value)
            {
                fecFechaNacimiento_l = Convert.ToDateTime(pFECNACIMIENTO.Value);
            }
            blnSuperUsuario_l = Convert.ToBoolean(pSUSUP.Value);
            strTelefonoMovil_l = pTELMOVILUSU.Value.ToString();

            if (pCLIEXT.Value != DBNull.Value)
            {
                CLIEXT_L = Convert.ToInt32(pCLIEXT.Value);

            }

            if (pINDCLICOR.Value != DBNull.Value)
            {
                INDCLICOR_l = Convert.ToInt32(pINDCLICOR.Value);

            }
        }

        #endregion

        #region "Metodos"

        /// <summary>
        /// Almacena el usuario actual. Inserta o actualiza ademas los grupos relacionados con el usuario
        /// </summary>
        public void Adicionar()
        {
            // Inserts the user with SEG_INSERTARUSUARIO and then one SEG_INSERTARUSUARIOGRUPO row
            // per group, all in one transaction, so either the user and all its group links are
            // stored or none are. The new CODUSU comes back as an output and is stored in
            // intCodigo_l for later calls.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_INSERTARUSUARIO", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;

            // The new code arrives through this output as text and is parsed once the insert has
            // run.
            SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            pCODUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODUSU);
            SqlParameter pNOMUSU = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            pNOMUSU.Value = strNombres_l;
            sComando.Parameters.Add(pNOMUSU);
            SqlParameter pAPEUSU = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            pAPEUSU.Value = strApellidos_l;
            sComando.Parameters.Add(pAPEUSU);
            SqlParameter pCORELEUSU = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            pCORELEUSU.Value = strEMail_l;
            sComando.Parameters.Add(pCORELEUSU);
            SqlParameter pLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            pLOGUSU.Value = strLogin_l;
            sComando.Parameters.Add(pLOGUSU);
            SqlParameter pPASUSU = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            pPASUSU.Value = strPassword_l;
            sComando.Parameters.Add(pPASUSU);
            SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            pCODPAI.Value = strPais_l;
            sComando.Parameters.Add(pCODPAI);
            SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            pCODREG.Value = strRegional_l;
            sComando.Parameters.Add(pCODREG);
            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            // An empty or null office is stored as database null; any other value is sent as it
            // is.
            if(strOficina_l != "" && strOficina_l != null)
                pCODOFI.Value = strOficina_l;
            else
                pCODOFI.Value = DBNull.Value;
            sComando.Parameters.Add(pCODOFI);
            // With client 0 the parameter is left out, so the procedure receives no @CODCLI value
            // at all.
            if(intCodigoCliente_l != 0)
            {
                SqlParameter pCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                pCODCLI.Value = intCodigoCliente_l;
                sComando.Parameters.Add(pCODCLI);
            }

            // Identification, distributor flag and both phones are always sent, null strings
            // included.
            SqlParameter pCODIDEN = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            pCODIDEN.Value = strIdentificacion_l;
            sComando.Parameters.Add(pCODIDEN);
            SqlParameter pINDDIST = new SqlParameter("@INDDIST", SqlDbType.Bit);
            pINDDIST.Value = blnDistribuidor_l;
            sComando.Parameters.Add(pINDDIST);
            SqlParameter pTELUSU = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            pTELUSU.Value = strTelefono_l;
            sComando.Parameters.Add(pTELUSU);
            SqlParameter pTELMOVILUSU = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            pTELMOVILUSU.Value = strTelefonoMovil_l;
            sComando.Parameters.Add(pTELMOVILUSU);

            // DateTime.MinValue means no birth date. It is left out because SQL Server datetime
            // cannot hold that value.
            if (fecFechaNacimiento_l != DateTime.MinValue)
            {
                SqlParameter pFECNACIMIENTO = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
                pFECNACIMIENTO.Value = fecFechaNacimiento_l;
                sComando.Parameters.Add(pFECNACIMIENTO);
            }
            
            // The transaction starts right after Open. Every command run on this connection while
            // it is pending must carry it, which is why sComando.Transaction is set before any
            // ExecuteNonQuery.
            objConexion.Open();

            SqlTransaction tranInsertarUsuario;

            tranInsertarUsuario = objConexion.BeginTransaction();
            sComando.Transaction = tranInsertarUsuario;

           
            try
            {
                sComando.ExecuteNonQuery();
                // If the output is null or not numeric, Convert.ToInt32 throws and the catch rolls
                // back the insert.
                intCodigo_l = Convert.ToInt32(pCODUSU.Value.ToString());

                // The insert parameters must be removed before the command is reused for the group
                // procedure.
                sComando.Parameters.Clear();

                if(arrGrupos_l != null)
                {
                    sComando.CommandText = "SEG_INSERTARUSUARIOGRUPO";
                    sComando.CommandType = CommandType.StoredProcedure;

                    sComando.Parameters.Clear();
                    // The parameters are built once and only their values change per group, so
                    // each iteration runs one insert of the pair user code and group code.
                    SqlParameter pCodGruUsu = new SqlParameter("@CODGRUUSU", SqlDbType.Int, 4);
                    sComando.Parameters.Add(pCodGruUsu);
                    SqlParameter pCodUsu = new SqlParameter("@CODUSU", SqlDbType.Int, 4);
                    sComando.Parameters.Add(pCodUsu);

                    // Example: groups {3, 7} lead to two calls, with @CODGRUUSU 3 and then 7. A
                    // failure on 7 also undoes the user insert and group 3.
                    foreach(int codigoGrupo in arrGrupos_l)
                    {
                        sComando.Parameters["@CODUSU"].Value = intCodigo_l;
                        sComando.Parameters["@CODGRUUSU"].Value = codigoGrupo;
                        sComando.ExecuteNonQuery();
                    }
                }
                // The commit comes only after every group row is in.
                tranInsertarUsuario.Commit();
                objConexion.Close();           
            }
            catch(Exception ex)
            {
                // Rolls back whatever ran in the transaction, closes the connection and passes the
                // exception up.
                tranInsertarUsuario.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Actualiza el campo FECINDEST y TIPOLECASO de acuerdo al tipo
        /// </summary>
        /// <param name="strTipo_p">strTipo_p = A -> ActualizaFechaInicio; strTipo_p = F -> ActualizaFechaFin</param>
        /// <param name="intUsuario_p"></param>
        public void ActualizarDistribuidor(string strTipo_p, int intUsuario_p, DateTime datFechaLabor_p)
        {
            // Runs SEG_ACTUALIZARUSUARIODISTRIBLAB for the user code given as the argument, not
            // intCodigo_l, inside its own transaction, so no instance field is read or changed.
            // The one-letter @TIPO and the work date are passed as they are.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_ACTUALIZARUSUARIODISTRIBLAB", objConexion);
            // Declared outside the try so the catch can reach it.
            SqlTransaction tranActualizarUsuarioD = null;
	    
            try
            {
                sComando.CommandType = CommandType.StoredProcedure;
                SqlParameter pxCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                pxCODUSU.Value = intUsuario_p;
                sComando.Parameters.Add(pxCODUSU);
                SqlParameter pxFECHALAB = new SqlParameter("@FECHALAB", SqlDbType.DateTime);
                pxFECHALAB.Value = datFechaLabor_p;
                sComando.Parameters.Add(pxFECHALAB);
                SqlParameter pTIPO = new SqlParameter("@TIPO", SqlDbType.NVarChar, 1);
                pTIPO.Value = strTipo_p;
                sComando.Parameters.Add(pTIPO);
                objConexion.Open();

                // A single statement in a transaction: the commit makes its changes visible
                // together, and a failure rolls all of them back.
                tranActualizarUsuarioD = objConexion.BeginTransaction();
                sComando.Transaction = tranActualizarUsuarioD;
                
                sComando.ExecuteNonQuery();
                tranActualizarUsuarioD.Commit();
                objConexion.Close();
            }
            catch(Exception ex)
            {
                tranActualizarUsuarioD.Rollback();
                objConexion.Close();
                throw ex;
            }
        }


        /// <summary>
        /// Cambia el estado del distribuidor a todos los pedidos asignados
        /// </summary>
        /// <param name="intUsuario_p"></param>
        public static void ActualizarPedidosAsignados(int intUsuario_p, int intEstado_p)
        {
            // Static version of the same pattern. It makes one call to
            // SEG_ACTUALIZARPEDIDOSASIGNADOS with the user and the status code, committed as a
            // unit, and needs no loaded instance.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_ACTUALIZARPEDIDOSASIGNADOS", objConexion);
            SqlTransaction tranActualizarUsuarioD = null;
	    
            try
            {
                sComando.CommandType = CommandType.StoredProcedure;
                SqlParameter pxCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                pxCODUSU.Value = intUsuario_p;
                sComando.Parameters.Add(pxCODUSU);                
                SqlParameter pCODEST = new SqlParameter("@CODEST", SqlDbType.Int);
                pCODEST.Value = intEstado_p;
                sComando.Parameters.Add(pCODEST);
                
                objConexion.Open();

                tranActualizarUsuarioD = objConexion.BeginTransaction();
                sComando.Transaction = tranActualizarUsuarioD;
                
                sComando.ExecuteNonQuery();
                tranActualizarUsuarioD.Commit();
                objConexion.Close();
            }
            catch(Exception ex)
            {
                tranActualizarUsuarioD.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Calls SEG_USUARIOS_TOKEN_ADMIN with an action code, a user code, mail, phone and a token
        /// expiry time. No output is read from the procedure, and the value returned is this
        /// instance's current strPassword_l.
        /// </summary>
        public string USUARIOS_TOKEN(int ACCION, int CODUSU, string CORREO, string CELULAR)
        {
            try
            {
                BDAcceso con = new BDAcceso();
                SqlConnection objConexion = con.GetConnectionPVentas();

                // minutosToken must exist in appSettings as an integer; otherwise int.Parse throws
                // before the connection opens.
                int minToken = int.Parse(ConfigurationSettings.AppSettings["minutosToken"]);
                // Example: with minutosToken 15, the procedure receives the local time 15 minutes
                // from now.
                DateTime timeToken = DateTime.Now.AddMinutes(minToken);

                SqlCommand sComando = new SqlCommand("SEG_USUARIOS_TOKEN_ADMIN", objConexion);
                sComando.CommandType = CommandType.StoredProcedure;

                SqlParameter xACCION = new SqlParameter("@ACCION", SqlDbType.Int);
                xACCION.Value = ACCION;
                sComando.Parameters.Add(xACCION);

                SqlParameter xCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                xCODUSU.Value = CODUSU;
                sComando.Parameters.Add(xCODUSU);

                SqlParameter xFECHA_TOKEN = new SqlParameter("@FECHA_TOKEN", SqlDbType.DateTime);
                xFECHA_TOKEN.Value = timeToken;
                sComando.Parameters.Add(xFECHA_TOKEN);

                // The parameter sizes cap the mail at 200 characters and the phone at 10.
                SqlParameter xCORREO = new SqlParameter("@CORREO", SqlDbType.VarChar, 200);
                xCORREO.Value = CORREO;
                sComando.Parameters.Add(xCORREO);

                SqlParameter xCELULAR = new SqlParameter("@CELULAR", SqlDbType.VarChar, 10);
                xCELULAR.Value = CELULAR;
                sComando.Parameters.Add(xCELULAR);

                objConexion.Open();

                sComando.ExecuteNonQuery();
                objConexion.Close();

                return strPassword_l;
            }
            catch (Exception ex)
            {


                throw ex;
            }
        }

        /// <summary>
        /// Actualiza la clave del usuario desde el control de cambio de clave
        /// </summary>
        public void ActualizarPassword(bool blnFechaClave, bool blnResetClave, bool blnActualizarMemberShip)
        {
            // Updates the local password record and the group links in one transaction, and
            // afterwards the membership password if asked. blnFechaClave sends a new password
            // date, blnResetClave makes that date lie in the past, and blnActualizarMemberShip
            // runs UpdatePasswordMemberShip after the commit.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_ACTUALIZARUSUARIOPASSWORD", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            pCODUSU.Value = intCodigo_l;
            sComando.Parameters.Add(pCODUSU);

            SqlParameter pPASUSU = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            // The local procedure receives an empty password. The only hash written is the one
            // UpdatePasswordMemberShip stores in the membership tables.
            pPASUSU.Value = string.Empty;
            sComando.Parameters.Add(pPASUSU);


            if(blnFechaClave)
            {

                ConfiguracionSistema objConfiguracion = new ConfiguracionSistema();
                // Example: with DiasExpiracionPassword 90, the stored date is now plus 90 days.
                // The field changes before the database call, so it keeps the new value even if
                // the transaction is rolled back.
                fecFechaUltimaClave_l = DateTime.Now.AddDays(objConfiguracion.DiasExpiracionPassword);

                if(blnResetClave)
                {
                    // A reset replaces that date with now minus 720 days.
                    fecFechaUltimaClave_l = DateTime.Now.AddDays(-720);
                }

                // The password date is sent only when blnFechaClave is true, so without it the
                // procedure gets no @FECULTCLA value.
                SqlParameter pFECULTCLA = new SqlParameter("@FECULTCLA", SqlDbType.DateTime);
                pFECULTCLA.Value = fecFechaUltimaClave_l;
                sComando.Parameters.Add(pFECULTCLA);
            }

            objConexion.Open();

            SqlTransaction tranActualizarUsuario;
            tranActualizarUsuario = objConexion.BeginTransaction();
            sComando.Transaction = tranActualizarUsuario;
            
            try
            {
                sComando.ExecuteNonQuery();

                sComando.Parameters.Clear();
                // Every group link of the user is removed first, and the loop below adds back
                // exactly the codes in arrGrupos_l, so a null list leaves the user without groups.
                // The code is an int, so the text holds only its digits.
                sComando.CommandText = "DELETE FROM SEG_USUARIOSGRUPOS WHERE CODUSU =" + intCodigo_l.ToString();
                sComando.CommandType = CommandType.Text;
                sComando.ExecuteNonQuery();

                if(arrGrupos_l != null)
                {
                    sComando.CommandText = "SEG_INSERTARUSUARIOGRUPO";
                    sComando.CommandType = CommandType.StoredProcedure;

                    sComando.Parameters.Clear();
                    SqlParameter pCodGruUsu = new SqlParameter("@CODGRUUSU", SqlDbType.Int, 4);
                    sComando.Parameters.Add(pCodGruUsu);
                    SqlParameter pCodUsu = new SqlParameter("@CODUSU", SqlDbType.Int, 4);
                    sComando.Parameters.Add(pCodUsu);

                    foreach(int codigoGrupo in arrGrupos_l)
                    {
                        sComando.Parameters["@CODUSU"].Value = intCodigo_l;
                        sComando.Parameters["@CODGRUUSU"].Value = codigoGrupo;
                        sComando.ExecuteNonQuery();
                    }
                }

                // The local changes are committed before membership is touched, so a later failure
                // in UpdatePasswordMemberShip does not undo them.
                tranActualizarUsuario.Commit();
                objConexion.Close();

                if (blnActualizarMemberShip)
                {
                    // With reset true, a new random password is generated and hashed. With false,
                    // the current strPassword_l is hashed, so it must already hold the new plain
                    // password.
                    UpdatePasswordMemberShip(blnResetClave);
                }
            }
            catch(Exception ex)
            {
                tranActualizarUsuario.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Almacena el usuario actual. Inserta o actualiza ademas los grupos relacionados con el usuario
        /// </summary>
        public void Actualizar(bool blnFechaClave, bool blnResetClave, bool blnActualizarMemberShip)
        {
            // Full update of the user through SEG_ACTUALIZARUSUARIO, followed by the same group
            // replacement and optional membership update as ActualizarPassword. Each listed field
            // is sent from the instance, so a partly filled instance writes its defaults over the
            // stored values.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_ACTUALIZARUSUARIO", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;
            SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            pCODUSU.Value = intCodigo_l;
            sComando.Parameters.Add(pCODUSU);
            SqlParameter pNOMUSU = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            pNOMUSU.Value = strNombres_l;
            sComando.Parameters.Add(pNOMUSU);
            SqlParameter pAPEUSU = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            pAPEUSU.Value = strApellidos_l;
            sComando.Parameters.Add(pAPEUSU);
            SqlParameter pCORELEUSU = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            pCORELEUSU.Value = strEMail_l;
            sComando.Parameters.Add(pCORELEUSU);
            SqlParameter pINDCLIESTACT = new SqlParameter("@INDCLIESTACT", SqlDbType.Bit);
            pINDCLIESTACT.Value = blnEstadoActivo_l;
            sComando.Parameters.Add(pINDCLIESTACT);
            SqlParameter pFECINDEST = new SqlParameter("@FECINDEST", SqlDbType.DateTime);
            // The state date sent is always the moment of the call, not fecCambioEstado_l.
            pFECINDEST.Value = DateTime.Now;
            sComando.Parameters.Add(pFECINDEST);
            SqlParameter pLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            pLOGUSU.Value = strLogin_l;
            sComando.Parameters.Add(pLOGUSU);
            SqlParameter pPASUSU = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            // An empty password is sent, as in ActualizarPassword.
            pPASUSU.Value = string.Empty;
            sComando.Parameters.Add(pPASUSU);     
            // Only the exact empty string skips these parameters, and that is what the load
            // methods produce for a null country or region.
            if(strPais_l != string.Empty)
            {
                SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
                pCODPAI.Value = strPais_l;
                sComando.Parameters.Add(pCODPAI);
            }
            if(strRegional_l != string.Empty)
            {
                SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
                pCODREG.Value = strRegional_l;
                sComando.Parameters.Add(pCODREG);
            }
            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            // Same office rule as Adicionar: empty or null goes to the database as null.
            if(strOficina_l != "" && strOficina_l != null)
                pCODOFI.Value = strOficina_l;
            else
                pCODOFI.Value = DBNull.Value;
            sComando.Parameters.Add(pCODOFI);
            // Client 0 omits @CODCLI, so the procedure receives no value for it.
            if(intCodigoCliente_l != 0)
            {
                SqlParameter pCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                pCODCLI.Value = intCodigoCliente_l;
                sComando.Parameters.Add(pCODCLI);
            }

            SqlParameter pCODIDEN = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            pCODIDEN.Value = strIdentificacion_l;
            sComando.Parameters.Add(pCODIDEN);
            SqlParameter pINDDIST = new SqlParameter("@INDDIST", SqlDbType.Bit);
            pINDDIST.Value = blnDistribuidor_l;
            sComando.Parameters.Add(pINDDIST);
            SqlParameter pTELUSU = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            pTELUSU.Value = strTelefono_l;
            sComando.Parameters.Add(pTELUSU);
            SqlParameter pTELMOVILUSU = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            pTELMOVILUSU.Value = strTelefonoMovil_l;
            sComando.Parameters.Add(pTELMOVILUSU);

            // No birth date is sent while the field holds DateTime.MinValue.
            if (fecFechaNacimiento_l != DateTime.MinValue)
            {
                SqlParameter pFECNACIMIENTO = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
                pFECNACIMIENTO.Value = fecFechaNacimiento_l;
                sComando.Parameters.Add(pFECNACIMIENTO);
            }





            if(blnFechaClave)
            {
                //Colocar la fecha de expiración de la clave el actual más el valor definido
                //en las configuraciones del sistema
                ConfiguracionSistema objConfiguracion = new ConfiguracionSistema();
                fecFechaUltimaClave_l = DateTime.Now.AddDays(objConfiguracion.DiasExpiracionPassword);

                // A reset moves the stored date 720 days back, so ExpiroContraseña reports expiry
                // once the last sign-in is at least the configured days after that date.
                if(blnResetClave)
                {
                    fecFechaUltimaClave_l = DateTime.Now.AddDays(-720);
                }

                SqlParameter pFECULTCLA = new SqlParameter("@FECULTCLA", SqlDbType.DateTime);
                pFECULTCLA.Value = fecFechaUltimaClave_l;
                sComando.Parameters.Add(pFECULTCLA);
            }

            objConexion.Open();

            SqlTransaction tranActualizarUsuario;
            tranActualizarUsuario = objConexion.BeginTransaction();
            sComando.Transaction = tranActualizarUsuario;
            
            try
            {
                sComando.ExecuteNonQuery();

                sComando.Parameters.Clear();
                // Same delete-then-insert of group links as in ActualizarPassword, inside the same
                // transaction as the user update.
                sComando.CommandText = "DELETE FROM SEG_USUARIOSGRUPOS WHERE CODUSU =" + intCodigo_l.ToString();
                sComando.CommandType = CommandType.Text;
                sComando.ExecuteNonQuery();

                if(arrGrupos_l != null)
                {
                    sComando.CommandText = "SEG_INSERTARUSUARIOGRUPO";
                    sComando.CommandType = CommandType.StoredProcedure;

                    sComando.Parameters.Clear();
                    SqlParameter pCodGruUsu = new SqlParameter("@CODGRUUSU", SqlDbType.Int, 4);
                    sComando.Parameters.Add(pCodGruUsu);
                    SqlParameter pCodUsu = new SqlParameter("@CODUSU", SqlDbType.Int, 4);
                    sComando.Parameters.Add(pCodUsu);

                    foreach(int codigoGrupo in arrGrupos_l)
                    {
                        sComando.Parameters["@CODUSU"].Value = intCodigo_l;
                        sComando.Parameters["@CODGRUUSU"].Value = codigoGrupo;
                        sComando.ExecuteNonQuery();
                    }
                }

                tranActualizarUsuario.Commit();
                objConexion.Close();

                // Runs only after the commit and close; the membership update opens a connection
                // of its own.
                if (blnActualizarMemberShip)
                {
                    UpdatePasswordMemberShip(blnResetClave);
                }

            }
            catch(Exception ex)
            {
                tranActualizarUsuario.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Almacena el usuario actual en membership
        /// </summary>
        public bool CreateUserMemberShip(bool UsuarioExt=false)
        {
            // Creates the membership account for this user with aspnet_Membership_CreateUser,
            // using a fresh salt and the hash of strPassword_l. Internal users get a generated
            // password first, while external users keep the one already set and use their email as
            // user name. It returns true when the procedure runs and lets every error propagate,
            // so it never returns false.
            try
            {
                BDAcceso con = new BDAcceso();
                SqlConnection objConexion = con.GetConnectionPVentas();
                // The salt is made before the password so both the hash and @PasswordSalt come
                // from the same value.
                string strSalt = GenerateSalt();

                // The generated password is 8 characters long with at least 1 non-alphanumeric
                // character when membership generation is configured, or an 8-digit number
                // otherwise. It replaces strPassword_l so the caller can deliver it.
                if (!UsuarioExt)
                {
                    strPassword_l = GenerarContrasena(8,1);
                }

                SqlCommand sComando = new SqlCommand("aspnet_Membership_CreateUser", objConexion);
                sComando.CommandType = CommandType.StoredProcedure;

                SqlParameter pApplicationName = new SqlParameter("@ApplicationName", SqlDbType.VarChar, 256);
                // Same application name as GetUserByEmail and UpdatePasswordMemberShip, so all
                // three work on the same membership application.
                pApplicationName.Value = "Seguridad";
                sComando.Parameters.Add(pApplicationName);


                SqlParameter pLoginUsu = new SqlParameter("@UserName", SqlDbType.VarChar, 256);
                // External accounts are named by mail, and internal ones by login.
                pLoginUsu.Value = UsuarioExt ? strEMail_l : strLogin_l;                
                sComando.Parameters.Add(pLoginUsu);


                SqlParameter pPassUsu = new SqlParameter("@Password", SqlDbType.VarChar, 128);
                // EncodePassword prefixes the password bytes with the decoded salt before hashing.
                pPassUsu.Value = EncodePassword(strPassword_l, strSalt);

                sComando.Parameters.Add(pPassUsu);

                SqlParameter pPasswordSalt = new SqlParameter("@PasswordSalt", SqlDbType.VarChar, 128);
                pPasswordSalt.Value = strSalt;                
                sComando.Parameters.Add(pPasswordSalt);


                // The mail is stored for every account, which is what GetUserByEmail later
                // searches.
                SqlParameter pEmailUsu = new SqlParameter("@Email", SqlDbType.VarChar, 256);
                pEmailUsu.Value = strEMail_l;                
                sComando.Parameters.Add(pEmailUsu);                

                SqlParameter pPasswordQuestion = new SqlParameter("@PasswordQuestion", SqlDbType.VarChar, 128);
                pPasswordQuestion.Value = string.Empty;                
                sComando.Parameters.Add(pPasswordQuestion);

                SqlParameter pPasswordAnswer = new SqlParameter("@PasswordAnswer", SqlDbType.VarChar, 128);
                pPasswordAnswer.Value = string.Empty;
                sComando.Parameters.Add(pPasswordAnswer);

                SqlParameter pIsApproved = new SqlParameter("@IsApproved", SqlDbType.Int);
                // The account is approved at creation.
                pIsApproved.Value = 1;
                sComando.Parameters.Add(pIsApproved);

                SqlParameter pCurrentTimeUtc = new SqlParameter("@CurrentTimeUtc", SqlDbType.DateTime);
                pCurrentTimeUtc.Value = DateTime.Now;
                sComando.Parameters.Add(pCurrentTimeUtc);

                SqlParameter pCreateDate = new SqlParameter("@CreateDate", SqlDbType.DateTime);
                pCreateDate.Value = DateTime.Now;
                sComando.Parameters.Add(pCreateDate);

                SqlParameter pPasswordFormat = new SqlParameter("@PasswordFormat", SqlDbType.Int);
                // Format 1 is the hashed format in ASP.NET Membership, marking the stored value as
                // a hash.
                pPasswordFormat.Value = 1;
                sComando.Parameters.Add(pPasswordFormat);

                SqlParameter pUserId = new SqlParameter("@UserId", SqlDbType.UniqueIdentifier);
                pUserId.Direction = ParameterDirection.Output;
                sComando.Parameters.Add(pUserId);

                objConexion.Open();
                sComando.ExecuteNonQuery();
                objConexion.Close();

                return true;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        

        /// <summary>
        /// Actualiza los datos asociados al USUBOX previamente seleccionado
        /// </summary>
        public void ActualizarBox()
        {
            // Calls the same procedure as Actualizar, but sends the stored state date and the
            // stored password. It sends no password date, changes no groups and does not update
            // membership, and its transaction holds only this one call.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_ACTUALIZARUSUARIO", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;
            
            SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            pCODUSU.Value = intCodigo_l;
            sComando.Parameters.Add(pCODUSU);
            
            SqlParameter pNOMUSU = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            pNOMUSU.Value = strNombres_l;
            sComando.Parameters.Add(pNOMUSU);
            
            SqlParameter pAPEUSU = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            pAPEUSU.Value = strApellidos_l;
            sComando.Parameters.Add(pAPEUSU);
            
            SqlParameter pCORELEUSU = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            pCORELEUSU.Value = strEMail_l;
            sComando.Parameters.Add(pCORELEUSU);
            
            SqlParameter pINDCLIESTACT = new SqlParameter("@INDCLIESTACT", SqlDbType.Bit);
            pINDCLIESTACT.Value = blnEstadoActivo_l;
            sComando.Parameters.Add(pINDCLIESTACT);
            
            SqlParameter pFECINDEST = new SqlParameter("@FECINDEST", SqlDbType.DateTime);
            // fecCambioEstado_l must hold a date SQL Server datetime accepts. An instance whose
            // value was never loaded still holds DateTime.MinValue.
            pFECINDEST.Value = fecCambioEstado_l;
            sComando.Parameters.Add(pFECINDEST);
            
            SqlParameter pLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            pLOGUSU.Value = strLogin_l;
            sComando.Parameters.Add(pLOGUSU);
            
            SqlParameter pPASUSU = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            // Unlike Actualizar, this sends the current password field.
            pPASUSU.Value = strPassword_l;
            sComando.Parameters.Add(pPASUSU);  
            
            if(strPais_l != string.Empty)
            {
                SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
                pCODPAI.Value = strPais_l;
                sComando.Parameters.Add(pCODPAI);
            }
            
            if(strRegional_l != string.Empty)
            {
                SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
                pCODREG.Value = strRegional_l;
                sComando.Parameters.Add(pCODREG);
            }
            
            SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            if(strOficina_l != "" && strOficina_l != null)
                pCODOFI.Value = strOficina_l;
            else
                pCODOFI.Value = DBNull.Value;
            sComando.Parameters.Add(pCODOFI);
            
            // Client 0 omits @CODCLI here as well.
            if(intCodigoCliente_l != 0)
            {
                SqlParameter pCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                pCODCLI.Value = intCodigoCliente_l;
                sComando.Parameters.Add(pCODCLI);
            }

            SqlParameter pCODIDEN = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            pCODIDEN.Value = strIdentificacion_l;
            sComando.Parameters.Add(pCODIDEN);
            SqlParameter pINDDIST = new SqlParameter("@INDDIST", SqlDbType.Bit);
            pINDDIST.Value = blnDistribuidor_l;
            sComando.Parameters.Add(pINDDIST);
            SqlParameter pTELUSU = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            pTELUSU.Value = strTelefono_l;
            sComando.Parameters.Add(pTELUSU);
            SqlParameter pTELMOVILUSU = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            pTELMOVILUSU.Value = strTelefonoMovil_l;
            sComando.Parameters.Add(pTELMOVILUSU);

            if (fecFechaNacimiento_l != DateTime.MinValue)
            {
                SqlParameter pFECNACIMIENTO = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
                pFECNACIMIENTO.Value = fecFechaNacimiento_l;
                sComando.Parameters.Add(pFECNACIMIENTO);
            }
            
            objConexion.Open();

            SqlTransaction tranActualizarUsuario;
            tranActualizarUsuario = objConexion.BeginTransaction();
            sComando.Transaction = tranActualizarUsuario;
            
            try
            {
                sComando.ExecuteNonQuery();                

                tranActualizarUsuario.Commit();
                objConexion.Close();
            }
            catch(Exception ex)
            {
                tranActualizarUsuario.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Elimina un usuario y los registros relacionado con el mismo
        /// </summary>
        /// <param name="intCodigoUsuario_p">CODUSU del usuario a eliminar</param>
        public void Eliminar(int intCodigoUsuario_p)
        {
            // Deletes by the code in the argument rather than intCodigo_l, and runs no transaction
            // of its own. The command text calls the procedure by name with the code appended; the
            // int renders as plain digits.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_ELIMINARUSUARIO " + intCodigoUsuario_p, objConexion);
            sComando.CommandType = CommandType.Text;

            objConexion.Open();
            sComando.ExecuteNonQuery();
            objConexion.Close();
        }

        /// <summary>
        /// Returns the rows that sp_GetUsuarioCedula gives for a document number, in a table named
        /// DatosUsuaruoxDocumento. Fill opens and closes the connection itself when it finds it
        /// closed, so no Open call is needed.
        /// </summary>
        public static DataSet getDatosPorCedula(string strCedula)
        {

            try
            {
                BDAcceso CCCDB = new BDAcceso();
                SqlConnection MysqlConexion = CCCDB.GetConnectionPVentas();
                SqlCommand mySqlComando = new SqlCommand("sp_GetUsuarioCedula", MysqlConexion);
                mySqlComando.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.VarChar, 20, strCedula, false));
                mySqlComando.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter Adapter = new SqlDataAdapter(mySqlComando);

                DataSet RESPU = new DataSet();
                Adapter.Fill(RESPU, "DatosUsuaruoxDocumento");


                return RESPU;
            }
           
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace.
                throw;
            }

        }

        /// <summary>
        /// Same lookup keyed by phone through sp_GetUsuarioCelular, returned in a table named
        /// DatosUsuaruoxCelular.
        /// </summary>
        public static DataSet getDatosPorCelular(string strCelular)
        {

            try
            {
                BDAcceso CCCDB = new BDAcceso();
                SqlConnection MysqlConexion = CCCDB.GetConnectionPVentas();
                SqlCommand mySqlComando = new SqlCommand("sp_GetUsuarioCelular", MysqlConexion);
                mySqlComando.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 20, strCelular, false));
                mySqlComando.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter Adapter = new SqlDataAdapter(mySqlComando);

                DataSet RESPU = new DataSet();
                Adapter.Fill(RESPU, "DatosUsuaruoxCelular");


                return RESPU;
            }
           
            catch (Exception ex)
            {
                throw;
            }

        }

        /// <summary>
        /// Verifica si un usuario puede autenticarce en el sistema con el login y contraseña suministrado
        /// </summary>
        /// <param name="strLogin_p">Login del usuario</param>
        /// <param name="strPassword_p">Password del usuario</param>
        /// <returns>Retorna True si el usuario puede entrar y False si no puede accesar al sistema</returns>
        public bool AutenticacionValida(string strLogin_p, string strPassword_p)
        {
            // Checks the credentials with Membership first, with the text as given and then as an
            // email resolved to a user name. Only after that does sp_UserLogin map the user name
            // to CODUSU, with an empty password, and TraerDatosUsuario reload this instance with
            // groups. It returns false when Membership rejects both tries or the procedure returns
            // no code.
            if (!AutenticacionMembership(strLogin_p, strPassword_p))
            {
                //Busca el username del memberShip por email
                strLogin_p = GetUserByEmail(strLogin_p);
                // strLogin_p now holds the user name found for that email, or an empty string when
                // zero or several accounts match.
                if (!AutenticacionMembership(strLogin_p, strPassword_p))
                {
                    return false;
                }
            }

            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("sp_UserLogin", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;

            SqlParameter pLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            // After a success through the email path, this is the membership user name, not what
            // the caller typed.
            pLOGUSU.Value = strLogin_p;
            sComando.Parameters.Add(pLOGUSU);

            SqlParameter pPASUSU = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 20);
            pPASUSU.Value = string.Empty;
            sComando.Parameters.Add(pPASUSU);

            SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            pCODUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODUSU);
            
            // A timeout of 0 lets the command wait without a limit.
            sComando.CommandTimeout = 0;
            objConexion.Open();
            sComando.ExecuteNonQuery();
            objConexion.Close();

            if(pCODUSU.Value != null && pCODUSU.Value != DBNull.Value)
            {
                // Reloading overwrites most fields, but outputs that come back null leave earlier
                // values in place.
                TraerDatosUsuario(int.Parse(pCODUSU.Value.ToString()), true);

                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Signs in without Membership. sp_UserLogin receives the login, the password and the
        /// external-user flag, and any returned code reloads this instance with groups.
        /// </summary>
        public bool AutenticacionValida(string strLogin_p, string strPassword_p, bool blnUsuarioExterno_p)
        {
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("sp_UserLogin", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;

            SqlParameter pLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            pLOGUSU.Value = strLogin_p;
            sComando.Parameters.Add(pLOGUSU);

            // The parameter size is 20, so a longer password is cut to its first 20 characters
            // when sent.
            SqlParameter pPASUSU = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 20);
            pPASUSU.Value = strPassword_p;
            sComando.Parameters.Add(pPASUSU);

            SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            pCODUSU.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(pCODUSU);

            SqlParameter pUSUEXT = new SqlParameter("@BUSCA_USUEXT", SqlDbType.Bit);
            pUSUEXT.Value = blnUsuarioExterno_p;
            sComando.Parameters.Add(pUSUEXT);

            sComando.CommandTimeout = 0;
            objConexion.Open();
            sComando.ExecuteNonQuery();
            objConexion.Close();

            if (pCODUSU.Value != null && pCODUSU.Value != DBNull.Value)
            {
                TraerDatosUsuario(int.Parse(pCODUSU.Value.ToString()), true);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Retorna un valor booleano que indica si el login del usuario esta disponible
        /// </summary>
        /// <param name="strLogUsu">Login del usuario a buscar</param>
        /// <returns>True si el login no esta asignado a ningún otro usuario</returns>
        public bool LogUsuDisponible(string strLogUsu)
        {
            // SEG_VERIFICALOGUSU returns a scalar. Exactly 1 means the login is taken and gives
            // false. Any other value gives true, including no row, because Convert.ToInt32 turns
            // null into 0.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_VERIFICALOGUSU", objConexion);

            sComando.CommandType = CommandType.StoredProcedure;

            SqlParameter pLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.VarChar, 100);
            pLOGUSU.Value = strLogUsu;
            sComando.Parameters.Add(pLOGUSU);

            try
            {
                objConexion.Open();
                int intRetorno = Convert.ToInt32(sComando.ExecuteScalar());
                objConexion.Close();

                if(intRetorno == 1)
                {
                    return false;
                }

                return true;
            }
            catch(Exception ex)
            {
                throw ex;                
            }
        }

        /// <summary>
        /// Retorna un DataSet con la lista de todos los usuarios rental
        /// </summary>        
        /// <returns>Dataset con la lista de usuarios</returns>
        public DataSet TraerListadoUsuarios(string strPais_p = "", string strRegion_p = "", string strOficina_p = "", 
                                            string strNombre_p = "", string strApellido_p = "", string strlogUsuario_p = "", 
                                            int intSuite_p = -1, string strTelefono_p="", bool blnUsuariosExternos_p=false)
        {
            // Builds a text call of SP_GETUSUARIOS whose first argument is a literal page name.
            // External searches pass all nine filters. Otherwise only country, region, office and
            // name appear in the text, so the other parameters added below have no effect on the
            // call.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlDataAdapter cmdAdapter;
            if (blnUsuariosExternos_p)
                cmdAdapter = new SqlDataAdapter("SP_GETUSUARIOS 'SuiteEditarDatosUsuario.aspx',@CODPAI,@CODREG,@CODOFI,@NOMUSU,@APEUSU,@LOGUSU,@SUITE,@TELUSU,@INDEXT", objConexion);
            else
                cmdAdapter = new SqlDataAdapter("SP_GETUSUARIOS 'EditarDatosUsuario.aspx',@CODPAI,@CODREG,@CODOFI,@NOMUSU", objConexion);

            // Null filters become empty strings. The defaults are empty strings, -1 for the suite
            // and false for the external flag.
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@CODPAI", strPais_p ?? string.Empty);
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@CODREG", strRegion_p ?? string.Empty);
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@CODOFI", strOficina_p ?? string.Empty);
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@NOMUSU", strNombre_p ?? string.Empty);
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@APEUSU", strApellido_p ?? string.Empty);
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@LOGUSU", strlogUsuario_p ?? string.Empty);
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@SUITE", intSuite_p);
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@TELUSU", strTelefono_p ?? string.Empty);
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@INDEXT", blnUsuariosExternos_p);

            DataSet resultadoBusqueda = new DataSet();
            // Fill opens and closes the connection itself.
            cmdAdapter.Fill(resultadoBusqueda, "SEG_USUARIOS");

            return resultadoBusqueda;
        }

        /// <summary>
        /// Lists distributors for a country, region and office through
        /// SEG_GETUSUARIOSDISTRIBUIDORREGION, in a table named SEG_USUARIOSDISTRIBUIDOR.
        /// </summary>
        public DataSet TraerListadoUsuarioDistribuidor(string strPais_p, string strRegion_p, string strOficina_p)
        {
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_GETUSUARIOSDISTRIBUIDORREGION", objConexion);

            try
            {
                sComando.CommandType = CommandType.StoredProcedure;
                SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 6);
                pCODPAI.Value = strPais_p;
                sComando.Parameters.Add(pCODPAI);
                SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
                pCODREG.Value = strRegion_p;
                sComando.Parameters.Add(pCODREG);
                SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
                pCODOFI.Value = strOficina_p;
                sComando.Parameters.Add(pCODOFI);

                SqlDataAdapter cmdAdapter = new SqlDataAdapter(sComando);
                DataSet resultadoBusqueda = new DataSet();
                cmdAdapter.Fill(resultadoBusqueda, "SEG_USUARIOSDISTRIBUIDOR");
                return resultadoBusqueda;
            }
            catch (Exception ex) 
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the profile data of one user from get_DATOS_SEG_USUARIOS.
        /// </summary>
        public DataSet TraerDatosUsuarioPerfil(int intCodusu)
        {
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("get_DATOS_SEG_USUARIOS", objConexion);

            try
            {
                sComando.CommandType = CommandType.StoredProcedure;
                SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                pCODUSU.Value = intCodusu;
                sComando.Parameters.Add(pCODUSU);
                               
                SqlDataAdapter cmdAdapter = new SqlDataAdapter(sComando);
                DataSet resultadoBusqueda = new DataSet();
                // The table name contains a question mark, so callers that look the table up by
                // name must use this exact text.
                cmdAdapter.Fill(resultadoBusqueda, "SEG?DATOSUSUARIO");
                return resultadoBusqueda;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Distributor search through SEG_GETUSUARIOSDISTRIBUIDOR. A start date in the year twenty
        /// years before the current one, or an end date in the year twenty years after it, means
        /// that bound is not set, and its parameter is left out.
        /// </summary>
        public DataSet TraerListadoUsuarioDistribuidor(int intUsuario_p, string strOficina_p, string strRegion_p,
            DateTime datFechaInicial_p, DateTime datFechaFinal_p, string strNombreDistribuidor_p, string strIdentificacion_p)
        {
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_GETUSUARIOSDISTRIBUIDOR", objConexion);

            try
            {
                sComando.CommandType = CommandType.StoredProcedure;
                SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                pCODUSU.Value = intUsuario_p;
                sComando.Parameters.Add(pCODUSU);
                SqlParameter pCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
                pCODOFI.Value = strOficina_p;
                sComando.Parameters.Add(pCODOFI);
                SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
                pCODREG.Value = strRegion_p;
                sComando.Parameters.Add(pCODREG);
                // Example: with the clock in year Y, any start date in year Y-20 is treated as no
                // lower bound, while a date in Y-19 is sent.
                if (datFechaInicial_p.Year != (DateTime.Now.AddYears(-20)).Year)
                {
                    // SmallDateTime keeps only whole minutes and covers a narrower range than
                    // DateTime, so seconds are dropped and dates outside its range fail.
                    SqlParameter pFECHHINGINICIAL = new SqlParameter("@FECHHINGINICIAL", SqlDbType.SmallDateTime);
                    pFECHHINGINICIAL.Value = datFechaInicial_p;
                    sComando.Parameters.Add(pFECHHINGINICIAL);
                }
                if (datFechaFinal_p.Year != (DateTime.Now.AddYears(20)).Year)
                {
                    SqlParameter pFECHHINGFINAL = new SqlParameter("@FECHHINGFINAL", SqlDbType.SmallDateTime);
                    pFECHHINGFINAL.Value = datFechaFinal_p;
                    sComando.Parameters.Add(pFECHHINGFINAL);
                }
                SqlParameter pNOMBREDISTRIBUIDOR = new SqlParameter("@NOMBREDISTRIBUIDOR", SqlDbType.NVarChar, 100);
                pNOMBREDISTRIBUIDOR.Value = strNombreDistribuidor_p;
                sComando.Parameters.Add(pNOMBREDISTRIBUIDOR);
                SqlParameter pIDEN = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
                pIDEN.Value = strIdentificacion_p;
                sComando.Parameters.Add(pIDEN);                

                SqlDataAdapter cmdAdapter = new SqlDataAdapter(sComando);
                DataSet resultadoBusqueda = new DataSet();
                cmdAdapter.Fill(resultadoBusqueda, "SEG_USUARIOSDISTRIBUIDOR");


                

                return resultadoBusqueda;
            }
            catch (Exception ex)
            {
                throw;
            }
        }


        /// <summary>
        /// Lists users of a country and region through SEG_GETUSUARIOSREGION.
        /// </summary>
        public static DataSet TraerListadoUsuarios(string strPais_p, string strRegion_p)
        {
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_GETUSUARIOSREGION", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;
            SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            pCODPAI.Value = strPais_p;
            sComando.Parameters.Add(pCODPAI);
            SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            pCODREG.Value = strRegion_p;
            sComando.Parameters.Add(pCODREG);

            SqlDataAdapter cmdAdapter = new SqlDataAdapter(sComando);
            DataSet resultadoBusqueda = new DataSet();
            cmdAdapter.Fill(resultadoBusqueda, "SEG_USUARIOS");

            return resultadoBusqueda;
        }

        public static DataSet TraerListadoUsuarios(string strPais_p, string strRegion_p, bool blnCorpotarativo_p)
        {
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_GETUSUARIOSREGIONCORPORATIVO", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;
            SqlParameter pCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            pCODPAI.Value = strPais_p;
            sComando.Parameters.Add(pCODPAI);
            SqlParameter pCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            pCODREG.Value = strRegion_p;
            sComando.Parameters.Add(pCODREG);
            SqlParameter pCORP = new SqlParameter("@CORP", SqlDbType.Bit);
            pCORP.Value = blnCorpotarativo_p;
            sComando.Parameters.Add(pCORP);

            SqlDataAdapter cmdAdapter = new SqlDataAdapter(sComando);
            DataSet resultadoBusqueda = new DataSet();
            cmdAdapter.Fill(resultadoBusqueda, "SEG_USUARIOS");
            return resultadoBusqueda;
        }

        /// <summary>
        /// Returns the delegated users of a login through ENV_GETUSUARIODELEGADO; the login is
        /// capped at 70 characters.
        /// </summary>
        public static DataSet TraerUsuariosDelegado(string strLogUsuario)
        {
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("ENV_GETUSUARIODELEGADO", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;
            SqlParameter pLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 70);
            pLOGUSU.Value = strLogUsuario;
            sComando.Parameters.Add(pLOGUSU);

            SqlDataAdapter cmdAdapter = new SqlDataAdapter(sComando);
            DataSet resultadoBusqueda = new DataSet();
            cmdAdapter.Fill(resultadoBusqueda, "SEG_USUARIODELEGADO");
            return resultadoBusqueda;
        }

        /// <summary>
        /// Lists super users through ENV_GETSUPERUSUARIOS, without any filter.
        /// </summary>
        public static DataSet TraerListadoSuperUsuarios()
        {
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("ENV_GETSUPERUSUARIOS", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;

            SqlDataAdapter cmdAdapter = new SqlDataAdapter(sComando);
            DataSet resultadoBusqueda = new DataSet();
            cmdAdapter.Fill(resultadoBusqueda, "SEG_SUPERUSUARIOS");
            return resultadoBusqueda;
        }
        
        /// <summary>
        /// Lists the box clients through CLI_GETLISTALCLIENTEBOX, in a table named after the
        /// procedure.
        /// </summary>
        public static DataSet TraerListadoUsuariosBox()
        {
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("CLI_GETLISTALCLIENTEBOX", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;

            SqlDataAdapter cmdAdapter = new SqlDataAdapter(sComando);
            DataSet resultadoBusqueda = new DataSet();
            cmdAdapter.Fill(resultadoBusqueda, "CLI_GETLISTALCLIENTEBOX");
            return resultadoBusqueda;
        }        

        /// <summary>
        /// Verifica si el usuario es responsable de una zona
        /// </summary>
        /// <param name="intZona_p">Código de la zona</param>
        /// <returns>True si es el responsable</returns>
        private bool EsResponsableZona(int intZona_p)
        {
            return false;
        }

        /// <summary>
        /// Indica si el usuario tiene acceso a la pagina especificada
        /// </summary>
        /// <param name="intCodigoPagina_p">Código de la página, CODOPC</param>
        /// <returns>True si tiene acceso</returns>
        public bool AccesoPermitido(int intCodigoPagina_p)
        {
            // Checks the loaded user against page code CODOPC through SEG_ACCESOPERMITIDO. The
            // output is text parsed as an integer: "1" gives true and any other number gives
            // false. A null output becomes an empty string, which makes int.Parse throw
            // FormatException.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SEG_ACCESOPERMITIDO", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int, 4);
            pCODUSU.Value = intCodigo_l;
            sComando.Parameters.Add(pCODUSU);

            SqlParameter pCODOPC = new SqlParameter("@CODOPC", SqlDbType.Int, 4);
            pCODOPC.Value = intCodigoPagina_p;
            sComando.Parameters.Add(pCODOPC);

            SqlParameter vACCESO = new SqlParameter("@ACCESO", SqlDbType.NVarChar, 100);
            vACCESO.Direction = ParameterDirection.Output;
            sComando.Parameters.Add(vACCESO);

            objConexion.Open();
            sComando.ExecuteNonQuery();
            objConexion.Close();

            return (int.Parse(vACCESO.Value.ToString()) == 1);
        }

        /// <summary>
        /// Termina la conexión del usuario con el sistema
        /// </summary>
        public void Logout()
        {
            // Calls SP_USERLOGOUT with intCodigo_l; on an unloaded instance that code is 0.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("SP_USERLOGOUT", objConexion);
            sComando.CommandType = CommandType.StoredProcedure;

            SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int, 4);
            pCODUSU.Value = intCodigo_l;
            sComando.Parameters.Add(pCODUSU);

            objConexion.Open();
            sComando.ExecuteNonQuery();
            objConexion.Close();
        }

        /// <summary>
        /// Recuerda las credenciales del usuario cuando olvida su password
        /// </summary>
        /// <param name="strLOGUSU_p"></param>
        /// <returns></returns>
        public DataSet RecordarContrasena(string strLOGUSU_p="", string strCORELEUSU_p="")
        {
            // Text call of SEG_RECORDAR_CONTRASENA with login and mail. Either may be empty, and
            // null becomes empty. The result comes back in a table named SEG_USUARIOS.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();

            SqlDataAdapter cmdAdapter = new SqlDataAdapter("SEG_RECORDAR_CONTRASENA @LOGUSU,@CORELEUSU", objConexion);
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@LOGUSU", strLOGUSU_p ?? string.Empty);
            cmdAdapter.SelectCommand.Parameters.AddWithValue("@CORELEUSU", strCORELEUSU_p ?? string.Empty);
            DataSet resultadoBusqueda = new DataSet();
            cmdAdapter.Fill(resultadoBusqueda, "SEG_USUARIOS");

            return resultadoBusqueda;
        }

        public string UltimoTokenContrasena()
        {


            try
            {
                BDAcceso CCCDB = new BDAcceso();
                SqlConnection MysqlConexion = CCCDB.GetConnectionPVentas();
                // Looks up the token time for the current EMail through
                // aspnet_tokenPasswordTiempo.
                SqlCommand mySqlComando = new SqlCommand("aspnet_tokenPasswordTiempo", MysqlConexion);
                mySqlComando.CommandType = CommandType.StoredProcedure;

                SqlParameter pEMAIL = new SqlParameter("@EMAIL", SqlDbType.VarChar, 200);
                pEMAIL.Value = EMail;
                mySqlComando.Parameters.Add(pEMAIL);

                MysqlConexion.Open();
                // The procedure runs here once, and Fill below runs it a second time on the same
                // open connection. Fill leaves an already open connection open, so Close follows
                // it.
                mySqlComando.ExecuteNonQuery();

                SqlDataAdapter Adapter = new SqlDataAdapter(mySqlComando);



                DataSet RESPU = new DataSet();
                Adapter.Fill(RESPU, "GETTIMETOKEN");
                MysqlConexion.Close();

                // Reads TIMETOKEN from the first row; an empty result throws
                // IndexOutOfRangeException.
                return RESPU.Tables[0].Rows[0]["TIMETOKEN"].ToString();
            }
            catch(Exception ex)
            {
                throw ex;
            }
   
        }

        /// <summary>
        /// Realiza la validación segura de la nueva contraseña del usuario
        /// </summary>
        /// <param name="pintUsuario"></param>
        /// <param name="pstrClaveAnterior"></param>
        /// <param name="pstrClaveNueva"></param>
        /// <param name="pstrConfirmacionClave"></param>
        /// <param name="pstrMensaje"></param>
        /// <returns></returns>
        public bool blnValidarClave(int pintUsuario, string pstrClaveAnterior, string pstrClaveNueva, string pstrConfirmacionClave, ref string pstrMensaje)
        {
            // Runs the checks in order and stops at the first failure, writing its message into
            // pstrMensaje. The old-password and confirmation checks run only for a user code above
            // 0 and non-empty arguments. The repetition, sequence and pattern checks always run on
            // the new password.
            string strNvaExprReg;

            // The user is loaded again from the database, so the check uses the stored PASUSU
            // rather than this instance's fields.
            Usuario user = new Usuario(pintUsuario);
            if ((pstrClaveAnterior != string.Empty) && (pstrClaveAnterior != user.Password) && (pintUsuario > 0))
            {
                pstrMensaje = user.Nombres + " " + user.Apellidos + " la contraseña actual no es válida.";
                return false;
            }

            if ((pstrConfirmacionClave != string.Empty) && (pstrClaveNueva != pstrConfirmacionClave) && (pintUsuario > 0))
            {
                pstrMensaje = user.Nombres + " " + user.Apellidos + " la nueva contraseña actual no coincide con la confirmación.";
                return false;
            }

            // i runs from 0 to Length-3, so each step sees a window of three characters. Example:
            // "ab123cd9" stops at i 2 because 1, 2, 3 ascend, and "aab12345" stops at i 0 because
            // 'a' repeats.
            for (int i = 0; i < pstrClaveNueva.Length - 2; i++)
            {
                var caracter_1 = pstrClaveNueva.Substring(i, 1);
                var caracter_2 = pstrClaveNueva.Substring(i + 1, 1);
                var caracter_3 = pstrClaveNueva.Substring(i + 2, 1);

                // Only the first two characters of each window are compared for repetition.
                if (caracter_1 == caracter_2)
                {
                    pstrMensaje = "La clave no puede tener caracteres repetidos continuos.";
                    return false;
                }
                if (IsNumeric(caracter_1) && IsNumeric(caracter_2) && IsNumeric(caracter_3))
                {
                    // Only ascending runs match: 7, 8, 9 fails, while 9, 8, 7 or 1, 3, 5 pass.
                    if ((Convert.ToInt32(caracter_1) == (Convert.ToInt32(caracter_2) - 1)) && ((Convert.ToInt32(caracter_2) - 1) == (Convert.ToInt32(caracter_3) - 2)))
                    {
                        pstrMensaje = "La clave no puede tener numeros consecutivos.";
                        return false;
                    }
                }
            }
            // Requires 8 to 12 letters or digits that are neither all digits nor all letters.
            // Example: "a1b2c3d4" passes; "12345678" and "abcdefgh" fail, and so does "abc-1234"
            // because of the hyphen.
            strNvaExprReg = @"(?!^[0-9]*$)(?!^[a-zA-Z]*$)^([a-zA-Z0-9]{8,12})$";

            if (!System.Text.RegularExpressions.Regex.Match(pstrClaveNueva, strNvaExprReg, System.Text.RegularExpressions.RegexOptions.IgnoreCase).Success)
            {
                pstrMensaje = "Clave incorrecta debe tener entre 8 y 12 caracteres." + System.Environment.NewLine;
                pstrMensaje = pstrMensaje + "Debe tener al menos un caracter alfabetico.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validar si la cadena es numero
        /// </summary>
        /// <param name="stringToTest"></param>
        /// <returns></returns>
        public static bool IsNumeric(string stringToTest)
        {
            // Called here on single characters, so it returns true for '0' to '9'.
            int result;
            if (int.TryParse(stringToTest, out result))
                return true;
            return false;
        }

        public static int ObtenerCodUsuByReferenceSale(int pReferenceSale)
        {
            // Returns CODUSU only when the procedure yields exactly one row; no row or several
            // rows give 0.
            int CodUsu = 0;
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlDataAdapter cmdAdapter = new SqlDataAdapter("ENV_GET_USUARIO_CODCONADIBOX", objConexion);
            cmdAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            cmdAdapter.SelectCommand.Parameters.Add(BDAcceso.getSqlParameter("REFERENCESALE", SqlDbType.Int, 10, pReferenceSale.ToString(), false));
            DataSet dsResult = new DataSet();
            cmdAdapter.Fill(dsResult, "ENV_GET_USUARIO_CODCONADIBOX");
            if (dsResult.Tables[0].Rows.Count > 0)
                if (dsResult.Tables[0].Rows.Count == 1)
                    CodUsu = Convert.ToInt32(dsResult.Tables[0].Rows[0]["CODUSU"].ToString());
            return CodUsu;
        }

        public bool blnValidarClaveAPP(string strCorreo, string strToken, string strNuevaClave, string strConfirmacionClave, ref string pstrMensaje)
        {
            // Checks a token sign-in and the pattern of the new password. The token is checked as
            // a password through the two-argument AutenticacionValida on a new instance, so this
            // instance is not reloaded. Messages go into the strMensaje field and are read through
            // Mensaje.
            Usuario ClassUsuario = new Usuario();

            string strNvaExprReg;


            if(!ClassUsuario.AutenticacionValida(strCorreo, strToken))
            {
                strMensaje = strCorreo + " la contraseña actual no es válida.";
                return false;
            }

            // Same rule as blnValidarClave but starting at 6 characters, so "ab12cd" passes here.
            strNvaExprReg = @"(?!^[0-9]*$)(?!^[a-zA-Z]*$)^([a-zA-Z0-9]{6,12})$";

            if (!System.Text.RegularExpressions.Regex.Match(strNuevaClave, strNvaExprReg, System.Text.RegularExpressions.RegexOptions.IgnoreCase).Success)
            {
                strMensaje = "Clave incorrecta debe tener entre 6 y 12 caracteres." + System.Environment.NewLine;
                strMensaje += "Debe tener al menos un carácter alfabético";
                return false;
            }

            return true;
        }


        /// <summary>
        /// Actualiza los campos Nombre, Apellido, Correo, Telefono e Imagen asociados al usuario del perfil administrativo en la BD.
        /// </summary>
        /// <param name="intCodusu">Codigo del usuario del perfil administrativo (CODUSU)</param>
        /// <param name="strNombre">Nombre del usuario del perfil administrativo (NOMUSU)</param>
        /// <param name="strApellido">Apelldio del usuario del perfil administrativo (APEUSU)</param>
        /// <param name="strCorreo">Correo del usuario del perfil administrativo (CORELEUSU)</param>
        /// <param name="strTelefono">Telefono del usuario del perfil administrativo (TELEFONO)</param>
        /// <param name="strImagen">Imagen del perfil del usuario del perfil administrativo (IMAGEN)</param>
        public static void ActualizarPerfilUsuario(int intCodusu, string strNombre, string strApellido, string strCorreo, string strTelefono, string strImagen, string strDocumento)
        {
            // Updates profile data by code in its own transaction, without using instance fields.
            // The image parameter is added only when a Base64 string is given, so a null image
            // sends no @IMAGE value.
            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("set_ACTUALIZAR_DATOS_SEG_USUARIOS", objConexion);
            SqlTransaction tranActualizarUsuarioD = null;

            try
            {
                sComando.CommandType = CommandType.StoredProcedure;
                SqlParameter pCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                pCODUSU.Value = intCodusu;
                sComando.Parameters.Add(pCODUSU);
                SqlParameter pNOMUSU = new SqlParameter("@NOMUSU", SqlDbType.VarChar, 50);
                pNOMUSU.Value = strNombre;
                sComando.Parameters.Add(pNOMUSU);
                SqlParameter pAPEUSU = new SqlParameter("@APEUSU", SqlDbType.VarChar, 50);
                pAPEUSU.Value = strApellido;
                sComando.Parameters.Add(pAPEUSU);
                SqlParameter pCORREO = new SqlParameter("@CORREO", SqlDbType.VarChar, 250);
                pCORREO.Value = strCorreo;
                sComando.Parameters.Add(pCORREO);
                SqlParameter pTELEFO = new SqlParameter("@TELEFO", SqlDbType.VarChar, 250);
                pTELEFO.Value = strTelefono;
                sComando.Parameters.Add(pTELEFO);
                if (strImagen != null)
                {
                    SqlParameter pIMAGE = new SqlParameter("@IMAGE", SqlDbType.Image);
                    // Decoding happens before the connection opens; text that is not valid Base64
                    // throws FormatException.
                    pIMAGE.Value = Base64ToBytes(strImagen);
                    sComando.Parameters.Add(pIMAGE);
                }
                SqlParameter pDOCUMENTO = new SqlParameter("@DOCUMENTO", SqlDbType.VarChar, 10);
                pDOCUMENTO.Value = strDocumento;
                sComando.Parameters.Add(pDOCUMENTO);
                objConexion.Open();

                tranActualizarUsuarioD = objConexion.BeginTransaction();
                sComando.Transaction = tranActualizarUsuarioD;

                sComando.ExecuteNonQuery();
                tranActualizarUsuarioD.Commit();
                objConexion.Close();
            }
            catch (Exception ex)
            {
                tranActualizarUsuarioD.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Convierte una cadena Base64 a un Bitmap para alamcenar en la BD
        /// </summary>
        /// <param name="base64String">Cadena en Base64</param>
        /// <returns>Retorna la array de byte (Bitmap) a partir de de Base64 </returns>
        private static byte[] Base64ToBytes(string base64String)
        {
            // Convert.FromBase64String throws FormatException on text that is not valid Base64.
            return Convert.FromBase64String(base64String);
        }

        public string GetUserByEmail(string strCORELEUSU_p)
        {
            // Asks aspnet_Membership_GetUserByEmail in the "Seguridad" application for the user
            // name of a mail address. It returns the name only when exactly one row comes back,
            // and an empty string for none or several.
            string strUserName = string.Empty;

            BDAcceso con = new BDAcceso();
            SqlConnection objConexion = con.GetConnectionPVentas();
            SqlCommand sComando = new SqlCommand("aspnet_Membership_GetUserByEmail", objConexion);


            sComando.CommandType = CommandType.StoredProcedure;

            SqlParameter pApplicationName = new SqlParameter("@ApplicationName", SqlDbType.VarChar, 256);
            pApplicationName.Value = "Seguridad";
            sComando.Parameters.Add(pApplicationName);             
            
            SqlParameter pEmailUsu = new SqlParameter("@Email", SqlDbType.VarChar, 256);
            pEmailUsu.Value = strCORELEUSU_p;
            sComando.Parameters.Add(pEmailUsu);


          
            SqlDataAdapter Adapter = new SqlDataAdapter(sComando);            

            DataSet RESPU = new DataSet();
            Adapter.Fill(RESPU, "email");

            if (RESPU.Tables[0].Rows.Count > 0)
            {
                if (RESPU.Tables[0].Rows.Count == 1)
                {         
                    strUserName = RESPU.Tables[0].Rows[0]["UserName"].ToString();
                }
            }

            return strUserName;
        }

        public DataSet getDatosUsuario(string strEmail)
        {

            // Returns the rows of get_SEG_DATOSUSUARIOS for a mail address, in a table named
            // SEG_USUARIO.
            try
            {
                BDAcceso CCCDB = new BDAcceso();
                SqlConnection MysqlConexion = CCCDB.GetConnectionPVentas();
                SqlCommand mySqlComando = new SqlCommand("get_SEG_DATOSUSUARIOS", MysqlConexion);
                mySqlComando.Parameters.Add(BDAcceso.getSqlParameter("COREUSU", SqlDbType.VarChar, 100, strEmail, false));
                mySqlComando.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter Adapter = new SqlDataAdapter(mySqlComando);

                DataSet RESPU = new DataSet();
                Adapter.Fill(RESPU, "SEG_USUARIO");


                return RESPU;
            }

            catch (Exception ex)
            {
                throw;
            }

        }

        protected bool AutenticacionMembership(string strLogin_p, string strPassword_p)
        {
            // Delegates to Membership.ValidateUser, which uses the provider configured for the web
            // application; exceptions propagate to the caller.
            try
            {
                //Return true if Password Match
                if (Membership.ValidateUser(strLogin_p, strPassword_p)) 
                {
                    return true;
                }
                else
                {
                    //if not one user found return invalid(false) credentials
                    return false;
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        public string UpdatePasswordMemberShip(bool reset)
        {
            // Stores a new membership password for strLogin_l and then unlocks the account, on one
            // open connection and without a transaction, so the password can be set while the
            // unlock fails. It returns the plain password so the caller can deliver it.
            try
            {
                BDAcceso con = new BDAcceso();
                SqlConnection objConexion = con.GetConnectionPVentas();

                //SecureGeneratedHash
                string strSalt = GenerateSalt();

                // Both settings are parsed even when reset is false, so they must exist as
                // integers for every call.
                int intConfigLongClave = int.Parse(ConfigurationManager.AppSettings["LongitudCalve"]);
                int intConfigNmeroCaracteresNoNonAlphanumericos = int.Parse(ConfigurationManager.AppSettings["NmeroCaracteresNoNonAlphanumericos"]);

                SqlCommand sComando = new SqlCommand("aspnet_Membership_SetPassword", objConexion);                
                //Si es forzar el cambio de contraseña
                if (reset)
                {
                    //Genera una Nueva Contraseña Aleatorio
                    strPassword_l = GenerarContrasena(intConfigLongClave, intConfigNmeroCaracteresNoNonAlphanumericos);
                }
                
                sComando.CommandType = CommandType.StoredProcedure;

                SqlParameter pApplicationName = new SqlParameter("@ApplicationName", SqlDbType.VarChar, 256);
                pApplicationName.Value = "Seguridad";
                sComando.Parameters.Add(pApplicationName);                

                SqlParameter pLoginUsu = new SqlParameter("@UserName", SqlDbType.VarChar, 256);
                pLoginUsu.Value = strLogin_l;
                sComando.Parameters.Add(pLoginUsu);


                SqlParameter pPassUsu = new SqlParameter("@NewPassword", SqlDbType.VarChar, 128);
                // A new salt is made on every call, so the stored hash changes even when the
                // password stays the same.
                pPassUsu.Value = EncodePassword(strPassword_l, strSalt);
                sComando.Parameters.Add(pPassUsu);

                SqlParameter pPasswordSalt = new SqlParameter("@PasswordSalt", SqlDbType.VarChar, 128);
                pPasswordSalt.Value = strSalt;
                sComando.Parameters.Add(pPasswordSalt);


                SqlParameter pCurrentTimeUtc = new SqlParameter("@CurrentTimeUtc", SqlDbType.DateTime);
                pCurrentTimeUtc.Value = DateTime.Now;
                sComando.Parameters.Add(pCurrentTimeUtc);

                SqlParameter pPasswordFormat = new SqlParameter("@PasswordFormat", SqlDbType.Int);
                pPasswordFormat.Value = 1;
                sComando.Parameters.Add(pPasswordFormat);

                objConexion.Open();
                sComando.ExecuteNonQuery();


                //Desbloquear el usuario
                SqlCommand sComando_UnlockUser = new SqlCommand("aspnet_Membership_UnlockUser", objConexion);
                // New parameter objects are needed because a SqlParameter can belong to only one
                // command's collection at a time.
                sComando_UnlockUser.CommandType = CommandType.StoredProcedure;

                pApplicationName = new SqlParameter("@ApplicationName", SqlDbType.VarChar, 256);
                pApplicationName.Value = "Seguridad";
                sComando_UnlockUser.Parameters.Add(pApplicationName);

                pLoginUsu = new SqlParameter("@UserName", SqlDbType.VarChar, 256);
                pLoginUsu.Value = strLogin_l;
                sComando_UnlockUser.Parameters.Add(pLoginUsu);
   
                sComando_UnlockUser.ExecuteNonQuery();
                objConexion.Close();

                return strPassword_l;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static string EncodePassword(string pass, string salt)
        {
            // Hashes the salt bytes followed by the UTF-16 bytes of the password with SHA1 and
            // returns the result as Base64. Example: a 16-byte salt and "abc" (6 bytes) make a
            // 22-byte input and a 20-byte digest, which is 28 characters in Base64. The
            // salt-then-password order must stay fixed, or hashes already stored stop matching.
            byte[] bytes = Encoding.Unicode.GetBytes(pass);
            // The salt must be valid Base64, as GenerateSalt produces; any other text throws
            // FormatException.
            byte[] src = Convert.FromBase64String(salt);
            byte[] dst = new byte[src.Length + bytes.Length];
            System.Buffer.BlockCopy(src, 0, dst, 0, src.Length);
            System.Buffer.BlockCopy(bytes, 0, dst, src.Length, bytes.Length);

            HashAlgorithm hash = HashAlgorithm.Create("SHA1");
            byte[] algorithm = hash.ComputeHash(dst);

            return Convert.ToBase64String(algorithm);
        }

        public static string GenerarContrasena(int pLongitudClave, int pNumeroCaracteresNoAlfanumericos)
        {
            //Utilizar Password Generator Por defecto de Membership

            string strContraseña;

            // The GenerarContraseñaMembership setting must exist. Its value "true", in any letter
            // case, selects Membership.GeneratePassword, and anything else selects the numeric
            // generator.
            if (ConfigurationManager.AppSettings["GenerarContraseñaMembership"].ToUpper() == "TRUE")
            {
                strContraseña = System.Web.Security.Membership.GeneratePassword(pLongitudClave, pNumeroCaracteresNoAlfanumericos);
            }else
            {
                string strMinimo = "1";
                string strMaximo = "9";

                // Example for length 8: the minimum becomes "10000000" and the maximum "99999999".
                strMinimo = strMinimo.PadRight(pLongitudClave, char.Parse("0"));
                strMaximo = strMaximo.PadRight(pLongitudClave, char.Parse("9"));

                byte[] bytAleatorio = new byte[4];
                new RNGCryptoServiceProvider().GetBytes(bytAleatorio);
                int intMinimo = Int32.Parse(strMinimo);
                // Int32.Parse limits the numeric branch to 9 digits, because at 10 the maximum
                // overflows and throws OverflowException. A length of 0 or 1 leaves "1" and "9"
                // unpadded.
                uint uintRango = (uint)(Int32.Parse(strMaximo) - intMinimo);
                // Example: for length 8 the range is 89999999, so the result lies between 10000000
                // and 99999998 and always has exactly 8 digits. With length 1 the range is 8 and
                // the results run from 1 to 8.
                strContraseña = (intMinimo + (int)(BitConverter.ToUInt32(bytAleatorio, 0) % uintRango)).ToString();
            }

            return strContraseña;
        }


        /// <summary>
        /// Retorna un salt seguro generado con el Generador de Números Aleatorios  (RNGCryptoServiceProvider)
        /// </summary>
        /// <returns>Una cadena Salt (128 bits) generado en Base64</returns>
        public string GenerateSalt()
        {
            // 16 random bytes give a 24-character Base64 string, the form EncodePassword decodes.
            byte[] data = new byte[0x10];
            new RNGCryptoServiceProvider().GetBytes(data);
            return Convert.ToBase64String(data);
        }
        #endregion
    }
}
