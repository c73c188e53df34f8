/*
 * Keeps a driver's licence, status and location data on top of the Tercero base type and moves it
 * to and from the database through stored procedures on the connection GetConnectionPVentas
 * returns. Adicionar and Actualizar send every field as text parameters inside a local transaction
 * and return the affected row count, or 3 when the database reports a UNIQUE KEY violation. The
 * two loading constructors copy the first returned row into the object and set ExisteConductor to
 * 1 only when a row came back, so callers test that value to learn whether anything was loaded.
 * The static methods run list queries and hand back the filled DataSet; getListaConductor reads
 * the HTTP session and getConductorLicenciaVencida writes to it.
 */
using System;
using System.Data;
using System.Web;
using BRIDEVEL.Componentes.BD;
using BRIDEVEL.Clases.Administracion;

namespace BRIDEVEL.Clases.Transporte 
{
    /// <summary>
    /// Identity, name, contact and audit values such as Documento, Nombres, Telefono1 and
    /// IdUsuarioCrea come from Tercero or its bases; the members declared here add licence, status
    /// and location data only.
    /// </summary>
    public class Conductor : Tercero
    {
        /// <summary>
        /// Licence number, sent as a Decimal parameter; a stored value that does not parse as
        /// decimal makes the loading constructors throw.
        /// </summary>
        private decimal dblLicencia;
        /// <summary>
        /// Licence expiry; only its date part reaches the database, because the insert and update
        /// send ToShortDateString, which drops the time of day.
        /// </summary>
        private DateTime dtFechaVigenciaLicencia;
        /// <summary>
        /// Driver status; loaded from ESTADOCONDUCTOR, where any nonzero number gives true, and
        /// sent to a Bit parameter as the text True or False.
        /// </summary>
        private bool bEstado;
        /// <summary>
        /// Country code sent as CODPAI, declared three characters long.
        /// </summary>
        private string strPais;
        /// <summary>
        /// City code sent as CODCIU; the loading constructors fill vCiudad instead and never touch
        /// this field, so it must be assigned before Adicionar or Actualizar if CODCIU is to carry
        /// a value.
        /// </summary>
        private string strCiudad;
        /// <summary>
        /// City object holding code and name, created by the loading constructors only when CODCIU
        /// is not empty; otherwise it stays null.
        /// </summary>
        private Ciudad vEntCiudad;
        /// <summary>
        /// Nullable licence category; when null, ToString yields an empty string, and that empty
        /// text is what the insert and update pass for ID_CATEGORIALICENCIA.
        /// </summary>
        private int? intCategoriaLicencia;
        /// <summary>
        /// Set to 1 by the loading constructors when a row is found; it stays 0 when none is, and
        /// the parameterless constructor leaves it at 0.
        /// </summary>
        private int intExisteConductor;   

        public bool Estado
        {
            get { return bEstado; }
            set { bEstado = value; }
        }

        public decimal Licencia
        {
            get { return dblLicencia; }
            set { dblLicencia = value; }
        }

        public DateTime FechaVigenciaLicencia
        {
            get { return dtFechaVigenciaLicencia; }
            set { dtFechaVigenciaLicencia = value;  }
        }


        public string Pais
        {
            get { return strPais; }
            set { strPais = value; }
        }

        public string Ciudad
        {
            get { return strCiudad; }
            set { strCiudad = value; }
        }

        public Ciudad vCiudad
        {
            get { return vEntCiudad; }
            set { vEntCiudad = value; }
        }

        public int? CategoriaLicencia
        {
            get { return intCategoriaLicencia; }
            set { intCategoriaLicencia = value; }
        }

        public int ExisteConductor
        {
            get { return intExisteConductor; }
            set { intExisteConductor = value; }
        }

