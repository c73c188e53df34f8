/*
 * Holds one category under a contact reason and saves or lists categories through stored
 * procedures on the BDAcceso.GetConnectionPVentas connection. Adicionar inserts the current name,
 * reason and active flag and stores the generated key in CodigoCategoria. Actualizar rewrites the
 * row that key identifies, so on one instance Adicionar must run, or CodigoCategoria be set,
 * before Actualizar. Both writes use a local transaction that commits on success and rolls back
 * and rethrows on failure. ListarCategorias is static and needs no instance.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BRIDEVEL.Componentes.BD;
using System.Data.SqlClient;

namespace BRIDEVEL.Clases.CallCenter
{
	public class Categoria
	{
        #region "Variables Privadas"

        /// <summary>
        /// SmallInt key, filled by Adicionar or set by the caller before Actualizar.
        /// </summary>
        private short shortCodigoCategoria;
        private short shortCodigoMotivoContacto;
        private string stringCategoriaNombre;
        /// <summary>
        /// Sent as a SQL bit, so false becomes 0 and true becomes 1.
        /// </summary>
        private bool boolEstadoCategoria;

        #endregion

        #region "Propiedades"

        public short CodigoCategoria
        {
            get { return shortCodigoCategoria; }
            set { shortCodigoCategoria = value; }
        }

        public short CodigoMotivoContacto
        {
            get { return shortCodigoMotivoContacto; }
            set { shortCodigoMotivoContacto = value; }
        }

        public string NombreCategoria
        {
            get { return stringCategoriaNombre; }
            set { stringCategoriaNombre = value; }
        }

        public bool EstadoCategoria
        {
            get { return boolEstadoCategoria; }
            set { boolEstadoCategoria = value; }
        }
        #endregion

        #region "Constructor"
        public Categoria()
        {
        }
        #endregion

        #region "Funciones"

        public void Adicionar()
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_INSERTARCATEGORIA", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            // Output-only key parameter: the procedure returns its value, and nothing is sent in
            // it.
            SqlParameter oParCodigoCategoria = new SqlParameter("@CATID", SqlDbType.SmallInt);
            oParCodigoCategoria.Direction = ParameterDirection.Output;
            oCmd.Parameters.Add(oParCodigoCategoria);
            SqlParameter oParCodigoMotivoContacto = new SqlParameter("@MOTCONTID", SqlDbType.SmallInt); 
            oParCodigoMotivoContacto.Value = shortCodigoMotivoContacto; 
            oCmd.Parameters.Add(oParCodigoMotivoContacto);
            SqlParameter oParCategoriaNombre = new SqlParameter("@CATNOMBRE", SqlDbType.VarChar, 100); 
            oParCategoriaNombre.Value = stringCategoriaNombre; 
            oCmd.Parameters.Add(oParCategoriaNombre);
            SqlParameter oParCategoriaEstado = new SqlParameter("@CATESTADO", SqlDbType.Bit); 
            oParCategoriaEstado.Value = boolEstadoCategoria; 
            oCmd.Parameters.Add(oParCategoriaEstado);
            oCon.Open();
            SqlTransaction oTran = oCon.BeginTransaction();
            oCmd.Transaction = oTran;
            try
            {
                oCmd.ExecuteNonQuery();
                // The SmallInt output is converted to short through a string. A NULL output gives
                // an empty string, Convert.ToInt16 throws, and the catch rolls the insert back.
                shortCodigoCategoria = Convert.ToInt16(oParCodigoCategoria.Value.ToString());
                oTran.Commit();
                oCon.Close();
            }
            catch (Exception ex)
            {
                oTran.Rollback();
                oCon.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Updates the name, reason and state of the category in CodigoCategoria. A default
        /// instance sends key 0.
        /// </summary>
        public void Actualizar()
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_ACTUALIZARCATEGORIA", oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCodigoCategoria = new SqlParameter("@CATID", SqlDbType.SmallInt);
            oParCodigoCategoria.Value = shortCodigoCategoria;
            oCmd.Parameters.Add(oParCodigoCategoria);
            SqlParameter oParCodigoMotivoContacto = new SqlParameter("@MOTCONTID", SqlDbType.SmallInt);
            oParCodigoMotivoContacto.Value = shortCodigoMotivoContacto;
            oCmd.Parameters.Add(oParCodigoMotivoContacto);
            SqlParameter oParCategoriaNombre = new SqlParameter("@CATNOMBRE", SqlDbType.VarChar, 100);
            oParCategoriaNombre.Value = stringCategoriaNombre;
            oCmd.Parameters.Add(oParCategoriaNombre);
            SqlParameter oParCategoriaEstado = new SqlParameter("@CATESTADO", SqlDbType.Bit);
            oParCategoriaEstado.Value = boolEstadoCategoria;
            oCmd.Parameters.Add(oParCategoriaEstado);
            oCon.Open();
            SqlTransaction oTran = oCon.BeginTransaction();
            oCmd.Transaction = oTran;
            try
            {
                oCmd.ExecuteNonQuery();
                oTran.Commit();
                oCon.Close();
            }
            catch (Exception ex)
            {
                oTran.Rollback();
                oCon.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns the categories for one contact reason in a DataSet whose first table is named
        /// CCT_CATEGORIA. Fill opens and closes the connection itself.
        /// </summary>
        public static DataSet ListarCategorias(short codigoMotivoContacto)
        {
            BDAcceso oAcceso = new BDAcceso();
            SqlConnection oCon = oAcceso.GetConnectionPVentas();
            SqlCommand oCmd = new SqlCommand(@"CCT_GETLISTACATEGORIA",oCon);
            oCmd.CommandType = CommandType.StoredProcedure;
            SqlParameter oParCodigoMotivoContacto = new SqlParameter("@MOTCONTID", SqlDbType.SmallInt); oParCodigoMotivoContacto.Value = codigoMotivoContacto; oCmd.Parameters.Add(oParCodigoMotivoContacto);
            SqlDataAdapter oAdapter = new SqlDataAdapter(oCmd);
            DataSet oDs = new DataSet();
            oAdapter.Fill(oDs, "CCT_CATEGORIA");
            return oDs;
        }        
        #endregion
	}
}
