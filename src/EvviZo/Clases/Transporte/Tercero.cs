/*
 * Loads, saves and lists third parties and their user accounts through SQL Server stored
 * procedures, and mirrors those accounts into the ASP.NET Membership tables by calling the
 * Membership stored procedures directly. The document-number constructor fills the object from one
 * row, and ActualizarTercero writes the contact fields back and captures a user code.
 * RegistroUsuario and Actualizar write the user record and its group links inside one transaction.
 * Only after that commit do they call CreateUserMemberShip or UpdatePasswordMemberShip, which hash
 * a generated or current password with a fresh salt and leave the plain password in Password for
 * the caller to read. The static list methods return DataSets filled by stored procedures, and
 * getLista also depends on the current web session.
 */
using System;
using System.Net.Mail;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;
using System.Configuration;
using BRIDEVEL.Componentes.BD;
using BraneTro.Clases.Seguridad;
using System.Security.Cryptography;
using System.Text;

namespace BraneTro.Clases.Transporte
{
    /// <summary>
    /// Combines a third party's contact data with the fields of its user account. Every database
    /// call opens its own connection from BDAcceso, except ActualizarTercero when it is handed a
    /// transaction.
    /// </summary>
    public class Tercero
    {
        #region Constructores
        /// <summary>
        /// Leaves every field at its default, so Id and ExisteTercero stay 0 until the caller sets
        /// them.
        /// </summary>
        public Tercero()
        {
        }