        /// <summary>
        /// Inserts the driver through set_Insertar_TRP_CONDUCTOR and returns ExecuteNonQuery's row
        /// count, or 3 when the failure message contains UNIQUE KEY; any other exception is
        /// rethrown after the rollback. IdUsuarioCrea is sent as the creating user.
        /// </summary>
        public int Adicionar()
        {

            BDAcceso ConsultaBD = new BDAcceso();
            // A fresh connection per call; it is still closed here and is opened only after every
            // parameter is in place.
            System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
            /*definimos comando y parametros de entrada*/
            System.Data.SqlClient.SqlCommand cmdInsert = new System.Data.SqlClient.SqlCommand("set_Insertar_TRP_CONDUCTOR", myConnection);
            
            // Declared outside try so the catch block can reach it for the rollback.
            System.Data.SqlClient.SqlTransaction myTransaction = null;

            // Assigned on both paths that reach the return: the row count on success, or 3 after a
            // unique key failure.
            int intRowAffected;

            try{
                // ID is built with an empty value and a final flag of true, the only parameter
                // built that way; every other value is passed as text from the object's
                // properties.
                cmdInsert.CommandType = System.Data.CommandType.StoredProcedure;

                /*id*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("ID", System.Data.SqlDbType.Int, 0, "" , true));

                /*tipo identificacion*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION",SqlDbType.Int, 0, TipoIdentificacion1.ToString(),false));

                /*documento*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", System.Data.SqlDbType.Decimal, 0, Documento.ToString(),false));

                /*apellido*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", System.Data.SqlDbType.VarChar, 200, Apellidos,false));

                /*nombre*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", System.Data.SqlDbType.VarChar, 200, Nombres,false));

                /*licencia*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("LICENCIA", System.Data.SqlDbType.Decimal, 0, Licencia.ToString(),false));

                /*fecha vigencia de licencia*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("VIGENCIALICENCIA", System.Data.SqlDbType.DateTime, 0, FechaVigenciaLicencia.ToShortDateString(),false));

                /*estado*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", System.Data.SqlDbType.Bit, 1, Estado.ToString(), false));

                /*pais*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("CODPAI", System.Data.SqlDbType.VarChar, 3, Pais, false));

                /*ciudad*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("CODCIU", System.Data.SqlDbType.VarChar, 3, Ciudad, false));

                /*usuario crea*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("CODUSUCREA", System.Data.SqlDbType.Int, 10, IdUsuarioCrea.ToString(), false));

                /*telefono 1*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", System.Data.SqlDbType.VarChar, 30, Telefono1, false));

                /*telefono 2*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", System.Data.SqlDbType.VarChar, 30, Telefono2, false));

                /*categoria licencia*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("ID_CATEGORIALICENCIA", System.Data.SqlDbType.Int, 0, CategoriaLicencia.ToString(), false));

                /*email*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", System.Data.SqlDbType.VarChar, 256,Email, false));

                /*direccion*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", System.Data.SqlDbType.VarChar, 256, Direccion, false));

                /*celular*/
                cmdInsert.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", System.Data.SqlDbType.VarChar, 256, Celular, false));

                myConnection.Open();

                /*inicia transaccion*/
                myTransaction = myConnection.BeginTransaction();
                // A command on a connection with a pending local transaction must carry that
                // transaction, or ExecuteNonQuery throws InvalidOperationException.
                cmdInsert.Transaction = myTransaction;

                // The count the procedure reports is what the method returns on success.
                intRowAffected = cmdInsert.ExecuteNonQuery();
                // Commit must precede Close, since closing a connection with a pending transaction
                // rolls that transaction back.
                myTransaction.Commit();
                myConnection.Close();
            }
            catch (Exception ex)
            {
                // Undoes the pending insert before the connection is released.
                myTransaction.Rollback();
                myConnection.Close();
                // A unique key violation is recognised only by this text in the exception message;
                // messages without it are rethrown.
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    // 3 tells the caller about the unique key case in place of a row count.
                    intRowAffected = 3;
                }
                else
                {
                    // A bare throw keeps the original exception and its stack trace.
                    throw;
                }
            }

            return intRowAffected;
        }
        
