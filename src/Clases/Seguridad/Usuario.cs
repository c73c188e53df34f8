/*
 * Holds one application user's profile in private fields and moves it to and from a SQL Server
 * database through stored procedures, with the ASP.NET Membership store keeping the salted
 * password hash. The loading constructors fill the fields from the output parameters of a single
 * procedure call. The write methods Adicionar, Actualizar, ActualizarPassword and ActualizarBox
 * send those same fields back, and all of them except ActualizarBox also write the user's group
 * rows in the same transaction. Login goes through AutenticacionValida, which checks Membership
 * first and then reloads this instance, so after a true result the object describes the logged-in
 * user. Passwords are produced by GenerarContrasena, salted by GenerateSalt and hashed by
 * EncodePassword, and the plain value is left in the Password field for the caller, while the
 * static members run lookups and listings that return DataSets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Seguridad;

namespace BraneTro.Clases.Seguridad
{
    /// <summary>
    /// clase usuario para el aplicativo
    /// </summary>
    public class Usuario
    {
        private int intCodigo_l;
        private string strNombres_l;
        private string strApellidos_l;
        private string strEMail_l;
        private string strLogin_l;
        private string strPassword_l;
        private int intCodigoCliente_l = 0;
        private string strPais_l;
        private string strRegional_l;
        private string strOficina_l;
        /// <summary>
        /// Backs IdentificationId only. It is a separate field from strIdentificacion_l, which is
        /// the one the load and save methods read and write.
        /// </summary>
        private string strIdentificationId_l;
        private DateTime fecFechaUltimaEntrada_l;
        /// <summary>
        /// Last-password date, the base of the expiry check. The loaders set DateTime.MinValue on
        /// null. Actualizar and ActualizarPassword move it to now plus the configured days, or to
        /// 720 days back on a reset, before sending it.
        /// </summary>
        private DateTime fecFechaUltimaClave_l;
        /// <summary>
        /// Creation date of the user, read only by ExpiroContraseña. A password date equal to it
        /// counts as expired, and that includes the case where both columns were null and both
        /// fields became DateTime.MinValue.
        /// </summary>
        private DateTime fecFechaIngresoUsuario_l;
        private bool blnEstadoActivo_l;
        private DateTime fecCambioEstado_l;
        private string strIdentificacion_l;
        private DateTime fecFechaHoraIngreso_l;
        private DateTime fecFechaHoraSalida_l;
        private bool blnEstadoLaboral_l;

        /// <summary>
        /// Exposed as CodigoSupervisor. Neither loader fills it, so it holds only what a caller
        /// assigns.
        /// </summary>
        private int intCodigoSupervisor_l;
        private bool blnDistribuidor_l;
        private string strTelefono_l;
        private string strTelefonoMovil_l;
        private DateTime fecFechaNacimiento_l;
        private int CLIEXT_L;
        private int INDCLICOR_l;
        private bool blnIndicadorUsuarioExterno_l;

        
        /// <summary>
        /// Group codes for the user. Null means no groups were loaded or assigned, and then the
        /// write methods insert no group rows. Actualizar and ActualizarPassword still delete the
        /// existing group rows first. Each element is unboxed to int when written, so the
        /// collection must hold ints.
        /// </summary>
        protected IEnumerable arrGrupos_l = null;
        private int intRegistrosDistribuidos_l = 0;
        private int intRegistrosProcesados_l = 0;
        private bool blnSuperUsuario_l = false;
        private int intId_Tercero_l;
        private string strMensaje;
        private bool blPermisoBit = false;

        /// <summary>
        /// Message text set by blnValidarClaveAPP when it rejects a key. blnValidarClave reports
        /// through its ref argument instead and does not touch this property.
        /// </summary>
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
        /// obtiene o establece codigo de usuario
        /// </summary>
        public int Codigo
        {
            // The code that the update, access and logout methods send. Setting it by hand before
            // Actualizar targets that user's row and group rows.
            get { return intCodigo_l; }
            set { intCodigo_l = value; }
        }

        /// <summary>
        /// obtiene o establece la identificacion del usuario
        /// </summary>
        public string IdentificationId
        {
            get { return strIdentificationId_l; }
            set { strIdentificationId_l =value; }
        }

        /// <summary>
        /// obtiene o establece nombres de usuario
        /// </summary>
        public string Nombres
        {
            get { return strNombres_l; }
            set { strNombres_l = value; }
        }
        /// <summary>
        /// obtiene o establece apellidos de usuario
        /// </summary>
        public string Apellidos
        {
            get { return strApellidos_l; }
            set { strApellidos_l = value; }
        }
        /// <summary>
        /// obtiene o establece e-mail del usuario
        /// </summary>
        public string EMail
        {
            get { return strEMail_l; }
            set { strEMail_l = value; }
        }
        /// <summary>
        /// obtiene o establece login del usuario
        /// </summary>
        public string Login
        {
            get { return strLogin_l; }
            set { strLogin_l = value; }
        }

        /// <summary>
        /// obtiene o establece el password del usuario
        /// </summary>
        public string Password
        {
            get { return strPassword_l; }
            set { strPassword_l = value; }
        }

        /// <summary>
        /// obtiene o establece el codigo de cliente del usuario
        /// </summary>
        public int Cliente
        {
            // Reads the same field as CodigoCliente, so setting either property changes both.
            get { return intCodigoCliente_l; }
            set { intCodigoCliente_l = value; }
        }

        /// <summary>
        /// obtiene o establece el estado de activo del usuario
        /// </summary>
        public bool EstadoActivo
        {
            // Sent as @INDCLIESTACT by Actualizar and ActualizarBox. Actualizar pairs it with the
            // current time as the change date.
            get { return blnEstadoActivo_l; }
            set { blnEstadoActivo_l = value; }
        }

        /// <summary>
        /// obtiene o establece si el usuario es super usuario o no
        /// </summary>
        public bool SuperUsuario
        {
            // Loaded from @USUSUP. No write method sends it, so changing it here affects only this
            // instance.
            get { return blnSuperUsuario_l; }
            set { blnSuperUsuario_l = value; }
        }

        /// <summary>
        /// obtiene o establece la fecha de cambio del estado
        /// </summary>
        public DateTime FechaCambioEstado
        {
            // Sent as @FECINDEST only by ActualizarBox. Actualizar ignores this value and sends
            // the current time instead.
            get { return fecCambioEstado_l; }
            set { fecCambioEstado_l = value; }
        }

        /// <summary>
        /// obtiene o establece el array de grupos del usuario
        /// </summary>
        public IEnumerable Perfiles
        {
            // Returns a fresh, empty ArrayList when no groups are held, so callers can enumerate
            // without a null check. The field itself stays null, and the write methods test the
            // field rather than this property.
            get { if (arrGrupos_l == null) return new ArrayList(); else return arrGrupos_l; }
            set { arrGrupos_l = value; }
        }

        /// <summary>
        /// obtiene o establece el Pais del usuario
        /// </summary>
        public string Pais
        {
            get { return strPais_l; }
            set { strPais_l = value; }
        }

        /// <summary>
        /// obtiene o establece la region del usuario
        /// </summary>
        public string Regional
        {
            get { return strRegional_l; }
            set { strRegional_l = value; }
        }

        /// <summary>
        /// obtiene o establece la oficina del usuario
        /// </summary>
        public string Oficina
        {
            // An empty or null office is sent to the insert and update procedures as DBNull rather
            // than as an empty string.
            get { return strOficina_l; }
            set { strOficina_l = value; }
        }

        /// <summary>
        /// establece o devuelve el codigo de cliente
        /// </summary>
        public int CodigoCliente
        {
            get { return intCodigoCliente_l; }
            set { intCodigoCliente_l = value; }
        }

        /// <summary>
        /// Obtiene o establece la identificacion
        /// </summary>
        public string Identificacion
        {
            // Sent as @CODIDEN by the insert and update methods, and filled from @CODIDEN by both
            // loaders. This is not the same field as IdentificationId.
            get { return strIdentificacion_l; }
            set { strIdentificacion_l = value; }
        }

        /// <summary>
        /// Obtiene o establece la fecha de ingreso
        /// </summary>
        public DateTime FechaIngreso
        {
            // Returns the @FECHHING value, not the creation date used by ExpiroContraseña.
            get { return fecFechaHoraIngreso_l; }
            set { fecFechaHoraIngreso_l = value; }
        }


        /// <summary>
        /// Obtiene o establece la fecha de salida
        /// </summary>
        public DateTime FechaSaida
        {
            // Filled from @FECHHSAL. When the database returns null, the field is left as it was.
            get { return fecFechaHoraSalida_l; }
            set { fecFechaHoraSalida_l = value; }
        }

        /// <summary>
        /// Obtiene o establece si es distribuidor o no
        /// </summary>
        public bool Distribuidor
        {
            get { return blnDistribuidor_l; }
            set { blnDistribuidor_l = value; }
        }

        /// <summary>
        /// Obtiene o establece la cantidad de registros distribuidos
        /// </summary>
        public int RegistrosDistribuidos
        {
            // Loaded from the @CANREGLEG output, so the name and the output parameter differ.
            get { return intRegistrosDistribuidos_l; }
            set { intRegistrosDistribuidos_l = value; }
        }

        public int RegistrosProcesados
        {
            get { return intRegistrosProcesados_l; }
            set { intRegistrosProcesados_l = value; }
        }

        /// <summary>
        /// Obtiene o establece el codigo de usuario del supervisor
        /// </summary>
        public int CodigoSupervisor
        {
            get { return intCodigoSupervisor_l; }
            set { intCodigoSupervisor_l = value; }
        }

        /// <summary>
        /// Obtiene o establece el telefono del usuario
        /// </summary>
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
        /// Exposes the last-login time, which is DateTime.MinValue when the database had none.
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
        /// Computed on every read. When the two stored dates differ, it constructs a
        /// ConfiguracionSistema to get the expiry days, so each read can touch configuration.
        /// </summary>
        public bool ExpiroContraseña
        {
            get
            {
                // A user code of 0 means nothing was loaded or saved, and such a user counts as
                // expired.
                if (intCodigo_l == 0)
                    return true;
                else
                {
                    bool blnBandera = false;

                    // Equal creation and last-password dates count as expired. Two
                    // DateTime.MinValue dates, produced when both columns were null, also match
                    // here.
                    blnBandera = (DateTime.Compare(fecFechaIngresoUsuario_l, fecFechaUltimaClave_l) == 0);

                    if (!blnBandera)
                    {
                        ConfiguracionSistema objConfiguracionSistema_l = new ConfiguracionSistema();

                        // The password is expired when its date plus the configured days is on or
                        // before the last login. With 30 days, a password date 10 days ago and a
                        // login today: the date plus 30 is 20 days ahead, later than today, so
                        // false. After a reset the date is 720 days back, and 720 back plus 30 is
                        // 690 days ago, earlier than the login, so true.
                        blnBandera = fecFechaUltimaClave_l.AddDays(Convert.ToDouble(objConfiguracionSistema_l.DiasExpiracionPassword)).CompareTo(fecFechaUltimaEntrada_l) <= 0;
                    }

                    return blnBandera;
                }
            }
        }
        #region "Constructores"
        /// <summary>
        /// constructor de la clase usuario
        /// </summary>
        public Usuario()
        {
            // Builds an empty instance for a new user. Every other field keeps its default, so
            // ExpiroContraseña reports true until a code is set or Adicionar fills one.
            intCodigo_l = 0;
        }

        /// <summary>
        /// constructor de la clase usuario recibiendo como parametro el codigo del usuario
        /// </summary>
        /// <param name="intCodigoUsuario_p">codigo de usuario</param>
        public Usuario(int intCodigoUsuario_p)
        {
            // Loads the user and its group list in one step. Any database or conversion error
            // propagates out of the constructor.
            TraerDatosUsuario(intCodigoUsuario_p, true);
        }

        /// <summary>
        /// constructor de la clase usuario recibiendo como parametro el codigo del cliente
        /// </summary>
        /// <param name="strCodigoCliente_p">codigo de cliente</param>
        public Usuario(string strCodigoCliente_p)
        {
            // Convert.ToInt32 turns a null string into 0 and throws FormatException on non-numeric
            // text, in both cases before the database is called with a bad value.
            TraerDatosUsuarioPorCliente(Convert.ToInt32(strCodigoCliente_p));
        }

        /// <summary>
        /// constructor de la clase usuario recibiendo como parametro el codigo del usuario y el indicador de si se quiere traer los datos del grupo del usuario
        /// </summary>
        /// <param name="intCodigoUsuario_p">codigo de usuario</param>
        /// <param name="blnConGruposUsuarios">indicador de si se quieren traer los datos del grupo del usuario</param>
        public Usuario(int intCodigoUsuario_p, bool blnConGruposUsuarios)
        {
            // Lets callers skip the group query. With false, arrGrupos_l stays null, and a later
            // Actualizar on this instance would then delete the user's group rows and insert none.
            TraerDatosUsuario(intCodigoUsuario_p, blnConGruposUsuarios);
        }
        #endregion

        #region "Metodos Privados"
        /// <summary>
        /// obtiene los datos del usuario
        /// </summary>
        /// <param name="intCodigoUsuario_p">codigo de usuario</param>
        /// <param name="blnConGruposUsuarios">indicador de si se deben traer los datos del perfil o no</param>
        private void TraerDatosUsuario(int intCodigoUsuario_p, bool blnConGruposUsuarios)
        {
            try
            {
                // Calls sp_GetUsuario with the code as the only input and reads every field back
                // through output parameters. The parameter names, types and sizes here must match
                // the procedure's signature.
                BDAcceso objConexion = new BDAcceso();
                SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
              
                SqlCommand objSqlCommand = new SqlCommand("sp_GetUsuario", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter objSqlParameter;

                // @CODUSU is declared as NVarChar although an int is assigned, so the code reaches
                // the procedure as text.
                objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
                objSqlParameter.Value = intCodigoUsuario_p;
                objSqlCommand.Parameters.Add(objSqlParameter);
                SqlParameter objSqlParameterNombres;
                objSqlParameterNombres = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
                objSqlParameterNombres.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterNombres);

                SqlParameter objSqlParameterApellidos;
                objSqlParameterApellidos = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
                objSqlParameterApellidos.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterApellidos);

                SqlParameter objSqlParameterCorreoElectronico;
                objSqlParameterCorreoElectronico = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
                objSqlParameterCorreoElectronico.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterCorreoElectronico);

                SqlParameter objSqlParameterLogin;
                objSqlParameterLogin = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
                objSqlParameterLogin.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterLogin);

                SqlParameter objSqlParameterPassword;
                objSqlParameterPassword = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
                objSqlParameterPassword.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterPassword);

                SqlParameter objSqlParameterPais;
                // Country, region and office codes are sized 3, 5 and 6 characters, the same sizes
                // the write methods use.
                objSqlParameterPais = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
                objSqlParameterPais.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterPais);

                SqlParameter objSqlParameterRegional;
                objSqlParameterRegional = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
                objSqlParameterRegional.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterRegional);

                SqlParameter objSqlParameterOficina;
                objSqlParameterOficina = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
                objSqlParameterOficina.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterOficina);

                SqlParameter objSqlParameterFechaUltimaEntrada;
                objSqlParameterFechaUltimaEntrada = new SqlParameter("@FECULTENT", SqlDbType.DateTime);
                objSqlParameterFechaUltimaEntrada.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterFechaUltimaEntrada);

                SqlParameter objSqlParameterFechaUltimaClave;
                objSqlParameterFechaUltimaClave = new SqlParameter("@FECULTCLA", SqlDbType.DateTime);
                objSqlParameterFechaUltimaClave.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterFechaUltimaClave);

                SqlParameter objSqlParameterFechaIngresoUsuario;
                objSqlParameterFechaIngresoUsuario = new SqlParameter("@FECINGUSU", SqlDbType.DateTime);
                objSqlParameterFechaIngresoUsuario.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterFechaIngresoUsuario);

                SqlParameter objSqlParameterCodigoCliente;
                objSqlParameterCodigoCliente = new SqlParameter("@CODCLI", SqlDbType.Int);
                objSqlParameterCodigoCliente.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterCodigoCliente);

                SqlParameter objSqlParameterEstadoActivo;
                objSqlParameterEstadoActivo = new SqlParameter("@INDCLIESTACT", SqlDbType.Bit);
                objSqlParameterEstadoActivo.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterEstadoActivo);

                SqlParameter objSqlParameterFechaCambioEstado;
                objSqlParameterFechaCambioEstado = new SqlParameter("@FECINDEST", SqlDbType.DateTime);
                objSqlParameterFechaCambioEstado.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterFechaCambioEstado);

                SqlParameter objSqlParameterCantidadRegistrosLegalizados;
                objSqlParameterCantidadRegistrosLegalizados = new SqlParameter("@CANREGLEG", SqlDbType.Int);
                objSqlParameterCantidadRegistrosLegalizados.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterCantidadRegistrosLegalizados);

                SqlParameter objSqlParameterCantidadRegistrosProcesados;
                objSqlParameterCantidadRegistrosProcesados = new SqlParameter("@CANREGPRO", SqlDbType.Int);
                objSqlParameterCantidadRegistrosProcesados.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterCantidadRegistrosProcesados);

                SqlParameter objSqlParameterFechaHoraIngreso;
                objSqlParameterFechaHoraIngreso = new SqlParameter("@FECHHING", SqlDbType.DateTime);
                objSqlParameterFechaHoraIngreso.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterFechaHoraIngreso);

                SqlParameter objSqlParameterFechaHoraSalida;
                objSqlParameterFechaHoraSalida = new SqlParameter("@FECHHSAL", SqlDbType.DateTime);
                objSqlParameterFechaHoraSalida.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterFechaHoraSalida);

                SqlParameter objSqlParameterIdentificacion;
                objSqlParameterIdentificacion = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
                objSqlParameterIdentificacion.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterIdentificacion);

                SqlParameter objSqlParameterDistribuidor;
                objSqlParameterDistribuidor = new SqlParameter("@INDDIST", SqlDbType.Bit);
                objSqlParameterDistribuidor.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterDistribuidor);

                SqlParameter objSqlParameterTelefono;
                objSqlParameterTelefono = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
                objSqlParameterTelefono.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterTelefono);

                SqlParameter objSqlParameterTelefonoMovil;
                objSqlParameterTelefonoMovil = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
                objSqlParameterTelefonoMovil.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterTelefonoMovil);

                SqlParameter objSqlParameterFechaNacimiento = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
                objSqlParameterFechaNacimiento.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterFechaNacimiento);

                SqlParameter objSqlParameterSuperUsuario;
                objSqlParameterSuperUsuario = new SqlParameter("@USUSUP", SqlDbType.Bit);
                objSqlParameterSuperUsuario.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterSuperUsuario);

                SqlParameter objSqlParameterCLIEXT;
                objSqlParameterCLIEXT = new SqlParameter("@CLIEXT", SqlDbType.Int);
                objSqlParameterCLIEXT.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterCLIEXT);

                SqlParameter objSqlParameterINDCLICOR;
                objSqlParameterINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Int);
                objSqlParameterINDCLICOR.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameterINDCLICOR);
                
                 // The outputs from here on (@INDEXT, @ID_TERCERO, @PERMISOBIT, @PORCENTAJECOMI)
                 // exist only in this loader and not in TraerDatosUsuarioPorCliente.
                 SqlParameter objSqlParameterINDEXT;
                  objSqlParameterINDEXT = new SqlParameter("@INDEXT", SqlDbType.Bit);
                  objSqlParameterINDEXT.Direction = ParameterDirection.Output;
                  objSqlCommand.Parameters.Add(objSqlParameterINDEXT);
                  SqlParameter objSqlParameterIDTERCERO;
                  objSqlParameterIDTERCERO = new SqlParameter("@ID_TERCERO", SqlDbType.Int);
                  objSqlParameterIDTERCERO.Direction = ParameterDirection.Output;
                  objSqlCommand.Parameters.Add(objSqlParameterIDTERCERO);

                  SqlParameter objSqlParameterPerBit;
                  objSqlParameterPerBit = new SqlParameter("@PERMISOBIT", SqlDbType.Bit);
                  objSqlParameterPerBit.Direction = ParameterDirection.Output;
                  objSqlCommand.Parameters.Add(objSqlParameterPerBit);

                  SqlParameter objSqlParameterPORCENTAJECOMI;
                  objSqlParameterPORCENTAJECOMI = new SqlParameter("@PORCENTAJECOMI", SqlDbType.NVarChar, 10);
                  objSqlParameterPORCENTAJECOMI.Direction = ParameterDirection.Output;
                  objSqlCommand.Parameters.Add(objSqlParameterPORCENTAJECOMI);
                // The connection is open only for this single call and is closed before the
                // outputs are read. Output values stay on the parameter objects after Close.
                objSqlConnection.Open();
                objSqlCommand.ExecuteNonQuery();
                objSqlConnection.Close();

                // The code is taken from the argument, not from an output, because this procedure
                // returns no @CODUSU.
                intCodigo_l = intCodigoUsuario_p;

              

                // The group query runs as a separate call through Perfil after this connection is
                // closed. When it is skipped, arrGrupos_l keeps whatever it held before, which is
                // null on a new instance.
                if (blnConGruposUsuarios)
                    arrGrupos_l = new Perfil().TraerGruposUsuario(intCodigo_l);

                // String outputs go through ToString, so a database null becomes an empty string
                // rather than null. Later checks such as strPais_l != string.Empty rely on this.
                strNombres_l = objSqlParameterNombres.Value.ToString();
                strApellidos_l = objSqlParameterApellidos.Value.ToString();
                strEMail_l = objSqlParameterCorreoElectronico.Value.ToString();
                strLogin_l = objSqlParameterLogin.Value.ToString();
                strPassword_l = objSqlParameterPassword.Value.ToString();
                strPais_l = objSqlParameterPais.Value.ToString();
                strRegional_l = objSqlParameterRegional.Value.ToString();
                strOficina_l = objSqlParameterOficina.Value.ToString();
                // Only the three dates that ExpiroContraseña uses are reset to DateTime.MinValue
                // on null. The nullable outputs further down leave their fields unchanged on null.
                if (objSqlParameterFechaUltimaEntrada.Value != System.DBNull.Value)
                    fecFechaUltimaEntrada_l = Convert.ToDateTime(objSqlParameterFechaUltimaEntrada.Value);
                else
                    fecFechaUltimaEntrada_l = DateTime.MinValue;

                if (objSqlParameterFechaUltimaClave.Value != System.DBNull.Value)
                    fecFechaUltimaClave_l = Convert.ToDateTime(objSqlParameterFechaUltimaClave.Value);
                else
                    fecFechaUltimaClave_l = DateTime.MinValue;

                if (objSqlParameterFechaIngresoUsuario.Value != System.DBNull.Value)
                    fecFechaIngresoUsuario_l = Convert.ToDateTime(objSqlParameterFechaIngresoUsuario.Value);
                else
                    fecFechaIngresoUsuario_l = DateTime.MinValue;

                // The direct (int) and (bool) casts match the CLR types that Int and Bit outputs
                // return when they are not null.
                if (objSqlParameterCodigoCliente.Value != System.DBNull.Value)
                    intCodigoCliente_l = (int)objSqlParameterCodigoCliente.Value;

                if (objSqlParameterEstadoActivo.Value != System.DBNull.Value)
                    blnEstadoActivo_l = (bool)objSqlParameterEstadoActivo.Value;

                if (objSqlParameterFechaCambioEstado.Value != System.DBNull.Value)
                    fecCambioEstado_l = Convert.ToDateTime(objSqlParameterFechaCambioEstado.Value);

                if (objSqlParameterCantidadRegistrosLegalizados.Value != System.DBNull.Value)
                    intRegistrosDistribuidos_l = (int)objSqlParameterCantidadRegistrosLegalizados.Value;

                if (objSqlParameterCantidadRegistrosProcesados.Value != System.DBNull.Value)
                    intRegistrosProcesados_l = (int)objSqlParameterCantidadRegistrosProcesados.Value;

                if (objSqlParameterFechaHoraIngreso.Value != System.DBNull.Value)
                    fecFechaHoraIngreso_l = Convert.ToDateTime(objSqlParameterFechaHoraIngreso.Value);

                if (objSqlParameterFechaHoraSalida.Value != System.DBNull.Value)
                    fecFechaHoraSalida_l = Convert.ToDateTime(objSqlParameterFechaHoraSalida.Value);

                strIdentificacion_l = objSqlParameterIdentificacion.Value.ToString();
                strTelefono_l = objSqlParameterTelefono.Value.ToString();

                if (objSqlParameterDistribuidor.Value != System.DBNull.Value)
                    blnDistribuidor_l = (bool)objSqlParameterDistribuidor.Value;

                if (objSqlParameterFechaNacimiento.Value != System.DBNull.Value)
                    fecFechaNacimiento_l = Convert.ToDateTime(objSqlParameterFechaNacimiento.Value);

                // Converted with no null test. Convert.ToBoolean on DBNull throws
                // InvalidCastException, so the procedure must always return a value for @USUSUP.
                blnSuperUsuario_l = Convert.ToBoolean(objSqlParameterSuperUsuario.Value);

                strTelefonoMovil_l = objSqlParameterTelefonoMovil.Value.ToString();
                if (objSqlParameterCLIEXT.Value != System.DBNull.Value)
                    CLIEXT_L = Convert.ToInt32(objSqlParameterCLIEXT.Value);
                if (objSqlParameterINDCLICOR.Value != System.DBNull.Value)
                    INDCLICOR_l = Convert.ToInt32(objSqlParameterINDCLICOR.Value);
                if (objSqlParameterINDEXT.Value != System.DBNull.Value)
                    blnIndicadorUsuarioExterno_l = Convert.ToBoolean(objSqlParameterINDEXT.Value);

                if (objSqlParameterIDTERCERO.Value != System.DBNull.Value)
                    intId_Tercero_l = Convert.ToInt32(objSqlParameterIDTERCERO.Value);
                if (objSqlParameterPerBit.Value != System.DBNull.Value)
                    blPermisoBit = Convert.ToBoolean(objSqlParameterPerBit.Value);
                
              
            }
            catch (Exception ex)
            {
                // Any failure, from opening the connection to converting an output, goes back to
                // the caller. Fields assigned before the failure keep their new values.
                throw ex;
            }
        }

        /// <summary>
        /// obtiene los datos del usuario
        /// </summary>
        /// <param name="intCodigoCliente">codigo del cliente</param>
        private void TraerDatosUsuarioPorCliente(int intCodigoCliente)
        {
            // Mirrors TraerDatosUsuario but is keyed by client code through
            // sp_GetUsuarioPorCliente, with @CODCLI as the input and @CODUSU as an output. It has
            // no try block, loads no groups, and does not read @INDEXT, @ID_TERCERO or
            // @PERMISOBIT.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            
            SqlCommand objSqlCommand = new SqlCommand("sp_GetUsuarioPorCliente", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter;

            objSqlParameter = new SqlParameter("@CODCLI", SqlDbType.Int);
            objSqlParameter.Value = intCodigoCliente;
            objSqlCommand.Parameters.Add(objSqlParameter);
            
            SqlParameter objSqlParameterNombres;
            objSqlParameterNombres = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            objSqlParameterNombres.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterNombres);

            SqlParameter objSqlParameterApellidos;
            objSqlParameterApellidos = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            objSqlParameterApellidos.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterApellidos);

            SqlParameter objSqlParameterCorreoElectronico;
            objSqlParameterCorreoElectronico = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            objSqlParameterCorreoElectronico.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterCorreoElectronico);

            SqlParameter objSqlParameterLogin;
            objSqlParameterLogin = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            objSqlParameterLogin.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterLogin);

            SqlParameter objSqlParameterPassword;
            objSqlParameterPassword = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            objSqlParameterPassword.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterPassword);

            SqlParameter objSqlParameterPais;
            objSqlParameterPais = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            objSqlParameterPais.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterPais);

            SqlParameter objSqlParameterRegional;
            objSqlParameterRegional = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            objSqlParameterRegional.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterRegional);

            SqlParameter objSqlParameterOficina;
            objSqlParameterOficina = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            objSqlParameterOficina.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterOficina);

            SqlParameter objSqlParameterFechaUltimaEntrada;
            objSqlParameterFechaUltimaEntrada = new SqlParameter("@FECULTENT", SqlDbType.DateTime);
            objSqlParameterFechaUltimaEntrada.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterFechaUltimaEntrada);

            SqlParameter objSqlParameterFechaUltimaClave;
            objSqlParameterFechaUltimaClave = new SqlParameter("@FECULTCLA", SqlDbType.DateTime);
            objSqlParameterFechaUltimaClave.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterFechaUltimaClave);

            SqlParameter objSqlParameterFechaIngresoUsuario;
            objSqlParameterFechaIngresoUsuario = new SqlParameter("@FECINGUSU", SqlDbType.DateTime);
            objSqlParameterFechaIngresoUsuario.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterFechaIngresoUsuario);

            SqlParameter objSqlParameterCodigoUsuario;
            // @CODUSU comes back as text and becomes intCodigo_l below. When it is null, the code
            // stays 0 on a new instance and ExpiroContraseña keeps returning true.
            objSqlParameterCodigoUsuario = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            objSqlParameterCodigoUsuario.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterCodigoUsuario);

            SqlParameter objSqlParameterEstadoActivo;
            objSqlParameterEstadoActivo = new SqlParameter("@INDCLIESTACT", SqlDbType.Bit);
            objSqlParameterEstadoActivo.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterEstadoActivo);

            SqlParameter objSqlParameterFechaCambioEstado;
            objSqlParameterFechaCambioEstado = new SqlParameter("@FECINDEST", SqlDbType.DateTime);
            objSqlParameterFechaCambioEstado.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterFechaCambioEstado);

            SqlParameter objSqlParameterCantidadRegistrosLegalizados;
            objSqlParameterCantidadRegistrosLegalizados = new SqlParameter("@CANREGLEG", SqlDbType.Int);
            objSqlParameterCantidadRegistrosLegalizados.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterCantidadRegistrosLegalizados);

            SqlParameter objSqlParameterCantidadRegistrosProcesados;
            objSqlParameterCantidadRegistrosProcesados = new SqlParameter("@CANREGPRO", SqlDbType.Int);
            objSqlParameterCantidadRegistrosProcesados.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterCantidadRegistrosProcesados);

            SqlParameter objSqlParameterFechaHoraIngreso;
            objSqlParameterFechaHoraIngreso = new SqlParameter("@FECHHING", SqlDbType.DateTime);
            objSqlParameterFechaHoraIngreso.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterFechaHoraIngreso);

            SqlParameter objSqlParameterFechaHoraSalida;
            objSqlParameterFechaHoraSalida = new SqlParameter("@FECHHSAL", SqlDbType.DateTime);
            objSqlParameterFechaHoraSalida.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterFechaHoraSalida);

            SqlParameter objSqlParameterIdentificacion;
            objSqlParameterIdentificacion = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            objSqlParameterIdentificacion.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterIdentificacion);

            SqlParameter objSqlParameterDistribuidor;
            objSqlParameterDistribuidor = new SqlParameter("@INDDIST", SqlDbType.Bit);
            objSqlParameterDistribuidor.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterDistribuidor);

            SqlParameter objSqlParameterTelefono;
            objSqlParameterTelefono = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            objSqlParameterTelefono.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterTelefono);

            SqlParameter objSqlParameterTelefonoMovil;
            objSqlParameterTelefonoMovil = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            objSqlParameterTelefonoMovil.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterTelefonoMovil);

            SqlParameter objSqlParameterFechaNacimiento = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
            objSqlParameterFechaNacimiento.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterFechaNacimiento);

            SqlParameter objSqlParameterSuperUsuario;
            objSqlParameterSuperUsuario = new SqlParameter("@USUSUP", SqlDbType.Bit);
            objSqlParameterSuperUsuario.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterSuperUsuario);

            SqlParameter objSqlParameterCLIEXT;
            objSqlParameterCLIEXT = new SqlParameter("@CLIEXT", SqlDbType.Int);
            objSqlParameterCLIEXT.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterCLIEXT);

            SqlParameter objSqlParameterINDCLICOR;
            objSqlParameterINDCLICOR = new SqlParameter("@INDCLICOR", SqlDbType.Int);
            objSqlParameterINDCLICOR.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterINDCLICOR);
           
               

               
            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            // The client code is set from the argument before the outputs are copied.
            intCodigoCliente_l = intCodigoCliente;

            strNombres_l = objSqlParameterNombres.Value.ToString();
            strApellidos_l = objSqlParameterApellidos.Value.ToString();
            strEMail_l = objSqlParameterCorreoElectronico.Value.ToString();
            strLogin_l = objSqlParameterLogin.Value.ToString();
            strPassword_l = objSqlParameterPassword.Value.ToString();
            strPais_l = objSqlParameterPais.Value.ToString();
            strRegional_l = objSqlParameterRegional.Value.ToString();
            strOficina_l = objSqlParameterOficina.Value.ToString();

            if (objSqlParameterFechaUltimaEntrada.Value != System.DBNull.Value)
                fecFechaUltimaEntrada_l = Convert.ToDateTime(objSqlParameterFechaUltimaEntrada.Value);
            else
                fecFechaUltimaEntrada_l = DateTime.MinValue;

            if (objSqlParameterFechaUltimaClave.Value != System.DBNull.Value)
                fecFechaUltimaClave_l = Convert.ToDateTime(objSqlParameterFechaUltimaClave.Value);
            else
                fecFechaUltimaClave_l = DateTime.MinValue;

            if (objSqlParameterFechaIngresoUsuario.Value != System.DBNull.Value)
                fecFechaIngresoUsuario_l = Convert.ToDateTime(objSqlParameterFechaIngresoUsuario.Value);
            else
                fecFechaIngresoUsuario_l = DateTime.MinValue;

            // Convert.ToInt32 parses the text output. A non-numeric value would throw
            // FormatException here.
            if (objSqlParameterCodigoUsuario.Value != System.DBNull.Value)
                intCodigo_l = Convert.ToInt32(objSqlParameterCodigoUsuario.Value);

            if (objSqlParameterEstadoActivo.Value != System.DBNull.Value)
                blnEstadoActivo_l = (bool)objSqlParameterEstadoActivo.Value;

            if (objSqlParameterFechaCambioEstado.Value != System.DBNull.Value)
                fecCambioEstado_l = Convert.ToDateTime(objSqlParameterFechaCambioEstado.Value);

            if (objSqlParameterCantidadRegistrosLegalizados.Value != System.DBNull.Value)
                intRegistrosDistribuidos_l = (int)objSqlParameterCantidadRegistrosLegalizados.Value;

            if (objSqlParameterCantidadRegistrosProcesados.Value != System.DBNull.Value)
                intRegistrosProcesados_l = (int)objSqlParameterCantidadRegistrosProcesados.Value;

            if (objSqlParameterFechaHoraIngreso.Value != System.DBNull.Value)
                fecFechaHoraIngreso_l = Convert.ToDateTime(objSqlParameterFechaHoraIngreso.Value);

            if (objSqlParameterFechaHoraSalida.Value != System.DBNull.Value)
                fecFechaHoraSalida_l = Convert.ToDateTime(objSqlParameterFechaHoraSalida.Value);

            strIdentificacion_l = objSqlParameterIdentificacion.Value.ToString();
            strTelefono_l = objSqlParameterTelefono.Value.ToString();

            if (objSqlParameterDistribuidor.Value != System.DBNull.Value)
                blnDistribuidor_l = (bool)objSqlParameterDistribuidor.Value;

            if (objSqlParameterFechaNacimiento.Value != System.DBNull.Value)
                fecFechaNacimiento_l = Convert.ToDateTime(objSqlParameterFechaNacimiento.Value);

            // As in TraerDatosUsuario, a null @USUSUP throws here because there is no null test.
            blnSuperUsuario_l = Convert.ToBoolean(objSqlParameterSuperUsuario.Value);

            strTelefonoMovil_l = objSqlParameterTelefonoMovil.Value.ToString();
            if (objSqlParameterCLIEXT.Value != System.DBNull.Value)
                CLIEXT_L = Convert.ToInt32(objSqlParameterCLIEXT.Value);
            if (objSqlParameterINDCLICOR.Value != System.DBNull.Value)
                INDCLICOR_l = Convert.ToInt32(objSqlParameterINDCLICOR.Value);
        }
        #endregion

        #region "Metodos Publicos"
        /// <summary>
        /// adiciona un usuario
        /// </summary>
        public void Adicionar()
        {
            // Inserts the user through SEG_INSERTARUSUARIO, then inserts one
            // SEG_INSERTARUSUARIOGRUPO row per group, all in one transaction on one connection. A
            // failing group insert therefore also undoes the user row.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("SEG_INSERTARUSUARIO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter;

            // Output that receives the new user's code. It becomes intCodigo_l after the insert
            // and is reused for each group row.
            SqlParameter objSqlParameterCodigoUsuario = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            objSqlParameterCodigoUsuario.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameterCodigoUsuario);

            objSqlParameter = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strNombres_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strApellidos_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strEMail_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strLogin_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strPassword_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            objSqlParameter.Value = strPais_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            objSqlParameter.Value = strRegional_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            if (strOficina_l != "" && strOficina_l != null)
                objSqlParameter.Value = strOficina_l;
            else
                objSqlParameter.Value = System.DBNull.Value;
            objSqlCommand.Parameters.Add(objSqlParameter);

            // @CODCLI here and @FECNACIMIENTO below are left out of the call when unset (0 or
            // DateTime.MinValue), so the procedure receives no value for them.
            if (intCodigoCliente_l != 0)
            {
                objSqlParameter = new SqlParameter("@CODCLI", SqlDbType.Int);
                objSqlParameter.Value = intCodigoCliente_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }

            objSqlParameter = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = strIdentificacion_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@INDDIST", SqlDbType.Bit);
            objSqlParameter.Value = blnDistribuidor_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = strTelefono_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = strTelefonoMovil_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            if (fecFechaNacimiento_l != DateTime.MinValue)
            {
                objSqlParameter = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
                objSqlParameter.Value = fecFechaNacimiento_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }

            // The transaction begins only after every parameter is built, so an error while
            // building them needs no rollback.
            objSqlConnection.Open();

            SqlTransaction objSqlTransaction = objSqlConnection.BeginTransaction();
            objSqlCommand.Transaction = objSqlTransaction;

            try
            {
                objSqlCommand.ExecuteNonQuery();

                // Parsed through ToString, so a null output becomes an empty string,
                // Convert.ToInt32 throws FormatException, and the catch rolls the insert back.
                intCodigo_l = Convert.ToInt32(objSqlParameterCodigoUsuario.Value.ToString());

                // The same command object is reused for the group rows, so the insert's parameters
                // must be cleared first.
                objSqlCommand.Parameters.Clear();

                if (arrGrupos_l != null)
                {
                    objSqlCommand.CommandText = "SEG_INSERTARUSUARIOGRUPO";
                    objSqlCommand.CommandType = CommandType.StoredProcedure;

                    objSqlCommand.Parameters.Clear();
                    // Both parameters are created once and only their values change per group. For
                    // groups {3, 7} and new user 42, the procedure runs twice, with (3, 42) and
                    // then (7, 42).
                    objSqlCommand.Parameters.Add(new SqlParameter("@CODGRUUSU", SqlDbType.Int, 4));
                    objSqlCommand.Parameters.Add(new SqlParameter("@CODUSU", SqlDbType.Int, 4));

                    // Each element is unboxed to int. A non-int element throws, and the catch
                    // rolls back everything, including the user row.
                    foreach (int intGrupoUsuario in arrGrupos_l)
                    {
                        objSqlCommand.Parameters["@CODUSU"].Value = intCodigo_l;
                        objSqlCommand.Parameters["@CODGRUUSU"].Value = intGrupoUsuario;

                        objSqlCommand.ExecuteNonQuery();
                    }
                }

                objSqlTransaction.Commit();

                objSqlConnection.Close();
            }
            catch (Exception ex)
            {
                // Rolls back, closes and rethrows. If a group insert failed, intCodigo_l still
                // holds the code read from the undone insert.
                objSqlTransaction.Rollback();
                objSqlConnection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Runs SEG_ACTUALIZARUSUARIODISTRIBLAB for the user code given as an argument, not this
        /// instance's code, inside its own transaction. The caller passes the work date and a type
        /// flag.
        /// </summary>
        public void ActualizarDistribuidor(string strTipo_p, int intUsuario_p, DateTime datFechaLabor_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("SEG_ACTUALIZARUSUARIODISTRIBLAB", objSqlConnection);

           

            SqlTransaction objSqlTransaction = null;
            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter objSqlParameter;

                objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.Int);
                objSqlParameter.Value = intUsuario_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@FECHALAB", SqlDbType.DateTime);
                objSqlParameter.Value = datFechaLabor_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                // @TIPO is declared with room for a single character.
                objSqlParameter = new SqlParameter("@TIPO", SqlDbType.NVarChar, 1);
                objSqlParameter.Value = strTipo_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlConnection.Open();

                // objSqlTransaction is still null if Open fails, which is why the catch tests it
                // before rolling back.
                objSqlTransaction = objSqlConnection.BeginTransaction();
                objSqlCommand.Transaction = objSqlTransaction;

                objSqlCommand.ExecuteNonQuery();

                objSqlTransaction.Commit();
                objSqlConnection.Close();
            }
            catch (System.Exception ex)
            {
                if (objSqlTransaction != null) objSqlTransaction.Rollback();
                objSqlConnection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// actualiza el estado de los pedidos de un usuario inactivado
        /// </summary>
        /// <param name="intUsuario_p">usuario que se esta inactivando</param>
        /// <param name="intEstado_p">estado de los pedidos (0: Pediente, 1: Pausado)</param>
        public static void ActualizarPedidosAsignados(int intUsuario_p, int intEstado_p)
        {
            // Static, and uses the same single-call transaction pattern as ActualizarDistribuidor.
            // The given user code and state go straight to SEG_ACTUALIZARPEDIDOSASIGNADOS.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("SEG_ACTUALIZARPEDIDOSASIGNADOS", objSqlConnection);

            SqlTransaction objSqlTransaction = null;
            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter objSqlParameter;

                objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.Int);
                objSqlParameter.Value = intUsuario_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@CODEST", SqlDbType.Int);
                objSqlParameter.Value = intEstado_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlConnection.Open();

                objSqlTransaction = objSqlConnection.BeginTransaction();
                objSqlCommand.Transaction = objSqlTransaction;

                objSqlCommand.ExecuteNonQuery();

                objSqlTransaction.Commit();
                objSqlConnection.Close();
            }
            catch (System.Exception ex)
            {
                if (objSqlTransaction != null) objSqlTransaction.Rollback();
                objSqlConnection.Close();
                throw ex;
            }
        }

        public string USUARIOS_TOKEN(int ACCION, Int32 CODUSU, string CORREO, string CELULAR)
        {
            try
            {
                BDAcceso objConexion = new BDAcceso();
                SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

                // Token lifetime in minutes comes from the minutosToken app setting, and a missing
                // key makes int.Parse throw ArgumentNullException. For example, 15 at 10:00 sends
                // 10:15 as @FECHA_TOKEN.
                int intTimeTokenTemporal = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["minutosToken"]);
                DateTime fechaToken = DateTime.Now.AddMinutes(intTimeTokenTemporal);

                SqlCommand objSqlCommand = new SqlCommand("SEG_USUARIOS_TOKEN_ADMIN", objSqlConnection);

                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter objSqlParameterAccion;
                objSqlParameterAccion = new SqlParameter("@ACCION", SqlDbType.Int);
                objSqlParameterAccion.Value = ACCION;
                objSqlCommand.Parameters.Add(objSqlParameterAccion);

                SqlParameter objSqlParameterCODUSU;
                objSqlParameterCODUSU = new SqlParameter("@CODUSU", SqlDbType.Int);
                objSqlParameterCODUSU.Value = CODUSU;
                objSqlCommand.Parameters.Add(objSqlParameterCODUSU);

                SqlParameter objSqlParameterFechaToken;
                objSqlParameterFechaToken = new SqlParameter("@FECHA_TOKEN", SqlDbType.DateTime);
                objSqlParameterFechaToken.Value = fechaToken;
                objSqlCommand.Parameters.Add(objSqlParameterFechaToken);

                SqlParameter objSqlParameterCORREO;
                objSqlParameterCORREO = new SqlParameter("@CORREO", SqlDbType.VarChar, 200);
                objSqlParameterCORREO.Value = CORREO;
                objSqlCommand.Parameters.Add(objSqlParameterCORREO);

                SqlParameter objSqlParameterCELULAR;
                // @CELULAR is limited to 10 characters, against 200 for @CORREO.
                objSqlParameterCELULAR = new SqlParameter("@CELULAR", SqlDbType.VarChar, 10);
                objSqlParameterCELULAR.Value = CELULAR;
                objSqlCommand.Parameters.Add(objSqlParameterCELULAR);

                objSqlConnection.Open();
                objSqlCommand.ExecuteNonQuery();
                objSqlConnection.Close();

                // Returns this instance's current password field, not anything produced by the
                // procedure, which is called only for its effect in the database.
                return strPassword_l;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void ActualizarPassword(bool blnFechaClave, bool blnResetClave, bool blnActualizarMemberShip)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            
            SqlCommand objSqlCommand = new SqlCommand("SEG_ACTUALIZARUSUARIOPASSWORD", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter;

            objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = intCodigo_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = string.Empty;
            objSqlCommand.Parameters.Add(objSqlParameter);

            // Without blnFechaClave, @FECULTCLA is left out of the call and fecFechaUltimaClave_l
            // is not touched.
            if (blnFechaClave)
            {
                ConfiguracionSistema objConfiguracionSistema_l = new ConfiguracionSistema();

                // A normal change sets the date ahead by the configured days, for example 30 days
                // ahead. If that date is stored as sent, ExpiroContraseña adds the 30 days again,
                // so the password counts as expired only once a login falls 60 days after the
                // change.
                fecFechaUltimaClave_l = System.DateTime.Now.AddDays(objConfiguracionSistema_l.DiasExpiracionPassword);

                if (blnResetClave)
                {
                    // A reset replaces the date with one 720 days back. With any configured expiry
                    // shorter than 720 days, a login after the reset falls past that date plus the
                    // expiry days, so ExpiroContraseña reports true.
                    fecFechaUltimaClave_l = System.DateTime.Now.AddDays(-720);
                }

                objSqlParameter = new SqlParameter("@FECULTCLA", SqlDbType.DateTime);
                objSqlParameter.Value = fecFechaUltimaClave_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }
            
            objSqlConnection.Open();
            
            SqlTransaction objSqlTransaction = objSqlConnection.BeginTransaction();
            objSqlCommand.Transaction = objSqlTransaction;

            try
            {
                // One transaction covers the procedure, the group delete and the group inserts.
                objSqlCommand.ExecuteNonQuery();

                objSqlCommand.Parameters.Clear();

                // All group rows are deleted first, even when arrGrupos_l is null, so an instance
                // loaded without groups ends with none. The code is placed into the SQL text as an
                // integer.
                objSqlCommand.CommandText = "DELETE FROM SEG_USUARIOSGRUPOS WHERE CODUSU =" + intCodigo_l.ToString();
                objSqlCommand.CommandType = CommandType.Text;

                objSqlCommand.ExecuteNonQuery();

                if (arrGrupos_l != null)
                {
                    objSqlCommand.CommandText = "SEG_INSERTARUSUARIOGRUPO";
                    objSqlCommand.CommandType = CommandType.StoredProcedure;

                    objSqlCommand.Parameters.Clear();
                    objSqlCommand.Parameters.Add(new SqlParameter("@CODGRUUSU", SqlDbType.Int, 4));
                    objSqlCommand.Parameters.Add(new SqlParameter("@CODUSU", SqlDbType.Int, 4));

                    foreach (int intGrupoUsuario in arrGrupos_l)
                    {
                        objSqlCommand.Parameters["@CODUSU"].Value = intCodigo_l;
                        objSqlCommand.Parameters["@CODGRUUSU"].Value = intGrupoUsuario;

                        objSqlCommand.ExecuteNonQuery();
                    }
                }

                objSqlTransaction.Commit();
                objSqlConnection.Close();

                // The Membership update runs after Commit on its own connection, so the
                // transaction does not cover it. With blnResetClave false, it re-hashes whatever
                // Password currently holds, so that value must be the intended password.
                if (blnActualizarMemberShip)
                    UpdatePasswordMemberShip(blnResetClave);
            }
            catch (Exception ex)
            {
                objSqlTransaction.Rollback();
                objSqlConnection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Actualiza los datos del usuario 
        /// </summary>
        /// <param name="blnResetClave">indica si se resetea la clave del usuario</param>
        public void Actualizar(bool blnFechaClave, bool blnResetClave, bool blnActualizarMemberShip)
        {
            // Sends every profile field to SEG_ACTUALIZARUSUARIO, then rewrites the group rows the
            // same way ActualizarPassword does, all in one transaction. It can also move the
            // password date and update Membership afterwards.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("SEG_ACTUALIZARUSUARIO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter;

            objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = intCodigo_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strNombres_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strApellidos_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strEMail_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@INDCLIESTACT", SqlDbType.Bit);
            objSqlParameter.Value = blnEstadoActivo_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@FECINDEST", SqlDbType.DateTime);
            // The state-change date is always the current time here, unlike ActualizarBox, which
            // sends the stored fecCambioEstado_l.
            objSqlParameter.Value = System.DateTime.Now;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strLogin_l;
            objSqlCommand.Parameters.Add(objSqlParameter);
            
            objSqlParameter = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            // The password column is sent empty. The real password is set only through
            // UpdatePasswordMemberShip.
            objSqlParameter.Value = string.Empty;
            objSqlCommand.Parameters.Add(objSqlParameter);

            // Country and region are left out when they equal the empty string, which is what the
            // loaders produce from a database null.
            if (strPais_l != string.Empty)
            {
                objSqlParameter = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
                objSqlParameter.Value = strPais_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }

            if (strRegional_l != string.Empty)
            {
                objSqlParameter = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
                objSqlParameter.Value = strRegional_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }

            objSqlParameter = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            if (strOficina_l != "" && strOficina_l != null)
                objSqlParameter.Value = strOficina_l;
            else
                objSqlParameter.Value = System.DBNull.Value;
            objSqlCommand.Parameters.Add(objSqlParameter);

            if (intCodigoCliente_l != 0)
            {
                objSqlParameter = new SqlParameter("@CODCLI", SqlDbType.Int);
                objSqlParameter.Value = intCodigoCliente_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }

            objSqlParameter = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = strIdentificacion_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@INDDIST", SqlDbType.Bit);
            objSqlParameter.Value = blnDistribuidor_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = strTelefono_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = strTelefonoMovil_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            if (fecFechaNacimiento_l != DateTime.MinValue)
            {
                objSqlParameter = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
                objSqlParameter.Value = fecFechaNacimiento_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }
            // Same password-date logic as ActualizarPassword: configured days ahead normally, or
            // 720 days back on a reset, and the field is updated in memory too.
            if (blnFechaClave)
            {
                ConfiguracionSistema objConfiguracionSistema_l = new ConfiguracionSistema();
              
                fecFechaUltimaClave_l = System.DateTime.Now.AddDays(objConfiguracionSistema_l.DiasExpiracionPassword);

                if (blnResetClave)
                {
                    fecFechaUltimaClave_l = System.DateTime.Now.AddDays(-720);
                }

                objSqlParameter = new SqlParameter("@FECULTCLA", SqlDbType.DateTime);
                objSqlParameter.Value = fecFechaUltimaClave_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }
            
            objSqlConnection.Open();

            SqlTransaction objSqlTransaction = objSqlConnection.BeginTransaction();
            objSqlCommand.Transaction = objSqlTransaction;

            try
            {
                objSqlCommand.ExecuteNonQuery();

                objSqlCommand.Parameters.Clear();

                // As in ActualizarPassword, the delete runs whether or not arrGrupos_l is null, so
                // the groups must be loaded or assigned before this call.
                objSqlCommand.CommandText = "DELETE FROM SEG_USUARIOSGRUPOS WHERE CODUSU =" + intCodigo_l.ToString();
                objSqlCommand.CommandType = CommandType.Text;

                objSqlCommand.ExecuteNonQuery();

                if (arrGrupos_l != null)
                {
                    objSqlCommand.CommandText = "SEG_INSERTARUSUARIOGRUPO";
                    objSqlCommand.CommandType = CommandType.StoredProcedure;

                    objSqlCommand.Parameters.Clear();
                    objSqlCommand.Parameters.Add(new SqlParameter("@CODGRUUSU", SqlDbType.Int, 4));
                    objSqlCommand.Parameters.Add(new SqlParameter("@CODUSU", SqlDbType.Int, 4));

                    foreach (int intGrupoUsuario in arrGrupos_l)
                    {
                        objSqlCommand.Parameters["@CODUSU"].Value = intCodigo_l;
                        objSqlCommand.Parameters["@CODGRUUSU"].Value = intGrupoUsuario;

                        objSqlCommand.ExecuteNonQuery();
                    }
                }

                objSqlTransaction.Commit();
                objSqlConnection.Close();

                // Runs after Commit on its own connection. If it fails, the profile update has
                // already been committed.
                if (blnActualizarMemberShip)
                    UpdatePasswordMemberShip(blnResetClave);
            }
            catch (Exception ex)
            {
                objSqlTransaction.Rollback();
                objSqlConnection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Crea los datos del usuario en la parte de usuarios Membership
        /// </summary>
        public bool CreateUserMemberShip(bool UsuarioExt = false)
        {
            try
            {
                // Creates the Membership account with a freshly salted SHA1 hash. It returns true
                // on success and rethrows on failure, so it never returns false.
                BDAcceso objConexion = new BDAcceso();
                SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
                string SaltStr = GenerateSalt();

                // Internal users get a generated password of length 8, stored in Password so the
                // caller can deliver it. External users keep the Password value already set.
                if (!UsuarioExt)
                    strPassword_l = GenerarContrasena(8,1);

                SqlCommand objSqlCommand = new SqlCommand("aspnet_Membership_CreateUser", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter objSqlParameter = new SqlParameter("@ApplicationName", SqlDbType.VarChar, 256);
                objSqlParameter.Value = "Seguridad";
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@UserName", SqlDbType.VarChar, 256);
                // External users sign in by email and the others by login. Email is stored in both
                // cases, which is what lets AutenticacionValida's email fallback find the account.
                objSqlParameter.Value = UsuarioExt ? strEMail_l : strLogin_l;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@Password", SqlDbType.VarChar, 128);
                // The password is hashed with the salt generated above, and that salt is stored
                // beside the hash so the provider can recompute the hash at login.
                objSqlParameter.Value = EncodePassword(strPassword_l, SaltStr);
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@PasswordSalt", SqlDbType.VarChar, 128);
                objSqlParameter.Value = SaltStr;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@Email", SqlDbType.VarChar, 256);
                objSqlParameter.Value = strEMail_l;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@PasswordQuestion", SqlDbType.VarChar, 128);
                objSqlParameter.Value = string.Empty;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@PasswordAnswer", SqlDbType.VarChar, 128);
                objSqlParameter.Value = string.Empty;
                objSqlCommand.Parameters.Add(objSqlParameter);

                // @IsApproved set to 1 makes the account usable at once.
                objSqlParameter = new SqlParameter("@IsApproved", SqlDbType.Int);
                objSqlParameter.Value = 1;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@CurrentTimeUtc", SqlDbType.DateTime);
                // @CurrentTimeUtc and @CreateDate both receive the local DateTime.Now.
                objSqlParameter.Value = DateTime.Now;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@CreateDate", SqlDbType.DateTime);
                objSqlParameter.Value = DateTime.Now;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@PasswordFormat", SqlDbType.Int);
                // PasswordFormat 1 is the Hashed value of MembershipPasswordFormat, which matches
                // EncodePassword's salted hash output.
                objSqlParameter.Value = 1;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@UserId", SqlDbType.UniqueIdentifier);
                objSqlParameter.Direction = ParameterDirection.Output;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlConnection.Open();
                objSqlCommand.ExecuteNonQuery();
                objSqlConnection.Close();

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Actualiza los datos del usuario en Box
        /// </summary>
        public void ActualizarBox()
        {
            // Works like Actualizar, but it sends the stored state-change date and the real
            // password to SEG_ACTUALIZARUSUARIO. It touches no group rows and leaves out the
            // password date and Membership.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("SEG_ACTUALIZARUSUARIO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter;

            objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = intCodigo_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strNombres_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strApellidos_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strEMail_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@INDCLIESTACT", SqlDbType.Bit);
            objSqlParameter.Value = blnEstadoActivo_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@FECINDEST", SqlDbType.DateTime);
            objSqlParameter.Value = fecCambioEstado_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strLogin_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            // Unlike Actualizar, this sends strPassword_l itself, so the procedure receives
            // whatever Password holds, including an empty string after a null load.
            objSqlParameter.Value = strPassword_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            if (strPais_l != string.Empty)
            {
                objSqlParameter = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
                objSqlParameter.Value = strPais_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }

            if (strRegional_l != string.Empty)
            {
                objSqlParameter = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
                objSqlParameter.Value = strRegional_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }

            objSqlParameter = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            if (strOficina_l != "" && strOficina_l != null)
                objSqlParameter.Value = strOficina_l;
            else
                objSqlParameter.Value = System.DBNull.Value;
            objSqlCommand.Parameters.Add(objSqlParameter);

            if (intCodigoCliente_l != 0)
            {
                objSqlParameter = new SqlParameter("@CODCLI", SqlDbType.Int);
                objSqlParameter.Value = intCodigoCliente_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }

            objSqlParameter = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = strIdentificacion_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@INDDIST", SqlDbType.Bit);
            objSqlParameter.Value = blnDistribuidor_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = strTelefono_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = strTelefonoMovil_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            if (fecFechaNacimiento_l != DateTime.MinValue)
            {
                objSqlParameter = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
                objSqlParameter.Value = fecFechaNacimiento_l;
                objSqlCommand.Parameters.Add(objSqlParameter);
            }

            objSqlConnection.Open();

            SqlTransaction objSqlTransaction = objSqlConnection.BeginTransaction();
            objSqlCommand.Transaction = objSqlTransaction;

            try
            {
                // The transaction covers only this single procedure call.
                objSqlCommand.ExecuteNonQuery();
                objSqlTransaction.Commit();

                objSqlConnection.Close();
            }
            catch (Exception ex)
            {
                objSqlTransaction.Rollback();
                objSqlConnection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Elimina un usuario
        /// </summary>
        /// <param name="intCodigoUsuario_p">codigo de usuario</param>
        public void Eliminar(int intCodigoUsuario_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

            // The code is appended to the procedure name and run as a text batch, so 42 gives
            // SEG_ELIMINARUSUARIO 42. There is no transaction.
            string strSql_p = "SEG_ELIMINARUSUARIO "+intCodigoUsuario_p;
            SqlCommand objSqlCommand = new SqlCommand(strSql_p, objSqlConnection);

            objSqlCommand.CommandType = CommandType.Text;
            
            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();
        }

        /// <summary>
        /// Fill opens and closes the connection itself, so no explicit Open is needed. Rows come
        /// back in a table named DatosUsuaruoxDocumento, which callers must use exactly as spelled.
        /// </summary>
        public static DataSet getDatosPorCedula(String strCedula)
        {
            try
            {
                BDAcceso objConexion = new BDAcceso();
                SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

                SqlCommand objSqlCommand = new SqlCommand("sp_GetUsuarioCedula", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.VarChar, 20, strCedula, false));

                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();

                objSqlDataAdapter.Fill(objDataSet, "DatosUsuaruoxDocumento");

                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same pattern as getDatosPorCedula, keyed by a login of up to 30 characters, returning
        /// the table DatosUsuarioxLogin.
        /// </summary>
        public static DataSet getDatosPorLogin(String strLogin)
        {
            try
            {
                BDAcceso objConexion = new BDAcceso();
                SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

                SqlCommand objSqlCommand = new SqlCommand("sp_GetUsuario_Login", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("LOGIN", SqlDbType.VarChar,30, strLogin, false));

                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();

                objSqlDataAdapter.Fill(objDataSet, "DatosUsuarioxLogin");

                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Same pattern keyed by a mobile number of up to 20 characters, returning the table
        /// DatosUsuaruoxCelular.
        /// </summary>
        public static DataSet getDatosPorCelular(String strCelular)
        {
            try
            {
                BDAcceso objConexion = new BDAcceso();
                SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

                SqlCommand objSqlCommand = new SqlCommand("sp_GetUsuarioCelular", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 20, strCelular, false));

                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();

                objSqlDataAdapter.Fill(objDataSet, "DatosUsuaruoxCelular");

                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// valida que el usuario y clave ingresados sean correctos
        /// </summary>
        /// <param name="strLogin_p">login del usuario</param>
        /// <param name="strPassword_p">clave del usuario</param>
        /// <returns>validez de los datos ingresados</returns>
        public bool AutenticacionValida(string strLogin_p, string strPassword_p)
        {
            // First tries the input as a Membership user name. On failure it treats the input as
            // an email, swaps it for the matching user name and tries once more. GetUserByEmail
            // returns an empty string unless exactly one account has that email, and the second
            // check then runs with that empty name.
            if (!AutenticacionMembership(strLogin_p, strPassword_p))
            {
                strLogin_p = GetUserByEmail(strLogin_p);

                if (!AutenticacionMembership(strLogin_p, strPassword_p))
                    return false;
            }

            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            
            // sp_UserLogin is used here to obtain the user code. Membership has already checked
            // the password, so @PASUSU is sent empty.
            SqlCommand objSqlCommand = new SqlCommand("sp_UserLogin", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter;

            objSqlParameter = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strLogin_p;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = string.Empty;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameter);
            // A CommandTimeout of 0 lets the call wait without any time limit.
            objSqlCommand.CommandTimeout = 0;
            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            // A returned code reloads this instance with its groups, so on true the object holds
            // the logged-in user. When the input was an email, it was already replaced by the user
            // name before this call.
            if (objSqlParameter.Value != null && objSqlParameter.Value != System.DBNull.Value)
            {
                TraerDatosUsuario(int.Parse(objSqlParameter.Value.ToString()), true);
                return true;
            }
            else
                return false;
        }

        public bool AutenticacionValida(string strLogin_p, string strPassword_p, bool blnUsuarioExterno_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("sp_UserLogin", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter;

            objSqlParameter = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Value = strLogin_p;
            objSqlCommand.Parameters.Add(objSqlParameter);

            // @PASUSU is 20 characters here, shorter than the 100 used by the loaders and write
            // methods.
            objSqlParameter = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 20);
            objSqlParameter.Value = strPassword_p;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            objSqlParameter.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameter);

            SqlParameter objSqlParameterUsuExt = new SqlParameter("@BUSCA_USUEXT", SqlDbType.Bit);
            objSqlParameterUsuExt.Value = blnUsuarioExterno_p;
            objSqlCommand.Parameters.Add(objSqlParameterUsuExt);
            objSqlCommand.CommandTimeout = 0;
            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            if (objSqlParameter.Value != null && objSqlParameter.Value != System.DBNull.Value)
            {
                TraerDatosUsuario(int.Parse(objSqlParameter.Value.ToString()), true);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// valida si el login ingresado es diferente a otro usuario_p
        /// </summary>
        /// <param name="strLogUsu">cadena a validar</param>
        /// <returns>resultado de la verificacion</returns>
        public bool LogUsuDisponible(string strLogUsu)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            
            SqlCommand objSqlCommand = new SqlCommand("SEG_VERIFICALOGUSU", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            int intCantidad;

            SqlParameter objSqlParameter = new SqlParameter("@LOGUSU", SqlDbType.VarChar, 100);
            objSqlParameter.Value = strLogUsu;
            objSqlCommand.Parameters.Add(objSqlParameter);

            try
            {
                objSqlConnection.Open();
                // The procedure returns a count. Only a count of exactly 1 marks the login as
                // taken. A null scalar converts to 0, which reports the login as free.
                intCantidad = Convert.ToInt32(objSqlCommand.ExecuteScalar());
                objSqlConnection.Close();

                if (intCantidad == 1)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// trae la lista de usuarios del sistema
        /// </summary>
        /// <param name="strPais_p">codigo del pais</param>
        /// <param name="strRegion_p">codigo de la region</param>
        /// <param name="strOficina_p">codigo de la oficina</param>
        /// <param name="strNombre_p">valor a buscar en el nombre del usuario</param>
        /// <param name="strApellido_p">valor a buscar en el apellido del usuario</param>
        /// <param name="strlogUsuario_p">valor a buscar en el login del usuario</param>
        /// <param name="intSuite_p">suite(1: liquidaciones 2:evaluacion de gestiones)</param>
        /// <param name="strTelefono_p">telefono ingresado para buscar</param>
        /// <returns></returns>
        public DataSet TraerListadoUsuarios(string strPais_p = "", string strRegion_p = "", string strOficina_p = "", string strNombre_p = "", string strApellido_p = "", string strlogUsuario_p = "", int intSuite_p = -1, string strTelefono_p = "", bool blnUsuariosExternos_p = false)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
          
            SqlCommand objSqlCommand = new SqlCommand();
            objSqlCommand.Connection = objSqlConnection;
            // Runs SP_GETUSUARIOS as a text batch whose first argument is a page-name literal. The
            // external variant passes nine arguments and the internal one passes only the first
            // four filters, though all nine parameters are added either way.
            if (blnUsuariosExternos_p)
                objSqlCommand.CommandText = "SP_GETUSUARIOS 'SuiteEditarDatosUsuario.aspx',@CODPAI,@CODREG,@CODOFI,@NOMUSU,@APEUSU,@LOGUSU,@SUITE,@TELUSU,@USUEXT";
            else
                objSqlCommand.CommandText = "SP_GETUSUARIOS 'EditarDatosUsuario.aspx',@CODPAI,@CODREG,@CODOFI,@NOMUSU";

            // Null filters become empty strings. The (object) cast lets ?? combine a string with
            // string.Empty for AddWithValue.
            objSqlCommand.Parameters.AddWithValue("@CODPAI", (object)strPais_p ?? string.Empty);
            objSqlCommand.Parameters.AddWithValue("@CODREG", (object)strRegion_p ?? string.Empty);
            objSqlCommand.Parameters.AddWithValue("@CODOFI", (object)strOficina_p ?? string.Empty);
            objSqlCommand.Parameters.AddWithValue("@NOMUSU", (object)strNombre_p ?? string.Empty);
            objSqlCommand.Parameters.AddWithValue("@APEUSU", (object)strApellido_p ?? string.Empty);
            objSqlCommand.Parameters.AddWithValue("@LOGUSU", (object)strlogUsuario_p ?? string.Empty);
            // @SUITE defaults to -1 when the caller gives no suite.
            objSqlCommand.Parameters.AddWithValue("@SUITE", intSuite_p);
            objSqlCommand.Parameters.AddWithValue("@TELUSU", (object)strTelefono_p ?? string.Empty);
            objSqlCommand.Parameters.Add("@USUEXT", SqlDbType.Bit).Value = blnUsuariosExternos_p;

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();

            objSqlDataAdapter.Fill(objDataSet, "SEG_USUARIOS");

            return objDataSet;
        }

        public DataSet TraerListadoUsuarioDistribuidor(string strPais_p, string strRegion_p, string strOficina_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
           
            SqlCommand objSqlCommand = new SqlCommand("SEG_GETUSUARIOSDISTRIBUIDORREGION", objSqlConnection);

            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter objSqlParameter = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 6);
                objSqlParameter.Value = strPais_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
                objSqlParameter.Value = strRegion_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
                objSqlParameter.Value = strOficina_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();

                objSqlDataAdapter.Fill(objDataSet, "SEG_USUARIOSDISTRIBUIDOR");

               

                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Returns the rows that get_DATOS_SEG_USUARIOS gives for a user code. Fill manages the
        /// connection, so none is opened here.
        /// </summary>
        public DataSet TraerDatosUsuarioPerfil(int intCodusu)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("get_DATOS_SEG_USUARIOS", objSqlConnection);

            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.Int);
                objSqlParameter.Value = intCodusu;
                objSqlCommand.Parameters.Add(objSqlParameter);
               
                  SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
                  DataSet objDataSet = new DataSet();

                  objSqlDataAdapter.Fill(objDataSet, "SEG?DATOSUSUARIO");

                  return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// trae la lista de los usuarios distribuidores del sistema
        /// </summary>
        /// <param name="intUsuario_p">codigo del usuario</param>
        /// <param name="strOficina_p">codigo de la oficina</param>
        /// <param name="strRegion_p">codigo de la region</param>
        /// <param name="datFechaInicial_p">fecha de ingreso inicial</param>
        /// <param name="datFechaFinal_p">fecha final de ingreso</param>
        /// <param name="strNombreDistribuidor_p">nombre del distribuidor</param>
        /// <param name="strIdentificacion_p">identificacion del distribuidor</param>
        /// <returns></returns>
        public DataSet TraerListadoUsuarioDistribuidor(int intUsuario_p, string strOficina_p, string strRegion_p, DateTime datFechaInicial_p, DateTime datFechaFinal_p, string strNombreDistribuidor_p, string strIdentificacion_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
           
            SqlCommand objSqlCommand = new SqlCommand("SEG_GETUSUARIOSDISTRIBUIDOR", objSqlConnection);

            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.Int);
                objSqlParameter.Value = intUsuario_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
                objSqlParameter.Value = strOficina_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
                objSqlParameter.Value = strRegion_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                // The date filters use sentinel years. A start date whose year is 20 years before
                // the current one, or an end date whose year is 20 years after it, leaves that
                // bound out. In year Y, a start date in Y-20 sends no lower bound.
                if (datFechaInicial_p.Year != DateTime.Now.AddYears(-20).Year)
                {
                    // Both bounds are sent as SmallDateTime, which holds minutes and has a
                    // narrower year range than DateTime.
                    objSqlParameter = new SqlParameter("@FECHHINGINICIAL", SqlDbType.SmallDateTime);
                    objSqlParameter.Value = datFechaInicial_p;
                    objSqlCommand.Parameters.Add(objSqlParameter);
                }

                if (datFechaFinal_p.Year != DateTime.Now.AddYears(20).Year)
                {
                    objSqlParameter = new SqlParameter("@FECHHINGFINAL", SqlDbType.SmallDateTime);
                    objSqlParameter.Value = datFechaFinal_p;
                    objSqlCommand.Parameters.Add(objSqlParameter);
                }

                objSqlParameter = new SqlParameter("@NOMBREDISTRIBUIDOR", SqlDbType.NVarChar, 100);
                objSqlParameter.Value = strNombreDistribuidor_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
                objSqlParameter.Value = strIdentificacion_p;
                objSqlCommand.Parameters.Add(objSqlParameter);

                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();

                objSqlDataAdapter.Fill(objDataSet, "SEG_USUARIOSDISTRIBUIDOR");

                return objDataSet;
            }
            catch (Exception)
            {
                throw ;
            }
        }

        /// <summary>
        /// Trae la lista de usuarios para la vista 360
        /// </summary>
        /// <param name="strPais_p">Pais</param>
        /// <param name="strRegion_p">Region</param>
        /// <returns>DataSet</returns>
        public static DataSet TraerListadoUsuarios(string strPais_p, string strRegion_p)
        {
            // Static listing of users by country and region. The three-argument overload calls a
            // different procedure and adds the @CORP bit.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            
            SqlCommand objSqlCommand = new SqlCommand("SEG_GETUSUARIOSREGION", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            objSqlParameter.Value = strPais_p;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            objSqlParameter.Value = strRegion_p;
            objSqlCommand.Parameters.Add(objSqlParameter);


            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();

            objSqlDataAdapter.Fill(objDataSet, "SEG_USUARIOS");

            return objDataSet;
        }

        public static DataSet TraerListadoUsuarios(string strPais_p, string strRegion_p,  bool blnCorpotarativo_p)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            
            SqlCommand objSqlCommand = new SqlCommand("SEG_GETUSUARIOSREGIONCORPORATIVO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            objSqlParameter.Value = strPais_p;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            objSqlParameter.Value = strRegion_p;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CORP", SqlDbType.Bit);
            objSqlParameter.Value = blnCorpotarativo_p;
            objSqlCommand.Parameters.Add(objSqlParameter);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();

            objSqlDataAdapter.Fill(objDataSet, "SEG_USUARIOS");

            return objDataSet;
        }

        /// <summary>
        /// Returns the menu rows for a user code and menu option, in a table named MENU_USUARIO.
        /// </summary>
        public static DataSet PermisosUsuario(int intCodUsu, int intOPC)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("SEG_GETMENU_APP", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.Int);
            objSqlParameter.Value = intCodUsu;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@OPC_MENU", SqlDbType.Int);
            objSqlParameter.Value = intOPC;
            objSqlCommand.Parameters.Add(objSqlParameter);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();

            objSqlDataAdapter.Fill(objDataSet, "MENU_USUARIO");

            return objDataSet;
        }

        /// <summary>
        /// trae los datos del delegado del usuario
        /// </summary>
        /// <param name="strLogUsuario">login del usuario</param>
        /// <returns></returns>
        public static DataSet TraerUsuariosDelegado(string strLogUsuario)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            
            SqlCommand objSqlCommand = new SqlCommand("ENV_GETUSUARIODELEGADO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter;

            // @LOGUSU is 70 characters here, against 100 in the login methods.
            objSqlParameter = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 70);
            objSqlParameter.Value = strLogUsuario;
            objSqlCommand.Parameters.Add(objSqlParameter);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();

            objSqlDataAdapter.Fill(objDataSet, "SEG_USUARIODELEGADO");

            return objDataSet;
        }

        #region "Supervisores"

        /// <summary>
        /// Takes no parameters and returns the ENV_GETSUPERUSUARIOS rows under the table name
        /// SEG_SUPERUSUARIOS.
        /// </summary>
        public static DataSet TraerListadoSuperUsuarios()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("ENV_GETSUPERUSUARIOS", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();

            objSqlDataAdapter.Fill(objDataSet, "SEG_SUPERUSUARIOS");

            return objDataSet;
        }
        #endregion

        /// <summary>
        /// Takes no parameters and returns the CLI_GETLISTALCLIENTEBOX rows under a table with the
        /// same name.
        /// </summary>
        public static DataSet TraerListadoUsuariosBox()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("CLI_GETLISTALCLIENTEBOX", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();

            objSqlDataAdapter.Fill(objDataSet, "CLI_GETLISTALCLIENTEBOX");

            return objDataSet;
        }

        /// <summary>
        /// determina si el usuario es responsable en la zona dada (siempre devuelve falso)
        /// </summary>
        /// <param name="intZona_p">codigo de la zona</param>
        /// <returns>validez de la responsabilidad</returns>
        private bool EsResponsableZona(int intZona_p)
        {
            return false;
        }

        /// <summary>
        /// realiza la validacion de si el usuario puede acceder a la opcion
        /// </summary>
        /// <param name="intCodigoPagina_p">codigo de la pagina a acceder</param>
        /// <returns>bool</returns>
        public bool AccesoPermitido(int intCodigoPagina_p)
        {
            // Asks SEG_ACCESOPERMITIDO about this instance's code, so the user must be loaded or
            // Codigo set first. With code 0, the procedure is asked about user 0.
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("SEG_ACCESOPERMITIDO", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter;

            objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.Int, 4);
            objSqlParameter.Value = intCodigo_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@CODOPC", SqlDbType.Int, 4);
            objSqlParameter.Value = intCodigoPagina_p;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@ACCESO", SqlDbType.NVarChar, 100);
            objSqlParameter.Direction = ParameterDirection.Output;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();

            // The output is text, and only a value that parses to 1 grants access. A null output
            // becomes an empty string, which makes int.Parse throw FormatException.
            return (int.Parse(objSqlParameter.Value.ToString()) == 1);
        }

        /// <summary>
        /// realiza los procedimientos necesarios para realizar el logout del usuario
        /// </summary>
        public void Logout()
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("SP_USERLOGOUT", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter objSqlParameter;

            objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.Int, 4);
            // Reports this instance's code to SP_USERLOGOUT. The in-memory fields are left as they
            // are.
            objSqlParameter.Value = intCodigo_l;
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlConnection.Open();
            objSqlCommand.ExecuteNonQuery();
            objSqlConnection.Close();
        }

        /// <summary>
        /// recuerda la contraseña del usuario
        /// </summary>
        /// <param name="strLOGUSU_p">login del usuario</param>
        /// <returns>la lista del dataset</returns>
        public DataSet RecordarContrasena(string strLOGUSU_p ="", string strCORELEUSU_p = "")
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            
            // A text batch that calls the procedure with two named parameters. Either filter may
            // be empty, and null arguments are sent as empty strings.
            SqlCommand objSqlCommand = new SqlCommand("SEG_RECORDAR_CONTRASENA @LOGUSU,@CORELEUSU", objSqlConnection);
            objSqlCommand.Parameters.AddWithValue("@LOGUSU", (object)strLOGUSU_p ?? string.Empty);
            objSqlCommand.Parameters.AddWithValue("@CORELEUSU", (object)strCORELEUSU_p ?? string.Empty);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();

            objSqlDataAdapter.Fill(objDataSet, "SEG_USUARIOS");

            return objDataSet;
        }
        /// <summary>
        /// Verifica el tiempo de vigencia del ultimo token enviado por correo
        /// </summary>
        /// <returns></returns>
        public string UltimoTokenContrasena()
        {
            try
            {
                BDAcceso objConexion = new BDAcceso();
                SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

                SqlCommand objSqlCommand = new SqlCommand("aspnet_tokenPasswordTiempo", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter objSqlParameterEmail;
                objSqlParameterEmail = new SqlParameter("@EMAIL", SqlDbType.VarChar, 200);
                // Keyed by this instance's EMail, so the user must be loaded or EMail set first.
                objSqlParameterEmail.Value = this.EMail;
                objSqlCommand.Parameters.Add(objSqlParameterEmail);
                objSqlConnection.Open();  
                // The procedure runs once through ExecuteNonQuery and again when the adapter fills
                // the DataSet, because Fill executes the command itself.
                objSqlCommand.ExecuteNonQuery();

                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();

                objSqlDataAdapter.Fill(objDataSet, "GETTIMETOKEN");
                objSqlConnection.Close();

                // Reads TIMETOKEN from the first row. An empty result set throws when that row is
                // accessed.
                return objDataSet.Tables[0].Rows[0]["TIMETOKEN"].ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Método que valida la nueva contraseña de un usuario
        /// </summary>
        /// <param name="pintUsuario"></param>
        /// <param name="pstrClaveAnterior"></param>
        /// <param name="pstrClaveNueva"></param>
        /// <param name="pstrConfirmacionClave"></param>
        /// <param name="pstrMensaje"></param>
        /// <returns></returns>
        public bool blnValidarClave(int pintUsuario, string pstrClaveAnterior, string pstrClaveNueva, string pstrConfirmacionClave, ref string pstrMensaje)
        {
            //Se buscan los datos del usuario que trata de cambiar la contraseña para validar la contraseña con la que se está manipulando.
            Usuario objUsuario = new Usuario(pintUsuario);

            //Se valida la contraseña con la cual accedió el usuario al sistema con la ingresada en le textbox para validar
            if ((pstrClaveAnterior != string.Empty && pstrClaveAnterior != objUsuario.Password) && pintUsuario > 0)
            {
                // The current key is compared with the plain password loaded for pintUsuario. The
                // comparison happens only when the current key is non-empty and the code is
                // positive, and otherwise it is skipped.
                pstrMensaje = objUsuario.Nombres + " " + objUsuario.Apellidos + " la contraseña actual no es válida.";
                return false;
            }
                
            /// <summary>
            /// Si la clave nueva no coincide con la confirmación. Se valida que la cadena no venga vacia desde el web services
            /// (Se valida que venga vacia para que no realice la validación debido a que desde el WS se hacen varios llamados a este metodo)
            /// </summary>
            else if ((pstrConfirmacionClave != string.Empty && pstrClaveNueva != pstrConfirmacionClave) && pintUsuario > 0)
            {
                // The confirmation check also runs only with a non-empty confirmation and a
                // positive code.
                pstrMensaje = objUsuario.Nombres + " " + objUsuario.Apellidos + " la nueva contraseña actual no coincide con la confirmación.";
                return false;
            }
                

            /// <summary>
            /// Validación de caracteres repetidos continuos y numeros consecutivos
            /// </summary>
            for (int intCount = 0; intCount < pstrClaveNueva.Length - 2; intCount++)
            {
                // Three-character windows start at indexes 0 through Length-3. A key shorter than
                // three characters skips the loop, and a null new key throws at Length.
                string strValor1, strValor2, strValor3;
                strValor1 = pstrClaveNueva.Substring(intCount, 1);
                strValor2 = pstrClaveNueva.Substring(intCount + 1, 1);
                strValor3 = pstrClaveNueva.Substring(intCount + 2, 1);
                // Two equal neighbours reject the key at once, for example the 'aa' in 'xaab1234'.
                if (strValor1 == strValor2)
                {
                    pstrMensaje = "La clave no puede tener caracteres repetidos continuos.";
                    return false;
                }
                else if (IsNumeric(strValor1) && IsNumeric(strValor2) && IsNumeric(strValor3)) { 
                    // Three digits reject the key when each is one more than the one before. For
                    // '4','5','6': 5-1 is 4, 6-2 is 4, and the first digit is 4, so all three
                    // match.
                    if ((Convert.ToInt32(strValor1) == (Convert.ToInt32(strValor2) - 1)  
                        && (Convert.ToInt32(strValor2)-1) == Convert.ToInt32(strValor3)-2)) 
                    {
                        pstrMensaje = "La clave no puede tener numeros consecutivos.";
                        return false;
                    }
                }
                   
            }

            /// <summary>
            /// Expresion regular para validar la contraseña
            /// </summary>


           string strExpRegular = @"(?!^[0-9]*$)(?!^[a-zA-Z]*$)^([a-zA-Z0-9]{8,12})$";
          

            /// <summary>
            /// Tomar la expresión regular para validar la contraseña nueva ingresada.
            /// </summary>
            Match objMatch = Regex.Match(pstrClaveNueva, strExpRegular, RegexOptions.IgnoreCase);
            // The pattern accepts 8 to 12 letters or digits that are neither all digits nor all
            // letters. 'abc12345' passes, while '12345678', 'abcdefgh' and any key containing a
            // symbol fail.
            if (!objMatch.Success)
            {

                pstrMensaje = "Clave incorrecta debe tener entre 8 y 12 caracteres."+Environment.NewLine;
                pstrMensaje += "Debe tener al menos un caracter alfabetico." ;
                return false;
            }
                
            return true;

        }
        /// <summary>
        /// Used here on single characters, where only a digit parses as an int.
        /// </summary>
        public static bool IsNumeric(string stringToTest)
        {
            int result;
            if (int.TryParse(stringToTest, out result)) return true;
            return false;
        }

        /// <summary>
        /// Obtener el codigo de usuario relacionado con el codigo de contrapedido
        /// </summary>
        /// <param name="pReferenceSale">codigo de contrapedido</param>
        /// <returns>intCodUsu</returns>
        public static int ObtenerCodUsuByReferenceSale(int pReferenceSale)
        {
            // Stays 0 unless exactly one row comes back.
            int intCodUsu = 0;

            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("ENV_GET_USUARIO_CODCONADIBOX", objSqlConnection);

            objSqlCommand.CommandType = CommandType.StoredProcedure;

            // The sale reference is handed to getSqlParameter as a string and declared as Int.
            objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("REFERENCESALE", SqlDbType.Int, 10, pReferenceSale.ToString(), false));

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();

            objSqlDataAdapter.Fill(objDataSet, "ENV_GET_USUARIO_CODCONADIBOX");

            if (objDataSet.Tables[0].Rows.Count > 0)
            {
                if (objDataSet.Tables[0].Rows.Count == 1)
                {
                    intCodUsu = Convert.ToInt32(objDataSet.Tables[0].Rows[0]["CODUSU"].ToString());
                }
            }

            return intCodUsu;
        }

        
        /// <summary>
        /// Método que valida la nueva contraseña de un usuario
        /// </summary>
        /// <param name="strCorreo"></param>
        /// <param name="strToken"></param>
        /// <param name="strNuevaClave"></param>
        /// <param name="strConfirmacionClave"></param>
        /// <param name="pstrMensaje"></param>
        /// <returns></returns>
        public bool blnValidarClaveAPP(string strCorreo, string strToken, string strNuevaClave, string strConfirmacionClave, ref string pstrMensaje)
        {
            //Se buscan los datos del usuario que trata de cambiar la contraseña para validar la contraseña con la que se está manipulando.
            Usuario objUsuario = new Usuario();

            // The token acts as the current password. AutenticacionValida checks it through
            // Membership and, on success, loads the found user into the local objUsuario, not this
            // instance.
            if (!objUsuario.AutenticacionValida(strCorreo, strToken))
            {
                // Failures are reported through this instance's Mensaje property.
                strMensaje = strCorreo + " la contraseña actual no es válida.";
                return false;
            }


            //Orden de la contraseña.
            string strExpRegular = @"(?!^[0-9]*$)(?!^[a-zA-Z]*$)(?=.*[$@$!%*?.:&])^([a-zA-Z0-9$@$!%*?.:&]{6,12})$";


            /// <summary>
            /// Tomar la expresión regular para validar la contraseña nueva ingresada.
            /// </summary>
            Match objMatch = Regex.Match(strNuevaClave, strExpRegular, RegexOptions.IgnoreCase);
            // The pattern accepts 6 to 12 characters from letters, digits and $@!%*?.:&. The key
            // must not be all digits or all letters and must contain at least one of those
            // symbols, so 'abc12$' passes and 'abc123' fails.
            if (!objMatch.Success)
            {
                strMensaje = "Clave incorrecta debe tener entre 6 y 12 caracteres." + Environment.NewLine;
                strMensaje += "Debe tener al menos un carácter alfabético";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Static update of the editable profile fields through set_ACTUALIZAR_DATOS_SEG_USUARIOS
        /// in a single-call transaction. It does not touch this instance's fields.
        /// </summary>
        public static void ActualizarPerfilUsuario(int intCodusu, string strNombre, string strApellido, string strCorreo, string strTelefono, string strImagen, string strDocumento)
        {
            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("set_ACTUALIZAR_DATOS_SEG_USUARIOS", objSqlConnection);

           

            SqlTransaction objSqlTransaction = null;
            try
            {
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter objSqlParameter;

                objSqlParameter = new SqlParameter("@CODUSU", SqlDbType.Int);
                objSqlParameter.Value = intCodusu;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@NOMUSU", SqlDbType.VarChar,50);
                objSqlParameter.Value = strNombre;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@APEUSU", SqlDbType.VarChar,50);
                objSqlParameter.Value = strApellido;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@CORREO", SqlDbType.VarChar, 250);
                objSqlParameter.Value = strCorreo;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@TELEFO", SqlDbType.VarChar, 250);
                objSqlParameter.Value = strTelefono;
                objSqlCommand.Parameters.Add(objSqlParameter);

                // A null image leaves @IMAGE out. A non-null string must be valid base64, or
                // Base64ToBytes throws before the connection opens and the catch rethrows with no
                // transaction to roll back.
                if (strImagen != null)
                {   
                    objSqlParameter = new SqlParameter("@IMAGE", SqlDbType.Image);
                    objSqlParameter.Value = Base64ToBytes(strImagen); 
                    objSqlCommand.Parameters.Add(objSqlParameter);
                }

                // @DOCUMENTO is 10 characters here.
                objSqlParameter = new SqlParameter("@DOCUMENTO", SqlDbType.VarChar, 10);
                objSqlParameter.Value = strDocumento; 
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlConnection.Open();

                objSqlTransaction = objSqlConnection.BeginTransaction();
                objSqlCommand.Transaction = objSqlTransaction;

                objSqlCommand.ExecuteNonQuery();

                objSqlTransaction.Commit();
                objSqlConnection.Close();
            }
            catch (System.Exception ex)
            {
                if (objSqlTransaction != null) objSqlTransaction.Rollback();
                objSqlConnection.Close();
                throw ex;
            }
        }
       
        /// <summary>
        /// Throws FormatException on text that is not valid base64. ActualizarPerfilUsuario calls
        /// it before opening its connection.
        /// </summary>
        static byte[] Base64ToBytes(string base64String)
        {
            // Convert Base64 String to byte[]
            byte[] imageBytes = Convert.FromBase64String(base64String);

            return imageBytes;
        }

        //Metodo para codificar la contraseña con el salt
        public static string EncodePassword(string pass, string salt)
        {
            // The hash input is the raw salt bytes followed by the UTF-16 bytes of the password. A
            // 16-byte salt and 'abc' (6 bytes) give 22 bytes, and SHA1 turns them into 20 bytes,
            // returned as 28 base64 characters. A salt that is not base64 throws FormatException.
            byte[] rawPass = System.Text.Encoding.Unicode.GetBytes(pass);
            byte[] rawSalt = System.Convert.FromBase64String(salt);
            byte[] saltedPass = new byte[rawSalt.Length + rawPass.Length]; ;
            byte[] result = null;
            System.Buffer.BlockCopy(rawSalt, 0, saltedPass, 0, rawSalt.Length);
            System.Buffer.BlockCopy(rawPass, 0, saltedPass, rawSalt.Length, rawPass.Length);

            // The same salt and password always give the same string, which is what lets the
            // provider check a login against the stored hash.
            System.Security.Cryptography.HashAlgorithm managed = System.Security.Cryptography.HashAlgorithm.Create("SHA1");
            result = managed.ComputeHash(saltedPass);

            return System.Convert.ToBase64String(result);
        }

        /// <summary>
        /// Metodo para generar un password custom de acuerdo a la longitud y a los caracteres no alfanumericos
        /// </summary>
        /// <param name="pLongitudClave">longitud que debe tener la contraseña a generar</param>
        /// <param name="pNumeroCaracteresNoAlfanumericos">caracteres no alfanumericos</param>
        /// <returns></returns>
        public static string GenerarContrasena(int pLongitudClave, int pNumeroCaracteresNoAlfanumericos)
        {
            string strPass;
            // The GenerarContraseñaMembership setting picks the generator. A missing key makes
            // ToUpper throw NullReferenceException, and any value other than TRUE, in any letter
            // case, selects the numeric branch.
            string strTipoGeneracion = System.Configuration.ConfigurationSettings.AppSettings["GenerarContraseñaMembership"];
            // With TRUE, Membership.GeneratePassword builds a password of the requested length
            // with at least the requested number of non-alphanumeric characters.
            if (strTipoGeneracion.ToUpper() == "TRUE")
            {
                //Se realiza el cambio del generador de pass de Membership
                strPass = System.Web.Security.Membership.GeneratePassword(pLongitudClave, pNumeroCaracteresNoAlfanumericos);
                return strPass;
            }
            else
            {
                // Se utiliza el otro metodo para generar la pass, es decir que el usuario es solicitado por el Cliente

                string digitosMinimos = "1"; // minimo en numeros de caracteres que debe tener la contraseña
                string digitosMaximos = "9"; // maximo. maximo en numero de caracteres que debe tener la pass

                // The bounds are the smallest and largest numbers with pLongitudClave digits, so a
                // length of 8 gives 10000000 and 99999999. A length of 0 or 1 leaves them as 1 and
                // 9, and a length of 10 or more makes int.Parse overflow.
                digitosMinimos = digitosMinimos.PadRight(pLongitudClave, char.Parse("0"));
                digitosMaximos = digitosMaximos.PadRight(pLongitudClave, char.Parse("9"));

                int intMinimo = int.Parse(digitosMinimos);
                int intMaximo = int.Parse(digitosMaximos);
                byte[] bytAleatorio = new byte[4];
                new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(bytAleatorio);

                // A random 32-bit value modulo the span is added to the minimum. For a length of
                // 8, the result lies between 10000000 and 99999998, so it is always 8 characters
                // and made only of digits.
                strPass = (intMinimo + (int)(BitConverter.ToUInt32(bytAleatorio, 0) % (uint)(intMaximo - intMinimo))).ToString();

                return strPass ; // Retornamos la password generada
            }
        }
        
        //Metodo para generar el salt
        public string GenerateSalt()
        {
            //Generate a cryptographic random number.
            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            // The 16 random bytes encode to 24 base64 characters, which EncodePassword decodes
            // back to the same 16 bytes.
            byte[] saltbytes = new byte[16];
            rng.GetBytes(saltbytes);
            return System.Convert.ToBase64String(saltbytes);
        }
        
        /// <summary>
        /// obtiene el nombre de usuario a partir de su email
        /// </summary>
        /// <param name="strCORELEUSU_p">email del usuario</param>
        /// <returns></returns>
        public string GetUserByEmail(string strCORELEUSU_p)
        {
            // Stays empty unless exactly one account in the Seguridad application has this email.
            string susername = string.Empty;

            BDAcceso objConexion = new BDAcceso();
            SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

            SqlCommand objSqlCommand = new SqlCommand("aspnet_Membership_GetUserByEmail", objSqlConnection);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            // The application name matches the one CreateUserMemberShip and
            // UpdatePasswordMemberShip use, so all of these calls see the same set of accounts.
            SqlParameter objSqlParameter = new SqlParameter("@ApplicationName", SqlDbType.VarChar, 256);
            objSqlParameter.Value = "Seguridad";
            objSqlCommand.Parameters.Add(objSqlParameter);

            objSqlParameter = new SqlParameter("@Email", SqlDbType.VarChar, 256);
            objSqlParameter.Value = strCORELEUSU_p;
            objSqlCommand.Parameters.Add(objSqlParameter);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objDataSet = new DataSet();

            objSqlDataAdapter.Fill(objDataSet, "email");

            if (objDataSet.Tables[0].Rows.Count > 0)
            {
                if (objDataSet.Tables[0].Rows.Count == 1)
                {
                    susername = objDataSet.Tables[0].Rows[0]["UserName"].ToString();
                }
            }

            return susername;
        }

        /// <summary>
        /// Trae los datos del usuario desde su email.
        /// </summary>
        /// <param name="strEmail"></param>
        /// <returns></returns>
        public DataSet getDatosUsuario(String strEmail)
        {
            try
            {
                // Email-keyed lookup that returns the SEG_USUARIO table. Fill manages the
                // connection.
                BDAcceso objConexion = new BDAcceso();
                SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

                SqlCommand objSqlCommand = new SqlCommand("get_SEG_DATOSUSUARIOS", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                objSqlCommand.Parameters.Add(BDAcceso.getSqlParameter("COREUSU", SqlDbType.VarChar, 100, strEmail, false));

                SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
                DataSet objDataSet = new DataSet();

                objSqlDataAdapter.Fill(objDataSet, "SEG_USUARIO");

                return objDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected bool AutenticacionMembership(string strLogin_p, string strPassword_p)
        {
            try
            {
                // Uses the Membership provider configured for the application, not the stored
                // procedures called directly elsewhere in this class.
                bool isOutOfTheBox = System.Web.Security.Membership.ValidateUser(strLogin_p, strPassword_p);
                if (isOutOfTheBox)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //Metodo para actualizar el pass en tablas de membership
        public string UpdatePasswordMemberShip(bool reset)
        {
            try
            {
                BDAcceso objConexion = new BDAcceso();
                SqlConnection objSqlConnection = objConexion.GetConnectionPVentas();

                // A new salt is generated on every call, so even an unchanged password gets a new
                // hash.
                string SaltStr = GenerateSalt();

                // The length and non-alphanumeric count come from the LongitudCalve and
                // NmeroCaracteresNoNonAlphanumericos app settings. Both are parsed even when no
                // reset happens, so both keys must exist.
                int intLongitudClave = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["LongitudCalve"]);
                int intNúmeroCaracteresNoNonAlphanumericos = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["NmeroCaracteresNoNonAlphanumericos"]);


                SqlCommand objSqlCommand = new SqlCommand("aspnet_Membership_SetPassword", objSqlConnection);
                if (reset)
                {
                    // On a reset, the generated password replaces Password before hashing, and it
                    // is also what the method returns.
                    strPassword_l = GenerarContrasena(intLongitudClave, intNúmeroCaracteresNoNonAlphanumericos);
                    
                }

                objSqlCommand = new SqlCommand("aspnet_Membership_SetPassword", objSqlConnection);
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter objSqlParameter = new SqlParameter("@ApplicationName", SqlDbType.VarChar, 256);
                objSqlParameter.Value = "Seguridad";
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@UserName", SqlDbType.VarChar, 256);
                // The Membership account is looked up by this instance's Login, so the user must
                // be loaded or Login set first.
                objSqlParameter.Value = strLogin_l;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@NewPassword", SqlDbType.VarChar, 128);
                objSqlParameter.Value = EncodePassword(strPassword_l, SaltStr);
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@PasswordSalt", SqlDbType.VarChar, 128);
                objSqlParameter.Value = SaltStr;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@CurrentTimeUtc", SqlDbType.DateTime);
                objSqlParameter.Value = DateTime.Now;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@PasswordFormat", SqlDbType.Int);
                objSqlParameter.Value = 1;
                objSqlCommand.Parameters.Add(objSqlParameter);
                objSqlConnection.Open();
                objSqlCommand.ExecuteNonQuery();

              

                //Desbloqueo de usuario
                objSqlCommand = new SqlCommand("aspnet_Membership_UnlockUser", objSqlConnection);
                // Once the new hash is stored, the account is unlocked on the same open
                // connection, so a user locked out by failed attempts can sign in with the new
                // password.
                objSqlCommand.CommandType = CommandType.StoredProcedure;

                objSqlParameter = new SqlParameter("@ApplicationName", SqlDbType.VarChar, 256);
                objSqlParameter.Value = "Seguridad";
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlParameter = new SqlParameter("@UserName", SqlDbType.VarChar, 256);
                objSqlParameter.Value = strLogin_l;
                objSqlCommand.Parameters.Add(objSqlParameter);

                objSqlCommand.ExecuteNonQuery();
                objSqlConnection.Close();
                // Returns the plain password so the caller can deliver it.
                return strPassword_l;
            }
            catch (Exception ex)
            {
                throw ex;
            }
           
        }
        #endregion
    }
}
