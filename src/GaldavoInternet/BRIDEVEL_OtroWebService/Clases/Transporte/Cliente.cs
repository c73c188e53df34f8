/*
 * Keeps a client record, built on the Tercero base fields, in step with SQL Server through stored
 * procedures. Adicionar and Actualizar copy the base and client properties into parameters and run
 * the insert or update in a transaction on a new BDAcceso connection; a unique-key error becomes
 * the return code 3. getListaCliente and the two loading constructors read through SqlDataAdapter,
 * and the constructors copy the first returned row into the object. The properties must be set
 * before saving, because both save methods read them at call time.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using BRIDEVEL.Componentes.BD;
namespace BraneTro.Clases.Transporte
{
    public class Cliente:Tercero
    {
        #region PROPIEDADES

        /// <summary>
        /// Sent to the database as VarChar of size 4 by both save methods, the same size used for
        /// ContratoHijo.
        /// </summary>
        private string strContratoMaster;
        public string ContratoMaster
        {
            set { strContratoMaster = value; }
            get { return strContratoMaster; }
        }

        private string strResponsableNombre;
        public string ResponsableNombre
        {
            set { strResponsableNombre = value; }
            get { return strResponsableNombre; }
        }

        private double dblResponsableDocumento;
        public double ResponsableDocumento
        {
            set { dblResponsableDocumento = value; }
            get { return dblResponsableDocumento; }
        }

        private string strResponsableDireccion;
        public string ResponsableDireccion
        {
            set { strResponsableDireccion = value; }
            get { return strResponsableDireccion; }
        }

        private string strResponsableTelefono;
        public string ResponsableTelefono
        {
            set { strResponsableTelefono = value; }
            get { return strResponsableTelefono; }
        }

        /// <summary>
        /// Filled when loading only if the ESTADOCLIENTE column has a non-empty value. Otherwise it
        /// keeps the default false.
        /// </summary>
        private Boolean blnEstado;
        public Boolean Estado
        {
            set { blnEstado = value; }
            get { return blnEstado; }
        }

        /// <summary>
        /// Decides whether Adicionar sends the INDOBJETOCONTRATO and OBJETOCONTRATO parameters.
        /// Actualizar sends both whatever its value.
        /// </summary>
        private Boolean blnDefineObjetocontrato;
        public Boolean DefineObjetoContrato
        {
            set { blnDefineObjetocontrato = value; }
            get { return blnDefineObjetocontrato; }
        }

        private string strObjetocontrato;
        public String ObjetoContrato
        {
            set { strObjetocontrato = value; }
            get { return strObjetocontrato; }
        }

        private string strContratoHijo;
        public string ContratoHijo
        {
            set { strContratoHijo = value; }
            get { return strContratoHijo; }
        }

        /// <summary>
        /// Only the decimal constructor sets this, to 1 when a row matches. It stays 0 after every
        /// other way of building the object.
        /// </summary>
        private int intExisteCliente;
        public int ExisteCliente
        {
            set { intExisteCliente = value; }
            get { return intExisteCliente; }
        }
        #endregion

        #region MÉTODOS
        // Adicionar
        public int Adicionar()
        {
            // Each call builds its own connection. The connection is opened only just before
            // execution, so a failure while building parameters never leaves it open.
            BDAcceso oDb = new BDAcceso();
            SqlConnection cn = oDb.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("set_Insertar_TRP_CLIENTE", cn);
            SqlTransaction transaccion = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // ID is the only parameter built with true as the last argument and no value. The
                // other parameters carry the current property values.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, string.Empty, true));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, Documento.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, Apellidos, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, Nombres, false));
                // Sizes here must match the procedure's declared parameters, so a change to a
                // column width has to be made in both places.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CONTRATOMASTER", SqlDbType.VarChar, 4, strContratoMaster, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLENOMBRE", SqlDbType.VarChar, 200, strResponsableNombre, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLEDOCUMENTO", SqlDbType.Decimal, 0, dblResponsableDocumento.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLETELEFONO", SqlDbType.VarChar, 30, strResponsableTelefono, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, blnEstado.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", SqlDbType.Bit, 1, PersonaNatural.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", SqlDbType.VarChar, 400, Compania, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, Direccion, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CONTRATOHIJO", SqlDbType.VarChar, 4, strContratoHijo, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 256, Telefono1, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 256, Telefono2, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, Celular, false));
                // When the flag is false these two parameters are left out, so the procedure's own
                // defaults apply to them on insert. Actualizar always sends them instead.
                if (blnDefineObjetocontrato == true)
                {
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("INDOBJETOCONTRATO", SqlDbType.Bit, 1, blnDefineObjetocontrato.ToString(), false));
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("OBJETOCONTRATO", SqlDbType.VarChar, 2000, strObjetocontrato, false));
                }
                cn.Open();
                // The single procedure call runs inside an explicit transaction. Anything the
                // procedure writes is committed together or rolled back together in the catch
                // block.
                transaccion = cn.BeginTransaction();
                cmd.Transaction = transaccion;
                // The result is the affected-row count that ExecuteNonQuery reports for the
                // procedure, and it is returned unchanged after the commit.
                int intResultado = cmd.ExecuteNonQuery();
                transaccion.Commit();
                cn.Close();
                return intResultado;
            }
            catch (Exception ex)
            {
                // The transaction is still null if Open or BeginTransaction threw. Rollback is
                // skipped in that case, and only the connection is closed.
                if (transaccion != null)
                    transaccion.Rollback();
                cn.Close();
                // A duplicate is recognised only by the server error text containing "UNIQUE KEY",
                // and callers receive 3 instead of an exception. Any other error is rethrown with
                // its original stack trace.
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;//Documento Duplicado
                }
                else
                {
                    throw;
                }
            }
        }

        // Actualizar
        public int Actualizar(int intId)
        {
            // Has the same connection, transaction and error handling as Adicionar. The target row
            // is taken from intId rather than from the inherited Id.
            BDAcceso oDb = new BDAcceso();
            SqlConnection cn = oDb.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("set_Actualizar_TRP_CLIENTE", cn);
            SqlTransaction transaccion = null;
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // The row to update comes only from this argument. With an id that matches no row,
                // the call succeeds and returns whatever count the procedure reports.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, Documento.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, Apellidos, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, Nombres, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CONTRATOMASTER", SqlDbType.VarChar, 4, strContratoMaster, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLENOMBRE", SqlDbType.VarChar, 200, strResponsableNombre, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLEDOCUMENTO", SqlDbType.Decimal, 0, dblResponsableDocumento.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("RESPONSABLETELEFONO", SqlDbType.VarChar, 30, strResponsableTelefono, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, blnEstado.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", SqlDbType.Bit, 1, PersonaNatural.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", SqlDbType.VarChar, 400, Compania, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, Direccion, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CONTRATOHIJO", SqlDbType.VarChar, 4, strContratoHijo, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 256, Telefono1, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 256, Telefono2, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, Celular, false));
                // The contract-object fields are always sent here. An update with
                // DefineObjetoContrato false therefore passes false and the current ObjetoContrato
                // text, which may be null.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("INDOBJETOCONTRATO", SqlDbType.Bit, 1, blnDefineObjetocontrato.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("OBJETOCONTRATO", SqlDbType.VarChar, 2000, strObjetocontrato, false));
                cn.Open();
                transaccion = cn.BeginTransaction();
                cmd.Transaction = transaccion;
                int intResultado = cmd.ExecuteNonQuery();
                transaccion.Commit();
                cn.Close();
                return intResultado;
            }
            catch (Exception ex)
            {
                if (transaccion != null)
                    transaccion.Rollback();
                cn.Close();
                // Changing the document to one already in use raises the same unique-key error, so
                // Actualizar also reports 3 instead of throwing.
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;//Documento Duplicado
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Each filter is sent only when it holds a usable value. For example, (0, 0, "") calls the
        /// procedure with no parameters, while (5, 0, "") sends only ID=5.
        /// </summary>
        public static DataSet getListaCliente(int intId, double dblDocumento, string strNombre)
        {
            try
            {
                BDAcceso db = new BDAcceso();
                SqlConnection cn = db.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("get_Lista_TRP_CLIENTE", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                if (intId > 0)
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                if (dblDocumento > 0)
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dblDocumento.ToString(), false));
                // A null name is not equal to string.Empty, so a null strNombre still adds the
                // NOMBRE parameter.
                if (strNombre != string.Empty)
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, strNombre, false));
                // The connection is never opened here. SqlDataAdapter.Fill opens it for the read
                // and closes it again because it found it closed.
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Results go into a table named Lista_TRP_CLIENTE. Callers can look the table up
                // by that name or take index 0.
                adapter.Fill(ds, "Lista_TRP_CLIENTE");
                return ds;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region CONSTRUCTORES
        /// <summary>
        /// Leaves every client field at its default. Used before filling the properties for
        /// Adicionar.
        /// </summary>
        public Cliente()
            : base()
        {            
        }

        /// <summary>
        /// Loads a third party of type 1 by id through get_TRP_TERCERO. With IdTercero of 0 or less
        /// no ID parameter is sent, and the first row returned fills the object.
        /// </summary>
        public Cliente(int IdTercero):base()
        {
            try
            {
                BDAcceso db = new BDAcceso();
                SqlConnection cn = db.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("get_TRP_TERCERO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The type is always 1 here, so this constructor only looks up rows of that
                // third-party type.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOTERCERO", SqlDbType.SmallInt, 0, Convert.ToString(1), false));
                if (IdTercero > 0)
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, IdTercero.ToString(), false));
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds, "get_TRP_TERCERO");
                // If no row comes back, every field keeps its default and no error is raised.
                // Unlike the decimal constructor, this one never sets ExisteCliente.
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Id comes from the argument, not from the row. A call with 0 that loads
                        // the first row still leaves Id at 0.
                        this.Id = IdTercero;
                        this.Documento = Convert.ToDouble(ds.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                        this.Apellidos = ds.Tables[0].Rows[0]["APELLIDOS"].ToString();
                        this.Nombres = ds.Tables[0].Rows[0]["NOMBRES"].ToString();
                        this.strContratoMaster = ds.Tables[0].Rows[0]["CONTRATOMASTER"].ToString();
                        this.strResponsableNombre = ds.Tables[0].Rows[0]["RESPONSABLENOMBRE"].ToString();
                        this.dblResponsableDocumento = Convert.ToDouble(ds.Tables[0].Rows[0]["RESPONSABLEDOCUMENTO"].ToString());
                        this.Direccion = ds.Tables[0].Rows[0]["DIRECCION"].ToString();
                        this.strResponsableTelefono = ds.Tables[0].Rows[0]["RESPONSABLETELEFONO"].ToString();
                        this.TipoIdentificacion1 = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());
                        // DataRow returns DBNull.Value rather than null for missing values. The
                        // empty-string test is the part that skips null states.
                        if (ds.Tables[0].Rows[0]["ESTADOCLIENTE"] != null && ds.Tables[0].Rows[0]["ESTADOCLIENTE"].ToString() != string.Empty)
                        {
                            this.Estado = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["ESTADOCLIENTE"]));
                        }
                        // This column is converted with no null check, so a DBNull here throws and
                        // the whole constructor fails.
                        this.blnDefineObjetocontrato = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["INDOBJETOCONTRATO"]));
                        // DBNull passes this check, and its ToString gives "", so a null object
                        // text loads as an empty string.
                        if (ds.Tables[0].Rows[0]["OBJETOCONTRATO"] != null)
                            this.strObjetocontrato = ds.Tables[0].Rows[0]["OBJETOCONTRATO"].ToString();
                        this.PersonaNatural = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["INDPERSONANATURAL"]));
                        this.Compania = ds.Tables[0].Rows[0]["COMPANIA"].ToString();
                        this.strContratoHijo = ds.Tables[0].Rows[0]["CONTRATOHIJO"].ToString();
                        // The phone fields are only overwritten when the column has text.
                        // Otherwise they keep whatever the base constructor left in them.
                        if (ds.Tables[0].Rows[0]["TELEFONO1"] != null && ds.Tables[0].Rows[0]["TELEFONO1"].ToString() != string.Empty)
                        {
                            this.Telefono1 = ds.Tables[0].Rows[0]["TELEFONO1"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["TELEFONO2"] != null && ds.Tables[0].Rows[0]["TELEFONO2"].ToString() != string.Empty)
                        {
                            this.Telefono2 = ds.Tables[0].Rows[0]["TELEFONO2"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["CELULAR"] != null && ds.Tables[0].Rows[0]["CELULAR"].ToString() != string.Empty)
                        {
                            this.Celular = ds.Tables[0].Rows[0]["CELULAR"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Looks up a client by document through the listing procedure and copies only the first
        /// row. With dDocumento of 0 or less, no filter is sent and the first listed client is
        /// loaded.
        /// </summary>
        public Cliente(decimal dDocumento):base()
        {
            try
            {
                BDAcceso db = new BDAcceso();
                SqlConnection cn = db.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("get_Lista_TRP_CLIENTE", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                if (dDocumento > 0)
                {
                    cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dDocumento.ToString(), false));
                }
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Filled under the table name get_TRP_TERCERO, but the row is read by index 0, so
                // the name does not affect the lookup.
                adapter.Fill(ds, "get_TRP_TERCERO");
                if (ds.Tables.Count > 0)
                {
                    // No matching row leaves ExisteCliente at 0. Callers can use that to tell a
                    // found client from a missing one.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Unlike the id constructor, Id comes from the returned row. The row must
                        // therefore include an ID column with an integer value.
                        this.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"].ToString());
                        this.Documento = Convert.ToDouble(ds.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                        this.Apellidos = ds.Tables[0].Rows[0]["APELLIDOS"].ToString();
                        this.Nombres = ds.Tables[0].Rows[0]["NOMBRES"].ToString();
                        this.strContratoMaster = ds.Tables[0].Rows[0]["CONTRATOMASTER"].ToString();
                        this.strResponsableNombre = ds.Tables[0].Rows[0]["RESPONSABLENOMBRE"].ToString();
                        this.dblResponsableDocumento = Convert.ToDouble(ds.Tables[0].Rows[0]["RESPONSABLEDOCUMENTO"].ToString());
                        this.Direccion = ds.Tables[0].Rows[0]["DIRECCION"].ToString();
                        this.strResponsableTelefono = ds.Tables[0].Rows[0]["RESPONSABLETELEFONO"].ToString();
                        this.TipoIdentificacion1 = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());
                        if (ds.Tables[0].Rows[0]["ESTADOCLIENTE"] != null && ds.Tables[0].Rows[0]["ESTADOCLIENTE"].ToString() != string.Empty)
                        {
                            this.Estado = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["ESTADOCLIENTE"]));
                        }
                        // The same non-null assumption as in the id constructor applies here. A
                        // DBNull in INDOBJETOCONTRATO or INDPERSONANATURAL throws.
                        this.blnDefineObjetocontrato = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["INDOBJETOCONTRATO"]));
                        if (ds.Tables[0].Rows[0]["OBJETOCONTRATO"] != null)
                            this.strObjetocontrato = ds.Tables[0].Rows[0]["OBJETOCONTRATO"].ToString();
                        this.PersonaNatural = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["INDPERSONANATURAL"]));
                        this.Compania = ds.Tables[0].Rows[0]["COMPANIA"].ToString();
                        this.strContratoHijo = ds.Tables[0].Rows[0]["CONTRATOHIJO"].ToString();
                        if (ds.Tables[0].Rows[0]["TELEFONO1"] != null && ds.Tables[0].Rows[0]["TELEFONO1"].ToString() != string.Empty)
                        {
                            this.Telefono1 = ds.Tables[0].Rows[0]["TELEFONO1"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["TELEFONO2"] != null && ds.Tables[0].Rows[0]["TELEFONO2"].ToString() != string.Empty)
                        {
                            this.Telefono2 = ds.Tables[0].Rows[0]["TELEFONO2"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["CELULAR"] != null && ds.Tables[0].Rows[0]["CELULAR"].ToString() != string.Empty)
                        {
                            this.Celular = ds.Tables[0].Rows[0]["CELULAR"].ToString();
                        }
                        // Set last, so it is 1 only if every column above converted without an
                        // exception.
                        this.intExisteCliente = 1;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