        /**
         * Actualiza el conductor.
         * @intId -> identificador del conductor
         */
        public int Actualizar(int intId)
        {

            // Updates the driver identified by intId through set_Actualizar_TRP_CONDUCTOR, using
            // the same parameter list and transaction steps as Adicionar, except that ID carries
            // intId as a normal value and CODUSUMODIFICA takes IdUsuarioModifica in place of the
            // creating user.
            BDAcceso ConsultaBD = new BDAcceso();
            System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
            /*definimos comando y parametros de entrada*/
            System.Data.SqlClient.SqlCommand cmdUpdate = new System.Data.SqlClient.SqlCommand("set_Actualizar_TRP_CONDUCTOR", myConnection);

            System.Data.SqlClient.SqlTransaction myTransaction = null;

            int intRowAffected;

            try
            {
                // The object's own Id is not sent; only the intId argument selects the row.
                cmdUpdate.CommandType = System.Data.CommandType.StoredProcedure;

                /*id*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("ID", System.Data.SqlDbType.Int, 0, intId.ToString(), false));

                /*tipo identificacion*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));

                /*documento*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", System.Data.SqlDbType.Decimal, 0, Documento.ToString(), false));

                /*apellido*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", System.Data.SqlDbType.VarChar, 200, Apellidos, false));

                /*nombre*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", System.Data.SqlDbType.VarChar, 200, Nombres, false));

                /*licencia*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("LICENCIA", System.Data.SqlDbType.Decimal, 0, Licencia.ToString(), false));

                /*fecha vigencia de licencia*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("VIGENCIALICENCIA", System.Data.SqlDbType.DateTime, 0, FechaVigenciaLicencia.ToShortDateString(), false));

                /*estado*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", System.Data.SqlDbType.Bit, 1, Estado.ToString(), false));

                /*pais*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("CODPAI", System.Data.SqlDbType.VarChar, 3, Pais, false));

                /*ciudad*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("CODCIU", System.Data.SqlDbType.VarChar, 3, Ciudad, false));

                /*usuario modifica*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("CODUSUMODIFICA", System.Data.SqlDbType.Int, 10, IdUsuarioModifica.ToString(), false));

                /*telefono 1*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", System.Data.SqlDbType.VarChar, 30, Telefono1, false));

                /*telefono 2*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", System.Data.SqlDbType.VarChar, 30, Telefono2, false));

                /*categoria licencia*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("ID_CATEGORIALICENCIA", System.Data.SqlDbType.Int, 0, CategoriaLicencia.ToString(), false));

                /*email*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", System.Data.SqlDbType.VarChar, 256, Email, false));

                /*direccion*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", System.Data.SqlDbType.VarChar, 256, Direccion, false));

                /*celular*/
                cmdUpdate.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", System.Data.SqlDbType.VarChar, 256, Celular, false));

                myConnection.Open();

                /*inicia transaccion*/
                myTransaction = myConnection.BeginTransaction();
                // As in Adicionar, the command has to be tied to the transaction before it runs.
                cmdUpdate.Transaction = myTransaction;

                intRowAffected = cmdUpdate.ExecuteNonQuery();
                myTransaction.Commit();
                myConnection.Close();
            }
            catch (Exception ex)
            {
                myTransaction.Rollback();
                myConnection.Close();

                // Same message text check as in Adicionar, so an update that breaks a unique key
                // returns 3 instead of throwing.
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    intRowAffected = 3;
                }
                else
                {
                    throw;
                }
            }