        /// <summary>
        /// Looks up one third party by document number and copies the first returned row into the
        /// properties; if no row comes back, the object keeps its defaults and ExisteTercero stays
        /// 0.
        /// </summary>
        public Tercero(decimal dDocumento)
        {
            try
            {
                BDAcceso gestorBd = new BDAcceso();
                SqlConnection objConn = gestorBd.GetConnectionPVentas();
                SqlCommand objCmd = new SqlCommand("get_Lista_TRP_TERCERO", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;
                // The decimal document is passed to getSqlParameter as its text form, with a size
                // of 0.
                objCmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dDocumento.ToString(), false));
                SqlDataAdapter objData = new SqlDataAdapter(objCmd);
                DataSet objDs = new DataSet();
                // The connection is closed on entry, so Fill opens it for the query and closes it
                // again afterwards.
                objData.Fill(objDs, "get_Lista_TRP_TERCERO");
                if (objDs.Tables[0] != null)
                {
                    // An empty result is not an error: callers must test ExisteTercero rather than
                    // expect an exception when the document is unknown.
                    if (objDs.Tables[0].Rows.Count > 0)
                    {
                        // ID, DOCUMENTO and ID_TIPOIDENTIFICACION are converted without a null
                        // check; a DBNull value becomes an empty string, and Convert then throws a
                        // FormatException that the catch below turns into a plain Exception.
                        this.Id = Convert.ToInt32(objDs.Tables[0].Rows[0]["ID"].ToString());
                        this.Documento = Convert.ToDouble(objDs.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                        this.Apellidos = objDs.Tables[0].Rows[0]["APELLIDOS"].ToString();
                        this.Nombres = objDs.Tables[0].Rows[0]["NOMBRES"].ToString();
                        this.TipoIdentificacion1 = Convert.ToInt32(objDs.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());
                        // A DBNull column turns into an empty string through ToString, so each
                        // guarded column below is copied only when it holds a value; otherwise the
                        // field keeps its default (null for strings, false for the flag).
                        if (objDs.Tables[0].Rows[0]["INDPERSONANATURAL"] != null && objDs.Tables[0].Rows[0]["INDPERSONANATURAL"].ToString() != string.Empty)
                        {
                            this.blnPersonaNatural = Convert.ToBoolean(objDs.Tables[0].Rows[0]["INDPERSONANATURAL"].ToString());
                        }
                        if (objDs.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"] != null && objDs.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString() != string.Empty)
                        {
                            this.TipoIdentificacion1 = Convert.ToInt32(objDs.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());
                        }
                        if (objDs.Tables[0].Rows[0]["COMPANIA"] != null && objDs.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
                        {
                            this.Compania = objDs.Tables[0].Rows[0]["COMPANIA"].ToString();
                        }
                        if (objDs.Tables[0].Rows[0]["TELEFONO1"] != null && objDs.Tables[0].Rows[0]["TELEFONO1"].ToString() != string.Empty)
                        {
                            this.Telefono1 = objDs.Tables[0].Rows[0]["TELEFONO1"].ToString();
                        }
                        if (objDs.Tables[0].Rows[0]["TELEFONO2"] != null && objDs.Tables[0].Rows[0]["TELEFONO2"].ToString() != string.Empty)
                        {
                            this.Telefono2 = objDs.Tables[0].Rows[0]["TELEFONO2"].ToString();
                        }
                        if (objDs.Tables[0].Rows[0]["EMAIL"] != null && objDs.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                        {
                            this.Email = objDs.Tables[0].Rows[0]["EMAIL"].ToString();
                        }
                        if (objDs.Tables[0].Rows[0]["DIRECCION"] != null && objDs.Tables[0].Rows[0]["DIRECCION"].ToString() != string.Empty)
                        {
                            this.Direccion = objDs.Tables[0].Rows[0]["DIRECCION"].ToString();
                        }
                        if (objDs.Tables[0].Rows[0]["CELULAR"] != null && objDs.Tables[0].Rows[0]["CELULAR"].ToString() != string.Empty)
                        {
                            this.Celular = objDs.Tables[0].Rows[0]["CELULAR"].ToString();
                        }
                        // Set to 1 only after the required columns converted without error; this
                        // is the only place in the file that sets the flag to anything other than
                        // 0.
                        this.ExisteTercero = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Callers receive a new Exception that carries only the original message, not its
                // type.
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #region Variables Privadas
        private int intId = 0;
        private double dblDocumento;
        private string strApellidos;
        private string strNombres;
        /// <summary>
        /// Not filled by any method shown here; only the property setter writes it.
        /// </summary>
        private string strNombreCompleto;
        private int intTipoIdentificacion;
        private TipoTercero entTipoTercero1;
        private TipoIdentificacion entTipoIdentificacion1;
        private int intIdUsuarioCrea;
        /// <summary>
        /// Nullable, so a missing modifying user can be told apart from user 0.
        /// </summary>
        private int? intIdUsuarioModifica;
        private string strTelefono1;
        private string strTelefono2;
        private string strEmail;
        private string strDireccion;
        private string strCompania;
        /// <summary>
        /// Filled by the document constructor from INDPERSONANATURAL when that column is not empty.
        /// </summary>
        private bool blnPersonaNatural;
        /// <summary>
        /// 1 when the document constructor found a row, otherwise 0.
        /// </summary>
        private int intExisteTercero;
        private string strCelular;
        #endregion

        #region Variables Publicas
        public int Id
        {
            get { return intId; }
            set { intId = value; }
        }
        public double Documento
        {
            get { return dblDocumento; }
            set { dblDocumento = value; }
        }
        public string Apellidos
        {
            get { return strApellidos; }
            set { strApellidos = value; }
        }
        public string Nombres
        {
            get { return strNombres; }
            set { strNombres = value; }
        }
        public string NombreCompleto
        {
            get { return strNombreCompleto; }
            set { strNombreCompleto = value; }
        }
        public int TipoIdentificacion1
        {
            get { return intTipoIdentificacion; }
            set { intTipoIdentificacion = value; }
        }
        public TipoTercero entTipoTercero
        {
            get { return entTipoTercero1; }
            set { entTipoTercero1 = value; }
        }
        public TipoIdentificacion entTipoIdentificacion
        {
            get { return entTipoIdentificacion1; }
            set { entTipoIdentificacion1 = value; }
        }
        public int IdUsuarioCrea
        {
            get { return intIdUsuarioCrea; }
            set { intIdUsuarioCrea = value; }
        }        
        public int? IdUsuarioModifica 
        {
            get { return intIdUsuarioModifica; }
            set { intIdUsuarioModifica = value; }
        }
        public string Telefono1
        {
            get { return strTelefono1; }
            set { strTelefono1 = value; }
        }
        public string Telefono2
        {
            get { return strTelefono2; }
            set { strTelefono2 = value; }
        }
        public string Email
        {
            get { return strEmail; }
            set { strEmail = value; }
        }        
        public string Direccion
        {
            get { return strDireccion; }
            set { strDireccion = value; }
        }
        public string Compania
        {
            get { return strCompania; }
            set { strCompania = value; }
        }        
        public bool PersonaNatural
        {
            get { return blnPersonaNatural; }
            set { blnPersonaNatural = value; }
        }
        public int ExisteTercero
        {
            get { return intExisteTercero; }
            set { intExisteTercero = value; }
        }

        public string Celular
        {
            get { return strCelular; }
            set { strCelular = value; }
        }
        #endregion

        #region Variables Usuario
        private int intIdCodusu;
        public int Codusu
        {
            get { return intIdCodusu; }
            set { intIdCodusu = value; }
        }

        private string strLogin;
        private string strPassword;
        private string strPais;
        private string strRegional;
        private string strOficina;
        private int intCodigoCliente;
        private string strIdentificacion;
        private bool blnDistribuidor;
        /// <summary>
        /// DateTime.MinValue means unknown, so the birth date parameter is left out.
        /// </summary>
        private DateTime fecFechaNacimiento;
        private int intCodigo;
        private bool blnEstadoActivo;
        private DateTime fecCambioEstado;
        /// <summary>
        /// Group ids for the user. Every element must be a boxed int, because the save loops read
        /// the list with foreach (int id ...) and any other element type throws
        /// InvalidCastException.
        /// </summary>
        protected System.Collections.IEnumerable arrGrupos_l = null;
        private float fltPorcentajeComi;
        /// <summary>
        /// Set by Actualizar to a password expiry moment; with a reset it is pushed into the past.
        /// </summary>
        private DateTime fecFechaUltimaClave;
        public string Login
        {
            get { return strLogin; }
            set { strLogin = value; }
        }
        public string Password
        {
            get { return strPassword; }
            set { strPassword = value; }
        }
        public string Pais
        {
            get { return strPais; }
            set { strPais = value; }
        }
        public string Regional
        {
            get { return strRegional; }
            set { strRegional = value; }
        }
        public string Oficina
        {
            get { return strOficina; }
            set { strOficina = value; }
        }
        public int CodigoCliente
        {
            get { return intCodigoCliente; }
            set { intCodigoCliente = value; }
        }
        public string Identificacion
        {
            get { return this.strIdentificacion; }
            set { this.strIdentificacion = value; }
        }
        public bool Distribuidor
        {
            get { return blnDistribuidor; }
            set { blnDistribuidor = value; }
        }
        public DateTime FechaNacimiento
        {
            get { return fecFechaNacimiento; }
            set { fecFechaNacimiento = value; }
        }
        public int Codigo
        {
            get { return intCodigo; }
            set { intCodigo = value; }
        }
        public bool EstadoActivo
        {
            get { return blnEstadoActivo; }
            set { blnEstadoActivo = value; }
        }
        public DateTime FecCambioEstado
        {
            get { return fecCambioEstado; }
            set { fecCambioEstado = value; }
        }
        public DateTime FecFechaUltimaClave
        {
            get { return fecFechaUltimaClave; }
            set { fecFechaUltimaClave = value; }
        }
        /// <summary>
        /// When nothing is set, the getter returns a new empty ArrayList without storing it, so
        /// adding items to that list does not reach arrGrupos_l and the save methods still see
        /// null.
        /// </summary>
        public System.Collections.IEnumerable Perfiles
        {
            get
            {
                if (arrGrupos_l == null)
                    return new System.Collections.ArrayList();
                return arrGrupos_l;
            }
            set { this.arrGrupos_l = value; }
        }

        public float PorcentajeComi
        {
            get { return fltPorcentajeComi; }
            set { fltPorcentajeComi = value; }
        }

        #endregion

        /// <summary>
        /// Sends the contact fields to TRP_ACTUALIZARTERCERO and stores the returned user code in
        /// Codusu. With a transaction it runs on that transaction's connection and leaves opening,
        /// commit and closing to the caller.
        /// </summary>
        public void ActualizarTercero(SqlTransaction pSqlTransaction = null)
        {
            SqlConnection objConn = null;
            if (pSqlTransaction == null)
            {
                BDAcceso gestorBd = new BDAcceso();
                objConn = gestorBd.GetConnectionPVentas();
            }
            else
                objConn = pSqlTransaction.Connection;


            // The command is bound to either the new connection or the caller's connection, as
            // chosen just above.
            SqlCommand objCmd = new SqlCommand("TRP_ACTUALIZARTERCERO", objConn);
            objCmd.CommandType = CommandType.StoredProcedure;

            SqlParameter spIdTercero = new SqlParameter("@ID", System.Data.SqlDbType.Int);
            spIdTercero.Value = this.intId;
            objCmd.Parameters.Add(spIdTercero);

            SqlParameter spCODIDEN = new SqlParameter("@CODIDEN", System.Data.SqlDbType.VarChar, 50);
            // Documento is a double sent to a VarChar(50) parameter, so its text form reaches the
            // procedure.
            spCODIDEN.Value = this.Documento;
            objCmd.Parameters.Add(spCODIDEN);

            SqlParameter spNombre = new SqlParameter("@NOMBRE", System.Data.SqlDbType.VarChar, 50);
            spNombre.Value = this.strNombres;
            objCmd.Parameters.Add(spNombre);

            SqlParameter spApellido = new SqlParameter("@APELLIDO", System.Data.SqlDbType.VarChar, 50);
            spApellido.Value = this.strApellidos;
            objCmd.Parameters.Add(spApellido);

            SqlParameter spEMAIL = new SqlParameter("@EMAIL", System.Data.SqlDbType.VarChar, 50);
            spEMAIL.Value = this.Email;
            objCmd.Parameters.Add(spEMAIL);

            SqlParameter spCELULAR = new SqlParameter("@CELULAR", System.Data.SqlDbType.VarChar, 10);
            spCELULAR.Value = this.strCelular;
            objCmd.Parameters.Add(spCELULAR);

            SqlParameter spTelefono1 = new SqlParameter("@TELEFONO1", System.Data.SqlDbType.VarChar, 10);
            spTelefono1.Value = this.strTelefono1;
            objCmd.Parameters.Add(spTelefono1);

            SqlParameter spTelefono2 = new SqlParameter("@TELEFONO2", System.Data.SqlDbType.VarChar, 10);
            spTelefono2.Value = this.strTelefono2;
            objCmd.Parameters.Add(spTelefono2);

            SqlParameter spDireccion = new SqlParameter("@DIRECCIONFINAL", System.Data.SqlDbType.NVarChar, 256);
            spDireccion.Value = this.strDireccion;
            objCmd.Parameters.Add(spDireccion);

            SqlParameter spCODUSU = new SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
            // Output only: the procedure fills it, and it is read after execution.
            spCODUSU.Direction = ParameterDirection.Output;
            objCmd.Parameters.Add(spCODUSU);

            try
            {
                // Without a transaction the method owns the connection and opens it here. With
                // one, the caller's connection must already be open and the command only joins the
                // transaction.
                if (pSqlTransaction == null)
                    objConn.Open();
                else
                    objCmd.Transaction = pSqlTransaction;

                objCmd.ExecuteNonQuery();
                // DBNull is skipped, so intIdCodusu keeps its previous value when the procedure
                // returns no code.
                if (spCODUSU.Value != System.DBNull.Value)
                    this.intIdCodusu = Convert.ToInt32(spCODUSU.Value);
                // Only the method's own connection is closed; a caller's transaction stays open
                // for more work.
                if (pSqlTransaction == null)
                    objConn.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts the user through SEG_INSERTARUSUARIO and links its groups in one transaction,
        /// then creates the Membership account with a generated password after the commit.
        /// </summary>
        public void RegistroUsuario()
        {
            BDAcceso gestorBd = new BDAcceso();
            SqlConnection objConn = gestorBd.GetConnectionPVentas();
            SqlCommand objCmd = new SqlCommand("SEG_INSERTARUSUARIO", objConn);
            objCmd.CommandType = CommandType.StoredProcedure;

            // The new user code comes back as text in this output parameter and is converted to
            // int after execution.
            SqlParameter spCODUSU = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            spCODUSU.Direction = ParameterDirection.Output;
            objCmd.Parameters.Add(spCODUSU);

            SqlParameter spNOMUSU = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            spNOMUSU.Value = this.strNombres;
            objCmd.Parameters.Add(spNOMUSU);

            SqlParameter spAPEUSU = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            spAPEUSU.Value = this.strApellidos;
            objCmd.Parameters.Add(spAPEUSU);

            SqlParameter spCORELEUSU = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            spCORELEUSU.Value = this.strEmail;
            objCmd.Parameters.Add(spCORELEUSU);

            SqlParameter spLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            spLOGUSU.Value = this.strLogin;
            objCmd.Parameters.Add(spLOGUSU);

            SqlParameter spPASUSU = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            spPASUSU.Value = this.strPassword;
            objCmd.Parameters.Add(spPASUSU);

            SqlParameter spCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
            spCODPAI.Value = this.strPais;
            objCmd.Parameters.Add(spCODPAI);

            SqlParameter spCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
            spCODREG.Value = this.strRegional;
            objCmd.Parameters.Add(spCODREG);

            SqlParameter spCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            // Both null and an empty office become DBNull, so the procedure never receives an
            // empty office code.
            if (strOficina != "" && strOficina != null)
                spCODOFI.Value = this.strOficina;
            else
                spCODOFI.Value = System.DBNull.Value;

            objCmd.Parameters.Add(spCODOFI);

            // @CODCLI is added only for a nonzero client, so the procedure's own handling of a
            // missing parameter applies when there is no client.
            if (this.intCodigoCliente != 0)
            {
                SqlParameter spCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                spCODCLI.Value = this.intCodigoCliente;
                objCmd.Parameters.Add(spCODCLI);
            }

            SqlParameter spCODIDEN = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            spCODIDEN.Value = this.dblDocumento;
            objCmd.Parameters.Add(spCODIDEN);

            SqlParameter spINDDIST = new SqlParameter("@INDDIST", SqlDbType.Bit);
            spINDDIST.Value = this.blnDistribuidor;
            objCmd.Parameters.Add(spINDDIST);
            // Both phone parameters carry the cellphone; Telefono1 and Telefono2 are not sent by
            // this method.
            SqlParameter spTelCasa = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            spTelCasa.Value = this.strCelular;
            objCmd.Parameters.Add(spTelCasa);
            SqlParameter spMovil = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            spMovil.Value = this.strCelular;
            objCmd.Parameters.Add(spMovil);
            // The birth date goes only when it was set, because DateTime.MinValue lies outside the
            // SQL DateTime range.
            if (this.fecFechaNacimiento != DateTime.MinValue)
            {
                SqlParameter spFECNACIMIENTO = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
                spFECNACIMIENTO.Value = this.fecFechaNacimiento;
                objCmd.Parameters.Add(spFECNACIMIENTO);
            }

            // The connection is opened explicitly because the insert and every group link must
            // share one transaction on it.
            objConn.Open();
            SqlTransaction objTrans = objConn.BeginTransaction();
            objCmd.Transaction = objTrans;
            try
            {
                objCmd.ExecuteNonQuery();
                // Stored before the group inserts because each link row needs this code; a
                // non-numeric value throws inside the try and rolls back.
                this.intCodigo = Convert.ToInt32(spCODUSU.Value.ToString());
                // The same command object is reused for the group inserts, so the user parameters
                // must be removed first.
                objCmd.Parameters.Clear();
                if (arrGrupos_l != null)
                {
                    objCmd.CommandText = "SEG_INSERTARUSUARIOGRUPO";
                    objCmd.CommandType = CommandType.StoredProcedure;
                    objCmd.Parameters.Clear();
                    objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CODGRUUSU", SqlDbType.Int, 4));
                    objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CODUSU", SqlDbType.Int, 4));
                    // The two parameter objects are reused for every group, with only their values
                    // changing. For groups 3 and 7 this sends two calls: (3, code) then (7, code).
                    foreach (int id in arrGrupos_l)
                    {
                        objCmd.Parameters["@CODUSU"].Value = this.intCodigo;
                        objCmd.Parameters["@CODGRUUSU"].Value = id;
                        objCmd.ExecuteNonQuery();
                    }
                }
                // Commit happens before the Membership account is created, so the user and group
                // rows stay saved even if the Membership call later throws.
                objTrans.Commit();
                objConn.Close();
                // false makes CreateUserMemberShip generate an 8-character password and use Login
                // as the user name; the plain password is left in Password.
                this.CreateUserMemberShip(false);
            }
            catch (Exception ex)
            {
                objTrans.Rollback();
                objConn.Close();
                throw ex;
            }
        }

        //Metodo de Creacion de usuario para seguridad membership
        public bool CreateUserMemberShip(bool UsuarioExt = false)
        {

            // Inserts a Membership user with a new salt and a SHA1 hash of the password, and
            // returns true; every failure is rethrown. UsuarioExt chooses both the user name and
            // whether the password is generated or kept.
            try
            {
                BDAcceso gestorBd = new BDAcceso();
                SqlConnection objConn = gestorBd.GetConnectionPVentas();
                // A new random salt is made per call, and the same string is both mixed into the
                // hash and stored as @PasswordSalt.
                string strSalt = GenerateSalt();

                // For internal users the caller's password is replaced by a generated one.
                // External users keep the Password they already set.
                if (!UsuarioExt)
                    this.strPassword = GenerarContrasena(8, 1);

                SqlCommand objCmd = new SqlCommand("aspnet_Membership_CreateUser", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;

                SqlParameter spApplicationName = new SqlParameter("@ApplicationName", System.Data.SqlDbType.VarChar, 256);
                spApplicationName.Value = "Seguridad";
                objCmd.Parameters.Add(spApplicationName);

                SqlParameter spUserName = new SqlParameter("@UserName", System.Data.SqlDbType.VarChar, 256);
                // External users sign in with their email, internal users with Login.
                spUserName.Value = UsuarioExt ? this.strEmail : this.strLogin;
                objCmd.Parameters.Add(spUserName);

                SqlParameter spPasword = new SqlParameter("@Password", System.Data.SqlDbType.VarChar, 128);
                // EncodePassword decodes this same base64 salt, so the salt and the hash must come
                // from the same GenerateSalt result.
                spPasword.Value = EncodePassword(this.strPassword, strSalt);
                objCmd.Parameters.Add(spPasword);

                SqlParameter spPasswordSalt = new SqlParameter("@PasswordSalt", System.Data.SqlDbType.VarChar, 128);
                spPasswordSalt.Value = strSalt;
                objCmd.Parameters.Add(spPasswordSalt);

                SqlParameter spEmail = new SqlParameter("@Email", System.Data.SqlDbType.VarChar, 256);
                spEmail.Value = this.strEmail;
                objCmd.Parameters.Add(spEmail);

                SqlParameter spPasswordQuestion = new SqlParameter("@PasswordQuestion", System.Data.SqlDbType.VarChar, 128);
                spPasswordQuestion.Value = string.Empty;
                objCmd.Parameters.Add(spPasswordQuestion);

                SqlParameter spPasswordAnswer = new SqlParameter("@PasswordAnswer", System.Data.SqlDbType.VarChar, 128);
                spPasswordAnswer.Value = string.Empty;
                objCmd.Parameters.Add(spPasswordAnswer);

                SqlParameter spIsApproved = new SqlParameter("@IsApproved", System.Data.SqlDbType.Int);
                spIsApproved.Value = 1;
                objCmd.Parameters.Add(spIsApproved);

                SqlParameter spCurrentTime = new SqlParameter("@CurrentTimeUtc", System.Data.SqlDbType.DateTime);
                spCurrentTime.Value = DateTime.Now;
                objCmd.Parameters.Add(spCurrentTime);

                SqlParameter spCreateDate = new SqlParameter("@CreateDate", System.Data.SqlDbType.DateTime);
                spCreateDate.Value = DateTime.Now;
                objCmd.Parameters.Add(spCreateDate);

                SqlParameter spPasswordFormat = new SqlParameter("@PasswordFormat", System.Data.SqlDbType.Int);
                spPasswordFormat.Value = 1;
                objCmd.Parameters.Add(spPasswordFormat);

                SqlParameter spUserId = new SqlParameter("@UserId", System.Data.SqlDbType.UniqueIdentifier);
                spUserId.Direction = ParameterDirection.Output;
                objCmd.Parameters.Add(spUserId);
                // The connection is opened only after all parameters are built, and the finally
                // block closes it even when the insert throws.
                objConn.Open();
                try
                {
                    objCmd.ExecuteNonQuery();
                }
                finally
                {
                    objConn.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fills 16 random bytes and returns them as base64, which gives a 24-character string
        /// ending in two '=' signs.
        /// </summary>
        public string GenerateSalt()
        {
            byte[] buf = new byte[16];
            ((new RNGCryptoServiceProvider())).GetBytes(buf);
            return Convert.ToBase64String(buf);
        }

        /// <summary>
        /// Hashes the decoded salt bytes followed by the UTF-16 bytes of the password. For example,
        /// a 16-byte salt plus "abc" (6 bytes) gives 22 input bytes, and the 20-byte SHA1 result
        /// becomes 28 base64 characters. The salt must be valid base64, or FromBase64String throws.
        /// </summary>
        public static string EncodePassword(string pass, string salt)
        {
            byte[] bIn = Encoding.Unicode.GetBytes(pass);
            byte[] bSalt = Convert.FromBase64String(salt);
            byte[] bAll = new byte[bSalt.Length + bIn.Length];
            byte[] bRet = null;

            // The order matters: the salt comes first and the password second, so hashes only
            // match when they are built the same way.
            Buffer.BlockCopy(bSalt, 0, bAll, 0, bSalt.Length);
            Buffer.BlockCopy(bIn, 0, bAll, bSalt.Length, bIn.Length);
            HashAlgorithm s = HashAlgorithm.Create("SHA1");
            bRet = s.ComputeHash(bAll);

            return Convert.ToBase64String(bRet);
        }

        /// <summary>
        /// Returns a new password whose form is chosen by the GenerarContraseñaMembership app
        /// setting: when it is "TRUE" (in any case), Membership.GeneratePassword is used; otherwise
        /// a random number with exactly pLongitudClave digits is built.
        /// </summary>
        public static string GenerarContrasena(int pLongitudClave, int pNumeroCaracteresNoAlfanumericos)
        {
            string Clave;
            // A missing setting comes back as null, and the ToUpper call then throws a
            // NullReferenceException.
            string Modo = System.Configuration.ConfigurationSettings.AppSettings["GenerarContraseñaMembership"];
            if (Modo.ToUpper() == "TRUE")
            {
                Clave = Membership.GeneratePassword(pLongitudClave, pNumeroCaracteresNoAlfanumericos);
                return Clave;
            }
            else
            {
                //Generar Clave por este medio
                byte[] bytesAleatorios = new byte[4];
                // Four random bytes are read as one unsigned 32-bit value for the modulo below.
                new RNGCryptoServiceProvider().GetBytes(bytesAleatorios);
                string strMinNumber = "1";
                string strMaxNumber = "9";
                // For a length of 8, the bounds become "10000000" and "99999999", so the range is
                // 89,999,999 and every result has eight digits. For a length of 1 or less, the
                // bounds are 1 and 9. For a length of 10 or more, Int32.Parse throws an
                // OverflowException.
                strMinNumber = strMinNumber.PadRight(pLongitudClave, char.Parse("0"));
                strMaxNumber = strMaxNumber.PadRight(pLongitudClave, char.Parse("9"));
                int intMin = Int32.Parse(strMinNumber);
                uint uintRango = (uint)(Int32.Parse(strMaxNumber) - intMin);
                // Adds the random value modulo the range to the lower bound: with length 8, the
                // result falls between 10,000,000 and 99,999,998. pNumeroCaracteresNoAlfanumericos
                // has no effect in this branch.
                Clave = (intMin + (int)(BitConverter.ToUInt32(bytesAleatorios, 0) % uintRango)).ToString();
                return Clave;
            }
        }

        /// <summary>
        /// Rewrites the user record through SEG_ACTUALIZARUSUARIO, optionally sets the password
        /// expiry, replaces every group link in one transaction, and after the commit can rehash or
        /// reset the Membership password.
        /// </summary>
        public void Actualizar(bool blnFechaClave, bool blnResetClave, bool blnActualizarMemberShip)
        {
            BDAcceso gestorBd = new BDAcceso();
            SqlConnection objConn = gestorBd.GetConnectionPVentas();
            SqlCommand objCmd = new SqlCommand("SEG_ACTUALIZARUSUARIO", objConn);
            objCmd.CommandType = CommandType.StoredProcedure;

            SqlParameter spCODUSU = new SqlParameter("@CODUSU", SqlDbType.NVarChar, 100);
            // The int user code is sent through a text parameter.
            spCODUSU.Value = intCodigo;
            objCmd.Parameters.Add(spCODUSU);

            SqlParameter spNOMUSU = new SqlParameter("@NOMUSU", SqlDbType.NVarChar, 100);
            spNOMUSU.Value = strNombres;
            objCmd.Parameters.Add(spNOMUSU);

            SqlParameter spAPEUSU = new SqlParameter("@APEUSU", SqlDbType.NVarChar, 100);
            spAPEUSU.Value = strApellidos;
            objCmd.Parameters.Add(spAPEUSU);

            SqlParameter spCORELEUSU = new SqlParameter("@CORELEUSU", SqlDbType.NVarChar, 100);
            spCORELEUSU.Value = strEmail;
            objCmd.Parameters.Add(spCORELEUSU);

            SqlParameter spINDCLIESTACT = new SqlParameter("@INDCLIESTACT", SqlDbType.Bit);
            // Every update marks the user active and stamps the change moment below.
            spINDCLIESTACT.Value = true;
            objCmd.Parameters.Add(spINDCLIESTACT);

            SqlParameter spFECINDEST = new SqlParameter("@FECINDEST", SqlDbType.DateTime);
            // The round trip through a seconds-only string drops fractions, so 10:15:30.789 is
            // stored as 10:15:30 in both the field and the parameter.
            string strFecha = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            this.fecCambioEstado = Convert.ToDateTime(strFecha);

            spFECINDEST.Value = fecCambioEstado;
            objCmd.Parameters.Add(spFECINDEST);

            SqlParameter spLOGUSU = new SqlParameter("@LOGUSU", SqlDbType.NVarChar, 100);
            spLOGUSU.Value = strLogin;
            objCmd.Parameters.Add(spLOGUSU);

            SqlParameter spPASUSU = new SqlParameter("@PASUSU", SqlDbType.NVarChar, 100);
            // The record's own password column is always sent empty; the real password lives only
            // in the Membership tables.
            spPASUSU.Value = string.Empty;
            objCmd.Parameters.Add(spPASUSU);

            // Country and region are left out when they equal string.Empty.
            if (this.strPais != string.Empty)
            {
                SqlParameter spCODPAI = new SqlParameter("@CODPAI", SqlDbType.NVarChar, 3);
                spCODPAI.Value = strPais;
                objCmd.Parameters.Add(spCODPAI);
            }
            if (this.strRegional != string.Empty)
            {
                SqlParameter spCODREG = new SqlParameter("@CODREG", SqlDbType.NVarChar, 5);
                spCODREG.Value = strRegional;
                objCmd.Parameters.Add(spCODREG);
            }

            SqlParameter spCODOFI = new SqlParameter("@CODOFI", SqlDbType.NVarChar, 6);
            if (strOficina != "" && strOficina != null)
                spCODOFI.Value = strOficina;
            else
                spCODOFI.Value = System.DBNull.Value;

            objCmd.Parameters.Add(spCODOFI);

            if (this.intCodigoCliente != 0)
            {
                SqlParameter spCODCLI = new SqlParameter("@CODCLI", SqlDbType.Int);
                spCODCLI.Value = this.intCodigoCliente;
                objCmd.Parameters.Add(spCODCLI);
            }

            SqlParameter spCODIDEN = new SqlParameter("@CODIDEN", SqlDbType.NVarChar, 20);
            spCODIDEN.Value = dblDocumento;
            objCmd.Parameters.Add(spCODIDEN);

            SqlParameter spINDDIST = new SqlParameter("@INDDIST", SqlDbType.Bit);
            spINDDIST.Value = this.blnDistribuidor;
            objCmd.Parameters.Add(spINDDIST);
            SqlParameter spTelCasa = new SqlParameter("@TELUSU", SqlDbType.NVarChar, 20);
            spTelCasa.Value = this.strCelular;
            objCmd.Parameters.Add(spTelCasa);
            SqlParameter spMovil = new SqlParameter("@TELMOVILUSU", SqlDbType.NVarChar, 20);
            spMovil.Value = this.strCelular;
            objCmd.Parameters.Add(spMovil);

            if (this.fecFechaNacimiento != DateTime.MinValue)
            {
                SqlParameter spFECNACIMIENTO = new SqlParameter("@FECNACIMIENTO", SqlDbType.DateTime);
                spFECNACIMIENTO.Value = this.fecFechaNacimiento;
                objCmd.Parameters.Add(spFECNACIMIENTO);
            }

            // The expiry is set only when asked: now plus the configured DiasExpiracionPassword
            // days.
            if (blnFechaClave)
            {
                ConfiguracionSistema objConfiguracion = new ConfiguracionSistema();
                this.fecFechaUltimaClave = DateTime.Now.AddDays(objConfiguracion.DiasExpiracionPassword);

                if (blnResetClave)//Si resetea forzar a cambiar password
                {
                    // A reset moves the date 720 days into the past, so the password counts as
                    // already expired and the user is made to change it, as the comment says.
                    this.fecFechaUltimaClave = DateTime.Now.AddDays(-720);
                }

                SqlParameter spFECULTCLA = new SqlParameter("@FECULTCLA", SqlDbType.DateTime);
                spFECULTCLA.Value = this.fecFechaUltimaClave;
                objCmd.Parameters.Add(spFECULTCLA);
            }

            // One transaction covers the update, the group delete and the re-inserts, so a failure
            // in any of them rolls back all three.
            objConn.Open();
            SqlTransaction objTrans = objConn.BeginTransaction();
            objCmd.Transaction = objTrans;
            try
            {
                objCmd.ExecuteNonQuery();
                objCmd.Parameters.Clear();
                // All group links for this user are deleted before re-inserting. If arrGrupos_l is
                // null, the user ends up with no groups.
                objCmd.CommandText = "DELETE FROM SEG_USUARIOSGRUPOS WHERE CODUSU =" + this.intCodigo.ToString();
                objCmd.CommandType = CommandType.Text;
                objCmd.ExecuteNonQuery();

                if (arrGrupos_l != null)
                {
                    objCmd.CommandText = "SEG_INSERTARUSUARIOGRUPO";
                    objCmd.CommandType = CommandType.StoredProcedure;
                    objCmd.Parameters.Clear();
                    objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CODGRUUSU", SqlDbType.Int, 4));
                    objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CODUSU", SqlDbType.Int, 4));
                    // Same reuse of parameter objects as in RegistroUsuario: one procedure call
                    // per group id.
                    foreach (int id in arrGrupos_l)
                    {
                        objCmd.Parameters["@CODUSU"].Value = this.intCodigo;
                        objCmd.Parameters["@CODGRUUSU"].Value = id;
                        objCmd.ExecuteNonQuery();
                    }
                }

                objTrans.Commit();
                objConn.Close();

                // Runs after the commit and outside the transaction. With blnResetClave it
                // generates a new password; otherwise it rehashes the current Password.
                if (blnActualizarMemberShip)
                    UpdatePasswordMemberShip(blnResetClave);
            }
            catch (Exception ex)
            {
                objTrans.Rollback();
                objConn.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Sets the Membership password for Login with a new salt and then unlocks the account, and
        /// returns the plain password that was hashed. With reset, a new password is generated
        /// first; otherwise the current Password is rehashed.
        /// </summary>
        public string UpdatePasswordMemberShip(bool reset)
        {
            try
            {
                BDAcceso gestorBd = new BDAcceso();
                SqlConnection objConn = gestorBd.GetConnectionPVentas();

                string strSalt = GenerateSalt();

                // Both settings are parsed on every call, even without a reset, so a missing or
                // non-numeric value throws before any database work.
                int LongitudClave = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["LongitudCalve"]);
                int NumeroCaracteresNoNonAlphanumericos = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["NmeroCaracteresNoNonAlphanumericos"]);

                SqlCommand objCmd = new SqlCommand("aspnet_Membership_SetPassword", objConn);

                // Without a reset, Password must already hold the intended plain text, or a null
                // password makes Encoding.GetBytes throw inside EncodePassword.
                if (reset)
                {
                    this.strPassword = GenerarContrasena(LongitudClave, NumeroCaracteresNoNonAlphanumericos);
                }

                // This is the command that actually runs; the one built just above it is replaced
                // here.
                objCmd = new SqlCommand("aspnet_Membership_SetPassword", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;

                SqlParameter spApplicationName = new SqlParameter("@ApplicationName", System.Data.SqlDbType.VarChar, 256);
                spApplicationName.Value = "Seguridad";
                objCmd.Parameters.Add(spApplicationName);

                SqlParameter spUserName = new SqlParameter("@UserName", System.Data.SqlDbType.VarChar, 256);
                spUserName.Value = this.strLogin;
                objCmd.Parameters.Add(spUserName);

                SqlParameter spPasword = new SqlParameter("@NewPassword", System.Data.SqlDbType.VarChar, 128);
                // The fresh salt and the hash come from the same strSalt, as EncodePassword
                // requires.
                spPasword.Value = EncodePassword(this.strPassword, strSalt);
                objCmd.Parameters.Add(spPasword);

                SqlParameter spPasswordSalt = new SqlParameter("@PasswordSalt", System.Data.SqlDbType.VarChar, 128);
                spPasswordSalt.Value = strSalt;
                objCmd.Parameters.Add(spPasswordSalt);

                SqlParameter spCurrentTime = new SqlParameter("@CurrentTimeUtc", System.Data.SqlDbType.DateTime);
                spCurrentTime.Value = DateTime.Now;
                objCmd.Parameters.Add(spCurrentTime);

                SqlParameter spPasswordFormat = new SqlParameter("@PasswordFormat", System.Data.SqlDbType.Int);
                spPasswordFormat.Value = 1;
                objCmd.Parameters.Add(spPasswordFormat);

                // The set-password call and the unlock run one after the other on this open
                // connection, without a transaction, so a failed unlock leaves the new password in
                // place.
                objConn.Open();
                try
                {
                objCmd.ExecuteNonQuery();

                // A new command object is needed because the unlock takes a different parameter
                // set.
                objCmd = new SqlCommand("aspnet_Membership_UnlockUser", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;

                spApplicationName = new SqlParameter("@ApplicationName", System.Data.SqlDbType.VarChar, 256);
                spApplicationName.Value = "Seguridad";
                objCmd.Parameters.Add(spApplicationName);

                spUserName = new SqlParameter("@UserName", System.Data.SqlDbType.VarChar, 256);
                spUserName.Value = this.strLogin;
                objCmd.Parameters.Add(spUserName);

                objCmd.ExecuteNonQuery();
                }
                finally
                {
                    objConn.Close();
                }

                // The plain password is returned, so a caller can deliver it after a reset.
                return this.strPassword;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
         

        /// <summary>
        /// Calls SEG_USUARIOS_TOKEN_ADMIN with an action code, a user, an email, a cellphone and an
        /// expiry moment of now plus the minutosToken setting. The procedure's results are not
        /// read.
        /// </summary>
        public string USUARIOS_TOKEN(int ACCION, int CODUSU, string CORREO, string CELULAR)
        {
            try
            {
                BDAcceso gestorBd = new BDAcceso();
                SqlConnection objConn = gestorBd.GetConnectionPVentas();

                // A missing or non-numeric setting makes int.Parse throw before the connection is
                // opened.
                int minutosToken = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["minutosToken"]);
                // For example, a setting of 15 makes the expiry fifteen minutes after the local
                // current time.
                DateTime FECHA_TOKEN = DateTime.Now.AddMinutes(minutosToken);

                SqlCommand objCmd = new SqlCommand("SEG_USUARIOS_TOKEN_ADMIN", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;

                SqlParameter spACCION = new SqlParameter("@ACCION", System.Data.SqlDbType.Int);
                spACCION.Value = ACCION;
                objCmd.Parameters.Add(spACCION);

                SqlParameter spCODUSU = new SqlParameter("@CODUSU", System.Data.SqlDbType.Int);
                spCODUSU.Value = CODUSU;
                objCmd.Parameters.Add(spCODUSU);

                SqlParameter spFECHA_TOKEN = new SqlParameter("@FECHA_TOKEN", System.Data.SqlDbType.DateTime);
                spFECHA_TOKEN.Value = FECHA_TOKEN;
                objCmd.Parameters.Add(spFECHA_TOKEN);

                SqlParameter spCORREO = new SqlParameter("@CORREO", System.Data.SqlDbType.VarChar, 200);
                spCORREO.Value = CORREO;
                objCmd.Parameters.Add(spCORREO);

                SqlParameter spCELULAR = new SqlParameter("@CELULAR", System.Data.SqlDbType.VarChar, 10);
                spCELULAR.Value = CELULAR;
                objCmd.Parameters.Add(spCELULAR);

                objConn.Open();
                try
                {
                    objCmd.ExecuteNonQuery();
                }
                finally
                {
                    objConn.Close();
                }

                // Returns whatever Password currently holds; this method does not change it.
                return this.strPassword;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns false only when SEG_VERIFICARDOCUMENTO answers 1, meaning the document is taken,
        /// and true for any other answer.
        /// </summary>
        public bool DocumentoDisponible(string strDocumento)
        {
            BDAcceso objDatos = new BDAcceso();
            SqlConnection objConn = objDatos.GetConnectionPVentas();
            SqlCommand objCmd = new SqlCommand("SEG_VERIFICARDOCUMENTO", objConn);
            objCmd.CommandType = CommandType.StoredProcedure;
            int intTmp;

            SqlParameter spDocumento = new SqlParameter("@DOCUMENTO", SqlDbType.VarChar, 100);
            spDocumento.Value = strDocumento;
            objCmd.Parameters.Add(spDocumento);

            try
            {
                objConn.Open();
                // ExecuteScalar returns the first column of the first row. With no rows it returns
                // null, and Convert.ToInt32 turns that into 0, so the document counts as
                // available; a DBNull value makes Convert throw instead.
                intTmp = Convert.ToInt32(objCmd.ExecuteScalar());
                objConn.Close();

                if (intTmp == 1)
                    return false;

                return true;
            }
            catch (Exception eerr)
            {
                throw eerr;
            }
        }

        /// <summary>
        /// Lists third parties of one type. An external user in session is limited to its own third
        /// party through ID_TERCEROEXTERNO.
        /// </summary>
        public static DataSet getLista(int IdTipoTercero)
        {
            try
            {
                BDAcceso gestorBd = new BDAcceso();
                SqlConnection objConn = gestorBd.GetConnectionPVentas();
                SqlCommand objCmd = new SqlCommand("get_TRP_TERCERO", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOTERCERO", SqlDbType.SmallInt, 0, IdTipoTercero.ToString(), false));

                // The method needs a live HttpContext. When USUARIOEXTERNO is set but ID_TERCERO
                // is missing, the ToString call throws a NullReferenceException.
                if (System.Web.HttpContext.Current.Session["USUARIOEXTERNO"] != null)
                    objCmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TERCEROEXTERNO", SqlDbType.Int, 0, System.Web.HttpContext.Current.Session["ID_TERCERO"].ToString(), false));
                
                SqlDataAdapter objData = new SqlDataAdapter(objCmd);
                DataSet objDs = new DataSet();
                // Fill opens and closes the connection itself, and the DataSet holds one table
                // named after the procedure.
                objData.Fill(objDs, "get_TRP_TERCERO");
                return objDs;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Lists the expiry alerts for the given day.
        /// </summary>
        public static DataSet getListaVencimiento(DateTime dtFecha)
        {
            try
            {
                BDAcceso gestorBd = new BDAcceso();
                SqlConnection objConn = gestorBd.GetConnectionPVentas();
                SqlCommand objCmd = new SqlCommand("get_Lista_TRP_ALERTAVENCIMIENTO", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;
                // Only the date part is sent, as a short-date string in the current culture, so
                // any time of day in dtFecha is ignored.
                objCmd.Parameters.Add(BDAcceso.getSqlParameter("FECHA", SqlDbType.DateTime, 0, dtFecha.ToShortDateString(), false));
                SqlDataAdapter objData = new SqlDataAdapter(objCmd);
                DataSet objDs = new DataSet();
                objData.Fill(objDs, "get_Lista_TRP_ALERTAVENCIMIENTO");
                return objDs;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Lists expired documents with exactly one filter: plate first, then the "movil" value,
        /// and the date range only when both strings are empty.
        /// </summary>
        public static DataSet getListaDocumentosVencidos(string strPlaca, string strMovil, DateTime dtFechaInicial, DateTime dtFechaFinal)
        {
            try
            {
                BDAcceso gestorBd = new BDAcceso();
                SqlConnection objConn = gestorBd.GetConnectionPVentas();
                SqlCommand objCmd = new SqlCommand("get_TRP_LISTADOCUMENTOSVENCIDOS", objConn);
                objCmd.CommandType = CommandType.StoredProcedure;
                // A non-empty plate wins even when strMovil and the dates are also given; those
                // are then not sent at all.
                if (strPlaca != string.Empty)
                {
                    objCmd.Parameters.Add(BDAcceso.getSqlParameter("PLACA", SqlDbType.NVarChar, 6, strPlaca, false));
                }
                else
                {
                    if (strMovil != string.Empty)
                    {
                        objCmd.Parameters.Add(BDAcceso.getSqlParameter("MOVIL", SqlDbType.NVarChar, 18, strMovil, false));
                    }
                    else
                    {
                        // Both range ends are sent as short-date strings, so the time parts of
                        // dtFechaInicial and dtFechaFinal are dropped.
                        objCmd.Parameters.Add(BDAcceso.getSqlParameter("FECHAINICIAL", SqlDbType.DateTime, 0, dtFechaInicial.ToShortDateString(), false));
                        objCmd.Parameters.Add(BDAcceso.getSqlParameter("FECHAFINAL", SqlDbType.DateTime, 0, dtFechaFinal.ToShortDateString(), false));
                    }
                }
                SqlDataAdapter objData = new SqlDataAdapter(objCmd);
                DataSet objDs = new DataSet();
                // The returned DataSet names its table after the procedure, and the connection is
                // opened and closed by Fill.
                objData.Fill(objDs, "get_TRP_LISTADOCUMENTOSVENCIDOS");
                return objDs;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
