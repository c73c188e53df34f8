/*
 * Loads, lists, inserts and updates supplier records, built on the inherited Tercero fields,
 * through stored procedures on the connection from BDAcceso.GetConnectionPVentas. The filtering
 * constructor runs get_Lista_TRP_PROVEEDOR, copies the first returned row into the object and sets
 * ExisteProveedor to 1. GetListaTerceroProveedor runs the same procedure with the same filters but
 * returns every row. Adicionar and Actualizar send the object's current property values, so those
 * must be set first, and run inside a transaction. Both return the affected row count, or 3 on a
 * unique-key violation.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.Odbc;
using BRIDEVEL.Componentes.BD;

namespace BRIDEVEL.Clases.Transporte
{
    public class Proveedor : Tercero
    {
        private string strResponsableNombre;
        /// <summary>
        /// Responsible person's document number, read from DOCUMENTORESPONSABLE and written back
        /// under the same parameter name; stays 0 when the column is empty.
        /// </summary>
        private decimal dblResponsableDocumento;

        public string ResponsableNombre { get => strResponsableNombre; set => strResponsableNombre = value; }
        public decimal ResponsableDocumento { get => dblResponsableDocumento; set => dblResponsableDocumento = value; }
        public Boolean Estado { get => bEstado; set => bEstado = value; }
        /// <summary>
        /// Stays 0 unless the filtering constructor finds a row, where it becomes 1, so callers can
        /// tell a found supplier from an empty object.
        /// </summary>
        public int ExisteProveedor { get => intExisteProveedor; set => intExisteProveedor = value; }
        private Boolean bEstado;
        private int intExisteProveedor;

        /// <summary>
        /// Builds an empty supplier whose properties the caller fills before calling Adicionar.
        /// </summary>
        public Proveedor()
        {
        }

        /// <summary>
        /// Each filter is sent only when meaningful: id above 0, a non-null non-empty name, a
        /// document above 0. Only the first row is used. With no row the object keeps its defaults
        /// and ExisteProveedor stays 0.
        /// </summary>
        public Proveedor(int intIdTercero, string strNombre, Decimal dDocumento)
        {
            try
            {
                BDAcceso db = new BDAcceso();
                SqlConnection pConn = db.GetConnectionPVentas();
                SqlCommand stpCommand;

                stpCommand = new SqlCommand("get_Lista_TRP_PROVEEDOR", pConn);
                stpCommand.CommandType = CommandType.StoredProcedure;

                // For example, new Proveedor(0, "", 900123) sends only DOCUMENTO, so the procedure
                // filters on the document alone.
                if (intIdTercero > 0)
                    stpCommand.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 10, intIdTercero.ToString(), false));

                if (!String.IsNullOrEmpty(strNombre))
                    stpCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", SqlDbType.VarChar , 400, strNombre, false));

                if (dDocumento > 0)
                    stpCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 18, dDocumento.ToString(), false));

                SqlDataAdapter da = new SqlDataAdapter(stpCommand);
                DataSet dstProveedor = new DataSet();
                // The connection is still closed here; SqlDataAdapter.Fill opens it for the query
                // and closes it again.
                da.Fill(dstProveedor, "get_Lista_TRP_PROVEEDOR");

                if (dstProveedor.Tables.Count > 0 && dstProveedor.Tables[0].Rows.Count > 0)
                {
                    this.Id = Convert.ToInt32(dstProveedor.Tables[0].Rows[0]["ID"].ToString());
                    this.Documento = Convert.ToDouble(dstProveedor.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                    this.Apellidos = dstProveedor.Tables[0].Rows[0]["APELLIDOS"].ToString();
                    this.Nombres = dstProveedor.Tables[0].Rows[0]["NOMBRES"].ToString();
                    this.TipoIdentificacion1 = Convert.ToInt32(dstProveedor.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());

                    // A DataRow returns DBNull.Value rather than null for a database null, so the
                    // empty-string test is what skips missing values. A skipped column leaves the
                    // property at its current value.
                    if (dstProveedor.Tables[0].Rows[0]["COMPANIA"] != null && dstProveedor.Tables[0].Rows[0]["COMPANIA"].ToString() != String.Empty)
                        this.Compania = dstProveedor.Tables[0].Rows[0]["COMPANIA"].ToString();

                    // IDESTADO is read as an integer: 0 gives false, any other number gives true.
                    if (dstProveedor.Tables[0].Rows[0]["IDESTADO"] != null && dstProveedor.Tables[0].Rows[0]["IDESTADO"].ToString() != String.Empty)
                        this.Estado = Convert.ToBoolean(Convert.ToInt32(dstProveedor.Tables[0].Rows[0]["IDESTADO"]));

                    if (dstProveedor.Tables[0].Rows[0]["TELEFONO1"] != null && dstProveedor.Tables[0].Rows[0]["TELEFONO1"].ToString() != String.Empty)
                        this.Telefono1 = dstProveedor.Tables[0].Rows[0]["TELEFONO1"].ToString();

                    if (dstProveedor.Tables[0].Rows[0]["TELEFONO2"] != null && dstProveedor.Tables[0].Rows[0]["TELEFONO2"].ToString() != String.Empty)
                        this.Telefono2 = dstProveedor.Tables[0].Rows[0]["TELEFONO2"].ToString();

                    if (dstProveedor.Tables[0].Rows[0]["EMAIL"] != null && dstProveedor.Tables[0].Rows[0]["EMAIL"].ToString() != String.Empty)
                        this.Email = dstProveedor.Tables[0].Rows[0]["EMAIL"].ToString();

                    if (dstProveedor.Tables[0].Rows[0]["DIRECCION"] != null && dstProveedor.Tables[0].Rows[0]["DIRECCION"].ToString() != String.Empty)
                        this.Direccion = dstProveedor.Tables[0].Rows[0]["DIRECCION"].ToString();

                    // The Decimal conversion keeps the full document number without the
                    // floating-point conversion used for Documento.
                    if (dstProveedor.Tables[0].Rows[0]["DOCUMENTORESPONSABLE"] != null && dstProveedor.Tables[0].Rows[0]["DOCUMENTORESPONSABLE"].ToString() != String.Empty)
                        this.dblResponsableDocumento = Convert.ToDecimal(dstProveedor.Tables[0].Rows[0]["DOCUMENTORESPONSABLE"].ToString());

                    if (dstProveedor.Tables[0].Rows[0]["NOMBRERESPONSABLE"] != null && dstProveedor.Tables[0].Rows[0]["NOMBRERESPONSABLE"].ToString() != String.Empty)
                        this.strResponsableNombre = dstProveedor.Tables[0].Rows[0]["NOMBRERESPONSABLE"].ToString();

                    if (dstProveedor.Tables[0].Rows[0]["CELULAR"] != null && dstProveedor.Tables[0].Rows[0]["CELULAR"].ToString() != String.Empty)
                        this.Celular = dstProveedor.Tables[0].Rows[0]["CELULAR"].ToString();

                    // Unlike the optional columns above, INDPERSONANATURAL has no empty check, so
                    // the row must carry a value here.
                    this.PersonaNatural = Convert.ToBoolean(Convert.ToInt32(dstProveedor.Tables[0].Rows[0]["INDPERSONANATURAL"]));
                    this.intExisteProveedor = 1;
                }

            }
            catch (Exception ex)
            {
                // Only the message is carried over; the original exception type and stack trace
                // are lost to callers.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts the supplier from the current property values. It returns the row count from
        /// ExecuteNonQuery, 3 when the server message mentions a unique key, and rethrows any other
        /// error.
        /// </summary>
        public int Adicionar()
        {
            BDAcceso db = new BDAcceso();
            SqlConnection pConn = db.GetConnectionPVentas();
            SqlCommand stpCommand;
            SqlTransaction pTrans = null;

            try
            {

                stpCommand = new SqlCommand("set_Insertar_TRP_PROVEEDOR", pConn);
                stpCommand.CommandType = CommandType.StoredProcedure;

                // ID is passed without a value and with the last argument true, unlike every other
                // parameter here.
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, "", true));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, this.TipoIdentificacion1.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, this.Documento.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, this.Apellidos, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, this.Nombres, false));
                // bool.ToString yields "True" or "False", and that text is handed to
                // getSqlParameter for the Bit parameter.
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, this.Estado.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", SqlDbType.Bit, 1, this.PersonaNatural.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", SqlDbType.VarChar, 400, this.Compania, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, this.Direccion, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 256, this.Telefono1, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 256, this.Telefono2, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", SqlDbType.VarChar, 256, this.Email, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTORESPONSABLE", SqlDbType.Decimal, 0, this.dblResponsableDocumento.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRERESPONSABLE", SqlDbType.VarChar, 200, this.strResponsableNombre, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("IDUSUARIOCREA", SqlDbType.VarChar, 256, this.IdUsuarioCrea.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, this.Celular, false));

                // The connection must be open before BeginTransaction, and the command must be
                // bound to that transaction before it runs.
                pConn.Open();
                pTrans = pConn.BeginTransaction();
                stpCommand.Transaction = pTrans;

                // The count is whatever the server reports for the procedure's statements.
                int iRegAf = stpCommand.ExecuteNonQuery();
                pTrans.Commit();
                pConn.Close();

                return iRegAf;

            }
            catch (Exception ex)
            {
                // pTrans is still null if Open or BeginTransaction failed, so there is nothing to
                // roll back in that case.
                if (pTrans != null)
                    pTrans.Rollback();
                pConn.Close();

                // A duplicate is turned into the return value 3 instead of an exception. Every
                // other error is rethrown with throw, which keeps its original stack trace.
                if (ex.Message.Contains("UNIQUE KEY"))
                    return 3;
                else
                    throw;

            }
        }


        /// <summary>
        /// Updates the supplier whose id is passed in, using the same fields, order and error
        /// handling as Adicionar. The object's own Id is not used for the key.
        /// </summary>
        public int Actualizar(int intId)
        {
            BDAcceso db = new BDAcceso();
            SqlConnection pConn = db.GetConnectionPVentas();
            SqlCommand stpCommand;
            SqlTransaction pTrans = null;
            try
            {
                stpCommand = new SqlCommand("set_Actualizar_TRP_PROVEEDOR", pConn);
                stpCommand.CommandType = CommandType.StoredProcedure;

                // The key comes from intId, so the object does not need to be loaded first as long
                // as every property holds the intended final value.
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("ID", SqlDbType.Int, 0, intId.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", SqlDbType.Int, 0, this.TipoIdentificacion1.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", SqlDbType.Decimal, 0, this.Documento.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", SqlDbType.VarChar, 200, this.Apellidos, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", SqlDbType.VarChar, 200, this.Nombres, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", SqlDbType.Bit, 1, this.Estado.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", SqlDbType.Bit, 1, this.PersonaNatural.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", SqlDbType.VarChar, 400, this.Compania, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", SqlDbType.VarChar, 256, this.Direccion, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", SqlDbType.VarChar, 256, this.Telefono1, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", SqlDbType.VarChar, 256, this.Telefono2, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", SqlDbType.VarChar, 256, this.Email, false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTORESPONSABLE", SqlDbType.Decimal, 0, this.dblResponsableDocumento.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRERESPONSABLE", SqlDbType.VarChar, 200, this.strResponsableNombre, false));
                // The modifying user is taken from IdUsuarioCrea, so set that property to the user
                // making the change before calling.
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("IDUSUARIOMOD", SqlDbType.VarChar, 256, this.IdUsuarioCrea.ToString(), false));
                stpCommand.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", SqlDbType.VarChar, 256, this.Celular, false));


                pConn.Open();
                pTrans = pConn.BeginTransaction();
                stpCommand.Transaction = pTrans;

                int iRegAf = stpCommand.ExecuteNonQuery();
                pTrans.Commit();
                pConn.Close();

                return iRegAf;

            }
            catch (Exception ex)
            {
                if (pTrans != null)
                    pTrans.Rollback();
                pConn.Close();

                // Same duplicate mapping as Adicionar: 3 for a unique-key message, otherwise the
                // original exception.
                if (ex.Message.Contains("UNIQUE KEY"))
                    return 3;
                else
                    throw;

            }

        }

        /// <summary>
        /// Returns all matching rows in a table named get_Lista_TRP_PROVEEDOR, with filters applied
        /// as in the filtering constructor. With no filters set, the procedure receives no
        /// parameters.
        /// </summary>
        public static System.Data.DataSet GetListaTerceroProveedor(int pIdTercero, decimal dblDocumento, string strNombre)
        {
            try
            {
                BDAcceso db = new BDAcceso();

                System.Data.SqlClient.SqlConnection pConn = db.GetConnectionPVentas();
                System.Data.SqlClient.SqlCommand stpCommand;

                stpCommand = new System.Data.SqlClient.SqlCommand("get_Lista_TRP_PROVEEDOR", pConn);
                stpCommand.CommandType = System.Data.CommandType.StoredProcedure;

                if (pIdTercero > 0)
                    stpCommand.Parameters.Add(BDAcceso.getSqlParameter("ID", System.Data.SqlDbType.Int, 0, pIdTercero.ToString(), false));

                if (dblDocumento > 0)
                    stpCommand.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", System.Data.SqlDbType.Decimal, 0, dblDocumento.ToString(), false));

                // Only the empty string is excluded here. A null name differs from String.Empty,
                // so, unlike in the constructor, it is still handed to getSqlParameter as a NOMBRE
                // filter.
                if (strNombre != String.Empty)
                    stpCommand.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", System.Data.SqlDbType.VarChar, 400, strNombre, false));

                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(stpCommand);
                System.Data.DataSet dstProveedor = new System.Data.DataSet();
                // As in the constructor, Fill opens and closes the connection, so no explicit
                // Close is needed on this path.
                da.Fill(dstProveedor, "get_Lista_TRP_PROVEEDOR");

                return dstProveedor;

            }
            catch (Exception ex)
            {
                // The new exception's message is the original stack trace; the original message
                // and exception type are not carried over.
                throw new Exception(ex.StackTrace);
            }
        }
    }
}
