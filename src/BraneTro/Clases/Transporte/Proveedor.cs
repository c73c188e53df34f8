/*
 * Extends Tercero with supplier data: a responsible person's name and document, an active flag and
 * a found marker. Every database call uses stored procedures on the connection from
 * BDAcceso.GetConnectionPVentas. The three-argument constructor runs get_Lista_TRP_PROVEEDOR with
 * whichever filters are set and copies the first returned row into inherited and own fields.
 * GetListaTerceroProveedor runs the same procedure and returns the whole DataSet instead.
 * Adicionar and Actualizar send the current property values inside a transaction, so the object
 * must be filled before either is called, and both turn a unique-key violation into the return
 * value 3.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace BraneTro.Clases.Transporte
{
    public class Proveedor : Tercero
    {
        #region Propiedades
        private string strResponsableNombre;
        /// <summary>
        /// Filled from DOCUMENTORESPONSABLE when loading and sent under the same name on insert and
        /// update; stays 0 when the loaded column is empty.
        /// </summary>
        private decimal dblResponsableDocumento;
        /// <summary>
        /// Loaded from IDESTADO and sent as the ESTADO bit; stays false when the loaded column is
        /// empty or the object was built with the parameterless constructor.
        /// </summary>
        private bool bEstado;
        /// <summary>
        /// Stays 0 unless the loading constructor finds a matching row, where it is set to 1, so
        /// callers can read ExisteProveedor to tell whether the lookup found a supplier.
        /// </summary>
        private int intExisteProveedor;


        public string ResponsableNombre
        {
            get { return strResponsableNombre; }
            set
            {
                strResponsableNombre = value;
            }
        }

        public decimal ResponsableDocumento
        {
            get { return dblResponsableDocumento; }
            set
            {
               dblResponsableDocumento = value; 
            }
        }

        public bool Estado
        {
            get { return bEstado; }
            set
            {
               bEstado = value;
            }
        }

        public int ExisteProveedor
        {
            get { return intExisteProveedor; }
            set
            {
                intExisteProveedor = value;
            }
        }
        #endregion

        #region constructor

        /// <summary>
        /// Leaves every field at its default, for callers that set the properties themselves before
        /// calling Adicionar or Actualizar.
        /// </summary>
        public Proveedor() { }

        /// <summary>
        /// Each filter is added only when it carries a value: id above 0, a non-null non-empty
        /// name, document above 0. For example, Proveedor(0, "", 900123456) sends only DOCUMENTO.
        /// With no filters the procedure runs without parameters. If no row comes back, the
        /// properties keep their defaults and ExisteProveedor stays 0. Any failure is rethrown as a
        /// plain Exception carrying only the original message, so SqlException details are not
        /// available to callers.
        /// </summary>
        public Proveedor(int intIdTercero, string strNombre, decimal dDocumento)
        {
            try
            {
                BDAcceso objDBAcceso = new BDAcceso();
                SqlConnection conn = objDBAcceso.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("get_Lista_TRP_PROVEEDOR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                if (intIdTercero > 0) cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 10, intIdTercero.ToString(), false));
                if (!String.IsNullOrEmpty(strNombre)) cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, strNombre, false));
                if (dDocumento > 0) cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 18, dDocumento.ToString(), false));
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "get_Lista_TRP_PROVEEDOR");
                // Fill adds a table only if the procedure returns a result set, so the count is
                // checked before Tables[0] is read.
                if (ds.Tables.Count > 0)
                {
                    #region Asigna atributos
                    // Only the first row is used, even if the filters match several suppliers.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        Id = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"].ToString());
                        Documento = Convert.ToDouble(ds.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                        Apellidos = ds.Tables[0].Rows[0]["APELLIDOS"].ToString();
                        Nombres = ds.Tables[0].Rows[0]["NOMBRES"].ToString();
                        TipoIdentificacion1 = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());
                        // A DataRow returns DBNull.Value rather than null for an empty column, and
                        // its string form is empty, so the second test is the one that skips empty
                        // columns and leaves the inherited property at its previous value.
                        if (ds.Tables[0].Rows[0]["COMPANIA"] != null && ds.Tables[0].Rows[0]["COMPANIA"].ToString() != String.Empty)
                        {
                            Compania = ds.Tables[0].Rows[0]["COMPANIA"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["IDESTADO"] != null && ds.Tables[0].Rows[0]["IDESTADO"].ToString() != String.Empty)
                        {
                            // The value goes through an int first, so 0 gives false and any other
                            // number, such as 2, gives true.
                            this.Estado = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["IDESTADO"]));
                        }
                        if (ds.Tables[0].Rows[0]["TELEFONO1"] != null && ds.Tables[0].Rows[0]["TELEFONO1"].ToString() != String.Empty)
                        {
                            Telefono1 = ds.Tables[0].Rows[0]["TELEFONO1"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["TELEFONO2"] != null && ds.Tables[0].Rows[0]["TELEFONO2"].ToString() != String.Empty)
                        {
                            Telefono2 = ds.Tables[0].Rows[0]["TELEFONO2"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["EMAIL"] != null && ds.Tables[0].Rows[0]["EMAIL"].ToString() != String.Empty)
                        {
                            Email = ds.Tables[0].Rows[0]["EMAIL"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["DIRECCION"] != null && ds.Tables[0].Rows[0]["DIRECCION"].ToString() != String.Empty)
                        {
                            Direccion = ds.Tables[0].Rows[0]["DIRECCION"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["DOCUMENTORESPONSABLE"] != null && ds.Tables[0].Rows[0]["DOCUMENTORESPONSABLE"].ToString() != String.Empty)
                        {
                            dblResponsableDocumento = Convert.ToDecimal(ds.Tables[0].Rows[0]["DOCUMENTORESPONSABLE"].ToString());
                        }
                        if (ds.Tables[0].Rows[0]["NOMBRERESPONSABLE"] != null && ds.Tables[0].Rows[0]["NOMBRERESPONSABLE"].ToString() != String.Empty)
                        {
                            strResponsableNombre = ds.Tables[0].Rows[0]["NOMBRERESPONSABLE"].ToString();
                        }

                        if (ds.Tables[0].Rows[0]["CELULAR"] != null && ds.Tables[0].Rows[0]["CELULAR"].ToString() != String.Empty)
                        {
                            Celular = ds.Tables[0].Rows[0]["CELULAR"].ToString();
                        }
                        // Unlike the optional columns above, an empty INDPERSONANATURAL is not
                        // skipped and makes Convert.ToInt32 throw an InvalidCastException.
                        PersonaNatural = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["INDPERSONANATURAL"]));
                        // Set last, so it is 1 only when every conversion above succeeded.
                        intExisteProveedor = 1;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message); ;
            }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Returns the count reported by ExecuteNonQuery after the commit, or 3 when the database
        /// reports a unique-key violation; any other error is rethrown unchanged after rollback.
        /// </summary>
        public int Adicionar()
        {
            BDAcceso objDBAcceso = new BDAcceso();
            SqlConnection conn = objDBAcceso.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("set_Insertar_TRP_PROVEEDOR", conn);
            SqlTransaction oTrans = null;

            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // ID is built with an empty value and a true final flag, unlike the other
                // parameters; its value is not read back after execution, so this instance's Id is
                // not updated by the insert.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, String.Empty, true));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, Documento.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, Apellidos, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, Nombres, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, this.Estado.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", SqlDbType.Bit, 1, PersonaNatural.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", SqlDbType.VarChar, 400, Compania, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, Direccion, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 256, Telefono1, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 256, Telefono2, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", SqlDbType.VarChar, 256, Email, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTORESPONSABLE", SqlDbType.Decimal, 0, dblResponsableDocumento.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRERESPONSABLE", SqlDbType.VarChar, 200, strResponsableNombre, false));
                // The creating user is converted to text and sent as VarChar, whatever type
                // IdUsuarioCrea has.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("IDUSUARIOCREA", SqlDbType.VarChar, 256, IdUsuarioCrea.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, Celular, false));
                // The connection is opened only after all parameters are built, so an error while
                // building them reaches the catch with no transaction started.
                conn.Open();
                oTrans = conn.BeginTransaction();
                cmd.Transaction = oTrans;
                int result = cmd.ExecuteNonQuery();
                oTrans.Commit();
                conn.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Rollback runs only if BeginTransaction was reached; closing a SqlConnection that
                // never opened does nothing, so the close is safe on every path.
                if (oTrans != null) oTrans.Rollback();
                conn.Close();
                // Detection relies on the error text: SQL Server's message for a unique constraint
                // violation contains "UNIQUE KEY", and any other message is rethrown.
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates the row identified by intId, not by the Id property, using all current property
        /// values; the return value follows the same rules as Adicionar.
        /// </summary>
        public int Actualizar(int intId)
        {
            BDAcceso objDBAcceso = new BDAcceso();
            SqlConnection conn = objDBAcceso.GetConnectionPVentas();

            SqlCommand cmd = new SqlCommand("set_Actualizar_TRP_PROVEEDOR", conn);
            SqlTransaction oTrans = null;

            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, Documento.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, Apellidos, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, Nombres, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, this.Estado.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", SqlDbType.Bit, 1, PersonaNatural.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", SqlDbType.VarChar, 400, Compania, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, Direccion, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 256, Telefono1, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 256, Telefono2, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", SqlDbType.VarChar, 256, Email, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTORESPONSABLE", SqlDbType.Decimal, 0, dblResponsableDocumento.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRERESPONSABLE", SqlDbType.VarChar, 200, strResponsableNombre, false));
                // IDUSUARIOMOD is filled from IdUsuarioCrea, so that property must hold the
                // modifying user before this call.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("IDUSUARIOMOD", SqlDbType.VarChar, 256, IdUsuarioCrea.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, Celular, false));
                conn.Open();
                oTrans = conn.BeginTransaction();
                cmd.Transaction = oTrans;
                int result = cmd.ExecuteNonQuery();
                oTrans.Commit();
                conn.Close();
                return result;
            }
            catch (Exception ex)
            {
                if (oTrans != null) oTrans.Rollback();
                conn.Close();
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                else
                {
                    throw;
                }
            }
        }
        #endregion


        #region Metodos Estaticos

        /// <summary>
        /// Runs the same lookup as the loading constructor but returns every matching row, in a
        /// table named after the procedure. Failures are rethrown as an Exception whose message is
        /// the original stack trace, not the original message.
        /// </summary>
        public static DataSet GetListaTerceroProveedor(int pIdTercero, decimal dblDocumento, string strNombre)
        {
            try
            {
                BDAcceso objDBAcceso = new BDAcceso();
                SqlConnection conn = objDBAcceso.GetConnectionPVentas();
                SqlCommand cmd = new SqlCommand("get_Lista_TRP_PROVEEDOR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                if (pIdTercero > 0) cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, pIdTercero.ToString(), false));
                if (dblDocumento > 0) cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, dblDocumento.ToString(), false));
                // A null name is not equal to String.Empty, so it is still passed to
                // getSqlParameter, whereas the constructor skips null and empty names alike.
                if (strNombre != String.Empty) cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar, 400, strNombre, false));
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "get_Lista_TRP_PROVEEDOR");
                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        #endregion
    }
}