            return intRowAffected;
        }
        
        
        /**
         * Retorna el listado de conductores
         */
        public static DataSet getListaConductor(int intId, decimal dblDocumento, string strNombre)
        {

            // Each filter is added only when its argument is set, so calling with 0, 0 and an
            // empty name sends no search filter, apart from the session-based one below.
            try
            {
                BDAcceso ConsultaBD = new BDAcceso();
                System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
                /*definimos comando y parametros de entrada*/
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("get_Lista_TRP_CONDUCTOR", myConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;

                // Zero or negative ids leave the ID filter out.
                if (intId > 0)
                {
                    cmdSelect.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                }

                // The document filter works the same way; 0 leaves it out.
                if (dblDocumento > 0)
                {
                    cmdSelect.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", System.Data.SqlDbType.Decimal, 0, dblDocumento.ToString(), false));
                }

                // Only String.Empty skips the name filter; null is not equal to it and is passed
                // on as the value.
                if (strNombre != String.Empty)
                {
                    cmdSelect.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", System.Data.SqlDbType.VarChar, 400, strNombre, false));
                }

                // The session must hold USUARIOEXTERNO as text Convert.ToBoolean accepts, such as
                // True or False; when it is true, the ID_TERCERO value stored in the session is
                // added as a further parameter.
                if (Convert.ToBoolean(HttpContext.Current.Session["USUARIOEXTERNO"].ToString()))
                {
                    cmdSelect.Parameters.Add(BDAcceso.getSqlParameter("ID_TERCERO", System.Data.SqlDbType.Int, 0, HttpContext.Current.Session["ID_TERCERO"].ToString(), false));
                }

                // Fill opens the closed connection itself and closes it again when done, so no
                // explicit Open or Close is needed.
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                // Rows land in a table named Lista_TRP_CONDUCTOR; any further result sets get that
                // name followed by 1, 2 and so on.
                myDataAdapter.Fill(myDataSet, "Lista_TRP_CONDUCTOR");

                return myDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds an empty driver with no database access; ExisteConductor stays 0 and vCiudad
        /// stays null.
        /// </summary>
        public Conductor()
        {
        
        }

        /// <summary>
        /// Loads a record through get_TRP_TERCERO, filtered by ID_TIPOTERCERO and, when IdTercero
        /// is positive, by ID, and copies the first row into this object. Id takes IdTercero itself
        /// rather than a column, so with IdTercero 0 the ID filter is left out, the fields come
        /// from whichever row is first, and Id stays 0.
        /// </summary>
        public Conductor(int intTipoTercero, int IdTercero)
        {
            try
            {
                BDAcceso ConsultaBD = new BDAcceso();
                System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
                /*definimos comando y parametros de entrada*/
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("get_TRP_TERCERO", myConnection);
                cmdSelect.CommandType = CommandType.StoredProcedure;

                // Always sent and declared SmallInt, so intTipoTercero must lie within that range.
                cmdSelect.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOTERCERO", SqlDbType.SmallInt, 0, intTipoTercero.ToString(), false));

                if (IdTercero > 0)
                {
                    cmdSelect.Parameters.Add(BDAcceso.getSqlParameter("ID", System.Data.SqlDbType.Int, 0, IdTercero.ToString(), false));
                }

                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet, "get_TRP_TERCERO");

                /*carga objeto*/
                if (myDataSet.Tables.Count > 0 && myDataSet.Tables[0].Rows.Count > 0)
                {
                    this.Id = IdTercero;
                    this.Documento = Convert.ToDouble(myDataSet.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                    this.Apellidos = myDataSet.Tables[0].Rows[0]["APELLIDOS"].ToString();
                    this.Nombres = myDataSet.Tables[0].Rows[0]["NOMBRES"].ToString();
                    this.dblLicencia = Convert.ToDecimal(myDataSet.Tables[0].Rows[0]["LICENCIA"].ToString());
                    this.dtFechaVigenciaLicencia = Convert.ToDateTime(myDataSet.Tables[0].Rows[0]["VIGENCIALICENCIA"].ToString());
                    this.TipoIdentificacion1 = Convert.ToInt32(myDataSet.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());

                    // The null test never matches a database null, because the row returns
                    // DBNull.Value; it is the empty-string test, through DBNull.ToString, that
                    // skips nulls and leaves the property unchanged.
                    if (myDataSet.Tables[0].Rows[0]["CODPAI"] != null && myDataSet.Tables[0].Rows[0]["CODPAI"].ToString() != String.Empty)
                    {
                        this.Pais = myDataSet.Tables[0].Rows[0]["CODPAI"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["ESTADOCONDUCTOR"] != null && myDataSet.Tables[0].Rows[0]["ESTADOCONDUCTOR"].ToString() != String.Empty)
                    {
                        // The value becomes an integer first and then a bool, so 0 gives false and
                        // any other number, such as 1, gives true.
                        this.Estado = Convert.ToBoolean(Convert.ToInt32(myDataSet.Tables[0].Rows[0]["ESTADOCONDUCTOR"]));
                    }

                    if (myDataSet.Tables[0].Rows[0]["CODCIU"] != null && myDataSet.Tables[0].Rows[0]["CODCIU"].ToString() != String.Empty)
                    {
                        // NOMCIU is read without its own check, so a null city name becomes an
                        // empty string.
                        this.vCiudad = new Ciudad();
                        this.vCiudad.Nombre = myDataSet.Tables[0].Rows[0]["NOMCIU"].ToString();
                        this.vCiudad.Codigo = myDataSet.Tables[0].Rows[0]["CODCIU"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["TELEFONO1"] != null && myDataSet.Tables[0].Rows[0]["TELEFONO1"].ToString() != String.Empty)
                    {
                        this.Telefono1 = myDataSet.Tables[0].Rows[0]["TELEFONO1"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["TELEFONO2"] != null && myDataSet.Tables[0].Rows[0]["TELEFONO2"].ToString() != String.Empty)
                    {
                        this.Telefono2 = myDataSet.Tables[0].Rows[0]["TELEFONO2"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["EMAIL"] != null && myDataSet.Tables[0].Rows[0]["EMAIL"].ToString() != String.Empty)
                    {
                        this.Email = myDataSet.Tables[0].Rows[0]["EMAIL"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["DIRECCION"] != null && myDataSet.Tables[0].Rows[0]["DIRECCION"].ToString() != String.Empty)
                    {
                        this.Direccion = myDataSet.Tables[0].Rows[0]["DIRECCION"].ToString();
                    }

                    // Read from the ID_CATEGORIASLICENCIA column; when that is null or empty,
                    // CategoriaLicencia keeps its null default.
                    if (myDataSet.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"] != null && myDataSet.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"].ToString() != String.Empty) {
                        this.CategoriaLicencia = Convert.ToInt32(myDataSet.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"].ToString());
                    }

                    if (myDataSet.Tables[0].Rows[0]["CELULAR"] != null && myDataSet.Tables[0].Rows[0]["CELULAR"].ToString() != String.Empty)
                    {
                        this.Celular = myDataSet.Tables[0].Rows[0]["CELULAR"].ToString();
                    }
                    // Reached only after every conversion above has succeeded; an exception aborts
                    // construction altogether.
                    intExisteConductor = 1;

                }

            }catch(Exception){
                throw;
            } 
        }

        /// <summary>
        /// Loads the first row get_Lista_TRP_CONDUCTOR returns for dblDocumento, with the same
        /// column mapping as the other loading constructor but with Id read from the ID column.
        /// With dblDocumento 0 no filter is sent and the first row of the unfiltered list is
        /// loaded; unlike getListaConductor, no session-based filter is added.
        /// </summary>
        public Conductor(decimal dblDocumento)
        {
            try
            {
                BDAcceso ConsultaBD = new BDAcceso();
                System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
                /*definimos comando y parametros de entrada*/
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("get_Lista_TRP_CONDUCTOR", myConnection);
                cmdSelect.CommandType = CommandType.StoredProcedure;

                /*si se busca por documento*/
                if (dblDocumento > 0)
                {
                    cmdSelect.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", System.Data.SqlDbType.Decimal, 0, dblDocumento.ToString(), false));
                }

                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet, "Lista_TRP_CONDUCTOR");

                /*carga objeto*/
                if (myDataSet.Tables.Count > 0 && myDataSet.Tables[0].Rows.Count > 0)
                {
                    // Id comes from the row here, so a loaded driver carries its stored id.
                    this.Id = Convert.ToInt32(myDataSet.Tables[0].Rows[0]["ID"].ToString());
                    this.Documento = Convert.ToDouble(myDataSet.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                    this.Apellidos = myDataSet.Tables[0].Rows[0]["APELLIDOS"].ToString();
                    this.Nombres = myDataSet.Tables[0].Rows[0]["NOMBRES"].ToString();
                    this.dblLicencia = Convert.ToDecimal(myDataSet.Tables[0].Rows[0]["LICENCIA"].ToString());
                    this.dtFechaVigenciaLicencia = Convert.ToDateTime(myDataSet.Tables[0].Rows[0]["VIGENCIALICENCIA"].ToString());
                    this.TipoIdentificacion1 = Convert.ToInt32(myDataSet.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());

                    if (myDataSet.Tables[0].Rows[0]["CODPAI"] != null && myDataSet.Tables[0].Rows[0]["CODPAI"].ToString() != String.Empty)
                    {
                        this.Pais = myDataSet.Tables[0].Rows[0]["CODPAI"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["ESTADOCONDUCTOR"] != null && myDataSet.Tables[0].Rows[0]["ESTADOCONDUCTOR"].ToString() != String.Empty)
                    {
                        this.Estado = Convert.ToBoolean(Convert.ToInt32(myDataSet.Tables[0].Rows[0]["ESTADOCONDUCTOR"]));
                    }

                    // As in the other constructor, vCiudad stays null when CODCIU is empty.
                    if (myDataSet.Tables[0].Rows[0]["CODCIU"] != null && myDataSet.Tables[0].Rows[0]["CODCIU"].ToString() != String.Empty)
                    {
                        this.vCiudad = new Ciudad();
                        this.vCiudad.Nombre = myDataSet.Tables[0].Rows[0]["NOMCIU"].ToString();
                        this.vCiudad.Codigo = myDataSet.Tables[0].Rows[0]["CODCIU"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["TELEFONO1"] != null && myDataSet.Tables[0].Rows[0]["TELEFONO1"].ToString() != String.Empty)
                    {
                        this.Telefono1 = myDataSet.Tables[0].Rows[0]["TELEFONO1"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["TELEFONO2"] != null && myDataSet.Tables[0].Rows[0]["TELEFONO2"].ToString() != String.Empty)
                    {
                        this.Telefono2 = myDataSet.Tables[0].Rows[0]["TELEFONO2"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["EMAIL"] != null && myDataSet.Tables[0].Rows[0]["EMAIL"].ToString() != String.Empty)
                    {
                        this.Email = myDataSet.Tables[0].Rows[0]["EMAIL"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["DIRECCION"] != null && myDataSet.Tables[0].Rows[0]["DIRECCION"].ToString() != String.Empty)
                    {
                        this.Direccion = myDataSet.Tables[0].Rows[0]["DIRECCION"].ToString();
                    }

                    if (myDataSet.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"] != null && myDataSet.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"].ToString() != String.Empty)
                    {
                        this.CategoriaLicencia = Convert.ToInt32(myDataSet.Tables[0].Rows[0]["ID_CATEGORIASLICENCIA"].ToString());
                    }

                    if (myDataSet.Tables[0].Rows[0]["CELULAR"] != null && myDataSet.Tables[0].Rows[0]["CELULAR"].ToString() != String.Empty)
                    {
                        this.Celular = myDataSet.Tables[0].Rows[0]["CELULAR"].ToString();
                    }
                    // A missing document raises no error and leaves the fields at their defaults,
                    // so callers must check ExisteConductor for this 1.
                    intExisteConductor = 1;

                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        // Verifica si la licencia del conductor esta vencida
        public static bool getConductorLicenciaVencida(int intId)
        {

            // Looks up the driver by intId and compares VIGENCIALICENCIA with the current local
            // time; with intId 0 or less no ID filter is sent and the first listed row is checked.
            try
            {
                BDAcceso ConsultaBD = new BDAcceso();
                System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();

                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("get_Lista_TRP_CONDUCTOR", myConnection);

                cmdSelect.CommandType = CommandType.StoredProcedure;

                if (intId > 0)
                {
                    cmdSelect.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                }

                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                myDataAdapter.Fill(myDataSet, "Lista_TRP_CONDUCTOR");

                if (myDataSet.Tables.Count > 0 && myDataSet.Tables[0].Rows.Count > 0)
                {

                    DateTime dtFechaVigencia = Convert.ToDateTime(myDataSet.Tables[0].Rows[0]["VIGENCIALICENCIA"].ToString());

                    // Both session values are written whenever a row is found, whether or not the
                    // licence has expired, so code that later reads FechaMaximaFUEC and
                    // DocumentoVencido sees this driver's date and the licence wording even after
                    // a false result.
                    HttpContext.Current.Session["FechaMaximaFUEC"] = dtFechaVigencia;
                    HttpContext.Current.Session["DocumentoVencido"] = "la Licencia de conducción";

                    // When the stored value has no time part it converts to midnight, so on the
                    // expiry day itself the date is already earlier than Now and the method
                    // returns true; the licence counts as valid only through the day before.
                    if ( dtFechaVigencia < DateTime.Now )
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                // No matching row returns false and leaves the session untouched.
                return false;

            }
            catch (Exception)
            {
                throw;
            }
        }
    
        /**
        * Get the data for the lead's identification table
        * @params:
        *   idCodusu: Lead's identifier
        * @return: {DataSet}
        **/
        public static DataSet setIdentificationIDConductor(int idCodusu)
        {

            // Sends idCodusu as CODUSU even when it is 0, and returns whatever rows
            // set_IDENTIFICATIONIDCONDUCTOR produces.
            try
            {
                BDAcceso ConsultaBD = new BDAcceso();
                System.Data.SqlClient.SqlConnection myConnection = ConsultaBD.GetConnectionPVentas();
                // The object initializer sets CommandType and adds CODUSU to the command's
                // existing Parameters collection in one expression.
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("set_IDENTIFICATIONIDCONDUCTOR", myConnection)
                {
                    CommandType = CommandType.StoredProcedure,
                    Parameters ={
                        BDAcceso.getSqlParameter("CODUSU",SqlDbType.Int,10,idCodusu.ToString(),false)
                    }
                };
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(cmdSelect);
                DataSet myDataSet = new DataSet();
                // Rows land in a table named DATOSIDENTIFICATIONID; as in the other queries, Fill
                // opens and closes the connection.
                myDataAdapter.Fill(myDataSet, "DATOSIDENTIFICATIONID");
                return myDataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
