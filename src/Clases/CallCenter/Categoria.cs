/*
 * Keeps the categories that belong to a contact reason, mapping each operation to a stored
 * procedure on the BDAcceso connection. An instance holds one category. Adicionar inserts it and
 * copies the generated id into CodigoCategoria, and Actualizar rewrites the row keyed by that id,
 * so an instance needs an id from Adicionar or from the caller before Actualizar. ListarCategorias
 * is static and needs only the contact-reason code. Each write runs in its own local transaction
 * that is committed on success and rolled back on any exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;

namespace BraneTro.Clases.CallCenter
{
    public class Categoria
    {

        #region Atributos
        /// <summary>
        /// Category id as a smallint; it is zero until Adicionar or the caller sets it.
        /// </summary>
        private short shortCodigoCategoria;
        private short shortCodigoMotivoContacto; 
        private string stringCategoriaNombre;
        /// <summary>
        /// Active flag sent as a SQL bit, where true becomes 1 and false becomes 0.
        /// </summary>
        private bool boolEstadoCategoria;
        #endregion

        #region Propiedades
        public short CodigoCategoria
        {
            get
            {
                return shortCodigoCategoria;
            }
            set
            {
                shortCodigoCategoria = value;
            }
        }
        public short CodigoMotivoContacto
        {
            get
            {
                return shortCodigoMotivoContacto;
            }
            set
            {
                shortCodigoMotivoContacto = value;
            }
        }
        
        public string NombreCategoria
        {
            get
            {
                return stringCategoriaNombre;
            }
            set
            {
                stringCategoriaNombre = value;
            }
        }
        public bool EstadoCategoria
        {
            get
            {
                return boolEstadoCategoria;
            }
            set
            {
                boolEstadoCategoria = value;
            }
        }
        #endregion

        #region Metodos
        public Categoria()
        { }

        public void Adicionar()
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_INSERTARCATEGORIA", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmcatid = new SqlParameter("@CATID", SqlDbType.SmallInt);
            prmcatid.Direction = ParameterDirection.Output;

            objSqlCommand.Parameters.Add(prmcatid);

            SqlParameter prmmotcontid = new SqlParameter("@MOTCONTID", SqlDbType.SmallInt);
            prmmotcontid.Value = shortCodigoMotivoContacto;
            objSqlCommand.Parameters.Add(prmmotcontid);

            SqlParameter prmcatnombre = new SqlParameter("@CATNOMBRE", SqlDbType.VarChar, 100);
            prmcatnombre.Value = stringCategoriaNombre;
            objSqlCommand.Parameters.Add(prmcatnombre);

            SqlParameter prmcatestado = new SqlParameter("@CATESTADO", SqlDbType.Bit);
            prmcatestado.Value = boolEstadoCategoria;
            objSqlCommand.Parameters.Add(prmcatestado);

            objConexion.Open();

            // The command has to carry the transaction, or SqlCommand refuses to run on a
            // connection with a pending local transaction.
            SqlTransaction myTrans = objConexion.BeginTransaction();
            objSqlCommand.Transaction = myTrans;
            try
            {
                objSqlCommand.ExecuteNonQuery();
                // Converts the output text with Convert.ToInt16, so "12" becomes 12. An empty
                // string or a value outside -32768..32767 throws inside the try, and the insert is
                // rolled back.
                shortCodigoCategoria = Convert.ToInt16(prmcatid.Value.ToString());
                myTrans.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                // Any failure rolls back the insert, closes the connection and rethrows to the
                // caller.
                myTrans.Rollback();
                objConexion.Close();
                throw ex;
            }

        }

        /// <summary>
        /// Rewrites the contact reason, name and state of category CodigoCategoria; no id is
        /// returned.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_ACTUALIZARCATEGORIA", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmcatid = new SqlParameter("@CATID", SqlDbType.SmallInt);
            prmcatid.Value = shortCodigoCategoria;

            objSqlCommand.Parameters.Add(prmcatid);

            SqlParameter prmmotcontid = new SqlParameter("@MOTCONTID", SqlDbType.SmallInt);
            prmmotcontid.Value = shortCodigoMotivoContacto;
            objSqlCommand.Parameters.Add(prmmotcontid);

            SqlParameter prmcatnombre = new SqlParameter("@CATNOMBRE", SqlDbType.VarChar, 100);
            prmcatnombre.Value = stringCategoriaNombre;
            objSqlCommand.Parameters.Add(prmcatnombre);

            SqlParameter prmcatestado = new SqlParameter("@CATESTADO", SqlDbType.Bit);
            prmcatestado.Value = boolEstadoCategoria;
            objSqlCommand.Parameters.Add(prmcatestado);

            objConexion.Open();

            SqlTransaction myTrans = objConexion.BeginTransaction();
            objSqlCommand.Transaction = myTrans;
            try
            {
                // Commit runs only if the procedure completes; otherwise the catch rolls back and
                // rethrows.
                objSqlCommand.ExecuteNonQuery();
                myTrans.Commit();
                objConexion.Close();

            }
            catch (Exception ex)
            {
                myTrans.Rollback();
                objConexion.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the categories for one contact-reason code in a table named CCT_CATEGORIA, so
        /// callers reading it by name must use that name. Fill opens and closes the connection
        /// itself, and no instance state is involved.
        /// </summary>
        public static DataSet ListarCategorias(short codigoMotivoContacto)
        {
            BDAcceso objBaseDatos = new BDAcceso();
            SqlConnection objConexion = objBaseDatos.GetConnectionPVentas();
            SqlCommand objSqlCommand = new SqlCommand("CCT_GETLISTACATEGORIA", objConexion);
            objSqlCommand.CommandType = CommandType.StoredProcedure;

            SqlParameter prmmotcontid = new SqlParameter("@MOTCONTID", SqlDbType.SmallInt);
            prmmotcontid.Value = codigoMotivoContacto;
            objSqlCommand.Parameters.Add(prmmotcontid);

            SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter(objSqlCommand);
            DataSet objdataset = new DataSet();
            objSqlDataAdapter.Fill(objdataset, "CCT_CATEGORIA");
            return objdataset;
        }

        #endregion
    }
}
