/*
 * Holds one subcategory's code, parent category code, name and active flag, and saves or lists
 * subcategories through stored procedures. Adicionar inserts the row and fills CodigoSubCategoria
 * from the @SUBCATID output; Actualizar updates the row with that code. Both open a connection for
 * each call, run in a transaction, and roll back and rethrow on error. The static
 * ListarSubCategorias needs no instance and returns the subcategories of one category.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BRIDEVEL.Componentes.BD;


namespace BraneTro.Clases.CallCenter
{
    /// <summary>
    /// Descripción breve de SubCategoria
    /// </summary>
    public class SubCategoria
    {
        #region "SubCategoria"

        #region "Propiedades"
        /// <summary>
        /// Filled by Adicionar from the database. Actualizar uses it to find the row, so it must be
        /// set before an update.
        /// </summary>
        private short shortCodigoSubCategoria;
        private short shortCodigoCategoria;
        private string stringNombreSubCategoria;
        /// <summary>
        /// Sent as a Bit, so true and false are stored as 1 and 0.
        /// </summary>
        private bool boolEstadoSubCategoria;

        public short CodigoSubCategoria
        {
            set { shortCodigoSubCategoria = value; }
            get { return shortCodigoSubCategoria; }
        }

        public short CodigoCategoria
        {
            set { shortCodigoCategoria = value; }
            get { return shortCodigoCategoria; }
        }

        public string NombreSubCategoria
        {
            set { stringNombreSubCategoria = value; }
            get { return stringNombreSubCategoria; }
        }

        public bool EstadoSubCategoria
        {
            set { boolEstadoSubCategoria = value; }
            get { return boolEstadoSubCategoria; }
        }
        #endregion

        #region "Métodos"

        public SubCategoria() { }

        /// <summary>
        /// Inserts the subcategory under CodigoCategoria. The new code is read from the output
        /// parameter before Commit. SmallInt and short share the range -32768 to 32767, so a
        /// returned value converts without overflow, while a missing value makes the conversion
        /// throw and the insert roll back.
        /// </summary>
        public void Adicionar()
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_INSERTARSUBCATEGORIA", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@SUBCATID", SqlDbType.SmallInt);
            p1.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p1);

            SqlParameter p2 = new SqlParameter("@CATID", SqlDbType.SmallInt);
            p2.Value = shortCodigoCategoria;
            cmd.Parameters.Add(p2);

            SqlParameter p3 = new SqlParameter("@SUBCATNOMBRE", SqlDbType.VarChar, 100);
            p3.Value = stringNombreSubCategoria;
            cmd.Parameters.Add(p3);

            SqlParameter p4 = new SqlParameter("@CATESTADO", SqlDbType.Bit);
            p4.Value = boolEstadoSubCategoria;
            cmd.Parameters.Add(p4);

            cn.Open();
            SqlTransaction tr = cn.BeginTransaction();
            cmd.Transaction = tr;

            try
            {
                cmd.ExecuteNonQuery();
                shortCodigoSubCategoria = Convert.ToInt16(p1.Value.ToString());
                tr.Commit();
                cn.Close();                
            }
            catch (Exception e)
            {
                // Rollback and Close run before the rethrow, so neither the transaction nor the
                // connection stays open after a failure.
                tr.Rollback();
                cn.Close();
                throw e;                
            }
        }

        /// <summary>
        /// Updates the name, category and flag of the row keyed by CodigoSubCategoria. All four
        /// properties are sent, so each one should be set first.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_ACTUALIZARSUBCATEGORIA", cn);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter p1 = new SqlParameter("@SUBCATID", SqlDbType.SmallInt);
            p1.Value = shortCodigoSubCategoria;
            cmd.Parameters.Add(p1);

            SqlParameter p2 = new SqlParameter("@CATID", SqlDbType.SmallInt);
            p2.Value = shortCodigoCategoria;
            cmd.Parameters.Add(p2);

            SqlParameter p3 = new SqlParameter("@SUBCATNOMBRE", SqlDbType.VarChar, 100);
            p3.Value = stringNombreSubCategoria;
            cmd.Parameters.Add(p3);

            SqlParameter p4 = new SqlParameter("@SUBCATESTADO", SqlDbType.Bit);
            p4.Value = boolEstadoSubCategoria;
            cmd.Parameters.Add(p4);

            cn.Open();
            SqlTransaction tr = cn.BeginTransaction();
            cmd.Transaction = tr;

            try
            {
                cmd.ExecuteNonQuery();
                tr.Commit();
                cn.Close();
            }
            catch (Exception e)
            {
                tr.Rollback();
                cn.Close();
                throw e;
            }
        }


        /// <summary>
        /// Mediante este método se consultan cuales SubCategoria existen para ser seleccionadas
        /// </summary>
        /// <param name="codigoCategoria"></param>
        /// <returns></returns>
        public static DataSet ListarSubCategorias(short codigoCategoria)
        {
            // Static, so it uses only codigoCategoria. Rows go into a DataSet table named
            // CCT_SUBCATEGORIA, and Fill opens and closes the connection itself.
            BDAcceso o = new BDAcceso();
            SqlConnection cn = o.GetConnectionPVentas();
            SqlCommand cmd = new SqlCommand("CCT_GETLISTASUBCATEGORIA", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            
            SqlParameter p1 = new SqlParameter("@CATID", SqlDbType.SmallInt);
            p1.Value = codigoCategoria;
            cmd.Parameters.Add(p1);
         

            SqlDataAdapter da;
            da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds, "CCT_SUBCATEGORIA");
            return ds;
        }       

        #endregion

        #endregion
    }
    
}
