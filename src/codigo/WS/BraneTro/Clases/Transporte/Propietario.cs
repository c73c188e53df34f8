/*
 * Loads, inserts, updates and searches owner records in SQL Server through stored procedures, on
 * the connection returned by BDAcceso.GetConnectionPVentas. The filtering constructor runs a
 * lookup and copies the first returned row onto the inherited Tercero properties and the ones
 * declared here, marking success in ExistePropietario. Adicionar and Actualizar send those same
 * properties as procedure parameters inside a one-command transaction and report a unique-key
 * violation as the value 3. The static methods return raw DataSets from search procedures and keep
 * no state. Each method creates its own BDAcceso and connection, so the calls need no set order.
 */
using BRIDEVEL.Componentes.BD;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace BraneTro.Clases.Transporte
{
    /// <summary>
    /// A Tercero that adds a responsible person, an active flag and a found marker to the inherited
    /// party fields used by the procedures below.
    /// </summary>
    public class Propietario : Tercero
    {
        #region "Variables y Propiedades"

        private string strResponsableNombre;
        public string ResponsableNombre
        {
            get { return strResponsableNombre; }
            set { strResponsableNombre = value; }
        }

        /// <summary>
        /// Held as a double, so a document number is kept as a number rather than as text.
        /// </summary>
        private double dblResponsableDocumento;
        public double ResponsableDocumento
        {
            get { return dblResponsableDocumento; }
            set { dblResponsableDocumento = value; }
        }

        /// <summary>
        /// Set from the IDESTADO column on load and sent as the ESTADO bit on insert and update.
        /// </summary>
        private bool bEstado;
        public bool Estado
        {
            get { return bEstado; }
            set { bEstado = value; }
        }

        /// <summary>
        /// Stays 0 unless the filtering constructor finds a row, in which case it becomes 1;
        /// callers can test it to tell a found owner from an empty object.
        /// </summary>
        private int intExistePropietario;
        public int ExistePropietario
        {
            get { return intExistePropietario; }
            set { intExistePropietario = value; }
        }

        #endregion "Propiedades"

        /// <summary>
        /// Builds an empty owner with the base defaults, as used before filling properties for
        /// Adicionar.
        /// </summary>
        public Propietario() : base() { }

        /// <summary>
        /// Looks up one owner by any mix of id, name and document; a filter is sent only when it is
        /// positive or non-empty, so with all three unset the procedure runs with no parameters and
        /// the first row it returns is loaded.
        /// </summary>
        public Propietario(int intIdTercero, string strNombre, decimal dDocumento) {
            try
            {
                BDAcceso objConn = new BDAcceso();
                SqlConnection cn = objConn.GetConnectionPVentas();

                SqlCommand cmdSel = new SqlCommand("get_Lista_TRP_PROPIETARIO", cn);
                cmdSel.CommandType = System.Data.CommandType.StoredProcedure;

                // Zero or negative ids are treated as "no filter" and leave the ID parameter out.
                if (intIdTercero > 0)
                    cmdSel.Parameters.Add(BDAcceso.getSqlParameter("ID", System.Data.SqlDbType.Int, 10, intIdTercero.ToString(), false));

                if (!string.IsNullOrEmpty(strNombre))
                    cmdSel.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", System.Data.SqlDbType.VarChar, 400, strNombre, false));

                // The document goes out as text here, e.g. 900123456 becomes "900123456" in a
                // VarChar parameter.
                if (dDocumento > 0)                                                               
                    cmdSel.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", System.Data.SqlDbType.VarChar, 400, dDocumento.ToString(), false));                

                SqlDataAdapter da = new SqlDataAdapter(cmdSel);
                DataSet ds = new DataSet();
                // Fill opens and closes the connection itself, so no explicit Open or Close is
                // needed on this path.
                da.Fill(ds, "get_Lista_TRP_PROPIETARIO");
                if (ds.Tables.Count > 0)
                {
                    // With no rows nothing is assigned and ExistePropietario stays 0.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // These five columns are read without an empty check, so each must hold a
                        // value that converts or the constructor fails.
                        this.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["ID"].ToString());
                        this.Documento = Convert.ToDouble(ds.Tables[0].Rows[0]["DOCUMENTO"].ToString());
                        this.Apellidos = ds.Tables[0].Rows[0]["APELLIDOS"].ToString();
                        this.Nombres = ds.Tables[0].Rows[0]["NOMBRES"].ToString();
                        this.TipoIdentificacion1 = Convert.ToInt32(ds.Tables[0].Rows[0]["ID_TIPOIDENTIFICACION"].ToString());

                        // A database null reads back as an empty string, so null columns are
                        // skipped and the property keeps its prior value.
                        if (ds.Tables[0].Rows[0]["COMPANIA"] != null && ds.Tables[0].Rows[0]["COMPANIA"].ToString() != string.Empty)
                        {
                            this.Compania = ds.Tables[0].Rows[0]["COMPANIA"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["IDESTADO"] != null && ds.Tables[0].Rows[0]["IDESTADO"].ToString() != string.Empty)
                        {
                            // IDESTADO goes through an int so 0 gives false and any other number
                            // gives true.
                            this.Estado = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["IDESTADO"]));
                        }
                        if (ds.Tables[0].Rows[0]["TELEFONO1"] != null && ds.Tables[0].Rows[0]["TELEFONO1"].ToString() != string.Empty)
                        {
                            this.Telefono1 = ds.Tables[0].Rows[0]["TELEFONO1"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["TELEFONO2"] != null && ds.Tables[0].Rows[0]["TELEFONO2"].ToString() != string.Empty)
                        {
                            this.Telefono2 = ds.Tables[0].Rows[0]["TELEFONO2"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["EMAIL"] != null && ds.Tables[0].Rows[0]["EMAIL"].ToString() != string.Empty)
                        {
                            this.Email = ds.Tables[0].Rows[0]["EMAIL"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["DIRECCION"] != null && ds.Tables[0].Rows[0]["DIRECCION"].ToString() != string.Empty)
                        {
                            this.Direccion = ds.Tables[0].Rows[0]["DIRECCION"].ToString();
                        }
                        if(ds.Tables[0].Rows[0]["CELULAR"] != null && ds.Tables[0].Rows[0]["CELULAR"].ToString() != string.Empty)
                        {
                            this.Celular = ds.Tables[0].Rows[0]["CELULAR"].ToString();
                        }
                        // Read without the empty check used above, so this column must hold a
                        // number.
                        this.PersonaNatural = Convert.ToBoolean(Convert.ToInt32(ds.Tables[0].Rows[0]["INDPERSONANATURAL"]));
                        intExistePropietario = 1;
                    }
                }

            }
            catch (Exception ex){throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Inserts the current property values and returns the affected-row count from
        /// ExecuteNonQuery, or 3 when the server message mentions a UNIQUE KEY violation; any other
        /// error is rethrown after rollback.
        /// </summary>
        public int Adicionar() 
        {
            BDAcceso objConn = new BDAcceso();
            SqlConnection cn = objConn.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("set_Insertar_TRP_PROPIETARIO", cn);
            SqlTransaction tr = null;
            try
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                // ID is sent with an empty value and the flag set to true, unlike every other
                // parameter here.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", System.Data.SqlDbType.Int, 0, string.Empty, true));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", System.Data.SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", System.Data.SqlDbType.Decimal, 0, Documento.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", System.Data.SqlDbType.VarChar, 200, Apellidos, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", System.Data.SqlDbType.VarChar, 200, Nombres, false));
                // Bit parameters are passed the bool's text form, "True" or "False".
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", System.Data.SqlDbType.Bit, 1, Estado.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", System.Data.SqlDbType.Bit, 1, PersonaNatural.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", System.Data.SqlDbType.VarChar, 400, Compania, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", System.Data.SqlDbType.VarChar, 256, Direccion, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", System.Data.SqlDbType.VarChar, 256, Telefono1, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", System.Data.SqlDbType.VarChar, 256, Telefono2, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", System.Data.SqlDbType.VarChar, 256, Email, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("IDUSUARIOCREA", System.Data.SqlDbType.Int, 0, IdUsuarioCrea.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", System.Data.SqlDbType.VarChar, 256, Celular, false));

                // The connection is opened explicitly because a transaction requires an open
                // connection, and the command must be enlisted in it before executing.
                cn.Open();
                tr = cn.BeginTransaction();
                cmd.Transaction = tr;
                // With one insert this is 1, or -1 if the procedure suppresses row counts.
                int intRetorno = cmd.ExecuteNonQuery();
                tr.Commit();
                cn.Close();

                return intRetorno;
            }
            catch (Exception ex)
            {
                // tr is null when the failure came before BeginTransaction, such as in Open, so
                // rollback is skipped then.
                if (tr != null) tr.Rollback();
                cn.Close();
                // A duplicate is detected by text in the message, so only the server's message
                // wording decides whether 3 is returned.
                if (ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Updates the owner whose id is passed in, using the same properties and error handling as
        /// Adicionar; the Id property itself is not sent.
        /// </summary>
        public int Actualizar(int intId) 
        {
            BDAcceso objConn = new BDAcceso();
            SqlConnection cn = objConn.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("set_Actualizar_TRP_PROPIETARIO", cn);
            SqlTransaction tr = null;
            try
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID", System.Data.SqlDbType.Int, 0, intId.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ID_TIPOIDENTIFICACION", System.Data.SqlDbType.Int, 0, TipoIdentificacion1.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", System.Data.SqlDbType.Decimal, 0, Documento.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("APELLIDOS", System.Data.SqlDbType.VarChar, 200, Apellidos, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("NOMBRES", System.Data.SqlDbType.VarChar, 200, Nombres, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("ESTADO", System.Data.SqlDbType.Bit, 1, Estado.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("INDPERSONANATURAL", System.Data.SqlDbType.Bit, 1, PersonaNatural.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("COMPANIA", System.Data.SqlDbType.VarChar, 400, Compania, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("DIRECCION", System.Data.SqlDbType.VarChar, 256, Direccion, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO1", System.Data.SqlDbType.VarChar, 256, Telefono1, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("TELEFONO2", System.Data.SqlDbType.VarChar, 256, Telefono2, false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("EMAIL", System.Data.SqlDbType.VarChar, 256, Email, false));
                // The modifying user parameter takes its value from the IdUsuarioCrea property.
                cmd.Parameters.Add(BDAcceso.getSqlParameter("IDUSUARIOMOD", System.Data.SqlDbType.Int, 0, IdUsuarioCrea.ToString(), false));
                cmd.Parameters.Add(BDAcceso.getSqlParameter("CELULAR", System.Data.SqlDbType.VarChar, 256, Celular, false));

                cn.Open();
                tr = cn.BeginTransaction();
                cmd.Transaction = tr;
                int intRetorno = cmd.ExecuteNonQuery();
                tr.Commit();
                cn.Close();

                return intRetorno;
            }
            catch (Exception ex)
            {
                // Same rollback rule as in Adicionar: only when a transaction was begun.
                if (tr != null) tr.Rollback();
                cn.Close();
                if(ex.Message.Contains("UNIQUE KEY"))
                {
                    return 3;
                }
                else
                    throw;
            }            

        }

        /// <summary>
        /// Free-text owner search: the text goes unchanged to TRP_GETTERCEROPROP and the result
        /// comes back as a DataSet with one table named after the procedure.
        /// </summary>
        public static DataSet GetListaTerceroProptierario(string pBusqueda) {
            try
            {
                BDAcceso objConn = new BDAcceso();
                SqlConnection cn = objConn.GetConnectionPVentas();

                SqlCommand cmdSel = new SqlCommand("TRP_GETTERCEROPROP", cn);
                cmdSel.CommandType = System.Data.CommandType.StoredProcedure;                
                cmdSel.Parameters.Add(BDAcceso.getSqlParameter("BUSQUEDA", System.Data.SqlDbType.VarChar, 250, pBusqueda, false));

                SqlDataAdapter da = new SqlDataAdapter(cmdSel);
                DataSet ds = new DataSet();
                da.Fill(ds, "TRP_GETTERCEROPROP");

                return ds;
            }
            catch (Exception ex)
            {
                // The new exception carries the stack trace as its message, so the original
                // message and type are not passed on.
                throw new Exception(ex.StackTrace);
            }           
        }

        /// <summary>
        /// Same lookup procedure as the constructor but returns every matching row instead of
        /// loading one; here the document is sent as a Decimal.
        /// </summary>
        public static DataSet GetListaTerceroProptierario(int pIdTercero, decimal dblDocumento, string strNombre)
        {
            try
            {
                BDAcceso objConn = new BDAcceso();
                SqlConnection cn = objConn.GetConnectionPVentas();

                SqlCommand cmdSel = new SqlCommand("get_Lista_TRP_PROPIETARIO", cn);
                cmdSel.CommandType = System.Data.CommandType.StoredProcedure;

                if (pIdTercero > 0)
                    cmdSel.Parameters.Add(BDAcceso.getSqlParameter("ID", System.Data.SqlDbType.Int, 0, pIdTercero.ToString(), false));

                if (dblDocumento > 0)
                    cmdSel.Parameters.Add(BDAcceso.getSqlParameter("DOCUMENTO", System.Data.SqlDbType.Decimal, 0, dblDocumento.ToString(), false));

                // A null name is not equal to string.Empty, so NOMBRE is still added, with a null
                // value.
                if (strNombre != string.Empty)
                    cmdSel.Parameters.Add(BDAcceso.getSqlParameter("NOMBRE", System.Data.SqlDbType.VarChar, 400, strNombre, false));

                SqlDataAdapter da = new SqlDataAdapter(cmdSel);
                DataSet ds = new DataSet();
                da.Fill(ds, "get_Lista_TRP_PROPIETARIO");

                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }

        /// <summary>
        /// Lists owner records from the expiry procedure, optionally narrowed to one party and one
        /// vehicle; filters of zero or less are left out.
        /// </summary>
        public static DataSet GetListaTerceroProptierarioVencimiento(int pIdTercero, int pIdVehiculo)
        {
            try
            {
                BDAcceso objConn = new BDAcceso();
                SqlConnection cn = objConn.GetConnectionPVentas();

                SqlCommand cmdSel = new SqlCommand("get_Lista_TRP_PROPIETARIO_VENCIDO", cn);
                cmdSel.CommandType = System.Data.CommandType.StoredProcedure;

                if (pIdTercero > 0)
                    cmdSel.Parameters.Add(BDAcceso.getSqlParameter("ID", System.Data.SqlDbType.Int, 0, pIdTercero.ToString(), false));

                if (pIdVehiculo > 0)
                    cmdSel.Parameters.Add(BDAcceso.getSqlParameter("IDVEHICULO", System.Data.SqlDbType.Int, 0, pIdVehiculo.ToString(), false));

                SqlDataAdapter da = new SqlDataAdapter(cmdSel);
                DataSet ds = new DataSet();
                da.Fill(ds, "get_Lista_TRP_PROPIETARIO_VENCIDO");

                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }

        /// <summary>
        /// Free-text search of holder parties through TRP_GETTERCEROTENEDOR, built the same way as
        /// the owner search.
        /// </summary>
        public static DataSet GetListaTerceroTenedor(string pBusqueda)
        {
            try
            {
                BDAcceso objConn = new BDAcceso();
                SqlConnection cn = objConn.GetConnectionPVentas();

                SqlCommand cmdSel = new SqlCommand("TRP_GETTERCEROTENEDOR", cn);
                cmdSel.CommandType = System.Data.CommandType.StoredProcedure;
                cmdSel.Parameters.Add(BDAcceso.getSqlParameter("BUSQUEDA", System.Data.SqlDbType.VarChar, 250, pBusqueda, false));

                SqlDataAdapter da = new SqlDataAdapter(cmdSel);
                DataSet ds = new DataSet();
                da.Fill(ds, "TRP_GETTERCEROTENEDOR");

                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }

        /// <summary>
        /// Free-text search of supplier parties through TRP_GETTERCEROPROVEEDOR, built the same way
        /// as the owner search.
        /// </summary>
        public static DataSet GetListaTerceroProveedor(string pBusqueda)
        {
            try
            {
                BDAcceso objConn = new BDAcceso();
                SqlConnection cn = objConn.GetConnectionPVentas();

                SqlCommand cmdSel = new SqlCommand("TRP_GETTERCEROPROVEEDOR", cn);
                cmdSel.CommandType = System.Data.CommandType.StoredProcedure;
                cmdSel.Parameters.Add(BDAcceso.getSqlParameter("BUSQUEDA", System.Data.SqlDbType.VarChar, 250, pBusqueda, false));

                SqlDataAdapter da = new SqlDataAdapter(cmdSel);
                DataSet ds = new DataSet();
                da.Fill(ds, "TRP_GETTERCEROPROVEEDOR");

                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
    }
}
